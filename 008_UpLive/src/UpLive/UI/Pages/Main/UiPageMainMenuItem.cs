/*
 * Tappable menu entry: a padded grid with one row and one column holding a white label, plus a red
 * rounded box kept as a highlight. A tap raises the static onMenuClose event, then the static
 * OnItemClicked event, then runs the item's command. Every item subscribes RemoveBackground to
 * OnItemClicked, so one tap strips the highlight from all subscribed items before the command
 * runs. An item with a null command ignores taps and raises neither event.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using ValmeNia;

namespace UpLive.UI.Pages.Main
{
	public class UiPageMainMenuItem : Grid
	{
		public string label;
		public Command command;
		internal Label component;
		internal RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView Background;
		public UiPageMainMenuItem(string text, Command command, double fontSize = 18d, bool isBold = false)
		{
			label = text;
			this.command = command;
			this.Padding = 5;
			this.addRow(GridUnitType.Star);
			this.addColumn(GridUnitType.Star);
			init(fontSize);
		}

		public delegate void MenuCloseEvent();
		public static event MenuCloseEvent onMenuClose;

		public delegate void ItemClicked();
		public static event ItemClicked OnItemClicked;

		void init(double fontSize)
		{
			component = new Label()
			{
				Text = label,
				FontSize = fontSize,
				TextColor = Color.White,
				BackgroundColor = Color.Transparent,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.StartAndExpand
			};

			this.Background = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView{ CornerRadius = 10, BackgroundColor = Color.Red, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };

			this.addChild(component, 1, 1);

			this.GestureRecognizers.Add(new TapGestureRecognizer()
			{
				Command = new Command(() => actionClick()),
			});

			// The static event keeps a reference to this item until RemoveEvent is called, so a
			// discarded item still gets click notifications until then.
			UiPageMainMenuItem.OnItemClicked += RemoveBackground;
		}

		public void RemoveEvent(){
			UiPageMainMenuItem.OnItemClicked -= RemoveBackground;
		}

		void actionClick()
		{
			if (command != null)
			{
				if (UiPageMainMenuItem.onMenuClose != null)
				{
					UiPageMainMenuItem.onMenuClose();
				}

				if (UiPageMainMenuItem.OnItemClicked != null)
				{
					UiPageMainMenuItem.OnItemClicked();
				}

				command.Execute(null);
			}
		}

		void AddBackground(){
			this.Children.Remove(component);
			this.addChild(this.Background, 1, 1);
			this.addChild(component, 1, 1);
		}

		void RemoveBackground(){
			// Children.Remove returns false when the box is not a child, so an item without the
			// highlight is left unchanged.
			if (this.Background != null) {
				this.Children.Remove (this.Background);
			}
		}
	}
}
