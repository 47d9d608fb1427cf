/*
 * Maps one row of the SQLite table vlr_value_range to an object and keeps the SQL text, column
 * names and column types as constants for the telneza data layer. The snake-case properties such
 * as vlr_id are the columns SQLite binds to. They forward to [Ignore]d camel-case properties,
 * whose setters store the value and raise a change event. Setting prdId also looks up the related
 * product model, which prdIdFk displays. ToString, sort and both CompareTo overloads order models
 * by their vlrRange text.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using telneza.data.model;
using telneza.data.sqlite;
using telneza.util.casts;
using SQLite;
using UpLive.Mvc.PrdProduct;

namespace UpLive.Mvc.VlrValueRange
{
	[Table("vlr_value_range")]
	public class VlrValueRangeModel: IModelObject
	{
		#region constants
		public const string PREFIX = "vlr";
		public const string TABLE_NAME = "vlr_value_range";
		public const string ENTITY_NAME = "";
		public const string FIELD_ENTITY_NAME = "ENTITY_NAME";
		public const string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS [vlr_value_range] ([vlr_id] int(10) UNIQUE, [prd_id] int(10), [vlr_range] string(40));"; /* -- info:  -- fields:\n\n[vlr_id] int(10) UNIQUE\n[prd_id] int(10)\n[vlr_range] string(40)\n*/
		public const string SQLITE_INSERT = "INSERT INTO [vlr_value_range] ([vlr_id], [prd_id], [vlr_range]) VALUES (?, ?, ?);";
		/// <summary>
		/// Parameters bind in the order prd_id, vlr_range, vlr_id, which differs from the column
		/// order of SQLITE_INSERT.
		/// </summary>
		public const string SQLITE_UPDATE = "UPDATE [vlr_value_range] SET [prd_id] = ?, [vlr_range] = ? WHERE [vlr_id] = ?;";
		public const string SQLITE_DELETE = "DELETE FROM [vlr_value_range] WHERE [vlr_id] = ?;";
		public const string SQLITE_SELECT = "SELECT [vlr_id], [prd_id], [vlr_range] FROM [vlr_value_range] WHERE [vlr_id] = ?;";
		public const string SQLITE_SELECT_BY_PRD_ID = "SELECT [vlr_id], [prd_id], [vlr_range] FROM vlr_value_range WHERE [prd_id] = ?";
		public const string FIELD_VLR_ID = "vlr_id";
		public const string FIELD_PRD_ID = "prd_id";
		public const string FIELD_VLR_RANGE = "vlr_range";
		public const string TYPE_VLR_ID = "int";
		public const string TYPE_PRD_ID = "int";
		public const string TYPE_VLR_RANGE = "string";
		#endregion

		#region events
		public event EventHandler onChangedVlrId;
		public event EventHandler onChangedPrdId;
		public event EventHandler onChangedVlrRange;
		#endregion

		#region variables
		// internal holders properties
		private int? _vlrId;
		private int? _prdId;
		private string _vlrRange;
		#endregion
		#region fk variables
		[Ignore]
		public PrdProductModel prdIdObject { get; set; }
		#endregion

		#region model properties
		/// <summary>
		/// SQLite reads and writes this column property; its setter goes through vlrId, so the
		/// change event also fires when a row is loaded.
		/// </summary>
		public int? vlr_id { get { return vlrId; } set { vlrId = value; } }
		[Ignore]
		public int? vlrId { get { return _vlrId; } set { _vlrId = value; if (onChangedVlrId != null) onChangedVlrId(this, EventArgs.Empty); } }
		public int? prd_id { get { return prdId; } set { prdId = value; } }
		/// <summary>
		/// Every assignment, including null, refreshes prdIdObject through Model.getModel with the
		/// prd prefix before raising the change event, so prdIdFk follows the current product.
		/// </summary>
		[Ignore]
		public int? prdId { get { return _prdId; } set { _prdId = value;
					// fk actions
					prdIdObject = Model.getModel<PrdProductModel>("prd", value);
					if (onChangedPrdId != null) onChangedPrdId(this, EventArgs.Empty);
		} }
		public string vlr_range { get { return vlrRange; } set { vlrRange = value; } }
		[Ignore]
		public string vlrRange { get { return _vlrRange; } set { _vlrRange = value; if (onChangedVlrRange != null) onChangedVlrRange(this, EventArgs.Empty); } }
		#endregion
		#region model bonus properties
		/// <summary>
		/// Reads true only for a positive id; writing true stores 1 and false stores 0, e.g.
		/// setting prdIdBool to true makes prdId 1 and looks up product 1.
		/// </summary>
		[Ignore]
		public bool vlrIdBool { get { return (vlrId == null) ? false : vlrId > 0; } set { vlrId = value ? 1 : 0; } }
		[Ignore]
		public bool prdIdBool { get { return (prdId == null) ? false : prdId > 0; } set { prdId = value ? 1 : 0; } }

		// fk nodes		
		[Ignore]
		public String prdIdFk { get { return (prdIdObject == null)? "Not set..." : prdIdObject.ToString(); } }

		#endregion

		#region property mapping
		/// <summary>
		/// The three arrays line up by index, so types[i] is the type of fields[i]; fieldsFk names
		/// only prd_id as a foreign key column.
		/// </summary>
		public static readonly string[] types = { TYPE_VLR_ID, TYPE_PRD_ID, TYPE_VLR_RANGE };
		public static readonly string[] fields = { FIELD_VLR_ID, FIELD_PRD_ID, FIELD_VLR_RANGE };
		public static readonly string[] fieldsFk = { FIELD_PRD_ID };
		public static PropertyInfo PROPERTY_VLR_ID;
		public static PropertyInfo PROPERTY_PRD_ID;
		public static PropertyInfo PROPERTY_VLR_RANGE;
		/// <summary>
		/// Stays null, like the PROPERTY_ fields, until initPropertyInfoData runs.
		/// </summary>
		public static Dictionary<string, PropertyInfo> propertyData;
		#endregion property mapping

		#region constructors
		public VlrValueRangeModel()
		{
			initialize();
		}

		/// <summary>
		/// A non-empty array must hold at least three values in the column order vlr_id, prd_id,
		/// vlr_range, or indexing throws; assigning through the properties fires change events and
		/// resolves prdIdObject.
		/// </summary>
		public VlrValueRangeModel(Object[] arrData)
		{
			if (arrData != null && arrData.Length > 0)
			{
				vlrId = UtilCast.toInt(arrData[0]);
				prdId = UtilCast.toInt(arrData[1]);
				vlrRange = UtilCast.toString(arrData[2]);
			}
			initialize(arrData);
		}
		#endregion
		#region static methods
		/// <summary>
		/// Builds a new dictionary on each call, keyed by column name; the lookups find the
		/// snake-case properties because they carry the column names.
		/// </summary>
		public static void initPropertyInfoData()
		{
			propertyData = new Dictionary<string, PropertyInfo>();
			Type type = typeof(VlrValueRangeModel);

			PROPERTY_VLR_ID = type.GetRuntimeProperty(FIELD_VLR_ID);
			propertyData.Add(FIELD_VLR_ID, PROPERTY_VLR_ID);
			PROPERTY_PRD_ID = type.GetRuntimeProperty(FIELD_PRD_ID);
			propertyData.Add(FIELD_PRD_ID, PROPERTY_PRD_ID);
			PROPERTY_VLR_RANGE = type.GetRuntimeProperty(FIELD_VLR_RANGE);
			propertyData.Add(FIELD_VLR_RANGE, PROPERTY_VLR_RANGE);
		}
		#endregion static methods
		#region interface methods
		public void mapModel()
		{
			Model.mapModelObject(this);
		}

		/// <summary>
		/// Returns the nullable backing id boxed, so a model without an id gives null.
		/// </summary>
		public Object getId()
		{
			return _vlrId;
		}

		public String getPrefix()
		{
			return PREFIX;
		}

		public String getPk()
		{
			return FIELD_VLR_ID;
		}

		public String[] getTypes()
		{
			 return types;
		}

		public String[] getFields()
		{
			 return fields;
		}

		/// <summary>
		/// insert and update both use InsertOrReplace, so either one writes the row whether or not
		/// it already exists; the lock only serializes calls made on the same instance.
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

		/// <summary>
		/// Deletes by vlrId and reports true no matter how many rows were removed.
		/// </summary>
		public bool delete()
		{
			lock (this) 
			{
				SQLiteModel.delete<VlrValueRangeModel>(vlrId, null);
				return true;
			}
		}

		/// <summary>
		/// A null model sorts before any other; otherwise models compare by display text, so
		/// "10-20" comes before "5-10" because the comparison is by string, not number.
		/// </summary>
		public static int sort(VlrValueRangeModel model_01, VlrValueRangeModel model_02)
		{
			if (model_01 == null)
				return model_02 == null ? 0 : -1;
			if (model_02 == null)
				return 1;
			return model_01.ToString().CompareTo(model_02.ToString());
		}

		private void initialize() { }
		private void initialize(Object[] arrData) { }
		#endregion
		#region override methods
		/// <summary>
		/// Returns an empty text when vlrRange is null.
		/// </summary>
		public override string ToString() { try { return vlrRange ?? string.Empty; } catch (Exception) { } return base.ToString(); }
		/// <summary>
		/// A null argument ranks this model after it.
		/// </summary>
		public int CompareTo(IModelObject compare) { return (compare == null)? 1 : ToString().CompareTo(compare.ToString()); }
		public int CompareTo(Object compare) { return (compare == null)? 1 : ToString().CompareTo(compare.ToString()); }
		#endregion override methods
	}
}
