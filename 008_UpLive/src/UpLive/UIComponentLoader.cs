/*
 * Grid that stretches to fill its parent and holds a single private ActivityIndicator in its one
 * star-sized row and column.
 */
using Xamarin.Forms;
using ValmeNia;
using XLabs.Forms.Controls;

namespace UpLive
{
	public class UIComponentLoader : Grid
	{
		ActivityIndicator Indicator;

		public UIComponentLoader()
		{
			Init();
		}

		void Init()
		{
			this.addRow(GridUnitType.Star);
			this.addColumn(GridUnitType.Star);
			this.VerticalOptions = LayoutOptions.FillAndExpand;
			this.HorizontalOptions = LayoutOptions.FillAndExpand;

			Indicator = new ActivityIndicator();

			this.addChild(Indicator, 1, 1);
		}
	}
}
