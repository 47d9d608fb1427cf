/*
 * Holds one state record, stores it in the sta_state SQLite table and links it to its region
 * through reg_id. Snake_case column properties forward to [Ignore] camelCase properties that store
 * the value and raise a change event, and static SQL text, parallel field and type arrays and
 * reflected PropertyInfo entries describe the four columns in one order. Setting regId also looks
 * up the matching region in the shared model cache, so regions need to be loaded before states for
 * regIdObject and regIdFk to resolve.
 */
using System;
using Xamarin.Forms;
using System.Reflection;
using SQLite;
using System.Linq.Expressions;
using System.Collections.Generic;

using telneza.data.model;
using telneza.data.sqlite;
using telneza.util.casts;
using telneza.util.strings;

using UpLive.Mvc.RegRegion;


namespace UpLive.Mvc.StaState
{
	[Table("sta_state")]
	public class StaStateModel : IModelObject
	{
		public const string PREFIX										    = "sta";

		public const string TABLE_NAME									    = "sta_state";
		public const string FIELD_ENTITY_NAME							    = "ENTITY_NAME";
		public const string SQLITE_TABLE_DEFINITION 					    = "CREATE TABLE IF NOT EXISTS [sta_state] ([sta_id] int(10) UNIQUE, [reg_id] int(10), [sta_name] string(120), [sta_abbreviation] string(5));";
		public const string SQLITE_INSERT 								    = "INSERT INTO [sta_state] ([sta_id], [reg_id], [sta_name], [sta_abbreviation]) VALUES (?, ?, ?, ?);";
		/// <summary>
		/// The key goes last: reg_id, name, abbreviation, then sta_id.
		/// </summary>
		public const string SQLITE_UPDATE 								    = "UPDATE [sta_state] SET [reg_id] = ?, [sta_name] = ?, [sta_abbreviation] = ? WHERE [sta_id] = ?;";
		public const string SQLITE_DELETE 								    = "DELETE FROM [sta_state] WHERE [sta_id] = ?;";
		public const string SQLITE_SELECT 								    = "SELECT [sta_id], [reg_id], [sta_name], [sta_abbreviation] FROM [sta_state] WHERE [sta_id] = ?;";
        /// <summary>
        /// Lists every state of one region, matched on the foreign key column named in fieldsFk.
        /// </summary>
        public const string SQLITE_SELECT_BY_REG_ID                         = "SELECT [sta_id], [reg_id], [sta_name], [sta_abbreviation] FROM sta_state WHERE [reg_id] = ?";

		public const string FIELD_STA_ID								    = "sta_id";
		public const string FIELD_REG_ID								    = "reg_id";
		public const string FIELD_STA_NAME								    = "sta_name";
		public const string FIELD_STA_ABBREVIATION						    = "sta_abbreviation";

    	public const string TYPE_STA_ID									    = "int";
    	public const string TYPE_REG_ID									    = "int";
    	public const string TYPE_STA_NAME								    = "string";
    	public const string TYPE_STA_ABBREVIATION						    = "string";

		public static readonly string[] types							    = new string[] { "int", "int", "string", "string" };
		public static readonly string[] fields							    = new string[] { "sta_id", "reg_id", "sta_name", "sta_abbreviation" };
        /// <summary>
        /// Names the single column that points at another table, here the region key.
        /// </summary>
        public static readonly string[] fieldsFk							= new string[] { "reg_id" };

		private int?							                            _staId;
		private int?							                            _regId;
		private string							                            _staName;
		private string							                            _staAbbreviation;

		public static PropertyInfo PROPERTY_STA_ID;
		public static PropertyInfo PROPERTY_REG_ID;
		public static PropertyInfo PROPERTY_STA_NAME;
		public static PropertyInfo PROPERTY_STA_ABBREVIATION;

		public static Dictionary<string, PropertyInfo> propertyData;


		public const string ENTITY_NAME								        = "";

        public StaStateModel()
        {
            initialize();
        }
		/// <summary>
		/// Index 0 is sta_id and 1 is reg_id, so setting regId here already resolves regIdObject
		/// during construction. A null or empty array leaves all values null.
		/// </summary>
		public StaStateModel(object[] arrData)
		{
			if (arrData != null && arrData.Length > 0)
			{
				staId                   = UtilCast.toInt(arrData[0]);
				regId                   = UtilCast.toInt(arrData[1]);
				staName                 = UtilCast.toString(arrData[2]);
				staAbbreviation         = UtilCast.toString(arrData[3]);
			}

		    initialize(arrData);
		}

		public event EventHandler						onChangedStaId;
		public event EventHandler						onChangedRegId;
        /// <summary>
        /// Resolved only when regId is assigned; a region cached later is not picked up until regId
        /// is set again.
        /// </summary>
        [Ignore]
        public RegRegionModel                           regIdObject		    { get; set; }
		public event EventHandler						onChangedStaName;
		public event EventHandler						onChangedStaAbbreviation;

		public int? sta_id
		{
			get { return staId; }
			set { staId = value; }
		}
		[Ignore]
		public int? staId
		{
			get { return _staId; }
			set
			{
				_staId = value;
				if (onChangedStaId != null)
					onChangedStaId(this, EventArgs.Empty);
			}
		}
		public int? reg_id
		{
			get { return regId; }
			set { regId = value; }
		}
		[Ignore]
		public int? regId
		{
			get { return _regId; }
			set
			{
				_regId = value;
				// Runs before the change event, so onChangedRegId handlers already see the new
				// regIdObject; a value with no cached region leaves it null.
				regIdObject = Model.getModel<RegRegionModel>("reg", value);
				if (onChangedRegId != null)
					onChangedRegId(this, EventArgs.Empty);
			}
		}
		public string sta_name
		{
			get { return staName; }
			set { staName = value; }
		}
		[Ignore]
		public string staName
		{
			get { return _staName; }
			set
			{
				_staName = value;
				if (onChangedStaName != null)
					onChangedStaName(this, EventArgs.Empty);
			}
		}
		public string sta_abbreviation
		{
			get { return staAbbreviation; }
			set { staAbbreviation = value; }
		}
		[Ignore]
		public string staAbbreviation
		{
			get { return _staAbbreviation; }
			set
			{
				_staAbbreviation = value;
				if (onChangedStaAbbreviation != null)
					onChangedStaAbbreviation(this, EventArgs.Empty);
			}
		}

		[Ignore]
		public bool staIdBool
		{
			get { return staId == null ? false : staId > 0; }
			set { staId = value ? 1 : 0; }
		}
		[Ignore]
		public bool regIdBool
		{
			// Reading treats null and zero or below as false; writing true stores 1, which also
			// re-resolves regIdObject for region 1.
			get { return regId == null ? false : regId > 0; }
			set { regId = value ? 1 : 0; }
		}

		[Ignore]
		public String regIdFk
		{
		    // Shows the linked region's name, or the fixed text "Not set..." when the lookup found
		    // nothing.
		    get { return regIdObject == null ? "Not set..." : regIdObject.ToString(); }
        }
        
        /// <summary>
        /// Keyed by column name and rebuilt from scratch on each call; it must run before
        /// propertyData or the PROPERTY_ fields are read.
        /// </summary>
        public static void initPropertyInfoData()
        {
            propertyData						= new Dictionary<string, PropertyInfo>();
			PROPERTY_STA_ID						= typeof(StaStateModel).GetRuntimeProperty(StaStateModel.FIELD_STA_ID);
            propertyData.Add(StaStateModel.FIELD_STA_ID, PROPERTY_STA_ID);

			PROPERTY_REG_ID						= typeof(StaStateModel).GetRuntimeProperty(StaStateModel.FIELD_REG_ID);
            propertyData.Add(StaStateModel.FIELD_REG_ID, PROPERTY_REG_ID);

			PROPERTY_STA_NAME					= typeof(StaStateModel).GetRuntimeProperty(StaStateModel.FIELD_STA_NAME);
            propertyData.Add(StaStateModel.FIELD_STA_NAME, PROPERTY_STA_NAME);

			PROPERTY_STA_ABBREVIATION			= typeof(StaStateModel).GetRuntimeProperty(StaStateModel.FIELD_STA_ABBREVIATION);
            propertyData.Add(StaStateModel.FIELD_STA_ABBREVIATION, PROPERTY_STA_ABBREVIATION);

        }
        
		public void mapModel()
		{
		    Model.mapModelObject(this);
		}

		/// <summary>
		/// An unset staId returns null, since a null int? boxes to null.
		/// </summary>
		public object getId()
		{
			return _staId;
		}
		public string getPrefix()
		{
			return StaStateModel.PREFIX;
		}
		public string getPk()
		{
			return StaStateModel.FIELD_STA_ID;
		}
        public string[] getTypes()
        {
            return types;
        }
        public string[] getFields()
        {
            return fields;
        }
        
		/// <summary>
		/// Both insert and update use InsertOrReplace; the lock covers calls on this instance only.
		/// </summary>
		public bool insert()
		{
			lock (this)
			{
				return SQLiteModel.InsertOrReplace(this);
			}
		}
		public bool update()
		{
			lock (this)
			{
				return SQLiteModel.InsertOrReplace(this);
			}
		}
		public bool delete()
		{
			lock (this)
			{
				// Deletes by staId and reports true without checking the outcome.
				SQLiteModel.delete<StaStateModel>(staId);
				return true;
			}
		}
        
		/// <summary>
		/// A null argument sorts first; two nulls compare equal.
		/// </summary>
		public static int sort(StaStateModel model_01, StaStateModel model_02)
		{
			if (model_01 == null)
				return model_02 == null ? 0 : -1;
			if (model_02 == null)
				return 1;

			return model_01.ToString().CompareTo(model_02.ToString());
		}

		private void initialize()
		{
		}
		private void initialize(object[] arrData)
		{
		}

		public override string ToString()
		{
            // Uses object's ToString, which gives the type name, so sort and both CompareTo
            // overloads compare equal text for any two non-null states.
            return base.ToString();
		}

		public int CompareTo(IModelObject compare)
		{
			if (compare == null)
				return 1;

            return ToString().CompareTo(compare.ToString());
		}
		/// <summary>
		/// A null argument yields 1, placing this instance after it.
		/// </summary>
		public int CompareTo(object compare)
		{
			if (compare == null)
				return 1;

            return ToString().CompareTo(compare.ToString());
		}
    }
}
