/*
 * Holds one area record: its id, the id of the city it belongs to, and its name, mapped to the
 * SQLite table are_area through sqlite-net attributes. Each value has a snake_case property, which
 * sqlite-net maps to the column by name, and a camelCase twin marked Ignore. The twin owns the
 * backing field and fires a change event; for the city id it also looks up the linked
 * CtyCityModel. Static name and type arrays, SQL strings and a reflected PropertyInfo map describe
 * the table for helpers that work by position or name. initPropertyInfoData must run before
 * propertyData is read.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Xamarin.Forms;

using telneza.util.casts;

using SQLite;
using telneza.data.model;
using telneza.data.sqlite;

using UpLive.Mvc.CtyCity;

namespace UpLive.Mvc.AreArea
{
    [Table("are_area")]
    public class AreAreaModel : IModelObject
    {
		/// <summary>
		/// Prefix that is passed with an id to Model.getModel and returned by getPrefix.
		/// </summary>
		public const String PREFIX					= "are";
		public const string TABLE_NAME				= "are_area";
		public const string FIELD_ENTITY_NAME		= "ENTITY_NAME";
		public const string ENTITY_NAME				= "";
		public const string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS [are_area] ([are_id] int(10) UNIQUE, [cty_id] int(10), [are_name] string(120));";
		public const string SQLITE_INSERT = "INSERT INTO [are_area] ([are_id], [cty_id], [are_name]) VALUES (?, ?, ?);";
		/// <summary>
		/// Parameter order differs here: cty_id and are_name come first, and are_id comes last for
		/// the WHERE clause.
		/// </summary>
		public const string SQLITE_UPDATE = "UPDATE [are_area] SET [cty_id] = ?, [are_name] = ? WHERE [are_id] = ?;";
		public const string SQLITE_DELETE = "DELETE FROM [are_area] WHERE [are_id] = ?;";
		public const string SQLITE_SELECT = "SELECT [are_id], [cty_id], [are_name] FROM [are_area] WHERE [are_id] = ?;";
		public const string SQLITE_SELECT_BY_CTY_ID = "SELECT [are_id], [cty_id], [are_name] FROM are_area WHERE [cty_id] = ?";

		/// <summary>
		/// These arrays run in parallel, for example index 0 is are_id of type int. A change at one
		/// position needs the same change in the others and in the arrData constructor.
		/// </summary>
		public static readonly	string[]	types			= { "int", "int", "string" };
		public static readonly	string[]	fields			= { "are_id", "cty_id", "are_name" };
		public static readonly	string[]	fieldsFk		= { "cty_id" };
		public const string FIELD_ARE_ID					= "are_id";
		public const string FIELD_CTY_ID					= "cty_id";
		public const string FIELD_ARE_NAME					= "are_name";
		public const string TYPE_ARE_ID						= "int";
		public const string TYPE_CTY_ID						= "int";
		public const string TYPE_ARE_NAME					= "string";
		
        private int?		_areId			= null;
        private int?		_ctyId			= null;
        private string		_areName		= null;

		public static PropertyInfo							PROPERTY_ARE_ID;
		public static PropertyInfo							PROPERTY_CTY_ID;
		public static PropertyInfo							PROPERTY_ARE_NAME;
		public static Dictionary<String, PropertyInfo>		propertyData;
	    
        #region CONSTRUCTORS
        public AreAreaModel() {	initialize();	}
	    /// <summary>
	    /// Items are read by position in fields order, so a non-empty array needs at least three. A
	    /// shorter one throws IndexOutOfRangeException. Assigning through the properties fires the
	    /// change events and the city lookup.
	    /// </summary>
	    public AreAreaModel(Object[] arrData)
	    {
		    if(arrData != null && arrData.Length > 0)
		    {
			    this.areId						= UtilCast.toInt		( arrData[0] );
			    this.ctyId						= UtilCast.toInt		( arrData[1] );
			    this.areName					= UtilCast.toString		( arrData[2] );
			}
		    
	        initialize(arrData);
	    }
        #endregion CONSTRUCTORS
		
	    public event EventHandler onChangedAreId;
        /// <summary>
        /// are_id and areId share _areId. sqlite-net maps this one, and Ignore on areId keeps the
        /// column from being mapped twice.
        /// </summary>
        public int? are_id							{ get { return areId;				} set { areId				= value; } }
        [Ignore]
        public int? areId							{ 
	        get { return _areId;		}
	        set
	        {
		        this._areId			= value;
		        this.onChangedAreId?.Invoke(this, EventArgs.Empty);
	        }
        }
	    public event EventHandler onChangedCtyId;
        public int? cty_id							{ get { return ctyId;				} set { ctyId				= value; } }
        [Ignore]
        public int? ctyId							{ 
	        get { return _ctyId;		}
	        set
	        {
		        this._ctyId			= value;
				// Every assignment, including null from clearData, refreshes ctyIdObject before
				// the change event fires, so handlers see the new linked city.
				ctyIdObject			= Model.getModel<CtyCityModel>(CtyCityModel.PREFIX, value);
		        this.onChangedCtyId?.Invoke(this, EventArgs.Empty);
	        }
        }
	    public event EventHandler onChangedAreName;
        public string are_name						{ get { return areName;				} set { areName				= value; } }
        [Ignore]
        public string areName						{ 
	        get { return _areName;		}
	        set
	        {
		        this._areName		= value;
		        this.onChangedAreName?.Invoke(this, EventArgs.Empty);
	        }
        }

		/// <summary>
		/// Setting this to true stores 1 and false stores 0, so after false, areId reads 0, not
		/// null.
		/// </summary>
		[Ignore]
		public Boolean areIdBool					{ 
			get { return !areId.HasValue	? false : areId > 0;	}
			set { areId						= value ? 1 : 0;		}
		}
		[Ignore]
		public Boolean ctyIdBool					{ 
			get { return !ctyId.HasValue	? false : ctyId > 0;	}
			set { ctyId						= value ? 1 : 0;		}
		}
		
		[Ignore]
		public CtyCityModel ctyIdObject				{ get; set; }

		/// <summary>
		/// Gives the linked city's text, or a fixed placeholder when no city was found for ctyId.
		/// </summary>
		[Ignore]
		public string ctyIdFk						{
			get
			{
				if (ctyIdObject != null)
				{
					return ctyIdObject.ToString();
				}
				return "Not set...";
			}
		}

		/// <summary>
		/// Properties are found by column name, so the keys of propertyData are column names.
		/// GetRuntimeProperty returns null for a name with no matching property, and that null is
		/// stored as is.
		/// </summary>
		public static void initPropertyInfoData()
		{
			propertyData                                   = new Dictionary<string, PropertyInfo>();
		    var dataType			= typeof(AreAreaModel);
			PROPERTY_ARE_ID                                = dataType.GetRuntimeProperty(AreAreaModel.FIELD_ARE_ID);
			propertyData.Add(AreAreaModel.FIELD_ARE_ID, PROPERTY_ARE_ID);
			PROPERTY_CTY_ID                                = dataType.GetRuntimeProperty(AreAreaModel.FIELD_CTY_ID);
			propertyData.Add(AreAreaModel.FIELD_CTY_ID, PROPERTY_CTY_ID);
			PROPERTY_ARE_NAME                              = dataType.GetRuntimeProperty(AreAreaModel.FIELD_ARE_NAME);
			propertyData.Add(AreAreaModel.FIELD_ARE_NAME, PROPERTY_ARE_NAME);
		}
		
		public void mapModel() { Model.mapModelObject(this); }

		/// <summary>
		/// Returns the nullable backing field, so a record never given an id yields null.
		/// </summary>
		public Object getId()
	    {
		    return _areId;
	    }
	    public String getPrefix()
	    {
		    return AreAreaModel.PREFIX;
	    }
	    public String getPk()
	    {
		    return AreAreaModel.FIELD_ARE_ID;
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
        /// Both insert and update call InsertOrReplace, so either one serves a new row or an
        /// existing one. lock(this) keeps writes made through this instance one at a time.
        /// </summary>
        public bool insert() {
			lock	(this){
				return SQLiteModel.InsertOrReplace		(this);
			}
        }
        public bool update() {
			lock	(this){
				return SQLiteModel.InsertOrReplace		(this);
			}
        }
        /// <summary>
        /// Deletes the row keyed by areId; true is returned whenever the call comes back.
        /// </summary>
        public bool delete() {
			lock	(this){
				SQLiteModel.delete<AreAreaModel>			(areId, null);
				return true;
			}
        }

        /// <summary>
        /// Orders null models first, then by name; ToString returns areName, empty when it is
        /// null.
        /// </summary>
        public static int sort(AreAreaModel model_01, AreAreaModel model_02) {
            if (model_01 == null) return model_02 == null ? 0 : -1;
            if (model_02 == null) return 1;
            // For names "Centro" and "Norte", CompareTo gives a negative value, so Centro sorts
            // first.
            return model_01.ToString().CompareTo(model_02.ToString());
        }

        private void initialize() { }
        private void initialize(Object[] arrData) { }

        /// <summary>
        /// The name text drives display, sort and both CompareTo overloads.
        /// </summary>
        public override String ToString() { return this.areName ?? string.Empty; }
        /// <summary>
        /// A null argument sorts after this record. Anything else is compared by its ToString text,
        /// so two records with equal names compare as 0.
        /// </summary>
        public int CompareTo(IModelObject compare) { if (compare == null) return 1; return this.ToString().CompareTo(compare.ToString()); }
        public int CompareTo(object compare) { if (compare == null) return 1; return this.ToString().CompareTo(compare.ToString()); }
    }
}
