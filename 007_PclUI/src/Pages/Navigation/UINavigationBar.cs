/*
 * Builds a custom navigation bar as a Grid. A 54-unit row holds a left icon and the title, and a
 * 1-unit row holds a separator, over columns split 20/60/20. The constructor stores every setting
 * in fields before calling Init and InitLabel, because those methods read the fields. HasBack
 * decides both which image the left icon shows and which event a tap on the left area raises. The
 * tap goes to a BoxView laid over the icon, not to the icon itself.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using PclUI.Extensions;

namespace PclUI.Pages.Navigation
{
    public class UINavigationBar : Grid
    {
        public TintedImage LeftIcon;
        public BoxView LeftButton;
        public BoxView Separator;
        public Label LabelTitle;

        /// <summary>
        /// The initializer runs before the constructor body, so both icon variants are built at 25.
        /// Changing this field after construction does not resize the icon that already exists.
        /// </summary>
        public double IconSizeRequest = 25;

        Color ColorText;
        Color ColorSeparator;
        Color ColorBackground;

        double FontSize;

        string FontFamily;
        string ImageSourceBack;
        string ImageSourceMenu;

        bool HasBack;

        #region Eventos dos Clicks

        /// <summary>
        /// Back handlers return a Task, but LeftButtonClicked does not await it. The tap handler
        /// therefore returns as soon as the handler reaches its first await.
        /// </summary>
        public delegate Task BackButtonClicked();

        public event BackButtonClicked OnBackButtonClicked;

        public delegate void MenuButtonClicked();

        public event MenuButtonClicked OnMenuButtonClicked;
        
        #endregion

        #region Construtor

        public UINavigationBar(
            string text,
            bool hasBack,

            string imageSourceBack,
            string imageSourceMenu,

            string fontFamily,
            double fontSize,

            Color colorText,
            Color colorBackground,
            Color colorSeparator)
        {
            HasBack = hasBack;

            FontSize = fontSize;
            FontFamily = fontFamily;

            ColorText = colorText;
            ColorSeparator = colorSeparator;
            ColorBackground = colorBackground;

            ImageSourceBack = imageSourceBack;
            ImageSourceMenu = imageSourceMenu;

            Init();
            InitLabel(text);
        }
        #endregion

        #region Methodos de Inicialização

        /// <summary>
        /// InitDefinitions runs first so rows and columns exist before children are placed.
        /// InitButton runs after the icon so the button is added on top of it.
        /// </summary>
        void Init()
        {
            InitDefinitions();

            if (HasBack)
                InitBack();
            else
                InitMenu();

            InitButton();
            InitSeparator();
        }

        /// <summary>
        /// Only the back variant gets an AutomationId, so UI tests can find the back action but not
        /// the menu icon.
        /// </summary>
        void InitBack()
        {
            LeftIcon = new TintedImage()
            {
                Source = ImageSourceBack,
                AutomationId = "navigation-action",

                WidthRequest = IconSizeRequest,
                HeightRequest = IconSizeRequest,

                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };

            this.AddChild(LeftIcon, 1, 1, 1, 1);
        }

        void InitMenu()
        {
            LeftIcon = new TintedImage()
            {
                Source = ImageSourceMenu,

                WidthRequest = IconSizeRequest,
                HeightRequest = IconSizeRequest,

                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };

            this.AddChild(LeftIcon, 1, 1, 1, 1);
        }

        /// <summary>
        /// The BoxView gets the same AddChild arguments as LeftIcon and is added later, so it lies
        /// over the icon and is the element that receives taps.
        /// </summary>
        void InitButton()
        {
            LeftButton = new BoxView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

			LeftButton.AddTapHandler(new Command(() => LeftButtonClicked()), 1);
			this.AddChild(LeftButton, 1, 1, 1, 1);
        }

        void InitLabel(string text)
        {
            LabelTitle = new Label()
            {
                Text = text,
                FontSize = FontSize,

                TextColor = ColorText,
                FontFamily = FontFamily,

                FontAttributes = FontAttributes.Bold,

                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,

                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };

            this.AddChild(LabelTitle, 1, 2, 1, 1);
        }

        void InitSeparator()
        {
            Separator = UISeparator.Horizontal(ColorSeparator, 1);
            this.AddChild(Separator, 2, 1, 1, 3);
        }

        void InitDefinitions()
        {
            // The 1-unit second row matches the 1-unit height that InitSeparator requests for
            // Separator.
            this.AddRowAbsolute(54);
            this.AddRowAbsolute(1);

            this.AddColumnPercentage(0.2);
            this.AddColumnPercentage(0.6);
            this.AddColumnPercentage(0.2);

            RowSpacing = ColumnSpacing = 0;

            BackgroundColor = ColorBackground;

            VerticalOptions = LayoutOptions.Start;
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        #endregion

        #region Eventos

        /// <summary>
        /// HasBack never changes after construction, so a bar built with a back icon never raises
        /// OnMenuButtonClicked. The same holds the other way. With no subscriber, a tap does
        /// nothing.
        /// </summary>
        void LeftButtonClicked()
        {
            if (HasBack)
            {
                if (OnBackButtonClicked == null)
                    return;

                OnBackButtonClicked();
            }
            else
            {
                if(OnMenuButtonClicked != null)
                    OnMenuButtonClicked();
            }
        }

        #endregion
    }
}
