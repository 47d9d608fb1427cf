/*
 * Shows a page with a street map and a pull-to-refresh list of promoter locations, built only once
 * location checks pass. The constructor queues Init on the main thread. Init either warns and pops
 * the page when location is off or unavailable, or builds the map, list, titles and grid and then
 * loads locations. refreshLocations sends a request, and on success DrawLocations reads the local
 * location collection into both the map pins and the list items. Tapping a list item highlights
 * the matching pin and zooms to it, and while the page is visible each location change recenters
 * the map.
 */
using Syncfusion.SfDataGrid.XForms;
using ValmeNia;
using telneza.data.sqlite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UpLive.Behaviour.Location;
using UpLive.Collection.Lct;
using UpLive.Collection.Usr;
using UpLive.Mvc.LctLocation;
using UpLive.Mvc.UsrUser;
using UpLive.Requests;
using UpLive.UI.Templates;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace UpLive.UI.Pages.WhereAreThePromoters
{
	public class UiPageWhereAreThePromoters : ContentPage
	{
		/// <summary>
		/// Set before a load starts and cleared on each completion path, so that overlapping
		/// pull-to-refresh calls are skipped.
		/// </summary>
		private bool IsLoading;
		private Map map;
		private Grid Grid;
		private Label titlePage;
		private Label titlePromoters;
		private ListView listPromoters;
		/// <summary>
		/// Holds the last tapped list item, which ShowPin and showLocation read.
		/// </summary>
		private LctLocationModel location;

		public UiPageWhereAreThePromoters()
		{
			this.Title = "UpLive!";
			
			UiNavigationPage.clearBackText(this);
			Device.BeginInvokeOnMainThread(async () => { await this.Init(); });
		}

		protected override void OnAppearing()
		{
			// The event is static, so it is subscribed only while the page is visible and removed
			// in OnDisappearing.
			BehaviourLocation.OnLocationChanged += UpdatePosition;
		}

		protected override void OnDisappearing()
		{
			BehaviourLocation.OnLocationChanged -= UpdatePosition;
		}

		private async Task Init()
		{
			if(!BehaviourLocation.IsEnabled)
			{
				await AlertEnableGps();
			}
			else if(!BehaviourLocation.IsAvailable)
			{
				await AlertNoGps();
			}
			else
			{
				await InitContent();
			}
		}
		
		private async Task InitContent()
		{
			InitMap();
			InitList();
			InitTitles();
			// InitGrid runs last because it places the controls that the three calls above create.
			InitGrid();
			Content = Grid;
			
			await refreshLocations();
		}

		private void InitMap()
		{
			var position = BehaviourLocation.PositionMaps;
			map = new Map(MapSpan.FromCenterAndRadius(position, Distance.FromKilometers(1)))
			{
				MapType = MapType.Street,
				IsShowingUser = true,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
		}

		private void InitGrid()
		{
			Grid = UiGrid.getGridFill();
			UiGrid.addColumn(Grid, GridUnitType.Star);
			UiGrid.addRow(Grid, GridUnitType.Auto);
			UiGrid.addRowPercentage(Grid, 0.4);
			UiGrid.addRow(Grid, GridUnitType.Auto);
			UiGrid.addRowPercentage(Grid, 0.6);
			
			// The pre-increment gives title, map, list title and list the values 1 to 4, in the
			// same order as the auto, 40%, auto and 60% rows above.
			var index = 0;
			UiGrid.addChild(Grid, titlePage, ++index, 1);
			UiGrid.addChild(Grid, map, ++index, 1);
			UiGrid.addChild(Grid, titlePromoters, ++index, 1);
			UiGrid.addChild(Grid, listPromoters, ++index, 1);
		}

		private void InitList()
		{
			listPromoters = new ListView
			{
				ItemTemplate = UiTemplates.promotersWithDate(),
				IsRefreshing = false,
				RefreshCommand = new Command( async () => await refreshLocations() ),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsPullToRefreshEnabled = true
			};
			
			listPromoters.ItemTapped += onLocationTapped;
		}

		private void InitTitles()
		{
			titlePage = UiTemplates.getTitleLabel("Onde estão os promotores?");
			titlePromoters = UiTemplates.getTitleLabel("Lista de Promotores");
		}

		private void drawPins(List<LctLocationModel> locations)
		{
			// Every earlier pin is removed so each refresh redraws from scratch.
			while (map.Pins.Count > 0) { map.Pins.RemoveAt(0); }
			foreach (var location in locations)
			{
				var pin = new Pin
				{
					Type = PinType.Place,
					Position = new Position((double)location.lct_latitude.Value, (double)location.lct_longitude.Value),
					Label = CollectionUsr.NameById(location.usrId)
				};
				
				map.Pins.Add(pin);
			}
		}

		private void DrawLocations()
		{
			try
			{
				var locations = CollectionLct.all();
				drawPins(locations);
				
				IsLoading = false;
				listPromoters.ItemsSource = locations;
				listPromoters.IsRefreshing = false;
			}
			catch (Exception)
			{
				// On failure the list is emptied, while pins from drawPins may remain, and the load
				// ends so a later refresh can run.
				listPromoters.ItemsSource = null;
				IsLoading = false;
				listPromoters.IsRefreshing = false;
			}
		}

		private void UpdatePosition()
		{
			try
			{
				// Keeps the current zoom span and moves only the center. Any exception is
				// swallowed, such as the one thrown when the map is still null because Init has
				// not finished.
				map.MoveToRegion(new MapSpan(BehaviourLocation.PositionMaps, map.VisibleRegion.LatitudeDegrees, map.VisibleRegion.LongitudeDegrees));
			}
			catch (Exception)
			{
			}
		}

		private async Task refreshLocations()
		{
			if (!IsLoading)
			{
				IsLoading = true;
				var requests = new RequestsUsr();
				// The list is redrawn only when the request reports success. Otherwise the spinner
				// stops and the old items stay.
				if (await requests.locations())
				{
					DrawLocations();
				}
				else
				{
					IsLoading = false;
					listPromoters.IsRefreshing = false;
				}
			}
		}
		
		private void ShowPin()
		{
			// Pin labels come from CollectionUsr.NameById, so pins are matched to the user's name
			// ignoring case. Non-matching pins are reset to Place, which clears an earlier
			// highlight.
			var user = SQLiteModel.getObject<UsrUserModel>(location.usrId, null);
			if (user != null)
			{
				foreach (var pin in map.Pins)
				{
					if (pin.Label.ToLowerInvariant().Equals(user.usrName.ToLowerInvariant()))
					{
						pin.Type = PinType.SavedPin;
					}
					else
					{
						pin.Type = PinType.Place;
					}
				}
			}
		}

		private void showLocation()
		{
			// Zooms to a 0.2 mile radius around the tapped location.
			map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position((double)location.lct_latitude.Value, (double)location.lct_longitude.Value), Distance.FromMiles(0.2)));
		}

		private void onLocationTapped(object sender, ItemTappedEventArgs e)
		{
			// An item that is not an LctLocationModel yields null, and the tap is then ignored.
			location = listPromoters.SelectedItem as LctLocationModel;
			if (location != null)
			{
				ShowPin();
				showLocation();
			}
		}

		private async Task AlertNoGps()
		{
			await UiAlertManager.Warning("Não há GPS disponível no seu aparelho;;;");
			// The page is popped after the warning because without location access it has no
			// content.
			await UiPageManager.pop();
		}

		private async Task AlertEnableGps()
		{
			await UiAlertManager.Warning("Habilite o gps para continuar...");
			await UiPageManager.pop();
		}
	}
}
