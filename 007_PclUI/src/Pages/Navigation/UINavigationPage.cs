/*
 * Provides a ContentPage base that hides the platform navigation bar and builds its own layout. A
 * single-cell Root grid holds a vertical Stack, and a content Grid sits inside that Stack. An
 * optional activity indicator sits on top of the Stack in the same cell. The constructor stores
 * the indicator colors before laying out, because the layout step reads them to decide whether to
 * create the indicator. Callers add their own bar afterwards through InitNavigation, which places
 * a UINavigationBar into the Stack.
 */
using Xamarin.Forms;
using PclUI.Extensions;

namespace PclUI.Pages.Navigation
{
    public class UINavigationPage : ContentPage
    {
        #region Properties

        /// <summary>
        /// These are double-valued bindable properties with a default of 0.0 and OneWay binding. No
        /// property-changed or validation callbacks are given.
        /// </summary>
        public static readonly BindableProperty FullWidthProperty = BindableProperty.Create("FullWidth", typeof(double), typeof(UINavigationPage), 0.0, BindingMode.OneWay, null, null, null, null);
        public static readonly BindableProperty FullHeightProperty = BindableProperty.Create("FullHeight", typeof(double), typeof(UINavigationPage), 0.0, BindingMode.OneWay, null, null, null, null);
        public static readonly BindableProperty CurrentHeightProperty = BindableProperty.Create("CurrentHeight", typeof(double), typeof(UINavigationPage), 0.0, BindingMode.OneWay, null, null, null, null);


        #endregion

        #region Componentes

        public Grid Root;
        public Grid Grid;

        public StackLayout Stack;

        public UINavigationBar NavigationBar;

        public UIActivityIndicatorSimple Indicator;
        public Color? IndicatorBackgroundColor;
        public Color? IndicatorForegroundColor;
        #endregion

        #region Construtor

        /// <summary>
        /// Colors must be set before InitLayout. InitLayout calls InitIndicator, which reads them.
        /// </summary>
        public UINavigationPage(Color? indicatorBackgroundColor = null, Color? indicatorForegroundColor = null)
        {
            InitColors(indicatorBackgroundColor, indicatorForegroundColor);

            InitLayout();
        }

        #endregion

        #region Inicializadores
        private void InitColors(Color? indicatorBackgroundColor = null, Color? indicatorForegroundColor = null)
        {
            if(indicatorBackgroundColor.HasValue)
                IndicatorBackgroundColor = indicatorBackgroundColor.Value;

            if (indicatorForegroundColor.HasValue)
                IndicatorForegroundColor = indicatorForegroundColor.Value;
        }
        /// <summary>
        /// The Root null check lets the method run only once per instance, even if it is called
        /// again.
        /// </summary>
        private void InitLayout()
        {
            if (Root == null)
            {
                // Hiding the NavigationPage bar leaves UINavigationBar as the only visible bar
                // when this page is pushed.
                NavigationPage.SetHasNavigationBar(this, false);

                Root = new Grid()
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,

                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };

                Root.AddRow(GridUnitType.Star);
                Root.AddColumn(GridUnitType.Star);

                Stack = new StackLayout()
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Vertical,

                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };

                Root.AddChild(Stack, 1, 1, 1, 1);

                //Initialize Indicator
                #region Indicator

                InitIndicator();

                #endregion

                GridInit();

                Content = Root;
            }
        }


        /// <summary>
        /// The indicator is created only when both colors were given. If either is missing,
        /// Indicator stays null. Because it is added to Root after Stack with the same AddChild
        /// arguments, it is drawn over the Stack.
        /// </summary>
        public void InitIndicator()
        {
            if(IndicatorBackgroundColor != null && IndicatorForegroundColor != null)
            {
                Indicator = new UIActivityIndicatorSimple(
                    IndicatorBackgroundColor.Value,
                    IndicatorForegroundColor.Value
                );

                Root.AddChild(Indicator, 1, 1, 1, 1);
            }
        }

        /// <summary>
        /// Needs Stack to exist, which the constructor guarantees. Without Stack, the bar would be
        /// built but never shown.
        /// </summary>
        public void InitNavigation(string title, bool hasBack, string imageSourceBack, string imageSourceMenu, string fontFamily, double fontSize, Color colorText, Color colorBackground, Color colorSeparator)
        {
            NavigationBar = new UINavigationBar(title, hasBack, imageSourceBack, imageSourceMenu, fontFamily, fontSize, colorText, colorBackground, colorSeparator);

            NavigationBarAdd();
        }

        /// <summary>
        /// Skipped when Grid already exists. If Stack is null, the Grid is created but not placed
        /// on the page.
        /// </summary>
        public void GridInit()
        {
            if (Grid == null)
            {
                Grid = new Grid()
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,

                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                };

                if(Stack != null)
                    Stack.AddChild(Grid, -1);
            }
        }

        #endregion

        #region Metodos

        void NavigationBarAdd()
        {
            if (Stack == null)
                return;

            Stack.AddChild(NavigationBar, 0);
        }
        
        #endregion

        #region Eventos

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        #endregion
    }
}
