/*
 * Builds Xamarin.Forms pieces for list screens: two row templates and a styled title label. Each
 * template's factory creates new controls for every cell it produces. The labels bind to
 * properties of the row's item by name: "stringValue" for sale rows, "name" and "lastLocationTime"
 * for promoter rows.
 */
using System;
using Xamarin.Forms;
using UpLive.Collection.Sal;

namespace UpLive.UI.Templates
{
	public static class UiTemplates
	{
		/// <summary>
		/// Passing null for functionDelete gives rows with no context action.
		/// </summary>
		public static DataTemplate saleEntry (EventHandler functionDelete)
		{
			return new DataTemplate (() => {
				var labelValue = new Label {   
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Center
				};
				labelValue.SetBinding (Label.TextProperty, "stringValue");

				var cell = new XLabs.Forms.Controls.ExtendedViewCell {
					SeparatorColor = Color.Black,
					ShowDisclousure = true,
					ShowSeparator = true,
					SeparatorPadding = new Thickness(0, 0, 0, 0),
				};

				if (functionDelete != null) {
					var delete = new MenuItem { Text = "Remover" , IsDestructive = true};
					// Binding "." sets the item itself as the CommandParameter, so the delete
					// handler can read the row's item from the MenuItem sender.
					delete.SetBinding (MenuItem.CommandParameterProperty, new Binding ("."));
					delete.Clicked += functionDelete;
					cell.ContextActions.Add(delete);
				}

				cell.View = labelValue;
				return cell;
			});
		}
		
		/// <summary>
		/// Returns null if building the label throws, so callers may receive null instead of a
		/// label.
		/// </summary>
		public static Label getTitleLabel(string text)
		{
			try
			{
				return new Label ()
				{
					Text = text,
					TextColor = UiColorPallete.WHITE,
					FontAttributes = FontAttributes.Bold,
					BackgroundColor = UiColorPallete.RED,
					VerticalOptions = LayoutOptions.End,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Center
				};
			}
			catch (Exception)
			{
				return null;
			}
		}

		public static DataTemplate promotersWithDate()
		{
			return new DataTemplate (() => {
				var labelValue = new Label {   
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Center
				};
				labelValue.SetBinding (Label.TextProperty, "name");

				var labelDate = new Label {   
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalTextAlignment = TextAlignment.Center
				};
				labelDate.SetBinding (Label.TextProperty, "lastLocationTime");


				// The name and time labels sit side by side in one horizontal row, and each
				// expands to share the width.
				var stackMain = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					VerticalOptions = LayoutOptions.FillAndExpand, 
					HorizontalOptions = LayoutOptions.FillAndExpand
				};

				stackMain.Children.Add (labelValue);
				stackMain.Children.Add (labelDate);

				return new XLabs.Forms.Controls.ExtendedViewCell {
					View = stackMain,
					ShowSeparator = true,
					SeparatorColor = Color.Black,
					ShowDisclousure = true,
					SeparatorPadding = new Thickness (0, 0, 0, 0),
				};
			});
		}
	}
}
