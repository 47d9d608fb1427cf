/*
 * Represents one city row of the local SQLite table cty_city and keeps it in step with listeners
 * and with its state record. Snake-case properties are the columns the SQLite mapper reads and
 * writes. Each forwards to a camelCase twin marked [Ignore] that stores the value and raises its
 * change event, so anything that sets a column property fires the same event as code does. Setting
 * the state id also looks up the matching StaStateModel through Model.getModel.
 * initPropertyInfoData fills the static reflection fields, and insert, update and delete persist
 * through SQLiteModel.
 */
#region

using System;
using System.Collections.Generic;
using System.Reflection;
using telneza.data.model;
using telneza.data.sqlite;
using telneza.util.casts;
using SQLite;
using UpLive.Mvc.StaState;

#endregion

namespace UpLive.Mvc.CtyCity
{
    /// <summary>
    /// The sqlite-net Table attribute binds this class to cty_city. Only the properties not marked
    /// [Ignore] become columns.
    /// </summary>
    [Table("cty_city")]
    public class CtyCityModel : IModelObject
    {
        public const string PREFIX                       = "cty";
        public const string TABLE_NAME                   = "cty_city";
        public const string FIELD_ENTITY_NAME            = "ENTITY_NAME";
        public const string SQLITE_TABLE_DEFINITION      = "CREATE TABLE IF NOT EXISTS [cty_city] ([cty_id] int(10) UNIQUE, [sta_id] int(10), [cty_ddd] int(3), [cty_name] string(120), [cty_has_nine_digits] int(3));";
        /// <summary>
        /// INSERT takes cty_id first. UPDATE below takes it last, after the four other values, so
        /// its argument order differs from the fields array.
        /// </summary>
        public const string SQLITE_INSERT                = "INSERT INTO [cty_city] ([cty_id], [sta_id], [cty_ddd], [cty_name], [cty_has_nine_digits]) VALUES (?, ?, ?, ?, ?);";
        public const string SQLITE_UPDATE                = "UPDATE [cty_city] SET [sta_id] = ?, [cty_ddd] = ?, [cty_name] = ?, [cty_has_nine_digits] = ? WHERE [cty_id] = ?;";
        public const string SQLITE_DELETE                = "DELETE FROM [cty_city] WHERE [cty_id] = ?;";
        public const string SQLITE_SELECT                = "SELECT [cty_id], [sta_id], [cty_ddd], [cty_name], [cty_has_nine_digits] FROM [cty_city] WHERE [cty_id] = ?;";
        public const string SQLITE_SELECT_BY_STA_ID      = "SELECT [cty_id], [sta_id], [cty_ddd], [cty_name], [cty_has_nine_digits] FROM cty_city WHERE [sta_id] = ?";
        public const string FIELD_CTY_ID                 = "cty_id";
        public const string FIELD_STA_ID                 = "sta_id";
        public const string FIELD_CTY_DDD                = "cty_ddd";
        public const string FIELD_CTY_NAME               = "cty_name";
        public const string FIELD_CTY_HAS_NINE_DIGITS    = "cty_has_nine_digits";
        public const string TYPE_CTY_ID                  = "int";
        public const string TYPE_STA_ID                  = "int";
        public const string TYPE_CTY_DDD                 = "int";
        public const string TYPE_CTY_NAME                = "string";
        public const string TYPE_CTY_HAS_NINE_DIGITS     = "int";

        /// <summary>
        /// Backing stores for the camelCase properties. All are nullable, so an unset column stays
        /// null rather than 0.
        /// </summary>
        private int? _ctyId;
        private int? _staId;
        private int? _ctyDdd;
        private string _ctyName;
        private int? _ctyHasNineDigits;

        public event EventHandler onChangedCtyId;
        public event EventHandler onChangedStaId;
        public event EventHandler onChangedCtyDdd;
        public event EventHandler onChangedCtyName;
        public event EventHandler onChangedCtyHasNineDigits;
        
        /// <summary>
        /// These stay null until initPropertyInfoData runs.
        /// </summary>
        public static PropertyInfo            PROPERTY_CTY_ID;
        public static PropertyInfo            PROPERTY_STA_ID;
        public static PropertyInfo            PROPERTY_CTY_DDD;
        public static PropertyInfo            PROPERTY_CTY_NAME;
        public static PropertyInfo            PROPERTY_CTY_HAS_NINE_DIGITS;

        /// <summary>
        /// Maps each column name to its snake-case PropertyInfo. It is null until
        /// initPropertyInfoData creates it.
        /// </summary>
        public static  Dictionary<string, PropertyInfo> propertyData;

        /// <summary>
        /// Parallel to fields by index: types[i] is the type of fields[i].
        /// </summary>
        public static readonly string[]                                    types            = { TYPE_CTY_ID, TYPE_STA_ID, TYPE_CTY_DDD, TYPE_CTY_NAME, TYPE_CTY_HAS_NINE_DIGITS };
        public static readonly string[]                                    fields           = { FIELD_CTY_ID, FIELD_STA_ID, FIELD_CTY_DDD, FIELD_CTY_NAME, FIELD_CTY_HAS_NINE_DIGITS };
        /// <summary>
        /// sta_id is the only foreign key. It is resolved into staIdObject whenever staId is set.
        /// </summary>
        public static readonly string[]                                    fieldsFk         = { FIELD_STA_ID };

#region FKs

        /// <summary>
        /// Not stored as a column. It is refilled by the staId setter, so assigning it directly
        /// lasts only until the next staId change.
        /// </summary>
        [Ignore]
        public StaStateModel              staIdObject { get; set; }

#endregion

#region Properties

        /// <summary>
        /// Column property read and written by the mapper. It passes through ctyId so the change
        /// event fires.
        /// </summary>
        public int? cty_id
        {
            get { return ctyId; }
            set { ctyId = value; }
        }

        /// <summary>
        /// Holds the id and raises onChangedCtyId on every set, even when the value is unchanged.
        /// </summary>
        [Ignore]
        public int? ctyId
        {
            get { return _ctyId; }
            set
            {
                _ctyId = value;
                if (onChangedCtyId != null)
                    onChangedCtyId(this, EventArgs.Empty);

            }
        }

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
                // The lookup runs on every assignment, including a null one. staIdObject therefore
                // always reflects the current id as Model.getModel resolves it under the "sta"
                // prefix.
                staIdObject = Model.getModel<StaStateModel>("sta", value);
                if (onChangedStaId != null)
                    onChangedStaId(this, EventArgs.Empty);

            }
        }

        public int? cty_ddd
        {
            get { return ctyDdd; }
            set { ctyDdd = value; }
        }

        [Ignore]
        public int? ctyDdd
        {
            get { return _ctyDdd; }
            set
            {
                _ctyDdd = value;
                if (onChangedCtyDdd != null)
                    onChangedCtyDdd(this, EventArgs.Empty);

            }
        }

        public string cty_name
        {
            get { return ctyName; }
            set { ctyName = value; }
        }

        [Ignore]
        public string ctyName
        {
            get { return _ctyName; }
            set
            {
                _ctyName = value;
                if (onChangedCtyName != null)
                    onChangedCtyName(this, EventArgs.Empty);

            }
        }

        public int? cty_has_nine_digits
        {
            get { return ctyHasNineDigits; }
            set { ctyHasNineDigits = value; }
        }

        [Ignore]
        public int? ctyHasNineDigits
        {
            get { return _ctyHasNineDigits; }
            set
            {
                _ctyHasNineDigits = value;
                if (onChangedCtyHasNineDigits != null)
                    onChangedCtyHasNineDigits(this, EventArgs.Empty);

            }
        }

        /// <summary>
        /// The getter is true only for a positive id. Setting it writes 1 or 0, never null, and
        /// goes through ctyId, so the change event fires.
        /// </summary>
        [Ignore]
        public bool ctyIdBool
        {
            get { return ctyId != null && ctyId.Value > 0; }
            set { ctyId = value ? 1 : 0; }
        }

        [Ignore]
        public bool staIdBool
        {
            get { return staId != null && staId.Value > 0; }
            // Setting this goes through staId, so it also repeats the StaStateModel lookup for id
            // 1 or 0.
            set { staId = value ? 1 : 0; }
        }

        [Ignore]
        public bool ctyDddBool
        {
            get { return ctyDdd != null && ctyDdd.Value > 0; }
            set { ctyDdd = value ? 1 : 0; }
        }

        [Ignore]
        public bool ctyHasNineDigitsBool
        {
            get { return ctyHasNineDigits != null && ctyHasNineDigits.Value > 0; }
            set { ctyHasNineDigits = value ? 1 : 0; }
        }

        /// <summary>
        /// Shows the linked state's text, or "Not set..." when no state object was resolved.
        /// </summary>
        [Ignore]
        public string staIdFk => staIdObject == null ? "Not set..." : staIdObject.ToString();

#endregion

        public const string ENTITY_NAME = "";

        public CtyCityModel()
        {
            initialize();
        }

        /// <summary>
        /// Expects at least five elements in the order of fields (id, state, ddd, name, nine-digit
        /// flag). A null or empty array leaves every field null.
        /// </summary>
        public CtyCityModel(object[] arrData)
        {
            if(arrData != null && arrData.Length > 0)
            {
                ctyId                           = UtilCast.toInt(arrData[0]);
                staId                           = UtilCast.toInt(arrData[1]);
                ctyDdd                          = UtilCast.toInt(arrData[2]);
                ctyName                         = UtilCast.toString(arrData[3]);
                ctyHasNineDigits                = UtilCast.toInt(arrData[4]);
            }
            initialize(arrData);
        }

        /// <summary>
        /// Creates a new dictionary on each call, so calling it twice does not hit a duplicate key.
        /// GetRuntimeProperty is given the snake-case column names, so it finds the column
        /// properties, not the camelCase ones.
        /// </summary>
        public static void initPropertyInfoData()
        {
            propertyData = new Dictionary<string, PropertyInfo>();
            var thisType = typeof(CtyCityModel);

            PROPERTY_CTY_ID = thisType.GetRuntimeProperty(FIELD_CTY_ID);
            propertyData.Add(FIELD_CTY_ID, PROPERTY_CTY_ID);

            PROPERTY_STA_ID = thisType.GetRuntimeProperty(FIELD_STA_ID);
            propertyData.Add(FIELD_STA_ID, PROPERTY_STA_ID);

            PROPERTY_CTY_DDD = thisType.GetRuntimeProperty(FIELD_CTY_DDD);
            propertyData.Add(FIELD_CTY_DDD, PROPERTY_CTY_DDD);

            PROPERTY_CTY_NAME = thisType.GetRuntimeProperty(FIELD_CTY_NAME);
            propertyData.Add(FIELD_CTY_NAME, PROPERTY_CTY_NAME);

            PROPERTY_CTY_HAS_NINE_DIGITS = thisType.GetRuntimeProperty(FIELD_CTY_HAS_NINE_DIGITS);
            propertyData.Add(FIELD_CTY_HAS_NINE_DIGITS, PROPERTY_CTY_HAS_NINE_DIGITS);

        }

        public void mapModel()
        {
            Model.mapModelObject(this);
        }

        public object getId()
        {
            // Returns the boxed nullable id. It is null when no id has been set.
            return _ctyId;
        }
        public string getPrefix()
        {
            return PREFIX;
        }
        public string getPk()
        {
            return FIELD_CTY_ID;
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
        /// Runs the same InsertOrReplace call as update, so both behave alike. The lock only
        /// serialises calls on this one instance.
        /// </summary>
        public bool insert()
        {
            lock(this)
                return SQLiteModel.InsertOrReplace(this);
        }
        public bool update()
        {
            lock(this)
                return SQLiteModel.InsertOrReplace(this);
        }
        /// <summary>
        /// Deletes by ctyId and reports true whatever the outcome of the delete call.
        /// </summary>
        public bool delete()
        {
            lock(this)
                SQLiteModel.delete<CtyCityModel>(ctyId);
            return true;
        }
        /// <summary>
        /// Null sorts before any value, and two nulls compare equal. Otherwise the order follows
        /// ToString, so cities with a ddd sort by that number as text ("11" before "9").
        /// </summary>
        public static int sort(CtyCityModel model_01, CtyCityModel model_02)
        {
            if(model_01 == null)
                return model_02 == null ? 0 : -1;

            if(model_02 == null)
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
            // The ddd wins when present, so ddd 11 gives "11". With no ddd the name is used, and
            // with neither the result is an empty string. sort and CompareTo order by this text.
            return cty_ddd == null ? cty_name ?? string.Empty : cty_ddd.Value.ToString();
        }
        /// <summary>
        /// Any non-null object is compared by its ToString text using culture-aware string
        /// comparison. A null argument sorts this instance after it.
        /// </summary>
        public int CompareTo(IModelObject compare)
        {
            if(compare == null)
                return 1;

            return ToString().CompareTo(compare.ToString());
        }
        public int CompareTo(object compare)
        {
            if(compare == null)
                return 1;

            return ToString().CompareTo(compare.ToString());
        }
    }
}
