/*
 * Holds one region record, maps it to the reg_region SQLite table and raises a change event for
 * each value. The snake_case properties are the mapped columns; each forwards to a camelCase twin
 * marked [Ignore], whose setter stores the backing field and raises its onChanged event, so writes
 * from the database mapper and from code both notify listeners. The static SQL strings, field and
 * type arrays and reflected PropertyInfo table describe the same four columns in one order.
 * Persistence goes through SQLiteModel, and ordering uses the region name.
 */
using System;
using Xamarin.Forms;
using System.Reflection;
using SQLite;
using System.Linq.Expressions;
using System.Collections.Generic;

using telneza.data.model;
using telneza.data.sqlite;
using telneza.util.casts;
using telneza.util.strings;


namespace UpLive.Mvc.RegRegion
{
	[Table("reg_region")]
	public class RegRegionModel : IModelObject
	{
		public const string PREFIX										    = "reg";

		public const string TABLE_NAME									    = "reg_region";
		public const string FIELD_ENTITY_NAME							    = "ENTITY_NAME";
		public const string SQLITE_TABLE_DEFINITION 					    = "CREATE TABLE IF NOT EXISTS [reg_region] ([reg_id] int(10) UNIQUE, [reg_name] string(120), [reg_porto_address] string(120), [reg_porto_scheduling] string);";
		public const string SQLITE_INSERT 								    = "INSERT INTO [reg_region] ([reg_id], [reg_name], [reg_porto_address], [reg_porto_scheduling]) VALUES (?, ?, ?, ?);";
		/// <summary>
		/// Unlike SQLITE_INSERT, the key comes last here, so parameters go name, address,
		/// scheduling, then id.
		/// </summary>
		public const string SQLITE_UPDATE 								    = "UPDATE [reg_region] SET [reg_name] = ?, [reg_porto_address] = ?, [reg_porto_scheduling] = ? WHERE [reg_id] = ?;";
		public const string SQLITE_DELETE 								    = "DELETE FROM [reg_region] WHERE [reg_id] = ?;";
		public const string SQLITE_SELECT 								    = "SELECT [reg_id], [reg_name], [reg_porto_address], [reg_porto_scheduling] FROM [reg_region] WHERE [reg_id] = ?;";
        public const string SQLITE_SELECT_BY_PORTO                          = "SELECT [reg_id], [reg_name], [reg_porto_address], [reg_porto_scheduling] FROM reg_region WHERE [reg_porto_address] = ?";

		public const string FIELD_REG_ID								    = "reg_id";
		public const string FIELD_REG_NAME								    = "reg_name";
		public const string FIELD_REG_PORTO_ADDRESS						    = "reg_porto_address";
		public const string FIELD_REG_PORTO_SCHEDULING					    = "reg_porto_scheduling";

    	public const string TYPE_REG_ID									    = "int";
    	public const string TYPE_REG_NAME								    = "string";
    	public const string TYPE_REG_PORTO_ADDRESS					        = "string";
    	public const string TYPE_REG_PORTO_SCHEDULING					    = "string";

		/// <summary>
		/// Parallel to fields by index: types[0] "int" belongs to fields[0] "reg_id".
		/// </summary>
		public static readonly string[] types							    = new string[] { "int", "string", "string", "string" };
		public static readonly string[] fields							    = new string[] { "reg_id", "reg_name", "reg_porto_address", "reg_porto_scheduling" };
        public static readonly string[] fieldsFk							= new string[] { "" };

		private int?							                            _regId;
		private string							                            _regName;
		private string							                            _regPortoAddress;
		private string							                            _regPortoScheduling;

		public static PropertyInfo PROPERTY_REG_ID						    { get; set; }
		public static PropertyInfo PROPERTY_REG_NAME					    { get; set; }
		public static PropertyInfo PROPERTY_REG_PORTO_ADDRESS			    { get; set; }
		public static PropertyInfo PROPERTY_REG_PORTO_SCHEDULING		    { get; set; }

		public static Dictionary<string, PropertyInfo> propertyData	    	{ get; set; }


		public const string ENTITY_NAME								        = "";

        public RegRegionModel()
        {
            initialize();
        }
		/// <summary>
		/// Reads a row by position: index 0 id, 1 name, 2 address, 3 scheduling. A non-empty array
		/// needs at least four entries or indexing throws; a null or empty one leaves every value
		/// null.
		/// </summary>
		public RegRegionModel(object[] arrData)
		{
			if (arrData != null && arrData.Length > 0)
			{
				regId                   = UtilCast.toInt(arrData[0]);
				regName                 = UtilCast.toString(arrData[1]);
				regPortoAddress         = UtilCast.toString(arrData[2]);
				regPortoScheduling      = UtilCast.toString(arrData[3]);
			}

		    initialize(arrData);
		}

		public event EventHandler						onChangedRegId;
		public event EventHandler						onChangedRegName;
		public event EventHandler						onChangedRegPortoAddress;
		public event EventHandler						onChangedRegPortoScheduling;

		/// <summary>
		/// Column-mapped alias that routes through regId, so values loaded by SQLite raise
		/// onChangedRegId too.
		/// </summary>
		public int? reg_id
		{
			get { return regId; }
			set { regId = value; }
		}
		[Ignore]
		public int? regId
		{
			get { return _regId; }
			set
			{
				_regId = value;
				if (onChangedRegId != null)
					onChangedRegId(this, EventArgs.Empty);
			}
		}
		public string reg_name
		{
			get { return regName; }
			set { regName = value; }
		}
		[Ignore]
		public string regName
		{
			get { return _regName; }
			set
			{
				_regName = value;
				if (onChangedRegName != null)
					onChangedRegName(this, EventArgs.Empty);
			}
		}
		public string reg_porto_address
		{
			get { return regPortoAddress; }
			set { regPortoAddress = value; }
		}
		[Ignore]
		public string regPortoAddress
		{
			get { return _regPortoAddress; }
			set
			{
				_regPortoAddress = value;
				if (onChangedRegPortoAddress != null)
					onChangedRegPortoAddress(this, EventArgs.Empty);
			}
		}
		public string reg_porto_scheduling
		{
			get { return regPortoScheduling; }
			set { regPortoScheduling = value; }
		}
		[Ignore]
		public string regPortoScheduling
		{
			get { return _regPortoScheduling; }
			set
			{
				_regPortoScheduling = value;
				if (onChangedRegPortoScheduling != null)
					onChangedRegPortoScheduling(this, EventArgs.Empty);
			}
		}

		[Ignore]
		public bool regIdBool
		{
			// Null and non-positive ids read as false; setting true stores 1 and false stores 0,
			// each raising onChangedRegId.
			get { return regId == null ? false : regId > 0; }
			set { regId = value ? 1 : 0; }
		}

        
        /// <summary>
        /// Looks properties up by column name, so it finds the snake_case properties. Each call
        /// replaces propertyData with a new dictionary, so repeat calls do not hit duplicate keys;
        /// it must run before anything reads propertyData or the PROPERTY_ values.
        /// </summary>
        public static void initPropertyInfoData()
        {
            propertyData						= new Dictionary<string, PropertyInfo>();
			PROPERTY_REG_ID						= typeof(RegRegionModel).GetRuntimeProperty(RegRegionModel.FIELD_REG_ID);
            propertyData.Add(RegRegionModel.FIELD_REG_ID, PROPERTY_REG_ID);

			PROPERTY_REG_NAME					= typeof(RegRegionModel).GetRuntimeProperty(RegRegionModel.FIELD_REG_NAME);
            propertyData.Add(RegRegionModel.FIELD_REG_NAME, PROPERTY_REG_NAME);

			PROPERTY_REG_PORTO_ADDRESS			= typeof(RegRegionModel).GetRuntimeProperty(RegRegionModel.FIELD_REG_PORTO_ADDRESS);
            propertyData.Add(RegRegionModel.FIELD_REG_PORTO_ADDRESS, PROPERTY_REG_PORTO_ADDRESS);

			PROPERTY_REG_PORTO_SCHEDULING		= typeof(RegRegionModel).GetRuntimeProperty(RegRegionModel.FIELD_REG_PORTO_SCHEDULING);
            propertyData.Add(RegRegionModel.FIELD_REG_PORTO_SCHEDULING, PROPERTY_REG_PORTO_SCHEDULING);

        }
        
		public void mapModel()
		{
		    Model.mapModelObject(this);
		}

		/// <summary>
		/// Boxing a null int? yields null, so an unsaved record reports no id.
		/// </summary>
		public object getId()
		{
			return _regId;
		}
		public string getPrefix()
		{
			return RegRegionModel.PREFIX;
		}
		public string getPk()
		{
			return RegRegionModel.FIELD_REG_ID;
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
		/// Insert and update share InsertOrReplace, so either one writes the row whether or not it
		/// already exists. The lock only serializes calls made on this same instance.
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
				// The result of SQLiteModel.delete is not checked; the method reports true once
				// the call returns.
				SQLiteModel.delete<RegRegionModel>(regId);
				return true;
			}
		}
        
		/// <summary>
		/// Null sorts first; two nulls compare equal.
		/// </summary>
		public static int sort(RegRegionModel model_01, RegRegionModel model_02)
		{
			if (model_01 == null)
				return model_02 == null ? 0 : -1;
			if (model_02 == null)
				return 1;

			// Compares names through ToString, so a record with no name sorts as an empty string,
			// ahead of one named "North".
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
            // The name is the text used by sort, both CompareTo overloads and any display of the
            // record.
            return regName ?? string.Empty;
		}

		/// <summary>
		/// A null argument sorts first, matching sort; otherwise the two ToString texts decide.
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
