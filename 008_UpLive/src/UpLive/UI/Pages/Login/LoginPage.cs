/*
 * Builds the login screen and runs the sign-in flow. The constructor lays out a logo, a login
 * entry, a numeric password entry and a tapped login button in one stacked region of the page
 * grid. Tapping the button checks both fields in turn, authenticates with the upper-cased login
 * under a busy indicator, reports the response through the alert manager, and opens the main page
 * only on an error-free, logged-in result. A text-changed handler keeps the password at four
 * characters or fewer.
 */
using System;
using System.Threading.Tasks;
using PclCommunication.Response;
using PclUI.Extensions;
using PclUI.Managers.Alerts;
using PclUI.Pages.Navigation;
using UpLive.Business.Core.Login;
using UpLive.UI.Actions;
using UpLive.UI.Constants;
using UpLive.UI.Extensions;
using Xamarin.Forms;

namespace UpLive.UI.Pages.Login
{
    public class LoginPage : UINavigationPage
    {
        public Image Logo;
        public Entry FieldLogin;
        public Entry FieldPassword;
        public StackLayout CenterRegion;

        /// <summary>
        /// One shared margin, 20 units left and right and none above or below, used by both entries
        /// and the button so they line up.
        /// </summary>
        private static Thickness MARGIN = new Thickness(20, 0);

        /// <summary>
        /// The order matters: InitCenterRegion puts Logo, FieldLogin and FieldPassword into its
        /// stack, so the image and entries must already exist or the stack would get null children.
        /// </summary>
        public LoginPage() : base()
        {
            InitDefinitions();
            InitImage();
            InitEntries();
            InitCenterRegion();
        }

        private void InitDefinitions()
        {
            this.DefaultIndicator();
            Grid.AddRow(GridUnitType.Star);
            Grid.AddColumn(GridUnitType.Star);
        }

        private void InitImage()
        {
            Logo = new Image()
            {
                Source = "login_logo",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
        }

        private void InitEntries()
        {
            FieldLogin = new Entry()
            {
                Margin = MARGIN,
                Placeholder = "Digite seu login...",
                AutomationId = "text-entry-login",
                BackgroundColor = ColorPalette.WHITE,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            FieldPassword = new Entry()
            {
                Margin = MARGIN,
                Keyboard = Keyboard.Numeric,
                IsPassword = true,
                Placeholder = "Digite sua senha...",
                AutomationId = "text-entry-password",
                BackgroundColor = ColorPalette.WHITE,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // The handler reverts any edit that makes the password longer than four characters.
            FieldPassword.TextChanged += RestrictMaxLength;
        }

        private void InitCenterRegion()
        {
            var button = DefaultButton.GetLabelButton("Login");

            button.Margin = MARGIN;
            button.AutomationId = "button-login";
            button.VerticalOptions = LayoutOptions.End;
            // LoginAction() is called as the argument is built, so the login task starts at once
            // and the highlight animation gets that running task.
            button.AddTapHandler(new Command(async () => await UIAnimations.ClickHighlight(button, LoginAction())));

            CenterRegion = new StackLayout()
            {
                AutomationId = "container-center-panel",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    Logo,
                    FieldLogin,
                    FieldPassword,
                    button
                }
            };

            Grid.AddChild(CenterRegion, 1, 1, 1, 1);
        }

        private async Task LoginAction()
        {
            // Password is checked only after login passes, so at most one validation message shows
            // per tap.
            var validateLogin = await FieldLogin.Validate("Preencha o campo 'Login'");
            if (validateLogin)
            {
                var validatePassword = await FieldPassword.Validate("Preencha o campo 'Senha'");
                if (validatePassword)
                {
                    //Show indicator
                    await Indicator.Show();

                    //Set login action
                    SingleResponse<MiviTec.System.LoggedUser> result =
                        await LoginController.Authenticate(
                            FieldLogin.Text.ToUpperInvariant(),
                            FieldPassword.Text);

                    //Hide Indicator
                    await Indicator.Hide();

                    //Check response
                    await UIAlertManager.CheckRequestResult(result);

                    //Login in success
                    if ((result?.HasErrors ?? true) == false)
                    {
                        if (LoginController.IsLogged)
                            UIActions.MainPage();
                    }
                }
            }
        }

        private void RestrictMaxLength(object sender, TextChangedEventArgs e)
        {
            Entry entry = (Entry)sender;
            // With a limit of 4, typing a fifth digit into "1234" gives "12345", which is over the
            // limit and is put back to "1234".
            int maxLenght = 4;

            if (entry.Text.Length > maxLenght)
            {
                // Detach before restoring the old text so that setting Text does not call this
                // handler again from inside itself, then reattach for later edits.
                entry.TextChanged -= RestrictMaxLength;
                entry.Text = e.OldTextValue;
                entry.TextChanged += RestrictMaxLength;
            }
        }
    }
}
