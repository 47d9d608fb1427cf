/*
 * Builds a vertical filter panel whose pickers write each selection into the static
 * BehaviourSearch fields year, month, region, ddd, supervisor and promoter. Every user gets a
 * header and the year and month pickers. What else appears depends on BehaviourUser.permission
 * when the panel is built: MASTER adds region, city and supervisor pickers, and SUPERVISOR adds a
 * promoter picker. The pickers are chained: choosing a region rebuilds the city picker, and
 * choosing a city rebuilds the supervisor picker. Each init sets SelectedIndex after attaching its
 * handler, so this chain also runs during construction and fills BehaviourSearch with defaults.
 */
using System;
using Xamarin.Forms;
using XLabs.Forms.Controls;
using telneza.UI;

using UpLive.Behaviour.Search;
using UpLive.Collection.Cty;
using UpLive.Collection.Reg;
using UpLive.Util.YearMonth;
using UpLive.Collection.Usr;
using UpLive.Behaviour.User;

namespace UpLive.UI.Components.GroupingSelector
{
	public class UiComponentGroupingSelector: StackLayout
	{
		public StackLayout StackSupervisor;
		/// <summary>
		/// Holds the region picker at index 0 and the city picker at index 1, and
		/// ActionRegionSelected depends on that order.
		/// </summary>
		public StackLayout StackRegionDdd;
		public StackLayout StackYearMonth;
		public StackLayout StackPromoter;
		/// <summary>
		/// Only initDdd reads this. The constructor builds the panel at once, so setting it false
		/// afterwards only affects rebuilds caused by a region change, which then skip adding
		/// StackRegionDdd to this layout.
		/// </summary>
		public bool BeingDisplayed = true;

		/// <summary>
		/// Initializes a new instance of the <see cref="UpLive.UI.Components.GroupingSelector.UiComponentGroupingSelector"/> class.
		/// </summary>
		public UiComponentGroupingSelector()
		{
			initGrid ();
		}

		/// <summary>
		/// Inits the grid.
		/// </summary>
		private void initGrid()
		{
			Orientation 				= StackOrientation.Vertical;
			VerticalOptions 			= LayoutOptions.Start;
			HorizontalOptions 			= LayoutOptions.FillAndExpand;

			initHeader ();
			initYearMonth ();

			// initDdd must run before initRegion, because initRegion inserts into StackRegionDdd,
			// which initDdd creates. The last initSupervisor rebuilds the supervisor picker once
			// more from the final region and ddd.
			if(BehaviourUser.permission == UserBehaviourPermission.MASTER)
			{
				initDdd ();
				initRegion ();
				initSupervisor ();
			}

			// The promoter list is filtered by BehaviourSearch.supervisor as it stands at build
			// time. Both branches test the same value, so a supervisor gets no region, city or
			// supervisor pickers.
			if(BehaviourUser.permission == UserBehaviourPermission.SUPERVISOR)
			{
				initPromoter ();
			}
		}

		/// <summary>
		/// Inits the header.
		/// </summary>
		private void initHeader()
		{
			var lblHeader = new Label
			{
				Text 						= "Selecione o Mês/Ano",
				TextColor 					= UiColorPallete.WHITE,
				BackgroundColor 			= UiColorPallete.RED,
				VerticalOptions 			= LayoutOptions.FillAndExpand,
				HorizontalOptions 			= LayoutOptions.FillAndExpand,
				VerticalTextAlignment 		= TextAlignment.Center,
				HorizontalTextAlignment 	= TextAlignment.Center,
				FontAttributes 				= FontAttributes.Bold
			};

			this.addChild (lblHeader);
		}

		/// <summary>
		/// Inits the ddd.
		/// </summary>
		private void initDdd()
		{
			var pickDdd = new ExtendedPicker
			{
				ItemsSource 				= CollectionCty.getDddByRegion (BehaviourSearch.region, true),
				VerticalOptions 			= LayoutOptions.FillAndExpand,
				HorizontalOptions 			= LayoutOptions.FillAndExpand
			};
			// The handler is attached first, so the default city is stored in BehaviourSearch.ddd
			// and the supervisor picker follows it.
			pickDdd.SelectedIndexChanged 	+= ActionDddSelected;
			pickDdd.SelectedIndex 			= 0;

			// An existing stack is reused, so a rebuild from ActionRegionSelected puts the new
			// city picker back at index 1, after the region picker.
			StackRegionDdd					= StackRegionDdd ?? new StackLayout
			{
				Orientation 				= StackOrientation.Horizontal,
				VerticalOptions 			= LayoutOptions.FillAndExpand,
				HorizontalOptions 			= LayoutOptions.FillAndExpand,
			};
			StackRegionDdd.addChild (pickDdd);

			if (BeingDisplayed)
				this.addChild (StackRegionDdd);
		}

		/// <summary>
		/// Inits the region.
		/// </summary>
		private void initRegion()
		{
			var pickRegions = new ExtendedPicker
			{
				ItemsSource 				= CollectionReg.all (true),
				VerticalOptions 			= LayoutOptions.FillAndExpand,
				HorizontalOptions 			= LayoutOptions.FillAndExpand
			};
			StackRegionDdd.Children.Insert(0, pickRegions);

			// The handler is attached first, so selecting index 0 writes the first region into
			// BehaviourSearch.region. The region picker is already in StackRegionDdd, so the
			// rebuild branch in ActionRegionSelected lists the cities of that region.
			pickRegions.SelectedIndexChanged 	+= ActionRegionSelected;
			pickRegions.SelectedIndex 			= 0;
		}

		/// <summary>
		/// Inits the promoter.
		/// </summary>
		private void initPromoter()
		{
			var pickPromoter = new ExtendedPicker
			{
				ItemsSource 				= CollectionUsr.promotersBySupervisor(BehaviourSearch.supervisor, true),
				VerticalOptions 			= LayoutOptions.FillAndExpand,
				HorizontalOptions 			= LayoutOptions.FillAndExpand
			};
			pickPromoter.SelectedIndexChanged 	+= ActionPromoterSelected;
			pickPromoter.SelectedIndex 			= 0;

			// On a repeat call, the old promoter picker at index 0 is removed before the new one
			// is added.
			if (StackPromoter == null)
				StackPromoter 					= new StackLayout
				{
					Orientation 				= StackOrientation.Horizontal,
					VerticalOptions 			= LayoutOptions.FillAndExpand,
					HorizontalOptions			= LayoutOptions.FillAndExpand
				};
			else
				StackPromoter.Children.RemoveAt (0);

			StackPromoter.addChild (pickPromoter);
			this.addChild (StackPromoter);
		}

		/// <summary>
		/// Inits the year month.
		/// </summary>
		private void initYearMonth()
		{
			var pickYear = new ExtendedPicker
			{
				ItemsSource 				= UtilYearMonthPeriod.getListYear(),
				VerticalOptions 			= LayoutOptions.FillAndExpand,
				HorizontalOptions 			= LayoutOptions.FillAndExpand
			};
			pickYear.SelectedIndexChanged 	+= ActionYearSelected;
			// getListYear runs from two years back to two years ahead, so index 2 is the current
			// year; in 2024 the list is 2022 to 2026 and 2024 is selected.
			pickYear.SelectedIndex 			= 2;

			var pickMonth 					= new ExtendedPicker
			{
				ItemsSource 				= UtilYearMonthPeriod.getListMonth(),
				VerticalOptions 			= LayoutOptions.FillAndExpand,
				HorizontalOptions 			= LayoutOptions.FillAndExpand
			};
			pickMonth.SelectedIndexChanged 	+= ActionMonthSelected;
			// Months are numbered 1 to 12 at positions 0 to 11, so in March Month is 3, position 2
			// is selected and BehaviourSearch.month becomes 3.
			pickMonth.SelectedIndex 		= DateTime.Now.Month - 1;

			StackYearMonth = new StackLayout
			{
				Orientation 				= StackOrientation.Horizontal,
				VerticalOptions 			= LayoutOptions.FillAndExpand,
				HorizontalOptions 			= LayoutOptions.FillAndExpand
			};
			StackYearMonth.addChild (pickYear);
			StackYearMonth.addChild (pickMonth);
			this.addChild (StackYearMonth);
		}

		/// <summary>
		/// Inits the supervisor.
		/// </summary>
		private void initSupervisor()
		{
			// A null region or ddd is passed as 0.
			var pickSupervisor = new ExtendedPicker
			{
				ItemsSource 				= CollectionUsr.supervisorsByRegionAndDDD (BehaviourSearch.region ?? 0, BehaviourSearch.ddd ?? 0),
				VerticalOptions 			= LayoutOptions.FillAndExpand,
				HorizontalOptions 			= LayoutOptions.FillAndExpand
			};
			pickSupervisor.SelectedIndexChanged += ActionSupervisorSelected;
			pickSupervisor.SelectedIndex 		= 0;

			// Each city or region change calls this again, so the previous row is emptied and
			// removed from this layout to keep a single supervisor picker.
			if (StackSupervisor != null) 
			{
				StackSupervisor.Children.Clear ();
				Children.Remove (StackSupervisor);
			}

			StackSupervisor = new StackLayout 
			{
				Orientation 				= StackOrientation.Horizontal,
				VerticalOptions 			= LayoutOptions.FillAndExpand,
				HorizontalOptions 			= LayoutOptions.FillAndExpand
			};
			StackSupervisor.addChild(pickSupervisor);
			this.addChild(StackSupervisor);
		}

		/// <summary>
		/// Actions the ddd selected.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void ActionDddSelected (object sender, EventArgs e)
		{
			var picker 		= sender as ExtendedPicker;
			if(picker != null)
			{
				// An item that is not a CtyCityModel leaves BehaviourSearch.ddd unchanged, but the
				// supervisor picker is still rebuilt.
				var cty 	= picker.SelectedItem as UpLive.Mvc.CtyCity.CtyCityModel;
				if(cty != null)
					BehaviourSearch.ddd = cty.ctyDdd;

				initSupervisor ();
			}
		}

		/// <summary>
		/// Actions the year selected.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void ActionYearSelected (object sender, EventArgs e)
		{
			var picker 				= sender as ExtendedPicker;
			if(picker != null)
			{
				// The calendar year itself, such as 2024, is stored, not the picker position.
				var year 			= picker.SelectedItem as UtilYear;
				if(year != null)
					BehaviourSearch.year = year.index;
			}
		}

		/// <summary>
		/// Actions the month selected.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void ActionMonthSelected (object sender, EventArgs e)
		{
			var picker 				= sender as ExtendedPicker;
			if(picker != null)
			{
				var month 			= picker.SelectedItem as UtilMonth;
				if(month != null)
					BehaviourSearch.month = month.index;
			}
		}

		/// <summary>
		/// Actions the region selected.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void ActionRegionSelected (object sender, EventArgs e)
		{
			var picker 					= sender as ExtendedPicker;
			if(picker != null)
			{
				var reg 				= picker.SelectedItem as UpLive.Mvc.RegRegion.RegRegionModel;
				if (reg != null) 
				{
					BehaviourSearch.region = reg.regId;
					// A count above one means the city picker follows the region picker. It is
					// replaced with one that lists the new region's cities, and then the
					// supervisor picker is rebuilt again.
					if (StackRegionDdd.Children.Count > 1) 
					{
						StackRegionDdd.Children.RemoveAt (1);
						initDdd ();
						initSupervisor ();
					}
				}
			}
		}

		/// <summary>
		/// Actions the promoter selected.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void ActionPromoterSelected (object sender, EventArgs e)
		{
			var picker 					= sender as ExtendedPicker;
			if(picker != null)
			{
				// A selection that is not a UsrUserModel leaves BehaviourSearch.promoter
				// unchanged.
				var usr 				= picker.SelectedItem as UpLive.Mvc.UsrUser.UsrUserModel;
				if(usr != null)
					BehaviourSearch.promoter = usr.usrId;
			}
		}

		/// <summary>
		/// Actions the supervisor selected.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void ActionSupervisorSelected (object sender, EventArgs e)
		{
			var picker 					= sender as ExtendedPicker;
			if (picker != null) 
			{
				var usr 				= picker.SelectedItem as UpLive.Mvc.UsrUser.UsrUserModel;
				if (usr != null)
					BehaviourSearch.supervisor 	= usr.usrId;
			}
		}
	}
}
