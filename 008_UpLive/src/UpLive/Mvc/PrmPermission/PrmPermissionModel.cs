/*
 * Holds one permission row, an id and a name, and stores it in local SQLite through sqlite-net
 * attributes and SQLiteModel. Values live in the [Ignore]d prmId and prmName, which raise change
 * events on each set. The column-named prm_id and prm_name forward to them for the mapper. Its
 * IModelObject methods hand out the prefix, key column and the paired fields and types arrays, and
 * ordering rests on ToString.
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

namespace UpLive.Mvc.PrmPermission {
	[Table(TABLE_NAME)]
	public partial class PrmPermissionModel : IModelObject {
		#region static members
		public const string ENTITY_NAME = "";

		public const string PREFIX = "prm";
		public const string TABLE_NAME = "prm_permission";

		public const string FIELD_ENTITY_NAME = "ENTITY_NAME";
		public const string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS [prm_permission] ([prm_id] int(10) UNIQUE, [prm_name] string(20));";

		//INSERT INTO [prm_permission] ([prm_id], [prm_name]) VALUES (?, ?)
		public const string SQLITE_INSERT = "INSERT INTO [prm_permission] ([prm_id], [prm_name]) VALUES (?, ?);";

		//UPDATE [prm_permission] SET [prm_name] = ? WHERE [prm_id] = ?
		public const string SQLITE_UPDATE = "UPDATE [prm_permission] SET [prm_name] = ? WHERE [prm_id] = ?;";

		//DELETE FROM [prm_permission] WHERE [prm_id] = ?
		public const string SQLITE_DELETE = "DELETE FROM [prm_permission] WHERE [prm_id] = ?;";

		//SELECT [prm_id], [prm_name] FROM [prm_permission] WHERE [prm_id] = ?
		public const string SQLITE_SELECT = "SELECT [prm_id], [prm_name] FROM [prm_permission] WHERE [prm_id] = ?;";

		public const string FIELD_PRM_ID = "prm_id";
		public const string FIELD_PRM_NAME = "prm_name";


		public const string TYPE_PRM_ID = "int";
		public const string TYPE_PRM_NAME = "string";

		public static readonly string[] types = new string[] {TYPE_PRM_ID, TYPE_PRM_NAME};
		public static readonly string[] fields = new string[] {FIELD_PRM_ID, FIELD_PRM_NAME};
		public static readonly string[] fieldsFk = null;
		#endregion
		
		#region fields
		private int? _prmId;
		private string _prmName;		
 		
		
 		
 		
		#endregion	  
			
		#region properties definitions
		/// <summary>
		/// Mapped column property; it stores through prmId, so a write to either name fires the
		/// same event.
		/// </summary>
		public int? prm_id { get { return prmId; } set { prmId = value; }}
		[Ignore] public int? prmId { 
			get { return _prmId; } 
			set { _prmId = value; if (onChangedPrmId != null) {onChangedPrmId(this, EventArgs.Empty);} }
		}
		public string prm_name { get { return prmName; } set { prmName = value; }}
		[Ignore] public string prmName { 
			get { return _prmName; } 
			set { _prmName = value; if (onChangedPrmName != null) {onChangedPrmName(this, EventArgs.Empty);} }
		}


		public event EventHandler onChangedPrmId;
		
		public event EventHandler onChangedPrmName;

		/// <summary>
		/// True only when the id is above zero; assigning true or false writes 1 or 0, e.g. false
		/// on a record with id 9 sets it to 0.
		/// </summary>
		[Ignore] public bool prmIdBool { get { return prmId == null ? false : prmId.Value > 0; } set { prmId = value ? 1 : 0; } }


		#endregion
		
		#region Create/Initialize
		public PrmPermissionModel() {
			initialize();
		}

		/// <summary>
		/// Reads the id from index 0 and the name from index 1 through UtilCast; with a null or
		/// empty array, both stay null.
		/// </summary>
		public PrmPermissionModel(object[] arrData) {
			if (arrData != null && arrData.Length > 0) {
				prmId = UtilCast.toInt(arrData[0]);
				prmName = UtilCast.toString(arrData[1]);

			}
			initialize(arrData);
		}

		public static PropertyInfo PROPERTY_PRM_ID;
		public static PropertyInfo PROPERTY_PRM_NAME;
		public static Dictionary<string, PropertyInfo> propertyData;
		/// <summary>
		/// Rebuilds the lookup from scratch on each call, mapping each column name to its
		/// same-named property, e.g. "prm_name" to prm_name.
		/// </summary>
		public static void initPropertyInfoData() {
			propertyData = new Dictionary<string, PropertyInfo>();
			
			var type = typeof(PrmPermissionModel);

			PROPERTY_PRM_ID = type.GetRuntimeProperty(FIELD_PRM_ID);
			propertyData.Add(FIELD_PRM_ID, PROPERTY_PRM_ID);
			
			PROPERTY_PRM_NAME = type.GetRuntimeProperty(FIELD_PRM_NAME);
			propertyData.Add(FIELD_PRM_NAME, PROPERTY_PRM_NAME);
		}
		#endregion 

		#region IModelObject
		public void mapModel() {
			Model.mapModelObject(this);
		}
		
		public object getId() {
			return _prmId;
		}
		
		public string getPrefix() {
			return PREFIX;
		}

		public string getPk() {
			return FIELD_PRM_ID;
		}

		public string[] getTypes() {
			return types;
		}

		public string[] getFields() {
			return fields;
		}

		/// <summary>
		/// Insert and update do the same InsertOrReplace write; lock(this) serialises them with
		/// delete on this instance.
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
		public bool delete() {
			lock (this) {
				SQLiteModel.delete<PrmPermissionModel>(prmId, null);
				return true;
			}
		}
		#endregion

		#region sorts
		/// <summary>
		/// Nulls go first and two nulls are equal; otherwise order follows the two ToString texts.
		/// </summary>
		public static int sort(PrmPermissionModel model_01, PrmPermissionModel model_02) {
			if (model_01 == null) return model_02 == null ? 0 : -1;
			if (model_02 == null) return 1;
			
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
		/// sort and both CompareTo overloads order records by this text, which comes from the base
		/// ToString rather than from prmName.
		/// </summary>
		public override string ToString() {
			return base.ToString();
		}
		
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
