using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using telneza.data.model;
using telneza.data.sqlite;
using telneza.util.casts;
using SQLite;

using UpLive.Mvc.CtyCity;
using UpLive.Mvc.PrdProduct;

namespace UpLive.Mvc.SlgSalesGoal
{
    /// <summary>
    /// One row of slg_sales_goal. Each id property has a snake_case twin that SQLite-net maps to a
    /// column, while the camelCase property carries the change events and is marked Ignore so it is
    /// not mapped twice.
    /// </summary>
    [Table(TABLE_NAME)]
    public class SlgSalesGoalModel : IModelObject
    {
        // ***********************
        // ** DATA
        // ***********************
        // --> CONSTANTS
        /// <summary>the model prefix (used for for pk)</summary>
        public const string PREFIX = "slg";
        /// <summary>the table that represents this model</summary>
        public const string TABLE_NAME = "slg_sales_goal";
        /// <summary>the table name, as defined by the jgdg node</summary>
        public const string FIELD_ENTITY_NAME = "ENTITY_NAME";
        /// <summary>the sqlite version of the table definition</summary>
        public const string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS [slg_sales_goal] ([slg_id] int(10) UNIQUE, [slg_year] int(10), [slg_month] int(10), [cty_id] int(10), [prd_id] int(10), [slg_value] int(10));";
        /// <summary>the sqlite insert string</summary>
        public const string SQLITE_INSERT = "INSERT INTO [slg_sales_goal] ([slg_id], [slg_year], [slg_month], [cty_id], [prd_id], [slg_value]) VALUES (?, ?, ?, ?, ?, ?);";
        /// <summary>the sqlite update string</summary>
        public const string SQLITE_UPDATE = "UPDATE [slg_sales_goal] SET [slg_year] = ?, [slg_month] = ?, [cty_id] = ?, [prd_id] = ?, [slg_value] = ? WHERE [slg_id] = ?;";
        /// <summary>the sqlite delete string</summary>
        public const string SQLITE_DELETE = "DELETE FROM [slg_sales_goal] WHERE [slg_id] = ?;";
        /// <summary>the sqlite select string</summary>
        public const string SQLITE_SELECT = "SELECT [slg_id], [slg_year], [slg_month], [cty_id], [prd_id], [slg_value] FROM [slg_sales_goal] WHERE [slg_id] = ?;";
        /// <summary>the sqlite select by fk string [cty_id]</summary>
        public const string SQLITE_SELECT_BY_CTY_ID = "SELECT [slg_id], [slg_year], [slg_month], [cty_id], [prd_id], [slg_value] FROM slg_sales_goal WHERE [cty_id] = ?";
        /// <summary>the sqlite select by fk string [prd_id]</summary>
        public const string SQLITE_SELECT_BY_PRD_ID = "SELECT [slg_id], [slg_year], [slg_month], [cty_id], [prd_id], [slg_value] FROM slg_sales_goal WHERE [prd_id] = ?";
        /// <summary>the table's slg_id column</summary>
        public const string FIELD_SLG_ID = "slg_id";
        /// <summary>the table's slg_year column</summary>
        public const string FIELD_SLG_YEAR = "slg_year";
        /// <summary>the table's slg_month column</summary>
        public const string FIELD_SLG_MONTH = "slg_month";
        /// <summary>the table's cty_id column</summary>
        public const string FIELD_CTY_ID = "cty_id";
        /// <summary>the table's prd_id column</summary>
        public const string FIELD_PRD_ID = "prd_id";
        /// <summary>the table's slg_value column</summary>
        public const string FIELD_SLG_VALUE = "slg_value";
        /// <summary>the table's slg_id type</summary>
        public const string TYPE_SLG_ID = "int";
        /// <summary>the table's slg_year type</summary>
        public const string TYPE_SLG_YEAR = "int";
        /// <summary>the table's slg_month type</summary>
        public const string TYPE_SLG_MONTH = "int";
        /// <summary>the table's cty_id type</summary>
        public const string TYPE_CTY_ID = "int";
        /// <summary>the table's prd_id type</summary>
        public const string TYPE_PRD_ID = "int";
        /// <summary>the table's slg_value type</summary>
        public const string TYPE_SLG_VALUE = "int";
        /// <summary>the entity name</summary>
        public const string ENTITY_NAME = "";
        // --> INSTANCES
        /// <summary>field storage for slgId</summary>
        private int? _slgId;
        /// <summary>field storage for slgYear</summary>
        private int? _slgYear;
        /// <summary>field storage for slgMonth</summary>
        private int? _slgMonth;
        /// <summary>field storage for ctyId</summary>
        private int? _ctyId;
        /// <summary>field storage for prdId</summary>
        private int? _prdId;
        /// <summary>field storage for slgValue</summary>
        private int? _slgValue;
        /// <summary>holds the methodInfo for the field slg_id</summary>
        public static PropertyInfo PROPERTY_SLG_ID;
        /// <summary>holds the methodInfo for the field slg_year</summary>
        public static PropertyInfo PROPERTY_SLG_YEAR;
        /// <summary>holds the methodInfo for the field slg_month</summary>
        public static PropertyInfo PROPERTY_SLG_MONTH;
        /// <summary>holds the methodInfo for the field cty_id</summary>
        public static PropertyInfo PROPERTY_CTY_ID;
        /// <summary>holds the methodInfo for the field prd_id</summary>
        public static PropertyInfo PROPERTY_PRD_ID;
        /// <summary>holds the methodInfo for the field slg_value</summary>
        public static PropertyInfo PROPERTY_SLG_VALUE;
        /// <summary>holds all objects being tracked</summary>
        public static Dictionary<string, PropertyInfo> propertyData;
        /// <summary>the model's columns</summary>
        public static readonly string[] types = { TYPE_SLG_ID, TYPE_SLG_YEAR, TYPE_SLG_MONTH, TYPE_CTY_ID, TYPE_PRD_ID, TYPE_SLG_VALUE };
        /// <summary>the model's field names</summary>
        public static readonly string[] fields = { FIELD_SLG_ID, FIELD_SLG_YEAR, FIELD_SLG_MONTH, FIELD_CTY_ID, FIELD_PRD_ID, FIELD_SLG_VALUE };
        /// <summary>a collection of all foreign keys for this model</summary>
        public static readonly string[] fieldsFk = { FIELD_CTY_ID, FIELD_PRD_ID };
        // --> EVENTS
        public event EventHandler onChangedSlgId;
        /// <summary>
        /// Each change event fires on every assignment, even when the value is unchanged.
        /// </summary>
        public event EventHandler onChangedSlgYear;
        public event EventHandler onChangedSlgMonth;
        public event EventHandler onChangedCtyId;
        /// <summary>
        /// Not stored; it is refreshed from the model cache each time ctyId is set.
        /// </summary>
        [Ignore]
        public CtyCityModel ctyIdObject { get; set; }
        public event EventHandler onChangedPrdId;
        /// <summary>
        /// Not stored; it is refreshed from the model cache each time prdId is set.
        /// </summary>
        [Ignore]
        public PrdProductModel prdIdObject { get; set; }
        public event EventHandler onChangedSlgValue;
        
        // ***********************
        // ** CONSTRUCTORS
        // ***********************
        /// <summary>default constructor</summary>
        public SlgSalesGoalModel()
        {
            initialize();
        }
        /// <summary>constructor to build the model from a string array</summary>
        public SlgSalesGoalModel(object[] arrData)
        {
			// Reading assumes at least six items in column order id, year, month, city, product,
			// value; a shorter, non-empty array throws an IndexOutOfRangeException.
			if (arrData != null && arrData.Length > 0)
            {
            	slgId = UtilCast.toInt(arrData[0]);
            	slgYear = UtilCast.toInt(arrData[1]);
            	slgMonth = UtilCast.toInt(arrData[2]);
            	// Setting ctyId also looks up the linked city, so building from a row triggers
            	// cache lookups and raises change events.
            	ctyId = UtilCast.toInt(arrData[3]);
            	prdId = UtilCast.toInt(arrData[4]);
            	slgValue = UtilCast.toInt(arrData[5]);

            }
            initialize(arrData);
        }
        
        // ***********************
        // ** PROPERTIES
        // ***********************
        /// <summary>sqlite version of slgId</summary>
        public int? slg_id
        {
            // Reads and writes pass through the camelCase property, so loading from SQLite also
            // raises the change events and the related-object lookups.
            get { return slgId; }
            set { slgId = value; }
        }
        /// <summary>the unique model code (pk)</summary>
		[Ignore]
        public int? slgId
        {
        	get { return _slgId; }
        	set
        	{
        		_slgId = value;
                if(onChangedSlgId != null)
                {
                    onChangedSlgId(this, EventArgs.Empty);
                }
        	}
        }
        /// <summary>sqlite version of slgYear</summary>
        public int? slg_year
        {
            get { return slgYear; }
            set { slgYear = value; }
        }
        /// <summary>YEAR</summary>
		[Ignore]
        public int? slgYear
        {
        	get { return _slgYear; }
        	set
        	{
        		_slgYear = value;
                if(onChangedSlgYear != null)
                {
                    onChangedSlgYear(this, EventArgs.Empty);
                }
        	}
        }
        /// <summary>sqlite version of slgMonth</summary>
        public int? slg_month
        {
            get { return slgMonth; }
            set { slgMonth = value; }
        }
        /// <summary>MONTH</summary>
		[Ignore]
        public int? slgMonth
        {
        	get { return _slgMonth; }
        	set
        	{
        		_slgMonth = value;
                if(onChangedSlgMonth != null)
                {
                    onChangedSlgMonth(this, EventArgs.Empty);
                }
        	}
        }
        /// <summary>sqlite version of ctyId</summary>
        public int? cty_id
        {
            get { return ctyId; }
            set { ctyId = value; }
        }
        /// <summary>CITY</summary>
		[Ignore]
        public int? ctyId
        {
        	get { return _ctyId; }
        	set
        	{
        		_ctyId = value;
				// With a null or unknown id the lookup result becomes the linked object, so
				// ctyIdObject follows ctyId on every set.
				ctyIdObject = Model.getModel<CtyCityModel>(CtyCityModel.PREFIX, value);
                if(onChangedCtyId != null)
                {
                    onChangedCtyId(this, EventArgs.Empty);
                }
        	}
        }
        /// <summary>sqlite version of prdId</summary>
        public int? prd_id
        {
            get { return prdId; }
            set { prdId = value; }
        }
        /// <summary>PRODUCT</summary>
		[Ignore]
        public int? prdId
        {
        	get { return _prdId; }
        	set
        	{
        		_prdId = value;
				// Kept in step with prdId on every set, like ctyIdObject with ctyId.
				prdIdObject = Model.getModel<PrdProductModel>(PrdProductModel.PREFIX, value);
                if(onChangedPrdId != null)
                {
                    onChangedPrdId(this, EventArgs.Empty);
                }
        	}
        }
        /// <summary>sqlite version of slgValue</summary>
        public int? slg_value
        {
            get { return slgValue; }
            set { slgValue = value; }
        }
        /// <summary>VALUE</summary>
		[Ignore]
        public int? slgValue
        {
        	get { return _slgValue; }
        	set
        	{
        		_slgValue = value;
                if(onChangedSlgValue != null)
                {
                    onChangedSlgValue(this, EventArgs.Empty);
                }
        	}
        }
        /// <summary>casting bridge, used by storeProcedures only</summary>
        [Ignore]
        public bool slgIdBool
        {
            // Null and any value of zero or below read as false; setting writes 1 or 0, so the
            // original number is lost.
            get { return slgId == null ? false : slgId.Value > 0; }
            set { slgId = value ? 1 : 0; }
        }
        /// <summary>casting bridge, used by storeProcedures only</summary>
        [Ignore]
        public bool slgYearBool
        {
            get { return slgYear == null ? false : slgYear.Value > 0; }
            set { slgYear = value ? 1 : 0; }
        }
        /// <summary>casting bridge, used by storeProcedures only</summary>
        [Ignore]
        public bool slgMonthBool
        {
            get { return slgMonth == null ? false : slgMonth.Value > 0; }
            set { slgMonth = value ? 1 : 0; }
        }
        /// <summary>casting bridge, used by storeProcedures only</summary>
        [Ignore]
        public bool ctyIdBool
        {
            get { return ctyId == null ? false : ctyId.Value > 0; }
            // Writing through this also runs the city lookup with id 1 or 0.
            set { ctyId = value ? 1 : 0; }
        }
        /// <summary>casting bridge, used by storeProcedures only</summary>
        [Ignore]
        public bool prdIdBool
        {
            get { return prdId == null ? false : prdId.Value > 0; }
            set { prdId = value ? 1 : 0; }
        }
        /// <summary>casting bridge, used by storeProcedures only</summary>
        [Ignore]
        public bool slgValueBool
        {
            get { return slgValue == null ? false : slgValue.Value > 0; }
            set { slgValue = value ? 1 : 0; }
        }
        /// <summary>the reference for the FK ctyIdFk</summary>
        [Ignore]
        public string ctyIdFk
        {
            get
            {
                if(ctyIdObject != null)
                {
                    return ctyIdObject.ToString();
                }
                // A shown placeholder when no city object was found for the current ctyId.
                return "Not set...";
            }
        }
        /// <summary>the reference for the FK prdIdFk</summary>
        [Ignore]
        public string prdIdFk
        {
            get
            {
                if(prdIdObject != null)
                {
                    return prdIdObject.ToString();
                }
                return "Not set...";
            }
        }
        // ***********************
        // ** METHODS
        // ***********************
        // --> STATIC CONSTRUCTORS
        /// <summary>used to build the property methodInfo cache. This is quite fragile and might mess up the entire execution.
        /// This should only be called once</summary>
        public static void initPropertyInfoData()
        {
            // The dictionary is replaced and refilled, and Add throws on a duplicate key, so each
            // field name must appear once.
            propertyData = new Dictionary<string, PropertyInfo>();
            var _type = typeof(SlgSalesGoalModel);
            // --> FIELD: slg_id
            PROPERTY_SLG_ID = _type.GetRuntimeProperty(FIELD_SLG_ID);
            propertyData.Add(FIELD_SLG_ID, PROPERTY_SLG_ID);
            // --> FIELD: slg_year
            PROPERTY_SLG_YEAR = _type.GetRuntimeProperty(FIELD_SLG_YEAR);
            propertyData.Add(FIELD_SLG_YEAR, PROPERTY_SLG_YEAR);
            // --> FIELD: slg_month
            PROPERTY_SLG_MONTH = _type.GetRuntimeProperty(FIELD_SLG_MONTH);
            propertyData.Add(FIELD_SLG_MONTH, PROPERTY_SLG_MONTH);
            // --> FIELD: cty_id
            PROPERTY_CTY_ID = _type.GetRuntimeProperty(FIELD_CTY_ID);
            propertyData.Add(FIELD_CTY_ID, PROPERTY_CTY_ID);
            // --> FIELD: prd_id
            PROPERTY_PRD_ID = _type.GetRuntimeProperty(FIELD_PRD_ID);
            propertyData.Add(FIELD_PRD_ID, PROPERTY_PRD_ID);
            // --> FIELD: slg_value
            PROPERTY_SLG_VALUE = _type.GetRuntimeProperty(FIELD_SLG_VALUE);
            propertyData.Add(FIELD_SLG_VALUE, PROPERTY_SLG_VALUE);
        }
        // --> OPERATIONS
        public void mapModel()
        {
            Model.mapModelObject(this);
        }
        // --> OVERRIDDEN
        /// <summary>the model id (same as pk field)</summary>
        public object getId()
        {
            // Returns the boxed backing field, which is null for a row not yet saved.
            return _slgId;
        }
        /// <summary>the model's prefix</summary>
        public string getPrefix()
        {
            return PREFIX;
        }
        /// <summary>the model's pk</summary>
        public string getPk()
        {
            return FIELD_SLG_ID;
        }
        /// <summary>the model's column types</summary>
        public string[] getTypes()
        {
            return types;
        }
        /// <summary>the model's fields</summary>
        public string[] getFields()
        {
            return fields;
        }
        /// <summary>inserts this object in the database</summary>
        public bool insert()
        {
            lock(this)
            {

                // Insert and update both replace any existing row with the same slg_id, so calling
                // insert on a row already saved overwrites it.
                return SQLiteModel.InsertOrReplace(this);
            }
        }
        /// <summary>updates this object in the database</summary>
        public bool update()
        {
            lock(this)
            {

                return SQLiteModel.InsertOrReplace(this);
            }
        }
        /// <summary>deletes this object from the database</summary>
        public bool delete()
        {
            lock(this)
            {

                // Returns true whatever the delete does, so the result cannot show that a row was
                // missing.
                SQLiteModel.delete<SlgSalesGoalModel>(slgId);
                return true;
            }
        }
        // --> STATIC METHODS
        /// <summary>a default static method to sort by 'toString'</summary>
        public static int sort(SlgSalesGoalModel model_01, SlgSalesGoalModel model_02)
        {
            // A null sorts first; two nulls compare equal.
            if (model_01 == null)
            {
                return model_02 == null ? 0 : -1;
            }
            if (model_02 == null)
            {
                return 1;
            }
            // Compares ToString text, which here comes from the object's default text and is the
            // same for every instance, so all models compare equal.
            return model_01.ToString().CompareTo(model_02.ToString());
        }
        // --> PRIVATE

        /// <summary>initialize internal data</summary>
        private void initialize()
        {
        }
        
        // --> OVERRIDABLE
        /// <summary>initialize internal data, initialized with extra setup calls (children specific)</summary>
        private void initialize(object[] arrData)
        {
        }
        /// <summary>shows a simple string representation of the model</summary>
        public override string ToString()
        {
            return base.ToString();
        }
        /// <summary>a generic comparer for ordering purposes</summary>
        public int CompareTo(IModelObject compare)
        {
            if (compare == null)
            {
                return 1;
            }
            // Like sort, this orders by ToString text rather than by any field.
            return ToString().CompareTo(compare.ToString());
        }
        /// <summary>a generic comparer for ordering purposes</summary>
        public int CompareTo(object compare)
        {
            if (compare == null)
            {
                return 1;
            }
            return ToString().CompareTo(compare.ToString());
        }
    }
}
