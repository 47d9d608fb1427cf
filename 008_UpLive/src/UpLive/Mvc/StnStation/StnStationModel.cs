/*
 * Holds one station record with name and coordinates, maps it to the stn_station SQLite table and
 * links it to an area through are_id. Each snake_case column property forwards to an [Ignore]
 * camelCase property that stores the value and raises a change event; setting areId also fetches
 * the matching area from the shared model cache into areIdObject. The string forms of latitude and
 * longitude give views editable text, and the static SQL text, parallel field and type arrays and
 * reflected PropertyInfo table describe the five columns in one order.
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

using UpLive.Mvc.AreArea;


namespace UpLive.Mvc.StnStation
{
	[Table("stn_station")]
	public class StnStationModel : IModelObject
	{
		public const string PREFIX										    = "stn";

		public const string TABLE_NAME									    = "stn_station";
		public const string FIELD_ENTITY_NAME							    = "ENTITY_NAME";
		/// <summary>
		/// SQLite takes column affinity from these declared types and does not enforce the stated
		/// sizes.
		/// </summary>
		public const string SQLITE_TABLE_DEFINITION 					    = "CREATE TABLE IF NOT EXISTS [stn_station] ([stn_id] int(10) UNIQUE, [are_id] int(10), [stn_name] string(120), [stn_latitude] decimal(11, 8), [stn_longitude] decimal(11, 8));";
		public const string SQLITE_INSERT 								    = "INSERT INTO [stn_station] ([stn_id], [are_id], [stn_name], [stn_latitude], [stn_longitude]) VALUES (?, ?, ?, ?, ?);";
		/// <summary>
		/// Parameters go area, name, latitude, longitude, then stn_id last.
		/// </summary>
		public const string SQLITE_UPDATE 								    = "UPDATE [stn_station] SET [are_id] = ?, [stn_name] = ?, [stn_latitude] = ?, [stn_longitude] = ? WHERE [stn_id] = ?;";
		public const string SQLITE_DELETE 								    = "DELETE FROM [stn_station] WHERE [stn_id] = ?;";
		public const string SQLITE_SELECT 								    = "SELECT [stn_id], [are_id], [stn_name], [stn_latitude], [stn_longitude] FROM [stn_station] WHERE [stn_id] = ?;";
        /// <summary>
        /// Selects all stations of one area through the foreign key named in fieldsFk.
        /// </summary>
        public const string SQLITE_SELECT_BY_ARE_ID                         = "SELECT [stn_id], [are_id], [stn_name], [stn_latitude], [stn_longitude] FROM stn_station WHERE [are_id] = ?";

		public const string FIELD_STN_ID								    = "stn_id";
		public const string FIELD_ARE_ID								    = "are_id";
		public const string FIELD_STN_NAME								    = "stn_name";
		public const string FIELD_STN_LATITUDE							    = "stn_latitude";
		public const string FIELD_STN_LONGITUDE							    = "stn_longitude";

    	public const string TYPE_STN_ID									    = "int";
    	public const string TYPE_ARE_ID									    = "int";
    	public const string TYPE_STN_NAME								    = "string";
    	public const string TYPE_STN_LATITUDE							    = "decimal";
    	public const string TYPE_STN_LONGITUDE							    = "decimal";

		/// <summary>
		/// Index-aligned with fields: the two "decimal" entries belong to stn_latitude and
		/// stn_longitude.
		/// </summary>
		public static readonly string[] types							    = new string[] { "int", "int", "string", "decimal", "decimal" };
		public static readonly string[] fields							    = new string[] { "stn_id", "are_id", "stn_name", "stn_latitude", "stn_longitude" };
        public static readonly string[] fieldsFk							= new string[] { "are_id" };

		private int?							                            _stnId;
		private int?							                            _areId;
		private string							                            _stnName;
		private decimal?						                            _stnLatitude;
		private decimal?						                            _stnLongitude;

		public static PropertyInfo PROPERTY_STN_ID;
		public static PropertyInfo PROPERTY_ARE_ID;
		public static PropertyInfo PROPERTY_STN_NAME;
		public static PropertyInfo PROPERTY_STN_LATITUDE;
		public static PropertyInfo PROPERTY_STN_LONGITUDE;

		public static Dictionary<string, PropertyInfo> propertyData;


		public const string ENTITY_NAME								        = "";

        public StnStationModel()
        {
            initialize();
        }
		/// <summary>
		/// Reads five positions: id, area, name, latitude, longitude. Index 1 sets areId, so the
		/// area lookup happens during construction; a null or empty array leaves every value null.
		/// </summary>
		public StnStationModel(object[] arrData)
		{
			if (arrData != null && arrData.Length > 0)
			{
				stnId                   = UtilCast.toInt(arrData[0]);
				areId                   = UtilCast.toInt(arrData[1]);
				stnName                 = UtilCast.toString(arrData[2]);
				stnLatitude             = UtilCast.toDecimal(arrData[3]);
				stnLongitude            = UtilCast.toDecimal(arrData[4]);
			}

		    initialize(arrData);
		}

		public event EventHandler						onChangedStnId;
		public event EventHandler						onChangedAreId;
        [Ignore]
        public AreAreaModel                             areIdObject		    { get; set; }
		public event EventHandler						onChangedStnName;
		public event EventHandler						onChangedStnLatitude;
		public event EventHandler						onChangedStnLongitude;

		public int? stn_id
		{
			get { return stnId; }
			set { stnId = value; }
		}
		[Ignore]
		public int? stnId
		{
			get { return _stnId; }
			set
			{
				_stnId = value;
				if (onChangedStnId != null)
					onChangedStnId(this, EventArgs.Empty);
			}
		}
		public int? are_id
		{
			get { return areId; }
			set { areId = value; }
		}
		[Ignore]
		public int? areId
		{
			get { return _areId; }
			set
			{
				_areId = value;
				// The lookup runs before onChangedAreId fires, so handlers see the new
				// areIdObject.
				areIdObject = Model.getModel<AreAreaModel>("are", value);
				if (onChangedAreId != null)
					onChangedAreId(this, EventArgs.Empty);
			}
		}
		public string stn_name
		{
			get { return stnName; }
			set { stnName = value; }
		}
		[Ignore]
		public string stnName
		{
			get { return _stnName; }
			set
			{
				_stnName = value;
				if (onChangedStnName != null)
					onChangedStnName(this, EventArgs.Empty);
			}
		}
		public decimal? stn_latitude
		{
			get { return stnLatitude; }
			set { stnLatitude = value; }
		}
		[Ignore]
		public decimal? stnLatitude
		{
			get { return _stnLatitude; }
			set
			{
				_stnLatitude = value;
				if (onChangedStnLatitude != null)
					onChangedStnLatitude(this, EventArgs.Empty);
			}
		}
		public decimal? stn_longitude
		{
			get { return stnLongitude; }
			set { stnLongitude = value; }
		}
		[Ignore]
		public decimal? stnLongitude
		{
			get { return _stnLongitude; }
			set
			{
				_stnLongitude = value;
				if (onChangedStnLongitude != null)
					onChangedStnLongitude(this, EventArgs.Empty);
			}
		}

		[Ignore]
		public bool stnIdBool
		{
			get { return stnId == null ? false : stnId > 0; }
			set { stnId = value ? 1 : 0; }
		}
		[Ignore]
		public bool areIdBool
		{
			get { return areId == null ? false : areId > 0; }
			// Null and values of zero or less read false; writing true or false stores 1 or 0 and
			// repeats the area lookup.
			set { areId = value ? 1 : 0; }
		}

		[Ignore]
		public String stnLatitudeString
		{
		    // Shows both null and zero as empty text, so a coordinate of exactly 0 looks the same
		    // as an unset one.
		    get { return stnLatitude == null ? string.Empty : stnLatitude != 0 ? stnLatitude.ToString() : string.Empty; }
		    set
            {
                decimal numberDecimal = 0;
                // TryParse follows the current culture and leaves 0 on failure, so "abc" or an
                // empty entry stores 0, which then reads back as empty text.
                decimal.TryParse(value, out numberDecimal);
                stnLatitude = numberDecimal;
            }
        }
		[Ignore]
		public String stnLongitudeString
		{
		    get { return stnLongitude == null ? string.Empty : stnLongitude != 0 ? stnLongitude.ToString() : string.Empty; }
		    set
            {
                decimal numberDecimal = 0;
                decimal.TryParse(value, out numberDecimal);
                stnLongitude = numberDecimal;
            }
        }

		[Ignore]
		public String areIdFk
		{
		    // Gives the linked area's text, or the fixed "Not set..." when no area was found.
		    get { return areIdObject == null ? "Not set..." : areIdObject.ToString(); }
        }
        
        /// <summary>
        /// Builds a fresh dictionary keyed by column name on each call; it must run before
        /// propertyData or any PROPERTY_ field is read.
        /// </summary>
        public static void initPropertyInfoData()
        {
            propertyData						= new Dictionary<string, PropertyInfo>();
			PROPERTY_STN_ID						= typeof(StnStationModel).GetRuntimeProperty(StnStationModel.FIELD_STN_ID);
            propertyData.Add(StnStationModel.FIELD_STN_ID, PROPERTY_STN_ID);

			PROPERTY_ARE_ID						= typeof(StnStationModel).GetRuntimeProperty(StnStationModel.FIELD_ARE_ID);
            propertyData.Add(StnStationModel.FIELD_ARE_ID, PROPERTY_ARE_ID);

			PROPERTY_STN_NAME					= typeof(StnStationModel).GetRuntimeProperty(StnStationModel.FIELD_STN_NAME);
            propertyData.Add(StnStationModel.FIELD_STN_NAME, PROPERTY_STN_NAME);

			PROPERTY_STN_LATITUDE				= typeof(StnStationModel).GetRuntimeProperty(StnStationModel.FIELD_STN_LATITUDE);
            propertyData.Add(StnStationModel.FIELD_STN_LATITUDE, PROPERTY_STN_LATITUDE);

			PROPERTY_STN_LONGITUDE				= typeof(StnStationModel).GetRuntimeProperty(StnStationModel.FIELD_STN_LONGITUDE);
            propertyData.Add(StnStationModel.FIELD_STN_LONGITUDE, PROPERTY_STN_LONGITUDE);

        }
        
		public void mapModel()
		{
		    Model.mapModelObject(this);
		}

		/// <summary>
		/// A null stnId boxes to null, so an unsaved station has no id.
		/// </summary>
		public object getId()
		{
			return _stnId;
		}
		public string getPrefix()
		{
			return StnStationModel.PREFIX;
		}
		public string getPk()
		{
			return StnStationModel.FIELD_STN_ID;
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
		/// Insert and update are the same InsertOrReplace call; the lock serializes only calls on
		/// this instance.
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
				// Deletes by stnId; the method returns true without checking the result.
				SQLiteModel.delete<StnStationModel>(stnId);
				return true;
			}
		}
        
		/// <summary>
		/// A null argument sorts first; two nulls compare equal.
		/// </summary>
		public static int sort(StnStationModel model_01, StnStationModel model_02)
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
            // Object's ToString gives the type name, so sort and both CompareTo methods see the
            // same text for every non-null station.
            return base.ToString();
		}

		public int CompareTo(IModelObject compare)
		{
			if (compare == null)
				return 1;

            return ToString().CompareTo(compare.ToString());
		}
		/// <summary>
		/// A null argument returns 1, so this instance sorts after it.
		/// </summary>
		public int CompareTo(object compare)
		{
			if (compare == null)
				return 1;

            return ToString().CompareTo(compare.ToString());
		}
    }
}
