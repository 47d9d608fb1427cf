/*
 * Shows the login logo centred in a one-cell grid, with an indicator coloured red and white that
 * starts spinning straight after construction.
 */
using System;
using PclUI.Extensions;
using PclUI.Pages.Navigation;
using UpLive.UI.Constants;
using UpLive.UI.Extensions;
using Xamarin.Forms;

namespace UpLive.UI.Pages.Splash
{
	public class SplashPage : UINavigationPage
	{
		public SplashPage() : base(null, null)
		{
			this.DefaultIndicator(ColorPalette.RED, ColorPalette.WHITE, ColorPalette.WHITE);

			Grid.AddRow(GridUnitType.Star);

			Grid.AddColumn(GridUnitType.Star);

			Image splashLogo = new Image
			{
				Source = "login_logo",
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
			};

			Grid.AddChild(splashLogo, 1, 1);

			// A constructor cannot await, so Show is queued to run on the main thread instead.
			Device.BeginInvokeOnMainThread(async () =>
			{
				await Indicator.Show();
			});
		}
	}
}
