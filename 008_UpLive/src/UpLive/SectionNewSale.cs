/*
 * Builds a vertical Xamarin.Forms form for recording sale lines, pushing each field change into
 * the static NewSaleController. The constructor sets the layout, then stacks the header,
 * supervisor/promoter row, DDD/number row, product/subproduct row, date/value-range row and the
 * two action buttons. Picker changes all go through SetSaleProperty, which rebuilds dependent
 * pickers: a supervisor change recreates the promoter picker, a product change recreates the
 * subproduct and value-range pickers. The add button validates the fields and asks the controller
 * to store the line, and the send button raises OnSalesSent when the controller reports lines to
 * send.
 */
using System;
using System.Threading.Tasks;
using PclData.Entities;
using PclUI;
using PclUI.Extensions;
using PclUI.Managers.Alerts;
using UpLive.Business.Core.Login;
using UpLive.Business.Core.Sale;
using UpLive.Business.Data;
using UpLive.UI.Components.Sections;
using UpLive.UI.Constants;
using MiviTec.Database;
using Xamarin.Forms;
using XLabs.Forms.Controls;

namespace UpLive
{
	public class SectionNewSale : StackLayout
	{
      #region Delegate Events

      public delegate void SaleAdded();

      /// <summary>
      /// Raised only after validation passed and NewSaleController.AddSale returned true.
      /// </summary>
      public event SaleAdded OnSaleAdded;

      public delegate Task SalesSent();

      /// <summary>
      /// Returns a Task so the send button's handler can await the subscriber's work.
      /// </summary>
      public event SalesSent OnSalesSent;

      #endregion

      #region Variables

      private Label AddSale;

      private Label SendSales;

      /// <summary>
      /// Row grids holding paired controls; dependent pickers are removed from and re-added to them
      /// whenever they are rebuilt.
      /// </summary>
      private Grid SupervisorPromoter;

      private Grid ProductSubproduct;

      private Grid DateValueRange;

      private Label Header;

      private Entry Number;

      private DatePicker Date;

      private ExtendedPicker Ddd;

      private ExtendedPicker Product;

      private ExtendedPicker SubProduct;

      private ExtendedPicker Supervisor;

      private ExtendedPicker Promoter;

      private ExtendedPicker ValueRange;

      #endregion

      #region Constructors

      public SectionNewSale()
		{
         InitDefinitions();
         InitComponents();
		}

      #endregion

      #region Initializations

      private void InitDefinitions()
      {
         Spacing = 0;
         Orientation = StackOrientation.Vertical;
         VerticalOptions = LayoutOptions.Start;
         HorizontalOptions = LayoutOptions.FillAndExpand;
      }

      /// <summary>
      /// Order matters because GetGrid appends each new grid to this stack, so the call order is
      /// the top-to-bottom order on screen.
      /// </summary>
      private void InitComponents()
      {
         InitHeader();
         InitPickerSupervisorPromoter();
         InitPickerDddNumber();
         InitPickerProductSubProduct();
         InitDateValueRange();
         InitButtons();
      }

      private void InitHeader()
      {
         Header = SectionHelpers.InitLabel("Registrar novas Vendas", 40);

         this.AddChild(Header);
      }

      private void InitPickerDddNumber()
      {
         Ddd = PickerExtensions.InitPicker<cty_city>(
            "Ddd",
            Ddds.GetFromUserPermission(false),
            SetSaleProperty);

         Ddd.SelectFirstItem();

         Number = new Entry
         {
            Keyboard = Keyboard.Numeric,
            TextColor = ColorPalette.BLACK,
            Placeholder = "Linha",
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand
         };

         Number.TextChanged += Number_TextChanged;

         var grid = GetGrid();
         grid.AddChild(Ddd, 1, 1);
         grid.AddChild(Number, 1, 2);
      }

      /// <summary>
      /// Removing the old picker first keeps a rebuilt subproduct picker from piling up in the
      /// grid. The picker is shown only when there is more than one choice; with one or none, the
      /// product picker gets a column span of 2 and fills the row.
      /// </summary>
      private void InitPickerSubProduct()
      {
         if (SubProduct != null && ProductSubproduct != null)
            ProductSubproduct.Children.Remove(SubProduct);

         var product = Product?.SelectedItem as IDatabaseEntity;

         SubProduct = PickerExtensions.InitPicker<sbp_subproduct>(
            "Subproduto",
            SubProducts.GetFromProduct(product),
            SetSaleProperty);

         SubProduct.SelectFirstItem();

         // Items may be null, so the count falls back to 0, which counts as a single choice.
         var count = SubProduct.Items?.Count ?? 0;

         if (count > 1)
            ProductSubproduct.AddChild(SubProduct, 1, 2);

         if (Product != null)
            Grid.SetColumnSpan(Product, count > 1 ? 1 : 2);
      }

      private void InitPickerProductSubProduct()
      {
         ProductSubproduct = GetGrid();

         Product = PickerExtensions.InitPicker<prd_product>(
            "Produto",
            PclData.Business.Database.DbContext.GetList<prd_product>(),
            SetSaleProperty);

         Product.SelectFirstItem();

         ProductSubproduct.AddChild(Product, 1, 1);
      }

      /// <summary>
      /// Called only from SetSaleProperty when the supervisor selection changes, so the promoter
      /// list follows the chosen supervisor.
      /// </summary>
      private void InitPickerPromoter()
      {
         if (Promoter != null && SupervisorPromoter != null)
            SupervisorPromoter.Children.Remove(Promoter);

         Promoter = PickerExtensions.InitPicker<usr_user>(
            "Promotor",
            UpLive.Business.Data.Users.GetPromotersFromUserPermission(),
            SetSaleProperty);

         // Only a manager sees the supervisor picker, so a manager's promoter goes beside it with
         // span 1; for other roles the promoter takes the first position with span 2.
         SupervisorPromoter.AddChild(Promoter, 1, LoginController.Permission == LoginController.Permissions.Manager ? 2 : 1, 1, LoginController.Permission == LoginController.Permissions.Manager ? 1 : 2);

         Promoter.SelectFirstItem();
      }

      /// <summary>
      /// Promoters get no supervisor or promoter pickers at all. Higher roles get a supervisor
      /// picker, but only a manager's is placed on screen, while the field still exists as the
      /// sender that SetSaleProperty matches.
      /// </summary>
      private void InitPickerSupervisorPromoter()
      {
         if (LoginController.Permission > LoginController.Permissions.Promoter)
         {
            SupervisorPromoter = GetGrid();

            Supervisor = PickerExtensions.InitPicker<usr_user>(
             "Supervisor",
             Users.GetSupervisorsFromUserPermission(),
             SetSaleProperty);

            Supervisor.SelectFirstItem();

            if (LoginController.Permission == LoginController.Permissions.Manager)
               SupervisorPromoter.AddChild(Supervisor, 1, 1);
         }
      }

      private void InitDateValueRange()
      {
         DateValueRange = GetGrid();

         Date = new DatePicker
         {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand
         };

         Date.DateSelected += Date_DateSelected;

         var today = DateTime.Today;

         Date.Date = today;
         Date.MaximumDate = DateTime.Today;
         // Subtracting Day - 1 days reaches day 1 of the current month, and one month less gives
         // day 1 of the previous month. On day 15 this goes back 14 days to day 1, then to day 1
         // of the prior month.
         Date.MinimumDate = DateTime.Today.AddDays(-(today.Day - 1)).AddMonths(-1);

         // Hands the controller the initial date directly so it holds a value even if the user
         // never picks one.
         NewSaleController.SetDate(Date.Date);

         DateValueRange.AddChild(Date, 1, 1);

         InitPickerValueRange();
      }

      /// <summary>
      /// DateValueRange is created after the product picker, so a product change handled before
      /// then finds it null and is skipped. InitDateValueRange then builds this picker itself.
      /// </summary>
      private void InitPickerValueRange()
      {
         if (DateValueRange != null)
         {
            if (ValueRange != null)
               DateValueRange.Children.Remove(ValueRange);

            var product = Product?.SelectedItem as IDatabaseEntity;

            ValueRange = PickerExtensions.InitPicker<vlr_value_range>(
               "Faixa de Valor",
               ValueRanges.GetListFromProduct(product),
               SetSaleProperty);

            ValueRange.SelectFirstItem();

            // Count is a nullable int; a null count fails the > 1 test, so the date picker spans
            // both columns.
            var count = ValueRange.Items?.Count;

            if (count > 1)
               DateValueRange.AddChild(ValueRange, 1, 2);

            if (Date != null)
               Grid.SetColumnSpan(Date, count > 1 ? 1 : 2);
         }
      }

      private void InitButtons()
      {
         AddSale = DefaultButton.GetLabelButton("Inserir Linha");

         AddSale.AddTapHandler(new Command(async () => await UIAnimations.ClickHighlight(AddSale, AddSaleAction())));

         SendSales = DefaultButton.GetLabelButton("Enviar Vendas");

         SendSales.AddTapHandler(new Command(async () => await UIAnimations.ClickHighlight(SendSales, SendSalesAction())));

         var end = new StackLayout()
         {
            Margin = new Thickness(10 , 0),
            Spacing = 10,
            Orientation = StackOrientation.Horizontal,
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Children = { AddSale, SendSales }
         };

         this.AddChild(end);
      }

      #endregion

      #region UI Methods

      /// <summary>
      /// Creates a one-row, two-column grid and appends it to this stack at once; callers only fill
      /// its cells.
      /// </summary>
      private Grid GetGrid()
      {
         var grid = new Grid
         {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            RowSpacing = 0,
            ColumnSpacing = 10,
            Margin = new Thickness(10, 0, 10, 0)
         };

         grid.AddRow(GridUnitType.Star);
         grid.AddColumns(GridUnitType.Star, 2);

         this.AddChild(grid);

         return grid;
      }

      #endregion

      #region Pickers

      /// <summary>
      /// Matches the sender by reference against the current picker fields, so the fields must
      /// point at the pickers on screen, which the rebuild methods keep true.
      /// </summary>
      private void SetSaleProperty(object sender, EventArgs e)
      {
         var picker = (ExtendedPicker)sender;

         var selectedItem = picker?.SelectedItem as IDatabaseEntity;

         if (sender == Ddd)
            NewSaleController.SetDdd(selectedItem);
         else if (sender == Supervisor)
         {
            NewSaleController.SetSupervisor(selectedItem);
            InitPickerPromoter();
         }
         else if (sender == Promoter)
            NewSaleController.SetPromoter(selectedItem);
         else if (sender == Product)
         {
            NewSaleController.SetProduct(selectedItem);
            InitPickerSubProduct();
            InitPickerValueRange();
         }
         else if (sender == SubProduct)
            NewSaleController.SetSubproduct(selectedItem);
         else if (sender == ValueRange)
            NewSaleController.SetValueRange(selectedItem);
      }

      /// <summary>
      /// Reads Date.Date rather than the event args, so the controller always gets the picker's
      /// current value.
      /// </summary>
      private void Date_DateSelected(object sender, DateChangedEventArgs e)
      {
         NewSaleController.SetDate(Date.Date);
      }

      private void Number_TextChanged(object sender, TextChangedEventArgs e)
      {
         var entry = (Entry)sender;

         var maxLength = NewSaleController.GetLineLength();

         // Text longer than the controller's line length is rejected. With a limit of 9, typing a
         // tenth digit restores the previous 9-digit text.
         if (entry?.Text?.Length > maxLength)
         {
            // Unsubscribing around the revert stops the restoring assignment from re-entering this
            // handler.
            entry.TextChanged -= Number_TextChanged;
            entry.Text = e.OldTextValue;
            entry.TextChanged += Number_TextChanged;
         }

         // Runs after any revert, so the controller receives the text the entry now shows.
         NewSaleController.SetNumber(entry?.Text);
      }

      /// <summary>
      /// Checks the fields in on-screen order and stops at the first failure, so the user sees one
      /// warning at a time.
      /// </summary>
      private async Task<bool> Validate()
      {
         if (!await ValidatePicker(Ddd, "Preencha o campo 'Ddd'"))
            return false;

         if (!await Number.Validate("Preencha o campo 'Linha'"))
            return false;

         if (!await ValidatePicker(Supervisor, "Preencha o campo 'Supervisor'"))
            return false;

         if (!await ValidatePicker(Promoter, "Preencha o campo 'Promotor'"))
            return false;

         if (!await ValidatePicker(Product, "Preencha o campo 'Produto'"))
            return false;

         if (!await ValidatePicker(SubProduct, "Preencha o campo 'Subproduto'"))
            return false;

         if (!await ValidatePicker(ValueRange, "Preencha o campo 'Faixa de Valor'"))
            return false;

         return true;
      }

      /// <summary>
      /// Rejects a selection whose entity id is zero or less. For a promoter login the supervisor
      /// and promoter fields are null, so the null-conditional comparison yields false and the
      /// check passes.
      /// </summary>
      private async Task<bool> ValidatePicker(ExtendedPicker picker, string message)
      {
         var entity = picker?.SelectedItem as IDatabaseEntity;

         if (entity?.GetId() <= 0)
         {
            await UIAlertManager.AlertWarning(message);
            return false;
         }

         return true;
      }

      #endregion

      #region Event Handlers

      private async Task AddSaleAction()
      {
         if (await Validate())
            if (NewSaleController.AddSale())
            {
               // Clearing the entry fires Number_TextChanged, which also passes the empty text to
               // the controller, ready for the next line.
               Number.Text = string.Empty;

               OnSaleAdded?.Invoke();
            }
      }

      private async Task SendSalesAction()
      {
         // The controller decides whether any lines are waiting; otherwise the user is told to
         // insert one first.
         if (NewSaleController.CanSendSales())
            await OnSalesSent?.Invoke();
         else
            await UIAlertManager.AlertWarning("Insira alguma linha para poder enviar...");
      }

      #endregion
   }
}
