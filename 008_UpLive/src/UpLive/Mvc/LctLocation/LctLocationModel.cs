/*
 * Holds one user's location record as a local SQLite row: id, user id, latitude, longitude and
 * timestamp. Each column has two properties. The snake_case one has no [Ignore], so the table maps
 * it. It forwards to a camelCase [Ignore] property, which holds the value and raises a change
 * event. Setting the user id also resolves the related user model. Static name and type arrays,
 * plus reflected PropertyInfo lookups, describe the columns for generic model code. Insert, update
 * and delete hand the instance to SQLiteModel, while ordering and ToString use the resolved user's
 * text.
 */
using telneza.data.model;
using telneza.data.sqlite;
using telneza.util.casts;
using SQLite;
using System;
using System.Collections.Generic;
using System.Reflection;
using UpLive.Mvc.UsrUser;
using telneza.util.strings;

namespace UpLive.Mvc.LctLocation
{
    /// <summary>
    /// Only properties without [Ignore] become columns. These are the snake_case properties, whose
    /// names match the column names.
    /// </summary>
    [Table(TABLE_NAME)]
    public class LctLocationModel : IModelObject
    {
        public const string ENTITY_NAME = "";
        /// <summary>
        /// These two values equal the names of the name and lastLocationTime properties below.
        /// </summary>
        public const string LOCATION_NAME = "name";
        public const string LOCATION_TIMESTAMP = "lastLocationTime";

        public const string PREFIX = "lct";
        public const string TABLE_NAME = "lct_location";
        public const string FIELD_ENTITY_NAME = "ENTITY_NAME";
        /// <summary>
        /// lct_id is unique, and it is the key that the UPDATE, DELETE and single-row SELECT
        /// statements filter on.
        /// </summary>
        public const string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS [lct_location] ([lct_id] int(10) UNIQUE, [usr_id] int(10), [lct_latitude] decimal(11, 8), [lct_longitude] decimal(11, 8), [lct_timestamp] DateTime);";
        public const string SQLITE_INSERT = "INSERT INTO [lct_location] ([lct_id], [usr_id], [lct_latitude], [lct_longitude], [lct_timestamp]) VALUES (?, ?, ?, ?, ?);";
        public const string SQLITE_UPDATE = "UPDATE [lct_location] SET [usr_id] = ?, [lct_latitude] = ?, [lct_longitude] = ?, [lct_timestamp] = ? WHERE [lct_id] = ?;";
        public const string SQLITE_DELETE = "DELETE FROM [lct_location] WHERE [lct_id] = ?;";
        public const string SQLITE_SELECT = "SELECT [lct_id], [usr_id], [lct_latitude], [lct_longitude], [lct_timestamp] FROM [lct_location] WHERE [lct_id] = ?;";
        /// <summary>
        /// Returns every record of one user in no guaranteed order.
        /// </summary>
        public const string SQLITE_SELECT_BY_USR_ID = "SELECT [lct_id], [usr_id], [lct_latitude], [lct_longitude], [lct_timestamp] FROM lct_location WHERE [usr_id] = ?";

        public const string FIELD_LCT_ID = "lct_id";
        public const string FIELD_USR_ID = "usr_id";
        public const string FIELD_LCT_LATITUDE = "lct_latitude";
        public const string FIELD_LCT_LONGITUDE = "lct_longitude";
        public const string FIELD_LCT_TIMESTAMP = "lct_timestamp";

        /// <summary>
        /// types and fields line up by index, and both follow the same column order that the array
        /// constructor reads.
        /// </summary>
        public const string TYPE_LCT_ID = "int";
        public const string TYPE_USR_ID = "int";
        public const string TYPE_LCT_LATITUDE = "decimal";
        public const string TYPE_LCT_LONGITUDE = "decimal";
        public const string TYPE_LCT_TIMESTAMP = "DateTime";

        public static readonly string[] types = new string[]{ TYPE_LCT_ID, TYPE_USR_ID, TYPE_LCT_LATITUDE, TYPE_LCT_LONGITUDE, TYPE_LCT_TIMESTAMP };
        public static readonly string[] fields = new string[]{ FIELD_LCT_ID, FIELD_USR_ID, FIELD_LCT_LATITUDE, FIELD_LCT_LONGITUDE, FIELD_LCT_TIMESTAMP };

        /// <summary>
        /// usr_id is the only foreign-key column, and it is resolved into usrIdObject.
        /// </summary>
        public static readonly string[] fieldsFk = new string[]{ FIELD_USR_ID };
        
		/// <summary>
		/// Backing fields for the change-raising properties. Null means the value is unset.
		/// </summary>
		private int? _lctId;
        private int? _usrId;
        private decimal? _lctLatitude;
        private decimal? _lctLongitude;
        private DateTime? _lctTimestamp;

        /// <summary>
        /// These stay null until initPropertyInfoData runs.
        /// </summary>
        public static PropertyInfo PROPERTY_LCT_ID;
        public static PropertyInfo PROPERTY_USR_ID;
        public static PropertyInfo PROPERTY_LCT_LATITUDE;
        public static PropertyInfo PROPERTY_LCT_LONGITUDE;
        public static PropertyInfo PROPERTY_LCT_TIMESTAMP;

        public static Dictionary<string, PropertyInfo> propertyData;

        public LctLocationModel()
        {
            this.initialize();
        }

        /// <summary>
        /// Reads a positional row in column order. A null or empty array leaves all values null.
        /// Any non-empty array must have at least five elements, or indexing throws. No handlers
        /// are attached yet, so these assignments raise no events.
        /// </summary>
        public LctLocationModel(object[] arrData)
        {
            if (arrData != null && arrData.Length > 0)
            {
                this.lctId = UtilCast.toInt(arrData[0]);
                this.usrId = UtilCast.toInt(arrData[1]);
                this.lctLatitude = UtilCast.toDecimal(arrData[2]);
                this.lctLongitude = UtilCast.toDecimal(arrData[3]);
                this.lctTimestamp = UtilCast.toDateTime(arrData[4]);
            }
            this.initialize(arrData);
        }

        public event EventHandler onChangedLctId;
        public event EventHandler onChangedUsrId;
        
        /// <summary>
        /// Not stored in the table. The usrId setter replaces it on every assignment.
        /// </summary>
        [Ignore]
        public UsrUserModel usrIdObject { get; set; }
        
        public event EventHandler onChangedLctLatitude;
        public event EventHandler onChangedLctLongitude;
        public event EventHandler onChangedLctTimestamp;
        
		/// <summary>
		/// The table reads and writes through this alias. Because it forwards to lctId, loading a
		/// row also raises onChangedLctId.
		/// </summary>
		public int? lct_id
        {
            get { return this.lctId; }
            set { this.lctId = value; }
        }

        [Ignore]
        public int? lctId
        {
            get
            {
                return this._lctId;
            }
            set
            {
                this._lctId = value;
                if (this.onChangedLctId != null)
                    this.onChangedLctId(this, EventArgs.Empty);
            }
        }
        public int? usr_id
        {
            get { return this.usrId; }
            set { this.usrId = value; }
        }

        [Ignore]
        public int? usrId
        {
            get
            {
                return this._usrId;
            }
            set
            {
                this._usrId = value;
                // Every assignment looks up a user model with the "usr" prefix, including null and
                // 0, and replaces any earlier object.
                this.usrIdObject = Model.getModel<UsrUserModel>("usr", value);
                if (this.onChangedUsrId != null)
                    this.onChangedUsrId(this, EventArgs.Empty);
            }
        }
        public decimal? lct_latitude
        {
            get { return this.lctLatitude; }
            set { this.lctLatitude = value; }
        }

        [Ignore]
        public decimal? lctLatitude
        {
            get
            {
                return this._lctLatitude;
            }
            set
            {
                this._lctLatitude = value;
                if (this.onChangedLctLatitude != null)
                    this.onChangedLctLatitude(this, EventArgs.Empty);
            }
        }
        public decimal? lct_longitude
        {
            get { return this.lctLongitude; }
            set { this.lctLongitude = value; }
        }

        [Ignore]
        public decimal? lctLongitude
        {
            get
            {
                return this._lctLongitude;
            }
            set
            {
                this._lctLongitude = value;
                if (this.onChangedLctLongitude != null)
                    this.onChangedLctLongitude(this, EventArgs.Empty);
            }
        }
        public DateTime? lct_timestamp
        {
            get { return this.lctTimestamp; }
            set { this.lctTimestamp = value; }
        }

        [Ignore]
        public DateTime? lctTimestamp
        {
            get
            {
                return this._lctTimestamp;
            }
            set
            {
                this._lctTimestamp = value;
                if (this.onChangedLctTimestamp != null)
                    this.onChangedLctTimestamp(this, EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// True only for a positive id, so null, 0 and negatives all read as false. Setting it
        /// stores 1 or 0.
        /// </summary>
        [Ignore]
        public bool lctIdBool
        {
            get
            {
                return this.lctId.HasValue ? this.lctId.Value > 0 : false;
            }
            set
            {
                this.lctId = value ? 1 : 0;
            }
        }
        
        [Ignore]
        public bool usrIdBool
        {
            get
            {
                return this.usrId.HasValue ? this.usrId.Value > 0 : false;
            }
            set
            {
                // Because this goes through usrId, it also triggers a user lookup for id 1 or 0.
                this.usrId = value ? 1 : 0;
            }
        }
        
        [Ignore]
        public string lctLatitudeString
        {
            get
            {
                // Both null and zero show as an empty string. For example, 0 reads as "" while
                // -23.5 reads as "-23.5".
                return this.lctLatitude.HasValue ? this.lctLatitude.Value != 0 ? this.lctLatitude.Value.ToString() : string.Empty : string.Empty;
            }
            set
            {
                decimal fieldValue = 0;
                // Uses the current culture. Text that fails to parse stores 0 rather than null,
                // and the getter then shows it as empty.
                decimal.TryParse(value, out fieldValue);
                this.lctLatitude = fieldValue;
            }
        }

        [Ignore]
        public string lctLongitudeString
        {
            get
            {
                return this.lctLongitude.HasValue ? this.lctLongitude.Value != 0 ? this.lctLongitude.Value.ToString() : string.Empty : string.Empty;
            }
            set
            {
                decimal fieldValue = 0;
                decimal.TryParse(value, out fieldValue);
                this.lctLongitude = fieldValue;
            }
        }

        [Ignore]
        public string usrIdFk
        {
            get
            {
                // Falls back to fixed text when no user was resolved.
                if (this.usrIdObject != null)
                    return this.usrIdObject.ToString();
                return "Not set...";
            }
        }

        #region default methods
        /// <summary>
        /// Must run before the PROPERTY_ fields or propertyData are used. The keys are the
        /// snake_case column names, which resolve to the storage-facing properties. Each call
        /// builds a new dictionary.
        /// </summary>
        public static void initPropertyInfoData()
        {
            propertyData = new Dictionary<string, PropertyInfo>();

            Type type = typeof(LctLocationModel);
            PROPERTY_LCT_ID = type.GetRuntimeProperty(FIELD_LCT_ID); propertyData.Add(FIELD_LCT_ID, PROPERTY_LCT_ID);
            PROPERTY_USR_ID = type.GetRuntimeProperty(FIELD_USR_ID); propertyData.Add(FIELD_USR_ID, PROPERTY_USR_ID);
            PROPERTY_LCT_LATITUDE = type.GetRuntimeProperty(FIELD_LCT_LATITUDE); propertyData.Add(FIELD_LCT_LATITUDE, PROPERTY_LCT_LATITUDE);
            PROPERTY_LCT_LONGITUDE = type.GetRuntimeProperty(FIELD_LCT_LONGITUDE); propertyData.Add(FIELD_LCT_LONGITUDE, PROPERTY_LCT_LONGITUDE);
            PROPERTY_LCT_TIMESTAMP = type.GetRuntimeProperty(FIELD_LCT_TIMESTAMP); propertyData.Add(FIELD_LCT_TIMESTAMP, PROPERTY_LCT_TIMESTAMP);
        }

        public void mapModel()
        {
            Model.mapModelObject(this);
        }
        
        /// <summary>
        /// Returns the raw backing value, which may be null.
        /// </summary>
        public object getId()
        {
            return this._lctId;
        }
        
        public string getPrefix()
        {
            return PREFIX;
        }
        
        public string getPk()
        {
            return FIELD_LCT_ID;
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
        /// Both insert and update use InsertOrReplace, so a row with the same lct_id is
        /// overwritten. The lock serializes calls on this one instance only.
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
                // Reports true whatever the delete call does.
                SQLiteModel.delete<LctLocationModel>(this.lctId);
                return true;
            }
        }

        /// <summary>
        /// A null model sorts first; two nulls compare equal.
        /// </summary>
        public static int sort(LctLocationModel model_01, LctLocationModel model_02)
        {
            // The signature matches Comparison<LctLocationModel>, so the method can be passed
            // directly to List.Sort.
            if (model_01 == null)
                return model_02 == null ? 0 : -1;
            if (model_02 == null)
                return 1;
            // Compares by user display text, empty when no user is resolved.
            return model_01.ToString().CompareTo(model_02.ToString());
        }

        /// <summary>
        /// Resolves the display name by user id through the user collection. Any exception yields
        /// an empty string.
        /// </summary>
        public string name
        {
            get
            {
                try
                {
                    return UpLive.Collection.Usr.CollectionUsr.NameById(this.usrId);
                }
                catch (Exception) { return string.Empty; }
            }
        }


        public string lastLocationTime
        {
            get
            {
                try
                {
                    // Formats the timestamp with formatDatetimeToBrazil. Any exception yields an
                    // empty string.
                    return this.lct_timestamp.formatDatetimeToBrazil();
                }
                catch (Exception) { return string.Empty; }
            }
        }
        #endregion

        void initialize()
        {
        }

        void initialize(object[] arrData)
        {
        }
        /// <summary>
        /// Returns an empty string when usrIdObject is not set.
        /// </summary>
        public override string ToString()
        {
            return this.usrIdObject == null ? string.Empty : this.usrIdObject.ToString();
        }

        #region IComparable
        /// <summary>
        /// A null argument makes this instance sort after it. Otherwise both sides compare by their
        /// ToString text with culture-aware string comparison. For example, a user text of "Ana"
        /// against "Bruno" gives a negative result.
        /// </summary>
        public int CompareTo(IModelObject compare)
        {
            if (compare == null)
                return 1;
            return this.ToString().CompareTo(compare.ToString());
		}

        /// <summary>
        /// Any object can be compared here, because only its ToString text is used.
        /// </summary>
        public int CompareTo(object compare)
        {
            if (compare == null)
                return 1;
            return this.ToString().CompareTo(compare.ToString());
        }
        #endregion
    }
}
