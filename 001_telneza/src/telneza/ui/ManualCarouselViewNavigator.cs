/*
 * Draws a horizontal row of page indicators for a ManualCarouselView, one per page; tapping an
 * indicator switches the carousel to that page. With no image names set, each indicator is a
 * circle ShapeView, coloured ColorOn for the current page and ColorOff otherwise, and tapped
 * through a gesture recognizer. With image names set, each indicator is a Button showing ImageOn
 * or ImageOff. The constructors subscribe to the carousel's page-added and page-selected events,
 * and each event rebuilds all indicators from PageCount and CurrentPage.
 */
using System;
using System.Collections.Generic;
using DrawShape;
using Xamarin.Forms;

namespace telneza.ui
{
	public class ManualCarouselViewNavigator : StackLayout
	{
		List<View> Items;
		ManualCarouselView Carousel;
		Color ColorOn { get; set; }
		Color ColorOff { get; set; }
		string ImageOn { get; set; }
		string ImageOff { get; set; }

		/// <summary>
		/// Colour mode: the image names stay null, so Draw builds circles, and the spacing between
		/// them is half the given height.
		/// </summary>
		public ManualCarouselViewNavigator (ManualCarouselView CarouselView, Color colorOn, Color colorOff, double heightRequest)
		{
			if (CarouselView == null)
				throw new Exception ("The Carousel component must already have been initialised before creating the Navigator...");

			ColorOn = colorOn;
			ColorOff = colorOff;
			Carousel = CarouselView;
			HeightRequest = heightRequest;
			Spacing = HeightRequest * 0.5;
			Orientation = StackOrientation.Horizontal;
			VerticalOptions = LayoutOptions.Center;
			HorizontalOptions = LayoutOptions.Center;

			Init ();
		}

		/// <summary>
		/// Image mode with a fixed height of 20, which gives a spacing of 10. Passing two empty
		/// names falls back to circle mode.
		/// </summary>
		public ManualCarouselViewNavigator (ManualCarouselView CarouselView, string imgOn = "carouselNavigatorOn", string imgOff = "carouselNavigatorOff")
		{
			if (CarouselView == null)
				throw new Exception ("The Carousel component must already have been initialised before creating the Navigator...");

			ImageOn = imgOn;
			ImageOff = imgOff;
			Carousel = CarouselView;
			HeightRequest = 20;
			Spacing = HeightRequest * 0.5;
			Orientation = StackOrientation.Horizontal;
			VerticalOptions = LayoutOptions.Center;
			HorizontalOptions = LayoutOptions.Center;

			Init ();
		}

		void Init ()
		{
			InitEvents ();
			Draw ();
		}

		void InitEvents ()
		{
			Carousel.OnPageAdded += Draw;
			Carousel.OnPageSelected += SelectItem;
		}

		/// <summary>
		/// Rebuilds every indicator from scratch. With 3 pages and CurrentPage 1, the middle
		/// indicator gets the on colour or image and the other two get the off ones.
		/// </summary>
		void Draw ()
		{
			if (Items == null)
				Items = new List<View> ();

			Children.Clear ();
			for (var i = 0; i < Carousel.PageCount; i++)
			{
				// The lambda captures this per-iteration copy because the for variable is shared
				// across iterations. Without the copy, every command would receive PageCount.
				var _i = i;
				View btnItem = null;
				var command = new Command (() => Carousel.ChangePage (_i));

				if (string.IsNullOrEmpty (ImageOn) && string.IsNullOrEmpty (ImageOff))
				{
					// Setting WidthRequest equal to HeightRequest gives each circle a square box.
					btnItem = new ShapeView { Color = (i == Carousel.CurrentPage ? ColorOn : ColorOff), ShapeType = ShapeType.Circle, WidthRequest = HeightRequest };
					var ges = new TapGestureRecognizer { NumberOfTapsRequired = 1, Command = command };
					btnItem.GestureRecognizers.Add (ges);
				}
				else
				{
					btnItem = new Button { Image = (i == Carousel.CurrentPage ? ImageOn : ImageOff), Command = command };
				}

				Items.Add (btnItem);
				Children.Add (btnItem);
			}
		}

		/// <summary>
		/// The page argument isn't needed here, because Draw reads CurrentPage from the carousel.
		/// </summary>
		void SelectItem (int page)
		{
			Draw ();
		}

		void SetSelected (View item, bool isSelected)
		{
			if (item is Button)
			{
				(item as Button).Image = isSelected ? ImageOn : ImageOff;
			}
			else if (item is ShapeView)
			{
				var shape = item as ShapeView;
				if (shape != null)
					shape.Color = isSelected ? ColorOn : ColorOff;
			}
		}

		void DeselectAll ()
		{
			foreach (var item in Items)
			{
				SetSelected (item, false);
			}
		}
	}
}
