using System;
using System.Collections.Generic;
using System.Reflection;

using telneza.data.model;
using telneza.data.sqlite;
using telneza.util.casts;
using telneza.requests.structures;

namespace UpLive.Mvc.RegRegion
{
    /// <summary>
    /// Local SQLite row for a region. reg_id and reg_name are the columns. The camelCase properties
    /// are ignored by SQLite-net and raise change events.
    /// </summary>
    [SQLite.Table("reg_region")]
    public class RegRegionModel : IModelObject
    {
        public const string PREFIX = "reg";
        public const string TABLE_NAME = "reg_region";

        public const string FIELD_ENTITY_NAME = "ENTITY_NAME";
        /// <summary>
        /// reg_id is UNIQUE, so InsertOrReplace overwrites the row with the same id.
        /// </summary>
        public const string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS [reg_region] ([reg_id] int(10) UNIQUE, [reg_name] string(120));";
        public const string SQLITE_INSERT = "INSERT INTO [reg_region] ([reg_id], [reg_name]) VALUES (?, ?);";
        public const string SQLITE_UPDATE = "UPDATE [reg_region] SET [reg_name] = ? WHERE [reg_id] = ?;";
        public const string SQLITE_DELETE = "DELETE FROM [reg_region] WHERE [reg_id] = ?;";
        public const string SQLITE_SELECT = "SELECT [reg_id], [reg_name] FROM [reg_region] WHERE [reg_id] = ?;";

        public const string FIELD_REG_ID = "reg_id";
        public const string FIELD_REG_NAME = "reg_name";
        
        public const string TYPE_REG_ID = "int";
        public const string TYPE_REG_NAME = "string";
        
        public static readonly string[] types = {TYPE_REG_ID, TYPE_REG_NAME};
        public static readonly string[] fields = {FIELD_REG_ID, FIELD_REG_NAME};
        public static readonly string[] fieldsFk = null;

        /// <summary>
        /// Kept empty on purpose. Code reading FIELD_ENTITY_NAME gets an empty string.
        /// </summary>
        public const string ENTITY_NAME = "";

        public event EventHandler onChangedRegId;
        public event EventHandler onChangedRegName;

        public RegRegionModel()
        {
            initialize();
        }
        /// <summary>
        /// Expects at least two elements in id, name order. A one-element array throws on
        /// arrData[1].
        /// </summary>
        public RegRegionModel(object[] arrData)
        {
            if (arrData != null && arrData.Length > 0)
            {
                regId = UtilCast.toInt(arrData[0]);
                regName = UtilCast.toString(arrData[1]);
            }

            initialize(arrData);
        }

        private int? _regId;
        private string _regName;

        /// <summary>
        /// Column alias for SQLite-net. Writes go through regId, so loading a row also fires
        /// onChangedRegId.
        /// </summary>
        public int? reg_id { get { return regId; } set { regId = value; } }
        [SQLite.Ignore()]
        public int? regId { get { return _regId; } set { _regId = value; if (onChangedRegId != null) onChangedRegId(this, EventArgs.Empty); } }
        public string reg_name { get { return regName; } set { regName = value; } }
        [SQLite.Ignore()]
        public string regName { get { return _regName; } set { _regName = value; if (onChangedRegName != null) onChangedRegName(this, EventArgs.Empty); } }
        [SQLite.Ignore()]
        public bool regIdBool { get { return regId != null ? regId.Value > 0 : false; } set { regId = value ? 1 : 0; } }

        public static PropertyInfo PROPERTY_REG_ID;
        public static PropertyInfo PROPERTY_REG_NAME;
        public static Dictionary<string, PropertyInfo> propertyData;

        /// <summary>
        /// Must run before propertyData or PROPERTY_* are used. Add throws if this is called twice.
        /// </summary>
        public static void initPropertyInfoData()
        {
            propertyData = new Dictionary<string, PropertyInfo>();

            var type = typeof(RegRegionModel);

            // Looks up the snake_case column properties, because fields holds the column names.
            PROPERTY_REG_ID = type.GetRuntimeProperty(FIELD_REG_ID);
            propertyData.Add(FIELD_REG_ID, PROPERTY_REG_ID);

            PROPERTY_REG_NAME = type.GetRuntimeProperty(FIELD_REG_NAME);
            propertyData.Add(FIELD_REG_NAME, PROPERTY_REG_NAME);
        }

        public void mapModel()
        {
            Model.mapModelObject(this);
        }
        public object getId()
        {
            return _regId;
        }
        public string getPrefix()
        {
            return PREFIX;
        }
        public string getPk()
        {
            return FIELD_REG_ID;
        }
        public string[] getTypes()
        {
            return types;
        }
        public string[] getFields()
        {
            return fields;
        }
        public bool insert()
        {
            lock (this)
            {
                return SQLiteModel.InsertOrReplace(this);
            }
        }
        /// <summary>
        /// Same as insert. A missing row is created instead of the update failing.
        /// </summary>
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
                // Always reports true, whatever the delete did. A null regId is passed through
                // unchanged.
                SQLiteModel.delete<RegRegionModel>(regId, null);
                return true;
            }
        }

        /// <summary>
        /// Null sorts first. Two nulls return -1 both ways, which is inconsistent for sorting. If
        /// regName is null, ToString().CompareTo throws.
        /// </summary>
        public static int sort(RegRegionModel model_01, RegRegionModel model_02)
        {
            if (model_01 == null)
                return -1;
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
            // May return null, which makes the CompareTo and sort calls throw.
            return regName;
        }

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
