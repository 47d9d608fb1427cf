/*
 * A collapsible filter panel built as a one-column Grid of fixed 40-unit rows: a title, cascading
 * picker pairs chosen by the user's permission level, a date range and a search button. Each
 * picker change writes into the shared FilterData and reloads the dependent right-hand picker,
 * clearing the selections below it in the chain. Tapping the search button collapses the panel and
 * passes FilterData to OnFilterAction subscribers. When animation is enabled, the panel starts
 * pushed down by all but one row's height and slides up shortly after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PclData.Business.Database;
using PclUI;
using PclUI.Extensions;
using Xamarin.Forms;
using UpLive.UI.Components.Selectors;
using UpLive.UI.Constants;
using UpLive.Business.Core;
using MiviTec.Database;
using UpLive.Business.Data;
using UpLive.Business.Core.Filters;
using UpLive.Business.Core.Login;

namespace UpLive.UI.Components.Sections
{
    public class SectionFilters : Grid
    {
        /// <summary>
        /// Fixed at construction; when false there are no arrows, shadow or toggle taps, and
        /// ToggleShow does nothing.
        /// </summary>
        private Boolean CanAnimate;
        /// <summary>
        /// Starts false and is flipped by each ToggleShow call; true means the panel is slid fully
        /// into view.
        /// </summary>
        private Boolean IsShowing;
        private ItemPickerPair RegionDdd, SupervisorPromotor, ProductValueRange;
        private Image Shadow;
        private Label Title;
        private TintedImage ArrowUp, ArrowDown;
        /// <summary>
        /// If several handlers subscribe, invoking the event returns only the last handler's task,
        /// so Search awaits only that one.
        /// </summary>
        public delegate Task FilterAction(UserDataFilter filter);
        public event FilterAction OnFilterAction;


        public SectionFilters(Boolean canAnimate)
        {
            // The order of the calls below matters: the label must add row 1 before the arrows and
            // shadow overlay it, InitFilters creates FilterData before InitUserProperties fills
            // it, and InitTap needs Title and both arrows to exist.
            CanAnimate = canAnimate;
            InitDefinitions();

            InitLabel();
            InitFilters();
            InitImages();
            InitShadow();
            InitSearchButton();

            InitUserProperties();

            InitTap();

            if (CanAnimate)
            {
                // Duration 0 moves the panel at once, and this runs after every row is added. For
                // example, a manager gets six rows (title, region, supervisor, product, dates,
                // search), so the offset is 5 × 40 = 200.
                this.TranslateTo(0, (RowDefinitions.Count - 1) * 40, 0);
                Device.BeginInvokeOnMainThread(async () => await Appear());
            }
        }


        public UserDataFilter FilterData { get; set; }
        private void InitUserProperties()
        {
            // If the logged-in user is not in the local database, no permission-based preset is
            // applied.
            var user = DbContext.GetObject<usr_user>(LoginController.User.Id);
            if (user == null)
                return;

            if (LoginController.Permission == LoginController.Permissions.Promoter)
            {
                // A promoter has no supervisor/promoter picker, so the filter is fixed to the user
                // directly.
                FilterData.SetPromoter(user);
                return;
            }
            if (LoginController.Permission == LoginController.Permissions.Supervisor)
            {
                // A supervisor's left picker holds only themself, and the right picker lists only
                // their promoters.
                SupervisorPromotor.InitLeftPicker("Supervisor", new List<usr_user> { user });
                LoadPromoters(user);
                FilterData.SetSupervisor(user);
            }
        }


        private async Task Appear()
        {
            await Task.Delay(250);
            await ToggleShow();
        }


        private void InitSearchButton()
        {
            this.AddRowAbsolute(40);
            var searchButton = DefaultButton.GetLabelButton(GetActionTitle(), -1);
            // Search() is called when the command runs, so the search and the highlight animation
            // proceed together.
            searchButton.AddTapHandler(new Command(async () => await UIAnimations.ClickHighlight(searchButton, Search())));

            // Added last so the search button takes the bottom row.
            this.AddChild(searchButton, RowDefinitions.Count, 1, 1, 1);
        }
        private async Task Search()
        {
            // Collapses the panel first; for a non-animated panel this returns at once.
            await ToggleShow();

            if (OnFilterAction != null)
                await OnFilterAction(FilterData);
        }
        private void InitTap()
        {
            if (CanAnimate)
            {
                var command = new Command(async () => await ToggleShow());

                 // The tap handler on the whole grid means tapping anywhere in the panel toggles
                 // it.
                 this.AddTapHandler(command);
                 Title.AddTapHandler(command);
                 ArrowUp.AddTapHandler(command);
                 ArrowDown.AddTapHandler(command);
            }
        }
        
        private void InitLabel()
        {
            this.AddRowAbsolute(40);
            Title = SectionHelpers.InitLabel("Filtros");
            // RowDefinitions.Count is 1 here, so the title is row 1, the row the arrows and shadow
            // also use.
            this.AddChild(Title, RowDefinitions.Count, 1, 1, 1);
        }
        private void InitImages()
        {
            if (CanAnimate)
            {
                ArrowUp = new TintedImage
                {
                    Margin = new Thickness(15, 0),
                    Source = "arrow_up",
                    TintColor = ColorPalette.WHITE,
                    WidthRequest = 15, HeightRequest = 15,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                };

                // Starts invisible, so only the up arrow shows while the panel is collapsed.
                ArrowDown = new TintedImage
                {
                    Margin = new Thickness(15, 0),
                    Source = "arrow_down",
                    Opacity = 0,
                    TintColor = ColorPalette.WHITE,
                    WidthRequest = 15, HeightRequest = 15,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                };

                this.AddChild(ArrowUp, 1, 1, 1, 1);
                this.AddChild(ArrowDown, 1, 1, 1, 1);
            }
        }
        private void InitShadow()
        {
            if (CanAnimate)
            {
                Shadow = new Image
                {
                    Aspect = Aspect.AspectFill,
                    Source = "shadow",
                    HeightRequest = 8,
                    VerticalOptions = LayoutOptions.Start,
                    InputTransparent = true,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                // Shifted up by its own height so it sits just above the panel's top edge;
                // InputTransparent lets taps pass through it.
                this.AddChild(Shadow, 1, 1, 1, 1);
                Shadow.TranslationY = -Shadow.HeightRequest;
            }
        }



        private void InitFilters()
        {
            FilterData = new UserDataFilter();
            var permission = LoginController.Permission;

            // The comparisons rely on the permission enum's order: only ranks above Supervisor get
            // the region/DDD pair, and only ranks above Promoter get the supervisor/promoter pair.
            if (permission > LoginController.Permissions.Supervisor)
            {
                RegionDdd = new ItemPickerPair("RegionDdd");
                RegionDdd.OnLeftChanged += LoadDdd;
                RegionDdd.OnRightChanged += LoadSupervisors;

                RegionDdd.InitLeftPicker("Região", Db.All<reg_region>(false));
                RegionDdd.InitRightPicker("Ddd", Ddds.All());

                this.AddRowAbsolute(40);
                this.AddChild(RegionDdd, RowDefinitions.Count, 1, 1, 1);
            }
            if (permission > LoginController.Permissions.Promoter)
            {
                SupervisorPromotor = new ItemPickerPair("SupervisorPromotor");
                SupervisorPromotor.OnLeftChanged += LoadPromoters;
                SupervisorPromotor.OnRightChanged += FilterData.SetPromoter;

                // The flag passed says whether the user is a manager.
                SupervisorPromotor.InitLeftPicker("Supervisor", Users.GetSupervisors(permission == LoginController.Permissions.Manager));
                SupervisorPromotor.InitRightPicker("Promotor", Users.GetPromoters());

                this.AddRowAbsolute(40);
                this.AddChild(SupervisorPromotor, RowDefinitions.Count, 1, 1, 1);
            }

            ProductValueRange = new ItemPickerPair("ProdutoValue");
            ProductValueRange.OnLeftChanged += LoadValueRange;
            ProductValueRange.OnRightChanged += FilterData.SetValueRange;
            ProductValueRange.InitLeftPicker("Produto", Db.All<prd_product>(true));
            // The value range list stays empty until a product is chosen in LoadValueRange.
            ProductValueRange.InitRightPicker("Faixa de Valor", new List<vlr_value_range>());

            this.AddRowAbsolute(40);
            this.AddChild(ProductValueRange, RowDefinitions.Count, 1, 1, 1);

            var datePicker = new DatePickerPair("DatePeriod", "De", "Até");
            datePicker.OnDateFromChanged += FilterData.SetDateFrom;
            datePicker.OnDateToChanged += FilterData.SetDateTo;

            this.AddRowAbsolute(40);
            this.AddChild(datePicker, RowDefinitions.Count, 1, 1, 1);
            // Seeds the filter with the picker's current dates so a date range is set before the
            // user changes either one.
            FilterData.SetDateFrom(datePicker.GetDate(true));
            FilterData.SetDateTo(datePicker.GetDate(false));
        }
        private void InitDefinitions()
        {
            this.AddColumn(GridUnitType.Star);

            Margin = new Thickness(0);
            RowSpacing = 0;
            ColumnSpacing = 0;
            BackgroundColor = ColorPalette.WHITE;

            VerticalOptions = LayoutOptions.EndAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }


        public void LoadDdd(object region)
        {
            FilterData.SetRegion(region);
            // A null or non-region argument, or a region with a null reg_id, gives 0, which means
            // all DDDs are listed.
            var regionId = (region is reg_region ? (region as reg_region).reg_id : null) ?? 0;

            if (regionId == 0)
                RegionDdd.InitRightPicker("Ddd", Ddds.All());
            else
                RegionDdd.InitRightPicker("Ddd", Ddds.GetDddFromRegion(regionId));

            // The chain runs region, then DDD, then supervisor, then promoter. The DDD is cleared,
            // then LoadSupervisors(null) reloads the supervisor lists for the region alone.
            FilterData.SetDdd(null);
            LoadSupervisors(null);
        }
        public void LoadSupervisors(object ddd)
        {
            FilterData.SetDdd(ddd);
            var dddId = (ddd is cty_city ? (ddd as cty_city).cty_ddd : null) ?? 0;
            // With no region chosen this is 0, so the region-based queries below get 0.
            var regionId = FilterData.Region?.reg_id ?? 0;

            if (LoginController.Permission == LoginController.Permissions.Manager)
            {
                // A chosen DDD narrows the lists more than the region does, so it takes
                // precedence.
                if (dddId == 0)
                {
                    SupervisorPromotor.InitLeftPicker("Supervisor", Users.GetSupervisorsFromRegion(regionId));
                    SupervisorPromotor.InitRightPicker("Promotor", Users.GetPromotersFromRegion(regionId));
                }
                else
                {
                    SupervisorPromotor.InitLeftPicker("Supervisor", Users.GetSupervisorsFromDdd(dddId));
                    SupervisorPromotor.InitRightPicker("Promotor", Users.GetPromotersFromDdd(dddId));
                }
            }
            else
            {
                // For any other rank, the left picker holds only the logged-in user, selected, and
                // the right picker holds that user's promoters.
                var sup = Users.Get(LoginController.Id);
                SupervisorPromotor.InitLeftPicker("Supervisor", new List<usr_user> { sup });
                SupervisorPromotor.SelectFirstItem(true);
                SupervisorPromotor.InitRightPicker("Promotor", Users.GetPromotersFromSupervisor(LoginController.User.Id));
            }

            // Whatever was picked before no longer fits the reloaded lists, so both are cleared.
            FilterData.SetSupervisor(null);
            FilterData.SetPromoter(null);
        }
        public void LoadPromoters(object supervisor)
        {
            FilterData.SetSupervisor(supervisor);
            var superId = (supervisor is usr_user ? (supervisor as usr_user).usr_id : null) ?? 0;

            // With no supervisor (id 0) every promoter is offered; otherwise only that
            // supervisor's promoters are offered.
            if (superId == 0)
                SupervisorPromotor.InitRightPicker("Promotor", Users.GetPromoters());
            else
                SupervisorPromotor.InitRightPicker("Promotor", Users.GetPromotersFromSupervisor(superId));

            FilterData.SetPromoter(null);
        }
        public void LoadValueRange(object product)
        {
            FilterData.SetProduct(product);
            var prdId = (product is prd_product ? (product as prd_product).prd_id : null) ?? 0;

            if (prdId == 0)
                ProductValueRange.InitRightPicker("Faixa de Valor", new List<vlr_value_range>());
            else
            {
                // Loads only the ranges whose prd_id matches the chosen product.
                var valueRanges = Db.QueryLinq<vlr_value_range>(v => v.prd_id == prdId, false);
                ProductValueRange.InitRightPicker("Faixa de Valor", valueRanges);
            }

            // A range from the previous product would not match, so it is cleared.
            FilterData.SetValueRange(null);
        }


        public async Task ToggleShow()
        {
            if (!CanAnimate)
                return;

            // The state is flipped before the animations start, so a tap during a running toggle
            // reverses the target at once.
            IsShowing = !IsShowing;
            // All three 250 ms animations run together. When showing, the down arrow fades in and
            // the panel moves to 0. When hiding, it moves back by (rows − 1) × 40, for example 160
            // for five rows.
            await Task.WhenAll(new Task<bool>[]
            {
                ArrowUp.FadeTo(IsShowing ? 0 : 1, 250, Easing.CubicInOut),
                ArrowDown.FadeTo(IsShowing ? 1 : 0, 250, Easing.CubicInOut),
                this.TranslateTo(0, IsShowing ? 0 : (RowDefinitions.Count - 1) * 40, 250, Easing.CubicInOut)
            });
        }

        private String GetActionTitle()
        {
            // The animated panel's button reads "Filtrar"; the static one reads "Pesquisar".
            return CanAnimate ? "Filtrar" : "Pesquisar";
        }
    }
}
