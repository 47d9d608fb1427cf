/*
 * Builds a collapsible panel, anchored at the bottom, that lists promoter locations and reports
 * loading and selection through two events. On construction it lays out a header row and a list
 * row and pushes itself 200 units down. Then, on the main thread, it waits half a second, slides
 * open and fetches the locations. IsShowing holds the open state that ToggleShow flips while
 * swapping the arrows and sliding the panel. Tapping the panel, the title or either arrow toggles
 * it, and tapping a list item raises OnPromoterLocationSelected and then toggles. Pull-to-refresh
 * reruns the same fetch.
 */
namespace UpLive
{
	using System.Collections.Generic;
	using UpLive.UI.Components.Sections;
	using UpLive.UI.Constants;
	using PclUI.Extensions;
	using Xamarin.Forms;
	using System;
	using System.Threading.Tasks;
	using PclUI.Managers.Alerts;
	using PclCommunication.Response;

	public class SectionPromoters : Grid
	{
		private bool IsShowing;

		private Label Title;
		private ListView Promoters;

		private PclUI.TintedImage ArrowUp;
		private PclUI.TintedImage ArrowDown;

		public delegate void PromoterLocationLoaded(List<PromoterLocationData> locationData);
		public event PromoterLocationLoaded OnPromoterLocationLoaded;

		public delegate void PromoterLocationSelected(PromoterLocationData location);
		public event PromoterLocationSelected OnPromoterLocationSelected;

		public SectionPromoters()
		{
			InitDefinitions();
			InitComponents();
		}

		private void InitDefinitions()
		{
			this.AddRow(GridUnitType.Auto); // header
			this.AddRow(GridUnitType.Star); // list
			this.AddColumn(GridUnitType.Star);

			RowSpacing = 0;
			ColumnSpacing = 0;

			VerticalOptions = LayoutOptions.End;
			HorizontalOptions = LayoutOptions.FillAndExpand;
		}

		private void InitComponents()
		{
			InitHeader();
			InitList();
			InitImages();
			// InitTap must run after InitHeader and InitImages, because it attaches the toggle
			// command to Title and to both arrows.
			InitTap();
			InitPositions();
		}

		private void InitImages()
		{
			ArrowUp = new PclUI.TintedImage()
			{
				Margin = new Thickness(15, 0),
				Source = "arrow_up",
				TintColor = ColorPalette.WHITE,
				WidthRequest = 15,
				HeightRequest = 15,

				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start
			};
			// ArrowDown starts fully transparent, so only the up arrow shows while the panel is
			// collapsed.
			ArrowDown = new PclUI.TintedImage()
			{
				Margin = new Thickness(15, 0),
				Source = "arrow_down",
				Opacity = 0,
				TintColor = ColorPalette.WHITE,
				WidthRequest = 15,
				HeightRequest = 15,

				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start
			};

			this.AddChild(ArrowUp, 1, 1, 1, 1);
			this.AddChild(ArrowDown, 1, 1, 1, 1);
		}

		private void InitHeader()
		{
			Title = SectionHelpers.InitLabel("Promotores", 40);

			this.AddChild(Title, 1, 1, 1, 1);
		}

		private void InitList()
		{
			Promoters = new ListView()
			{
				ItemTemplate = new DataTemplate(typeof(PromoterLocationTemplate)),

				RefreshCommand = new Command(async () =>
				{
					await FetchData();
				}),

				BackgroundColor = ColorPalette.WHITE,
				
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsPullToRefreshEnabled = true
			};

			Promoters.ItemTapped += Promoters_ItemTapped;

			this.AddChild(Promoters, 2, 1, 1, 1);
		}

		private void InitPositions()
		{
			// Zero duration moves the panel to its collapsed offset at once, before Appear slides
			// it up.
			this.TranslateTo(0, 200, 0);

			Device.BeginInvokeOnMainThread(async () =>
			{
				await Appear();
			});
		}

		private void InitTap()
		{
			Command cmd = new Command(async () =>
			{
				await ToggleShow();
			});

			this.AddTapHandler(cmd);
			Title.AddTapHandler(cmd);
			ArrowUp.AddTapHandler(cmd);
			ArrowDown.AddTapHandler(cmd);
		}

		private async Task Appear()
		{
			await Task.Delay(500);
			await ToggleShow();
			await FetchData();
		}

		private async Task FetchData()
		{
			// Clearing ItemsSource first empties the list during the fetch, so a failed or null
			// response leaves it empty.
			Promoters.ItemsSource = null;
			Promoters.IsRefreshing = true;

			BatchResponse<PromoterLocationData> r = await PromotersController.GetLocations();
			Promoters.IsRefreshing = false;

			//check result and set up UI
			await UIAlertManager.CheckRequestResult(r);

			// False for a null response as well as for one with errors, so only a successful
			// answer reaches the sort.
			if (r?.HasErrors == false)
			{
				// Sorting happens before the list is bound and before the event is raised, so the
				// list and listeners get the same name order.
				r.Entities.Sort((x,y)=>x.Name.CompareTo(y.Name));
				Promoters.ItemsSource = r.Entities;

				OnPromoterLocationLoaded?.Invoke(r.Entities);
			}
		}

		private async Task ToggleShow()
		{
			// Flipping first makes the animations target the new state: open fades in the down
			// arrow, fades out the up arrow and slides to offset 0.
			IsShowing = !IsShowing;

			Task[] tasks = new Task[]
			{
				ArrowUp.FadeTo(IsShowing ? 0 : 1, 250, Easing.CubicInOut),
				ArrowDown.FadeTo(IsShowing ? 1 : 0, 250, Easing.CubicInOut),
				this.TranslateTo(0, IsShowing ? 0 : 200, 250, Easing.CubicInOut)
			};

			await Task.WhenAll(tasks);
		}

		private async void Promoters_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			// A tapped item that is not PromoterLocationData reaches listeners as null.
			PromoterLocationData location = e.Item as PromoterLocationData;
			OnPromoterLocationSelected?.Invoke(location);

			Device.BeginInvokeOnMainThread(async () =>
			{
				await ToggleShow();
			});
		}
	}
}
