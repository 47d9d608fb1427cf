/*
 * Builds one data-bound form or filter widget from a type code, a property name and a binding
 * object, and exposes it through content. Each constructor stores its inputs and resolves the
 * type. setProperty then rewrites the property name against the binding's PREFIX field, and
 * setField creates the matching control, binds it and puts it in a one-cell grid. The string
 * constructor finally calls setLabel, which splits that grid into label and control columns.
 * Foreign-key pickers get their items by reflection on the data-source type and write the chosen
 * item's key back into the binding, while the date-range case builds its own nested layout that
 * filterDateFromTo later uses to prune lists.
 */
using System;
using System.Reflection;
using Xamarin.Forms;
using System.Collections;
using XLabs.Forms.Controls;
using telneza.util.strings;

namespace telneza.ui.dynamic {
	public class UiDynamicField {
		/// <summary>
		/// Holds one of the negative TYPE_ codes; setField turns any other value into
		/// TYPE_DATETIME_FROM_TO.
		/// </summary>
		public		 	int			fieldType;
		/// <summary>
		/// Starts as the raw name and is rewritten with an Object, String or Bool suffix by
		/// setProperty, or by setField for booleans; every later binding and reflection lookup uses
		/// the rewritten name.
		/// </summary>
		public		 	string		fieldProperty;
		public		 	string		fieldLabelText;
		public		 	string		fieldPlaceholder;
		public		 	int			templateFontSize;
		public		 	int			templateGridRow;
		public		 	int			templateGridRowSpan;
		public		 	int			templateGridColumn;
		public		 	int			templateGridColumnSpan;
		public		 	string		templateColor;
		public		 	bool		isFilter;
		public		 	bool		fieldMandatory;
		/// <summary>
		/// The single input view; it stays null for the date-range layout, which only fills
		/// content.
		/// </summary>
		public		 	View		control;
		/// <summary>
		/// The view to place on a page: the grid for single controls, the nested stack layout for
		/// date ranges.
		/// </summary>
		public		 	View		content;
		private		 	Grid		grid;

		/// <summary>
		/// Static method looked up on foreignKeyDataSource that maps a three-character prefix to an
		/// entity type.
		/// </summary>
		internal const	string		COLLECTION_GET_TYPE				= "getCollectionByPrefix";
		/// <summary>
		/// Static property on that entity type whose value becomes the picker's items.
		/// </summary>
		internal const	string		COLLECTION_FOREIGN_KEY_LIST		= "allWithFirstNull";
		public const	int			TYPE_INT						= -1;
		public const	int			TYPE_STRING						= -2;
		public const	int			TYPE_BOOLEAN					= -9;
		public const	int			TYPE_DECIMAL					= -3;
		public const	int			TYPE_FOREIGN_KEY				= -4;
		public const	int			TYPE_DATETIME_LOWER				= -5;
		public const	int			TYPE_DATETIME_EQUALS			= -6;
		public const	int			TYPE_DATETIME_HIGHER			= -7;
		public const	int			TYPE_DATETIME_FROM_TO			= -8;
		public const	string		TYPE_INT_STRING					= "int";
		public const	string		TYPE_STRING_STRING				= "string";
		public const	string		TYPE_BOOLEAN_STRING				= "bool";
		public const	string		TYPE_DECIMAL_STRING				= "decimal";
		public const	string		TYPE_FOREIGN_KEY_STRING			= "foreign_key";
		public const	string		TYPE_DATETIME_LOWER_STRING		= "date_lower";
		public const	string		TYPE_DATETIME_EQUALS_STRING		= "date";
		public const	string		TYPE_DATETIME_HIGHER_STRING		= "date_higher";
		public const	string		TYPE_DATETIME_FROM_TO_STRING	= "date_from_to";

		private		 	Type		foreignKeyDataSource;
		/// <summary>
		/// Children of the date row are label, from-picker, label, to-picker, so the pickers sit at
		/// 1 and 3.
		/// </summary>
		private const	int			INDEX_DATE_TO					= 3;
		private const	int			INDEX_DATE_FROM					= 1;
		
		/// <summary>
		/// The object every control binds to and that reflection reads and writes; when it is null,
		/// setProperty leaves the name unchanged.
		/// </summary>
		private			object		binding;

		/// <summary>
		/// Takes the numeric code as given and never calls setLabel, so the control fills the
		/// grid's single column.
		/// </summary>
		public UiDynamicField (int type, string property, string  placeholder, bool isFilter, bool isMandatory, object bindingContext, Type foreignKeyDataSourceType, string label) {
			binding 				= bindingContext;
			foreignKeyDataSource 	= foreignKeyDataSourceType;
			this.isFilter			= isFilter;
			this.fieldMandatory		= isMandatory;

			this.fieldType 			= type;
			this.fieldProperty 		= property;
			this.fieldPlaceholder 	= placeholder;

			// setProperty must run before setField, because the bindings use the rewritten
			// fieldProperty.
			this.setProperty ();
			this.setField ();
		}

		public UiDynamicField (string type, string property, string placeholder, bool isFilter, bool isMandatory, object bindingContext, Type foreignKeyDataSourceType, string label) {
			binding 				= bindingContext;
			foreignKeyDataSource 	= foreignKeyDataSourceType;
			this.isFilter			= isFilter;
			this.fieldMandatory		= isMandatory;
			
			// An unknown type string leaves fieldType at 0, which setField turns into the date-range
			// layout.
			this.fieldType 			= 0;
            // Matching is case-insensitive, so "Date_From_To" maps to TYPE_DATETIME_FROM_TO; type
            // must be non-null.
            type = type.ToLower();
            switch (type)
            {
                case TYPE_INT_STRING        :   fieldType = TYPE_INT;                   break;
                case TYPE_STRING_STRING     :   fieldType = TYPE_STRING;                break;
                case TYPE_BOOLEAN_STRING    :   fieldType = TYPE_BOOLEAN;               break;
                case TYPE_DECIMAL_STRING    :   fieldType = TYPE_DECIMAL;               break;
                case TYPE_FOREIGN_KEY_STRING:   fieldType = TYPE_FOREIGN_KEY;           break;
                
                case TYPE_DATETIME_LOWER_STRING:   fieldType = TYPE_DATETIME_LOWER;  break;
                case TYPE_DATETIME_EQUALS_STRING:   fieldType = TYPE_DATETIME_EQUALS;  break;
                case TYPE_DATETIME_HIGHER_STRING:   fieldType = TYPE_DATETIME_HIGHER;  break;
                case TYPE_DATETIME_FROM_TO_STRING:   fieldType = TYPE_DATETIME_FROM_TO;  break;
                default:
                    break;
            }
			this.fieldProperty 		= property;
			this.fieldLabelText		= label;
			this.fieldPlaceholder 	= placeholder;

			this.setProperty ();
			this.setField ();
            // setLabel needs the grid and control built by setField, so it runs last.
            this.setLabel();
		}

        /// <summary>
        /// Typed views of control; each returns null when control is another kind, which
        /// getValueFromBinding uses to choose a branch.
        /// </summary>
        public Entry entry
        {
            get { return control as Entry; }
        }
        public Switch switchControl
        {
            get { return control as Switch; }
        }
        public DatePicker datePicker
        {
            get { return control as DatePicker; }
        }
        public ExtendedPicker extendedPicker {
			get { return control as ExtendedPicker; }
		}
		private IList foreignKeyData {
			get {
				try {
					if (foreignKeyDataSource == null)
						return null;
	
					// This getter runs inside setField, after setProperty, so the three-character
					// prefix comes from the rewritten name; a name shorter than three characters
					// throws and ends in null.
					string foreignKeyPrefix						= this.fieldProperty.Substring (0, 3).ToLower ();
					MethodInfo getTypeMethodInfo				= foreignKeyDataSource.GetRuntimeMethod (COLLECTION_GET_TYPE, new Type[]{ typeof(string) });
					if (getTypeMethodInfo == null)
						return null;
	
					// The method is invoked as static with a null target; a result that is not a
					// Type ends in null.
					Type foreignKeyType							= getTypeMethodInfo.Invoke (null, new object[]{ foreignKeyPrefix }) as Type;
					if(foreignKeyType == null)
						return null;
	
					PropertyInfo foreignKeyTypeListProperty		= foreignKeyType.GetRuntimeProperty (COLLECTION_FOREIGN_KEY_LIST);
					if (foreignKeyTypeListProperty == null)
						return null;
	
					// Any reflection failure along the way yields null, which leaves the picker
					// without items instead of throwing out of the constructor.
					return foreignKeyTypeListProperty.GetValue (null) as IList;
				} catch (Exception e) {
					return null;
				}
			}
		}
		private PropertyInfo bindingProperty {
			get {
				try {
					// Resolves fieldProperty on the binding's runtime type on each access; a null
					// binding throws and yields null here.
					return binding.GetType ().GetRuntimeProperty (fieldProperty);
				} catch (Exception e) {
					return null;
				}
			}
		}

		/// <summary>
		/// A name whose first three characters differ from the binding's PREFIX is bound through
		/// its Object variant, and a decimal with the binding's own prefix through its String
		/// variant. The binding type must expose a static PREFIX field, or this throws out of the
		/// constructor.
		/// </summary>
		private void setProperty () {
			if (binding != null) {
				string objPrefix	= binding.GetType (). GetRuntimeField ("PREFIX").GetValue (null).ToString();
				
				if (!(this.fieldProperty.Substring (0, 3).Equals (objPrefix))) {
					this.fieldProperty = UtilString.replaceUnderscoreToUpper (this.fieldProperty, false, false) + "Object";
				}
				else if (fieldType.Equals (TYPE_DECIMAL)) {
					this.fieldProperty = UtilString.replaceUnderscoreToUpper (this.fieldProperty, false, false) + "String";
				}
			}
		}
		private void setField () {
//			main layout
			grid 										= new Grid ();
			grid.VerticalOptions 						= LayoutOptions.Start;
			grid.HorizontalOptions 						= LayoutOptions.FillAndExpand;
			
			grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength(1,GridUnitType.Star) } );
			grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) });

			if (this.fieldType.Equals (TYPE_FOREIGN_KEY)) {
				// The picker starts on index 0 of the foreign-key list.
				control 								= new ExtendedPicker {
					Title 								= this.fieldPlaceholder,
					ItemsSource 						= this.foreignKeyData,
					SelectedIndex 						= 0,
					HorizontalOptions 					= LayoutOptions.FillAndExpand,
					BindingContext 						= binding
				};
				// Selection changes push the chosen item's key into the binding through
				// onSelectedIndexChanged.
				this.extendedPicker.SelectedIndexChanged += onSelectedIndexChanged;
			} else if (this.fieldType.Equals (TYPE_INT) || this.fieldType.Equals (TYPE_STRING) || this.fieldType.Equals (TYPE_DECIMAL)) {
				control 								= new Entry {
					Placeholder 						= this.fieldPlaceholder,
					HorizontalOptions 					= LayoutOptions.FillAndExpand,
					BindingContext 						= binding
				};
				this.control.SetBinding (Entry.TextProperty, this.fieldProperty);
			} else if (this.fieldType.Equals (TYPE_DATETIME_LOWER) || this.fieldType.Equals (TYPE_DATETIME_EQUALS) || this.fieldType.Equals (TYPE_DATETIME_HIGHER)) {
				control 								= new DatePicker {
					HorizontalOptions 					= LayoutOptions.FillAndExpand,
					BindingContext 						= binding
				};
				this.control.SetBinding (DatePicker.DateProperty, this.fieldProperty);
			} else if (this.fieldType.Equals (TYPE_BOOLEAN)) {
				control 								= new Switch{
					HorizontalOptions 					= LayoutOptions.FillAndExpand,
					BindingContext 						= binding
				};
				// Switches bind to a Bool variant, and the name is rewritten here rather than in
				// setProperty, so hasValue and bindingProperty use this name afterward as well.
				fieldProperty 							= UtilString.replaceUnderscoreToUpper (this.fieldProperty, false, false) + "Bool";
				this.control.SetBinding (Switch.IsToggledProperty, this.fieldProperty);
			} else {
				// Any other code, including 0 from an unknown string, becomes a date range, which
				// has no single control and builds content itself.
				fieldType								= TYPE_DATETIME_FROM_TO;
				setFieldDatetimeFromTo ();
			}
			// Date ranges have already set content, so only single controls go into cell (0,0).
			if (!fieldType.Equals (TYPE_DATETIME_FROM_TO)) {
				this.grid.Children.Add (this.control, 0, 0);
				this.content 									= this.grid;
			}
		}
		/// <summary>
		/// Rebuilds the grid into label and control columns. It runs after setField; the date range
		/// has no control and keeps its own layout.
		/// </summary>
		private void setLabel () {
			if (!string.IsNullOrEmpty (this.fieldLabelText) && !fieldType.Equals (TYPE_DATETIME_FROM_TO)) {
				// Replaces the single star column with an auto-width label column and a star
				// control column, then places the control at column 1 and the label at column 0.
				this.grid.ColumnDefinitions.Clear ();
				this.grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Auto) });
				this.grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				this.grid.RowDefinitions.Add (new RowDefinition{ Height = new GridLength (1, GridUnitType.Auto) });

				string labelText				= string.Format("{0}:", this.fieldLabelText);
				Label label 					= new Label { 
					Text						= labelText,
					VerticalOptions				= LayoutOptions.Center,
					HorizontalOptions			= LayoutOptions.Start,
					VerticalTextAlignment		= TextAlignment.Center,
					HorizontalTextAlignment		= TextAlignment.Start
				};
				this.control.SetValue (Entry.HorizontalTextAlignmentProperty, TextAlignment.End);

				this.grid.Children.Add (this.control, 1, 0);
				this.grid.Children.Add (label, 0, 0);
			}
		}
		/// <summary>
		/// Copies the bound property's current value into whichever control exists. Any failure,
		/// such as a null value on an entry, is swallowed and leaves the control unchanged.
		/// </summary>
		public void getValueFromBinding () {
			try {
				if (this.entry != null) {
					this.entry.Text			= this.bindingProperty.GetValue (binding).ToString ();
				} else if (this.extendedPicker != null) {
					this.extendedPicker.SelectedItem	= this.bindingProperty.GetValue (binding);
				} else if (this.datePicker != null) {
					DateTime? tempDate				= this.bindingProperty.GetValue (binding) as DateTime?;
					if(tempDate.HasValue)
						this.datePicker.Date		= tempDate.Value;
				} else if (this.switchControl != null) {
					// The switch reads an int, not a bool: 2 toggles it on, while 0 or a non-int
					// value such as a bool toggles it off.
					int? tempValue					= this.bindingProperty.GetValue (binding) as int?;
					if(tempValue.HasValue)
						this.switchControl.IsToggled	= tempValue.Value > 0;
					else
						this.switchControl.IsToggled	= false;
				}
			} catch (Exception e) {
			}
		}

		/// <summary>
		/// Builds a vertical stack whose child 0 is the header row (label, switch) and child 1 is
		/// the date row. isChecked, getDateFrom, getDateTo and toggleDateFromTo index into exactly
		/// this order, so reordering the children breaks them.
		/// </summary>
		private void setFieldDatetimeFromTo () {
			Label dateFromToLabel			= new Label{ Text = "Filtrar por data", HorizontalOptions = LayoutOptions.StartAndExpand, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center };
			Switch dateFromToSwitch			= new Switch{ IsToggled = false, HorizontalOptions = LayoutOptions.End };
			StackLayout layoutHeader = new StackLayout{ 
				Orientation 				= StackOrientation.Horizontal,
				Children					= {
					dateFromToLabel,
					dateFromToSwitch
				},
				HorizontalOptions			= LayoutOptions.FillAndExpand
			};
			StackLayout layoutDateFromTo	= new StackLayout {
				Orientation 				= StackOrientation.Horizontal,
				Children					= {
					new Label{ Text = "de", HorizontalOptions = LayoutOptions.Start, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center },
					new DatePicker{ HorizontalOptions = LayoutOptions.StartAndExpand, Date = DateTime.Now.AddMonths(-1) },
					new Label{ Text = "até", HorizontalOptions = LayoutOptions.CenterAndExpand, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center },
					new DatePicker{ HorizontalOptions = LayoutOptions.EndAndExpand, Date = DateTime.Now }
				},
				HorizontalOptions			= LayoutOptions.FillAndExpand
			};

			this.content				= new StackLayout{
				Orientation				= StackOrientation.Vertical,
				Children				= {
					layoutHeader,
					layoutDateFromTo
				},
				HorizontalOptions		= LayoutOptions.FillAndExpand
			};

			dateFromToSwitch.Toggled 	+= switchToggled;

			// The pickers start disabled to match the switch's initial off state.
			toggleDateFromTo (false);
		}
		private bool isChecked () {
			// Fields that are not date ranges always report checked.
			if (fieldType.Equals (TYPE_DATETIME_FROM_TO))
				return (((this.content as StackLayout).Children [0] as StackLayout).Children [1] as Switch).IsToggled;
			return true;
		}
		private DateTime getDateTo () {
			DateTime dtTo							= ((((this.content as StackLayout).Children [1] as StackLayout).Children [INDEX_DATE_TO] as DatePicker).Date);
			// Dropping the time of day makes the range compare whole days.
			dtTo									= new DateTime (dtTo.Year, dtTo.Month, dtTo.Day);
			return dtTo;
		}
		private DateTime getDateFrom () {
			DateTime dtFrom							= (((this.content as StackLayout).Children [1] as StackLayout).Children [INDEX_DATE_FROM] as DatePicker).Date;
			dtFrom									= new DateTime (dtFrom.Year, dtFrom.Month, dtFrom.Day);
			return dtFrom;
		}
		private void toggleDateFromTo(bool enabled) {
			(((this.content as StackLayout).Children [1] as StackLayout).Children [INDEX_DATE_TO] as DatePicker).IsEnabled	= enabled;
			(((this.content as StackLayout).Children [1] as StackLayout).Children [INDEX_DATE_FROM] as DatePicker).IsEnabled	= enabled;
		}
		public void focus () {
			if (control != null)
				control.Focus();
		}
		/// <summary>
		/// Optional fields always pass, and mandatory ones pass when the bound property is
		/// non-null. Any reflection failure counts as empty.
		/// </summary>
		public bool hasValue () {
			try {
				if(!fieldMandatory)
					return true;
					
				PropertyInfo prop 		= binding.GetType ().GetRuntimeProperty (fieldProperty);
				return prop.GetValue (binding) != null;
			} catch (Exception e) {
				return false;
			}
		}
		/// <summary>
		/// Removes, in place, every item whose date is null or outside [from, to plus one day), and
		/// only while the header switch is on. For example, from 1 March to 31 March removes 1
		/// April 00:00. An exception stops filtering but keeps the removals made so far.
		/// </summary>
		public void filterDateFromTo(ref IList list) {
			try {
				if (isChecked ()) {
					DateTime dtTo 				= getDateTo ();
					DateTime dtFrom 			= getDateFrom ();
					// The property is resolved on the binding's type and then read from each list
					// item, so the items must expose that same property.
					PropertyInfo prop 			= binding.GetType ().GetRuntimeProperty (fieldProperty);
					for (int i = 0; i < list.Count; i++) {
						DateTime? tmpDate 		= prop.GetValue (list[i]) as DateTime?;
						// Any time on the last day is inside the range.
						if (!tmpDate.HasValue || !(tmpDate >= dtFrom && tmpDate < dtTo.AddDays (1))) {
							// Decrementing i keeps the loop on the element that shifted into the
							// removed slot.
							list.RemoveAt (i--);
						}
					}
				}
			} catch (Exception e) {
			}
		}
		
		/// <summary>
		/// Strips the Object suffix added by setProperty to get the key name, reads that property
		/// from the selected item and writes it onto the binding. For example, a field named
		/// xyzIdObject copies SelectedItem.xyzId into binding.xyzId, so both types must have that
		/// property.
		/// </summary>
		internal void onSelectedIndexChanged (object sender, EventArgs e) {
			ExtendedPicker picker 					= control as ExtendedPicker;
			if (picker != null && picker.SelectedItem != null && binding != null) {
				string keyProperty 					= fieldProperty.Replace ("Object", string.Empty);
				
				PropertyInfo pickerItemProperty 	= picker.SelectedItem.GetType ().GetRuntimeProperty (keyProperty);
				PropertyInfo bindingKeyProperty 	= binding.GetType ().GetRuntimeProperty (keyProperty);
				
				bindingKeyProperty.SetValue (binding, pickerItemProperty.GetValue (picker.SelectedItem));
			}
		}
		private void switchToggled (object sender, ToggledEventArgs e) {
			// The date pickers are enabled only while the header switch is on.
			this.toggleDateFromTo (e.Value);
		}
	}
}
