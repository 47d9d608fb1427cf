/*
 * Holds one subproduct row (its id, owning product id and name) and maps it to the sbp_subproduct
 * SQLite table. The camel-case properties keep the values and raise change events. Their
 * snake_case twins forward to them and are the only mapped columns. Setting the product id also
 * fetches the product model so prdIdFk can show it. Static field, type and reflection tables
 * describe the columns to generic model code, and initPropertyInfoData must run before
 * propertyData is read. Sorting and comparison go by the name text.
 */
using telneza.data.sqlite;
using System;
using System.Collections.Generic;
using telneza.util.casts;
using System.Reflection;
using SQLite;
using telneza.data.model;
using UpLive.Mvc.PrdProduct;

namespace UpLive.Mvc.SbpSubproduct
{
	[Table("sbp_subproduct")]
	public class SbpSubproductModel : IModelObject
	{
		#region constants

		public const string ENTITY_NAME = "";
			public const string PREFIX = "sbp";
			public const string TABLE_NAME = "sbp_subproduct";
	
			public const string FIELD_ENTITY_NAME = "ENTITY_NAME";
			public const string FIELD_SBP_ID = "sbp_id";
			public const string FIELD_PRD_ID = "prd_id";
			public const string FIELD_SBP_NAME = "sbp_name";
	
			public const string TYPE_SBP_ID = "int";
			public const string TYPE_PRD_ID = "int";
			public const string TYPE_SBP_NAME = "string";
	
			/// <summary>
			/// fields and types are parallel arrays in the same order, so index 1 is prd_id of type
			/// "int". prd_id is the only foreign key.
			/// </summary>
			public static readonly string[] fields = { FIELD_SBP_ID, FIELD_PRD_ID, FIELD_SBP_NAME };
			public static readonly string[] fieldsFk = { FIELD_PRD_ID };
			public static readonly string[] types = { TYPE_SBP_ID, TYPE_PRD_ID, TYPE_SBP_NAME };
	
			/// <summary>
			/// These stay null until initPropertyInfoData fills them.
			/// </summary>
			public static PropertyInfo PROPERTY_SBP_ID = null;
			public static PropertyInfo PROPERTY_PRD_ID = null;
			public static PropertyInfo PROPERTY_SBP_NAME = null;
	
			public static Dictionary<string, PropertyInfo> propertyData = null;
	
			public const string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS [sbp_subproduct] ([sbp_id] int(10) UNIQUE, [prd_id] int(10), [sbp_name] string(40));";
			public const string SQLITE_INSERT = "INSERT INTO [sbp_subproduct] ([sbp_id], [prd_id], [sbp_name]) VALUES (?, ?, ?);";
			/// <summary>
			/// Parameters go prdId, sbpName, then sbpId, unlike the order used by insert and
			/// select.
			/// </summary>
			public const string SQLITE_UPDATE = "UPDATE [sbp_subproduct] SET [prd_id] = ?, [sbp_name] = ? WHERE [sbp_id] = ?;";
			public const string SQLITE_DELETE = "DELETE FROM [sbp_subproduct] WHERE [sbp_id] = ?;";
			public const string SQLITE_SELECT = "SELECT [sbp_id], [prd_id], [sbp_name] FROM [sbp_subproduct] WHERE [sbp_id] = ?;";
			public const string SQLITE_SELECT_BY_PRD_ID = "SELECT [sbp_id], [prd_id], [sbp_name] FROM sbp_subproduct WHERE [prd_id] = ?";
		#endregion
		
		/// <summary>
		/// The snake_case properties reach these only through the camel-case setters, so a value
		/// loaded by the table mapper fires the same change events as a value set in code.
		/// </summary>
		private int? _sbpId;
		private int? _prdId;
		private string _sbpName;
		
	#region events

		public event EventHandler onChangedSbpId;
		public event EventHandler onChangedPrdId;
		
		[Ignore]
		public PrdProductModel prdIdObject { get; set; }
		
		public event EventHandler onChangedSbpName;

		#endregion
		
	#region properties
			
			public int? sbp_id { get { return sbpId; } set { sbpId = value; } }
			[Ignore]
			public int? sbpId
			{
			 	get { return _sbpId; }
			    set
			    {
			        _sbpId = value;
					if (onChangedSbpId != null)
						onChangedSbpId(this, EventArgs.Empty);
			    }
			}
	
			public int? prd_id { get { return prdId; } set { prdId = value; } }
			[Ignore]
			public int? prdId
			{
			 	get { return _prdId; }
			    set
			    {
			        this._prdId = value;
			        // Every set, null included, replaces prdIdObject with the "prd" model looked
			        // up by the new value. This happens before onChangedPrdId fires, so handlers
			        // already see the new product.
			        this.prdIdObject = Model.getModel<PrdProductModel>("prd", value);
					if (onChangedPrdId != null)
						onChangedPrdId(this, EventArgs.Empty);
			    }
			}
	
			public string sbp_name { get { return sbpName; } set { sbpName = value; } }
			[Ignore]
			public string sbpName
			{
			 	get { return _sbpName; }
			    set
			    {
			        _sbpName = value;
					if (onChangedSbpName != null)
						onChangedSbpName(this, EventArgs.Empty);
			    }
			}
		#endregion
		
		#region helpers

			[Ignore]
			public bool sbpIdBool
			{
			 	// True only for a value above zero. The setter stores 1 or 0, never null, so sbpId
			 	// 0 reads back false.
			 	get { return sbpId == null ? false : sbpId.Value > 0; }
			    set { sbpId = value ? 1 : 0; }
			}
			[Ignore]
			public bool prdIdBool
			{
			 	get { return prdId == null ? false : prdId.Value > 0; }
			    set { prdId = value ? 1 : 0; }
			}

		#endregion
		
		#region relationships
			[Ignore]
	
			public string prdIdFk
			{ 
				get 
				{
					if (this.prdIdObject != null)
						return this.prdIdObject.ToString ();
	
					return "Not set...";
				} 
			}
		#endregion

	#region constructors and initialization
		
		public SbpSubproductModel()
		{
			this.initialize();
		}
		
		public SbpSubproductModel(object[] arrData)
		{
			if (arrData != null && arrData.Length > 0)
			{
				// Reads elements 0, 1 and 2 as id, product id and name. A non-empty array shorter
				// than three throws IndexOutOfRangeException. Setting prdId here also fetches the
				// product model.
				sbpId = UtilCast.toInt(arrData[0]);
				prdId = UtilCast.toInt(arrData[1]);
				sbpName = UtilCast.toString(arrData[2]);
			}
			
			this.initialize(arrData);
		}

		/// <summary>
		/// Must run before propertyData is used; running it again replaces the dictionary.
		/// </summary>
		public static void initPropertyInfoData()
		{
			propertyData = new Dictionary<string, PropertyInfo>();
		    Type _type = typeof(SbpSubproductModel);
			
			// Looks properties up by column name, which matches the snake_case property names, so
			// "prd_id" finds prd_id.
			PROPERTY_SBP_ID = _type.GetRuntimeProperty(FIELD_SBP_ID);
			propertyData.Add (FIELD_SBP_ID, PROPERTY_SBP_ID);
				
			PROPERTY_PRD_ID = _type.GetRuntimeProperty(FIELD_PRD_ID);
			propertyData.Add (FIELD_PRD_ID, PROPERTY_PRD_ID);
				
			PROPERTY_SBP_NAME = _type.GetRuntimeProperty(FIELD_SBP_NAME);
			propertyData.Add (FIELD_SBP_NAME, PROPERTY_SBP_NAME);
		}
		
		public void mapModel()
		{
			Model.mapModelObject (this);
		}
		
		#region interface implementation

		public object getId()
		{
			// Returns the nullable field itself, so a model without an id gives null.
			return this._sbpId;
		}
		
		public string getPrefix()
		{
			return PREFIX;
		}
		
		public string getPk()
		{
			return FIELD_SBP_ID;
		}
		
		public string[] getTypes()
		{
			return types;
		}
		
		public string[] getFields ()
		{
			return fields;
		}
		#endregion
		
	#endregion

	#region public methods

		public bool insert()
		{
		    // Locking on the instance makes insert, update and delete on the same object run one
		    // at a time. Both insert and update call InsertOrReplace.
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
		        SQLiteModel.delete<SbpSubproductModel>(this.sbpId);
		        return true;
		    }
		}

	#endregion

	#region private helpers
		
		/// <summary>
		/// A null argument sorts before anything; two nulls compare equal.
		/// </summary>
		public static int sort(SbpSubproductModel model_01, SbpSubproductModel model_02)
		{
			if (model_01 == null)
				return model_02 == null ? 0 : -1;
			if (model_02 == null)
				return 1;
	
			// Both sides compare by name, with an absent name read as empty text, using the
			// culture-sensitive string CompareTo.
			return model_01.ToString().CompareTo(model_02.ToString());
		}
		
		private void initialize()
		{
		}
		
		private void initialize(object[] arrData)
		{
		}

	#endregion
		
	#region overrides

		/// <summary>
		/// The name is used for sorting and comparing; a model with no name gives an empty text.
		/// </summary>
		public override string ToString()
		{
			return sbpName ?? string.Empty;
		}

		public int CompareTo(IModelObject compare)
		{
			// A null argument sorts before this model, so the result is 1. For example, name "A"
			// against "B" gives a negative number.
			if (compare == null)
				return 1;
			return this.ToString ().CompareTo (compare.ToString ());
		}

		public int CompareTo(object compare)
		{
			if (compare == null)
				return 1;
			return this.ToString().CompareTo(compare.ToString());
		}
		#endregion
	}
}
