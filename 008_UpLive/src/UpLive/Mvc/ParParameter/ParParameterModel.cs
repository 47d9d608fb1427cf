/*
 * Maps one name/value parameter to the local SQLite table par_parameter and raises a change event
 * whenever a field is set. As in the city model, the snake-case column properties forward to
 * camelCase [Ignore] properties that hold the value and fire the event. The table has no foreign
 * keys, so fieldsFk is null. Value reads the stored text as an integer, initPropertyInfoData fills
 * the static reflection lookup, and insert, update and delete persist through SQLiteModel.
 */
#region

using System;
using System.Collections.Generic;
using System.Reflection;
using telneza.data.model;
using telneza.data.sqlite;
using telneza.util.casts;
using SQLite;

#endregion

namespace UpLive.Mvc.ParParameter
{
    [Table("par_parameter")]
    public class ParParameterModel : IModelObject
    {
        public const string PREFIX = "par";
        public const string TABLE_NAME = "par_parameter";
        public const string FIELD_ENTITY_NAME = "ENTITY_NAME";
        public const string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS [par_parameter] ([par_id] int(10) UNIQUE, [par_name] string(120), [par_value] string(120));";
        public const string SQLITE_INSERT = "INSERT INTO [par_parameter] ([par_id], [par_name], [par_value]) VALUES (?, ?, ?);";
        /// <summary>
        /// UPDATE takes par_id last, after name and value, while INSERT and SELECT take it first.
        /// </summary>
        public const string SQLITE_UPDATE = "UPDATE [par_parameter] SET [par_name] = ?, [par_value] = ? WHERE [par_id] = ?;";
        public const string SQLITE_DELETE = "DELETE FROM [par_parameter] WHERE [par_id] = ?;";
        public const string SQLITE_SELECT = "SELECT [par_id], [par_name], [par_value] FROM [par_parameter] WHERE [par_id] = ?;";
        public const string FIELD_PAR_ID = "par_id";
        public const string FIELD_PAR_NAME = "par_name";
        public const string FIELD_PAR_VALUE = "par_value";
        public const string TYPE_PAR_ID = "int";
        public const string TYPE_PAR_NAME = "string";
        public const string TYPE_PAR_VALUE = "string";

        private int? _parId;
        private string _parName;
        private string _parValue;

        public event EventHandler onChangedParId;
        public event EventHandler onChangedParName;
        public event EventHandler onChangedParValue;

        public static PropertyInfo PROPERTY_PAR_ID;
        public static PropertyInfo PROPERTY_PAR_NAME;
        public static PropertyInfo PROPERTY_PAR_VALUE;

        public static Dictionary<string, PropertyInfo> propertyData;

        /// <summary>
        /// types and fields are parallel by index.
        /// </summary>
        public static readonly string[] types = { TYPE_PAR_ID, TYPE_PAR_NAME, TYPE_PAR_VALUE };
        public static readonly string[] fields = { FIELD_PAR_ID, FIELD_PAR_NAME, FIELD_PAR_VALUE };
        /// <summary>
        /// Null rather than empty, so code reading it must check for null first.
        /// </summary>
        public static readonly string[] fieldsFk = null;

        #region Properties

        public int? par_id
        {
            get { return parId; }
            set { parId = value; }
        }

        /// <summary>
        /// Raises onChangedParId on every assignment, even when the value is unchanged.
        /// </summary>
        [Ignore]
        public int? parId
        {
            get { return _parId; }
            set
            {
                _parId = value;
                if (onChangedParId != null)
                    onChangedParId(this, EventArgs.Empty);
            }
        }

        public string par_name
        {
            get { return parName; }
            set { parName = value; }
        }

        [Ignore]
        public string parName
        {
            get { return _parName; }
            set
            {
                _parName = value;
                if (onChangedParName != null)
                    onChangedParName(this, EventArgs.Empty);

            }
        }

        public string par_value
        {
            get { return parValue; }
            set { parValue = value; }
        }

        [Ignore]
        public string parValue
        {
            get { return _parValue; }
            set
            {
                _parValue = value;
                if (onChangedParValue != null)
                    onChangedParValue(this, EventArgs.Empty);

            }
        }

        /// <summary>
        /// True only for a positive id. Setting it stores 1 or 0 through parId, replacing the real
        /// id.
        /// </summary>
        [Ignore]
        public bool parIdBool
        {
            get { return parId != null && parId.Value > 0; }
            set { parId = value ? 1 : 0; }
        }

        #endregion

        public const string ENTITY_NAME = "";

        public ParParameterModel()
        {
            initialize();
        }

        /// <summary>
        /// Expects at least three elements in the order id, name, value. A null or empty array
        /// leaves all three fields null.
        /// </summary>
        public ParParameterModel(object[] arrData)
        {
            if (arrData != null && arrData.Length > 0)
            {
                parId = UtilCast.toInt(arrData[0]);
                parName = UtilCast.toString(arrData[1]);
                parValue = UtilCast.toString(arrData[2]);
            }
            initialize(arrData);
        }

        /// <summary>
        /// Builds a fresh dictionary each call, keyed by the snake-case column names, which
        /// GetRuntimeProperty resolves to the column properties.
        /// </summary>
        public static void initPropertyInfoData()
        {
            propertyData = new Dictionary<string, PropertyInfo>();
            var thisType = typeof(ParParameterModel);

            PROPERTY_PAR_ID = thisType.GetRuntimeProperty(FIELD_PAR_ID);
            propertyData.Add(FIELD_PAR_ID, PROPERTY_PAR_ID);

            PROPERTY_PAR_NAME = thisType.GetRuntimeProperty(FIELD_PAR_NAME);
            propertyData.Add(FIELD_PAR_NAME, PROPERTY_PAR_NAME);

            PROPERTY_PAR_VALUE = thisType.GetRuntimeProperty(FIELD_PAR_VALUE);
            propertyData.Add(FIELD_PAR_VALUE, PROPERTY_PAR_VALUE);

        }

        public void mapModel()
        {
            Model.mapModelObject(this);
        }

        public object getId()
        {
            // Boxes the nullable id, so an unset id comes back as null.
            return _parId;
        }
        public string getPrefix()
        {
            return PREFIX;
        }
        public string getPk()
        {
            return FIELD_PAR_ID;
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
        /// insert and update share the same InsertOrReplace call. The lock covers only this
        /// instance.
        /// </summary>
        public bool insert()
        {
            lock (this)
                return SQLiteModel.InsertOrReplace(this);
        }

        public bool update()
        {
            lock (this)
                return SQLiteModel.InsertOrReplace(this);
        }

        /// <summary>
        /// Returns true regardless of what the delete call did.
        /// </summary>
        public bool delete()
        {
            lock (this)
                SQLiteModel.delete<ParParameterModel>(parId);
            return true;
        }

        /// <summary>
        /// A null model sorts first and two nulls are equal. Otherwise it compares the "name -
        /// value" text, so "a - 9" comes before "b - 1".
        /// </summary>
        public static int sort(ParParameterModel model_01, ParParameterModel model_02)
        {
            if (model_01 == null)
                return model_02 == null ? 0 : -1;

            if (model_02 == null)
                return 1;

            return model_01.ToString().CompareTo(model_02.ToString());
        }

        /// <summary>
        /// Reads parValue as an integer.
        /// </summary>
        public int Value
        {
            get
            {
                try
                {
                    var x = -1;
                    // TryParse overwrites x even when it fails, so null or non-numeric text such
                    // as "abc" yields 0, not -1. For "42" the result is 42.
                    int.TryParse(parValue, out x);
                    return x;
                }
                catch (Exception)
                {
                    return -1;
                }
            }
        }

        void initialize()
        {

        }
        void initialize(object[] arrData)
        {
        }

        public override string ToString()
        {
            // Formats as "name - value". For example, name "timeout" and value "30" give "timeout
            // - 30", and null parts show as empty text, so an empty model gives " - ".
            return string.Format("{0} - {1}", parName, parValue);
        }
        /// <summary>
        /// Compares by ToString text, so a parameter and a city are ordered by their display
        /// strings. A null argument sorts this instance after it.
        /// </summary>
        public int CompareTo(IModelObject compare)
        {
            if (compare == null)
                return 1;

            return ToString().CompareTo(compare.ToString());
        }
        public int CompareTo(object compare)
        {
            if (compare == null)
                return 1;

            return ToString().CompareTo(compare.ToString());
        }
    }
}
