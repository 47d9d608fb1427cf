/*
 * Builds a sales search form whose date, region, DDD, supervisor, product and promoter controls
 * write each choice into static BehaviourSearch fields, showing the region, DDD, supervisor and
 * promoter rows only for higher permission levels. The constructor creates the controls first,
 * then initGrid lays them out and records the rows where initDdd and initPromotor place pickers
 * that are rebuilt when the region or supervisor changes. The search button, or a RequestSal
 * sales-data update, pushes a UiPageGenericContentList titled with the date range. OnAppearing
 * reloads the filters from the controls, and OnDisappearing clears promoter and supervisor unless
 * a search was started.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using telneza.util.strings;
using ValmeNia;
using UpLive.Collection.Prd;
using UpLive.Collection.Reg;
using UpLive.Collection.Usr;
using UpLive.Behaviour.User;
using UpLive.Behaviour.Search;
using UpLive.Collection.Cty;
using UpLive.UI.Templates;
using UpLive.UI.Pages.GenericContentList;
using UpLive.Requests;
using System.Runtime.CompilerServices;


namespace UpLive.UI.Pages.Search
{
    public class UiPageSearch : Xamarin.Forms.ContentPage
    {
        #region properties
        Grid grid;
        Button buttonSearch;
        DatePicker dateEnd;
        DatePicker dateStart;
        /// <summary>
        /// Replaced by initDdd each time the region changes, so code must read it through this
        /// field rather than keep an earlier reference.
        /// </summary>
        XLabs.Forms.Controls.ExtendedPicker pickerDdd;
        XLabs.Forms.Controls.ExtendedPicker pickerRegion;
        XLabs.Forms.Controls.ExtendedPicker pickerProduct;
        /// <summary>
        /// Replaced by initPromotor each time the supervisor changes, so it must also be read
        /// through this field.
        /// </summary>
        XLabs.Forms.Controls.ExtendedPicker pickerPromotor;
        XLabs.Forms.Controls.ExtendedPicker pickerSupervisor;

        /// <summary>
        /// Row recorded by initGrid for the DDD picker; initGrid adds only the label, and initDdd
        /// adds or replaces the picker in column 2.
        /// </summary>
        int dddRow;
        int promotorRow;

        /// <summary>
        /// Set by actionSearch so OnDisappearing can tell that the page is being covered by results
        /// and should keep the promoter and supervisor filters.
        /// </summary>
        bool SearchClicked;
        #endregion

        public UiPageSearch()
        {
            // Paired with the removal in OnDisappearing; while subscribed, each sales-data update
            // runs actionSearch through dataUpdated.
            RequestSal.onSalesDataUpdated += dataUpdated;
            Title = "UpLive!";
            UiNavigationPage.clearBackText(this);

            // The controls must exist before initGrid places them, and initDdd and initPromotor
            // need the grid and the rows that initGrid records, so these calls stay in this order.
            init();
            initButton();
            initPickers();
            initGrid();
            initDdd();
            initPromotor();

            Label labTitle = UiTemplates.getTitleLabel("Pesquisar Vendas");
            Content = new StackLayout()
            {
                Children =
                {
                    labTitle,
                    grid
                },
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }
        void initGrid()
        {
            grid = UiGrid.getGridFill(10, 5);
            UiGrid.addColumnPercentage(grid, 0.35);
            UiGrid.addColumnPercentage(grid, 0.65);
            UiGrid.addRows(grid, GridUnitType.Auto, 8);

            int currentRow = 0;

            UiGrid.addChild(grid, getLabel("Data Início"), ++currentRow, 1);
            UiGrid.addChild(grid, dateStart, currentRow, 2);

            UiGrid.addChild(grid, getLabel("Data Fim"), ++currentRow, 1);
            UiGrid.addChild(grid, dateEnd, currentRow, 2);


            // For a user passing both checks, the rows are: start date 1, end date 2, region 3,
            // DDD 4, supervisor 5, product 6, promoter 7 and button 8, matching the eight rows
            // added above.
            if (BehaviourUser.permission >= UserBehaviourPermission.MASTER)
            {
                UiGrid.addChild(grid, getLabel("Região"), ++currentRow, 1);
                UiGrid.addChild(grid, pickerRegion, currentRow, 2);

                UiGrid.addChild(grid, getLabel("DDD"), ++currentRow, 1);
                dddRow = currentRow;

                UiGrid.addChild(grid, getLabel("Supervisor"), ++currentRow, 1);
                UiGrid.addChild(grid, pickerSupervisor, currentRow, 2);
            }

            UiGrid.addChild(grid, getLabel("Produto"), ++currentRow, 1);
            UiGrid.addChild(grid, pickerProduct, currentRow, 2);

            if (BehaviourUser.permission >= UserBehaviourPermission.SUPERVISOR)
            {
                // Only the label goes in here; initPromotor puts the picker at this row later.
                promotorRow = ++currentRow;
                UiGrid.addChild(grid, getLabel("Promotor"), promotorRow, 1);
            }

            // For a user below both checks, the product takes row 3 and the button row 4.
            UiGrid.addChild(grid, buttonSearch, ++currentRow, 1, 1, 2);
        }
        void initButton()
        {
            buttonSearch = UiButton.getButton("Pesquisar", new Command(async () => await actionSearch()));
        }
        void initPickers()
        {
            pickerRegion = new XLabs.Forms.Controls.ExtendedPicker
            {
                ItemsSource = CollectionReg.all(true),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            pickerRegion.SelectedIndexChanged += actionSetRegion;
            // The handler is attached first so that this assignment runs actionSetRegion and
            // stores the first region. That handler calls initDdd before initGrid has created
            // grid; the error handling in initDdd absorbs any failure, and the constructor's later
            // initDdd call builds and places the picker.
            pickerRegion.SelectedIndex = 0;

            pickerProduct = new XLabs.Forms.Controls.ExtendedPicker
            {
                ItemsSource = CollectionPrd.all(true),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            pickerProduct.SelectedIndexChanged += actionSetProduct;
            pickerProduct.SelectedIndex = 0;

            pickerSupervisor = new XLabs.Forms.Controls.ExtendedPicker
            {
                ItemsSource = CollectionUsr.supervisors(true),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            pickerSupervisor.SelectedIndexChanged += actionSetSupervisor;
            pickerSupervisor.SelectedIndex = 0;
        }
        void init()
        {
            DateTime end;
            DateTime start;

            end = DateTime.Now;
            start = DateTime.Now.AddMonths(-1);
            // Moves to day 1 of the month a month back: on day 15, AddMonths gives day 15 of the
            // previous month, and AddDays(-15 + 1) steps 14 days back to day 1.
            start = start.AddDays(-start.Day + 1);

            // The DateSelected handlers are attached after Date is set, so the initial range has
            // to be stored here directly.
            BehaviourSearch.dateEnd = end;
            BehaviourSearch.dateBegin = start;

            dateEnd = new DatePicker
            {
                MinimumDate = start,
                MaximumDate = end,
                Date = end
            };
            dateEnd.DateSelected += (sender, e) => { BehaviourSearch.dateEnd = dateEnd.Date; };

            dateStart = new DatePicker
            {
                MinimumDate = start,
                MaximumDate = end,
                Date = start
            };
            dateStart.DateSelected += (sender, e) => { BehaviourSearch.dateBegin = dateStart.Date; };
        }
        void initDdd()
        {
            try
            {
                // Detaches the old picker from the grid before a new one is built for the current
                // region.
                if (pickerDdd != null)
                {
                    pickerDdd.SelectedIndexChanged -= actionSetPromotor;
                    grid.Children.Remove(pickerDdd);
                }

                pickerDdd = new XLabs.Forms.Controls.ExtendedPicker
                {
                    ItemsSource = CollectionCty.getDddByRegion(BehaviourSearch.region, true),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                pickerDdd.SelectedIndexChanged += actionSetDdd;
                // With the handler already attached, this stores the first DDD of the new list.
                pickerDdd.SelectedIndex = 0;

                UiGrid.addChild(grid, pickerDdd, dddRow, 2, 1, 1);
            }
            catch (Exception ex) { }
        }
        void initPromotor()
        {
            try
            {
                if (pickerPromotor != null)
                {
                    pickerPromotor.SelectedIndexChanged -= actionSetPromotor;
                    grid.Children.Remove(pickerPromotor);
                }

                List<UpLive.Mvc.UsrUser.UsrUserModel> promoters;
                // Without a chosen supervisor, the picker lists promoters from
                // CollectionUsr.promoters rather than only those of one supervisor.
                if (BehaviourSearch.supervisor.HasValue)
                    promoters = CollectionUsr.promotersBySupervisor(BehaviourSearch.supervisor.Value, true);
                else
                    promoters = CollectionUsr.promoters(true);

                pickerPromotor = new XLabs.Forms.Controls.ExtendedPicker
                {
                    ItemsSource = promoters,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                pickerPromotor.SelectedIndexChanged += actionSetPromotor;
                // Setting index 0 after subscribing stores the first promoter's id right away.
                pickerPromotor.SelectedIndex = 0;

                UiGrid.addChild(grid, pickerPromotor, promotorRow, 2, 1, 1);
            }
            catch (Exception ex) { }
        }

        Label getLabel(string text)
        {
            // Adds ": " after the text, so "Produto" shows as "Produto: ".
            return new Label
            {
                Text = text + ": ",
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start
            };
        }
        /// <summary>
        /// Declared async void so it can be used as the onSalesDataUpdated handler, which has no
        /// return value.
        /// </summary>
        async void dataUpdated()
        {
            await actionSearch();
        }

        async Task actionSearch()
        {
            try
            {
                // Set before the push so that OnDisappearing, which runs as the results page
                // covers this one, keeps the promoter and supervisor filters.
                SearchClicked = true;
                var title = string.Format("Vendas de {0} a {1}", BehaviourSearch.dateBegin.formatDatetimeToBrazil(), BehaviourSearch.dateEnd.formatDatetimeToBrazil());
                // The {0} is left unformatted here and is passed on to the results page with the
                // title.
                var subtitle = @"Total de Vendas: {0}";
                ContentPage page = new UiPageGenericContentList(title, subtitle, BehaviourSearch.SearchHierarchy.None);
                try
                {
                    // Any failure to push is ignored, and the user stays on this page.
                    await UiPageManager.push(page);
                }
                catch (Exception ex)
                {

                }
            }
            catch (Exception ex) { }
        }
        void actionSetRegion(object sender, EventArgs e)
        {
            try
            {
                // If the selection is not a RegRegionModel, the cast yields null and the
                // dereference throws; the catch then leaves the region unchanged and the DDD
                // picker is not rebuilt.
                BehaviourSearch.region = (pickerRegion.SelectedItem as UpLive.Mvc.RegRegion.RegRegionModel).regId;
                initDdd();
            }
            catch (Exception ex) { }
        }
        void actionSetProduct(object sender, EventArgs e)
        {
            try
            {
                // A null selection leaves the previous product filter in place.
                if (pickerProduct.SelectedItem != null)
                    BehaviourSearch.product = (pickerProduct.SelectedItem as UpLive.Mvc.PrdProduct.PrdProductModel).prdId;
            }
            catch (Exception ex) { }
        }
        void actionSetSupervisor(object sender, EventArgs e)
        {
            try
            {
                // The supervisor is stored first, so the promoter list is rebuilt for the new one.
                // The promoter picker exists only from permission 2 up; for lower levels there is
                // nothing to rebuild.
                if (pickerSupervisor.SelectedItem != null)
                    BehaviourSearch.supervisor = (pickerSupervisor.SelectedItem as UpLive.Mvc.UsrUser.UsrUserModel).usrId;
                if (pickerPromotor != null)
                    initPromotor();
            }
            catch (Exception ex) { }
        }
        void actionSetPromotor(object sender, EventArgs e)
        {
            try
            {
                // Runs for each new promoter picker as initPromotor sets its index to 0, as well
                // as on user changes.
                BehaviourSearch.promoter = (pickerPromotor.SelectedItem as UpLive.Mvc.UsrUser.UsrUserModel).usrId;
            }
            catch (Exception ex) { }
        }
        void actionSetDdd(object sender, EventArgs e)
        {
            try
            {
                // Stores only the DDD code of the selected city model.
                BehaviourSearch.ddd = (pickerDdd.SelectedItem as UpLive.Mvc.CtyCity.CtyCityModel).ctyDdd;
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Copies every filter from the controls back into BehaviourSearch each time the page
        /// shows, because OnDisappearing may have cleared promoter and supervisor, so a later
        /// search starts from what the form displays.
        /// </summary>
        protected override void OnAppearing()
        {
            SearchClicked = false;
            BehaviourSearch.dateEnd = dateEnd.Date;
            BehaviourSearch.dateBegin = dateStart.Date;
            BehaviourSearch.ddd = (pickerDdd.SelectedItem as UpLive.Mvc.CtyCity.CtyCityModel).ctyDdd;
            BehaviourSearch.region = (pickerRegion.SelectedItem as UpLive.Mvc.RegRegion.RegRegionModel).regId;
            if (pickerProduct.SelectedItem != null)
                BehaviourSearch.product = (pickerProduct.SelectedItem as UpLive.Mvc.PrdProduct.PrdProductModel).prdId;
            // At permission 1 no promoter picker exists, so users at this level search only their
            // own sales as promoter, with no supervisor filter.
            if (BehaviourUser.permission == 1)
            {
                BehaviourSearch.promoter = BehaviourUser.id;
                BehaviourSearch.supervisor = null;
            }
            else
            {
                BehaviourSearch.promoter = (pickerPromotor.SelectedItem as UpLive.Mvc.UsrUser.UsrUserModel).usrId;
                // A supervisor is fixed to their own id; other users take the supervisor picker's
                // choice, or keep the current value when nothing is selected.
                if (BehaviourUser.permission == UserBehaviourPermission.SUPERVISOR)
                    BehaviourSearch.supervisor = BehaviourUser.id;
                else if (pickerSupervisor.SelectedItem != null)
                    BehaviourSearch.supervisor = (pickerSupervisor.SelectedItem as UpLive.Mvc.UsrUser.UsrUserModel).usrId;
            }
        }
        protected override void OnDisappearing()
        {
            // Leaving without a search, such as going back, drops the promoter and supervisor
            // filters.
            if (!SearchClicked)
            {
                BehaviourSearch.promoter = null;
                BehaviourSearch.supervisor = null;
            }
            // Ends the sales-data subscription made in the constructor; OnAppearing does not
            // subscribe again.
            RequestSal.onSalesDataUpdated -= dataUpdated;
            UiPageManager.clearCurrentPage();
        }
    }
}
