/*
 * Describes one product row, an id and a name, and persists it in a local SQLite table through the
 * sqlite-net attributes and SQLiteModel. The snake_case properties prd_id and prd_name are the
 * mapped columns. They forward to the [Ignore]d camelCase properties, which hold the values and
 * raise a change event on every set. The SQL texts, the paired fields and types arrays and the key
 * column are handed out through the IModelObject methods, and ToString drives both sort and
 * CompareTo.
 */
using SQLite;

using System;
using System.Collections.Generic;

using System.Reflection;


using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using telneza.util;
using telneza.util.casts;
using telneza.connectionManager;

using telneza.data;
using telneza.data.model;
using telneza.data.sqlite;

namespace UpLive.Mvc.PrdProduct {
	[Table(TABLE_NAME)]
	public partial class PrdProductModel : IModelObject {
		#region static members
		public const string ENTITY_NAME = "";

		public const string PREFIX = "prd";
		public const string TABLE_NAME = "prd_product";

		public const string FIELD_ENTITY_NAME = "ENTITY_NAME";
		public const string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS [prd_product] ([prd_id] int(10) UNIQUE, [prd_name] string(40));";

		//INSERT INTO [prd_product] ([prd_id], [prd_name]) VALUES (?, ?)
		public const string SQLITE_INSERT = "INSERT INTO [prd_product] ([prd_id], [prd_name]) VALUES (?, ?);";

		//UPDATE [prd_product] SET [prd_name] = ? WHERE [prd_id] = ?
		public const string SQLITE_UPDATE = "UPDATE [prd_product] SET [prd_name] = ? WHERE [prd_id] = ?;";

		//DELETE FROM [prd_product] WHERE [prd_id] = ?
		public const string SQLITE_DELETE = "DELETE FROM [prd_product] WHERE [prd_id] = ?;";

		//SELECT [prd_id], [prd_name] FROM [prd_product] WHERE [prd_id] = ?
		public const string SQLITE_SELECT = "SELECT [prd_id], [prd_name] FROM [prd_product] WHERE [prd_id] = ?;";

		public const string FIELD_PRD_ID = "prd_id";
		public const string FIELD_PRD_NAME = "prd_name";


		public const string TYPE_PRD_ID = "int";
		public const string TYPE_PRD_NAME = "string";

		/// <summary>
		/// Position matters: types[i] is the type of fields[i], so both arrays must change
		/// together.
		/// </summary>
		public static readonly string[] types = new string[] {TYPE_PRD_ID, TYPE_PRD_NAME};
		public static readonly string[] fields = new string[] {FIELD_PRD_ID, FIELD_PRD_NAME};
		public static readonly string[] fieldsFk = null;
		#endregion
		
		#region fields
		private int? _prdId;
		private string _prdName;		
 		
		
 		
 		
		#endregion	  
			
		#region properties definitions
		/// <summary>
		/// Column-named property that SQLite maps; setting it goes through prdId, so the change
		/// event still fires.
		/// </summary>
		public int? prd_id { get { return prdId; } set { prdId = value; }}
		[Ignore] public int? prdId { 
			get { return _prdId; } 
			set { _prdId = value; if (onChangedPrdId != null) {onChangedPrdId(this, EventArgs.Empty);} }
		}
		public string prd_name { get { return prdName; } set { prdName = value; }}
		[Ignore] public string prdName { 
			get { return _prdName; } 
			set { _prdName = value; if (onChangedPrdName != null) {onChangedPrdName(this, EventArgs.Empty);} }
		}


		public event EventHandler onChangedPrdId;
		
		public event EventHandler onChangedPrdName;

		/// <summary>
		/// Reads true only for an id above zero, e.g. 5 gives true while null, 0 or -3 give false;
		/// writing true stores 1 and false stores 0.
		/// </summary>
		[Ignore] public bool prdIdBool { get { return prdId == null ? false : prdId.Value > 0; } set { prdId = value ? 1 : 0; } }


		#endregion
		
		#region Create/Initialize
		public PrdProductModel() {
			initialize();
		}

		/// <summary>
		/// Expects the row order of fields, id first and name second; a null or empty array leaves
		/// both values null.
		/// </summary>
		public PrdProductModel(object[] arrData) {
			if (arrData != null && arrData.Length > 0) {
				prdId = UtilCast.toInt(arrData[0]);
				prdName = UtilCast.toString(arrData[1]);

			}
			initialize(arrData);
		}

		public static PropertyInfo PROPERTY_PRD_ID;
		public static PropertyInfo PROPERTY_PRD_NAME;
		public static Dictionary<string, PropertyInfo> propertyData;
		/// <summary>
		/// Looks up the properties by their column names, which works because the mapped properties
		/// are named prd_id and prd_name. Each call builds a new dictionary, so calling it again
		/// does not hit duplicate keys.
		/// </summary>
		public static void initPropertyInfoData() {
			propertyData = new Dictionary<string, PropertyInfo>();
			
			var type = typeof(PrdProductModel);

			PROPERTY_PRD_ID = type.GetRuntimeProperty(FIELD_PRD_ID);
			propertyData.Add(FIELD_PRD_ID, PROPERTY_PRD_ID);
			
			PROPERTY_PRD_NAME = type.GetRuntimeProperty(FIELD_PRD_NAME);
			propertyData.Add(FIELD_PRD_NAME, PROPERTY_PRD_NAME);
		}
		#endregion 

		#region IModelObject
		public void mapModel() {
			Model.mapModelObject(this);
		}
		
		public object getId() {
			return _prdId;
		}
		
		public string getPrefix() {
			return PREFIX;
		}

		public string getPk() {
			return FIELD_PRD_ID;
		}

		public string[] getTypes() {
			return types;
		}

		public string[] getFields() {
			return fields;
		}

		/// <summary>
		/// Both insert and update call InsertOrReplace, so either one writes the current values.
		/// lock(this) keeps two calls on the same record from running at once.
		/// </summary>
		public bool insert() {
			lock (this) {
				return SQLiteModel.InsertOrReplace(this);
			}
		}
		public bool update() {
			lock (this) {
				return SQLiteModel.InsertOrReplace(this);
			}
		}
		/// <summary>
		/// Deletes by the current prdId and reports true whenever the call returns without
		/// throwing.
		/// </summary>
		public bool delete() {
			lock (this) {
				SQLiteModel.delete<PrdProductModel>(prdId, null);
				return true;
			}
		}
		#endregion

		#region sorts
		public static int sort(PrdProductModel model_01, PrdProductModel model_02) {
			// A null model sorts before anything; two nulls compare equal.
			if (model_01 == null) return model_02 == null ? 0 : -1;
			if (model_02 == null) return 1;
			
			// Names are compared with the current culture; a null name compares as an empty
			// text.
			return model_01.ToString().CompareTo(model_02.ToString());
		}
		#endregion

		#region initialize
		private void initialize() {
		}
		
		private void initialize(object[] arrData) {
		}
		#endregion

		#region overrides
		/// <summary>
		/// Sorting and comparing depend on this text; a record with a null name gives an empty
		/// text.
		/// </summary>
		public override string ToString() {
			return prdName ?? string.Empty;
		}
		
		/// <summary>
		/// A null argument sorts this record after it; otherwise the two ToString texts are
		/// compared.
		/// </summary>
		public int CompareTo(IModelObject compare) {
			if (compare == null) return 1;
			return this.ToString().CompareTo(compare.ToString());
		}

		public int CompareTo(object compare) {
			if (compare == null) return 1;
			return this.ToString().CompareTo(compare.ToString());
		}
		#endregion
	}
}
