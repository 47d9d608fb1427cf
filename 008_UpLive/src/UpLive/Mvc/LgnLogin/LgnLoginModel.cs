//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
// IMPORTS
//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
using telneza.data.model;
using telneza.data.sqlite;
using telneza.util.casts;

using SQLite;

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

using UpLive.Mvc.UsrUser;

namespace UpLive.Mvc.LgnLogin
{
	//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	// An sqlLite model...
	//    NOTE: it is advised to use:
	//          [SQLite.Table("tableName")]
	//       as the attribute, since you will definitely use it in the context of SQLite.
	//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	[SQLite.Table("lgn_login")]
	public class LgnLoginModel : IModelObject
	{
		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// constants
		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		public const string PREFIX = "lgn";
		/// <summary>
		/// PREFIX is the key that Model.getModel uses to find logins, as the controller does with
		/// "lgn". The table name matches the Table attribute on the class.
		/// </summary>
		public const string TABLE_NAME = "lgn_login";
		public const string FIELD_ENTITY_NAME = "ENTITY_NAME";
		public const string ENTITY_NAME = "";

		/// <summary>
		/// lgn_id is UNIQUE, so an InsertOrReplace with an existing lgn_id replaces that row
		/// instead of adding a second one.
		/// </summary>
		public const string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS [lgn_login] ([lgn_id] int(10) UNIQUE, [usr_id] int(10), [lgn_last_data_load] DateTime);";

		public const string SQLITE_INSERT = "INSERT INTO [lgn_login] ([lgn_id], [usr_id], [lgn_last_data_load]) VALUES (?, ?, ?);";
		/// <summary>
		/// Parameters are bound in text order, so the key comes last here, after usr_id and the
		/// date.
		/// </summary>
		public const string SQLITE_UPDATE = "UPDATE [lgn_login] SET [usr_id] = ?, [lgn_last_data_load] = ? WHERE [lgn_id] = ?;";
		public const string SQLITE_DELETE = "DELETE FROM [lgn_login] WHERE [lgn_id] = ?;";
		public const string SQLITE_SELECT = "SELECT [lgn_id], [usr_id], [lgn_last_data_load] FROM [lgn_login] WHERE [lgn_id] = ?;";
		public const string SQLITE_SELECT_BY_USR_ID = "SELECT [lgn_id], [usr_id], [lgn_last_data_load] FROM lgn_login WHERE [usr_id] = ?";

		public const string FIELD_LGN_ID = "lgn_id";
		public const string FIELD_USR_ID = "usr_id";
		public const string FIELD_LGN_LAST_DATA_LOAD = "lgn_last_data_load";

		/// <summary>
		/// types and fields are parallel by index: fields[2] "lgn_last_data_load" has type types[2]
		/// "DateTime". The array constructor reads values in this same order.
		/// </summary>
		public static readonly string[] types = { "int", "int", "DateTime" };
		public static readonly string[] fields = { "lgn_id", "usr_id", "lgn_last_data_load" };
		/// <summary>
		/// usr_id is the one foreign key. The usrId setter resolves it to usrIdObject.
		/// </summary>
		public static readonly string[] fieldsFk = { "usr_id" };

		public const string TYPE_LGN_ID = "int";
		public const string TYPE_USR_ID = "int";
		public const string TYPE_LGN_LAST_DATA_LOAD = "DateTime";

		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// private variables
		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		private int? _lgnId;
		private int? _usrId;
		private DateTime? _lgnLastDataLoad;

		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// REFLECTION properties
		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		public static PropertyInfo PROPERTY_LGN_ID = null;
		public static PropertyInfo PROPERTY_USR_ID = null;
		public static PropertyInfo PROPERTY_LGN_LAST_DATA_LOAD = null;
		public static Dictionary<string, PropertyInfo> propertyData = null;

		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// property changed events
		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		public event EventHandler onChangedLgnId;
		public event EventHandler onChangedUsrId;

		public event EventHandler onChangedLgnLastDataLoad;

		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// object properties
		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		[SQLite.Ignore]
		public UsrUserModel usrIdObject { get; set; }

		/// <summary>
		/// Only the snake_case properties lack SQLite.Ignore, so they are the columns SQLite maps.
		/// They forward to the camelCase properties, so loading a row still fires the change
		/// events.
		/// </summary>
		public int? lgn_id { get { return lgnId; } set { lgnId = value; } }

		[SQLite.Ignore]
		public int? lgnId
		{
			get
			{
				return _lgnId;
			}
			set
			{
				_lgnId = value;

				if (onChangedLgnId != null)
				{
					onChangedLgnId(this, EventArgs.Empty);
				}
			}
		}

		public int? usr_id { get { return usrId; } set { usrId = value; } }

		[SQLite.Ignore]
		public int? usrId
		{
			get
			{
				return _usrId;
			}
			set
			{
				_usrId = value;
                // Every assignment, including a load from SQLite or a null value, repeats the user
                // lookup by the "usr" prefix, so usrIdObject always follows the current usrId.
                usrIdObject = Model.getModel<UsrUserModel>("usr", value);
                
				if (onChangedUsrId != null)
				{
					onChangedUsrId(this, EventArgs.Empty);
				}
			}
		}

		public DateTime? lgn_last_data_load { get { return lgnLastDataLoad; } set { lgnLastDataLoad = value; } }

		[SQLite.Ignore]
		public DateTime? lgnLastDataLoad
		{
			get
			{
				return _lgnLastDataLoad;
			}
			set
			{
				_lgnLastDataLoad = value;

				if (onChangedLgnLastDataLoad != null)
				{
					onChangedLgnLastDataLoad(this, EventArgs.Empty);
				}
			}
		}
		
		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// simulated properties
		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		[SQLite.Ignore]
		public bool lgnIdBool { get { return lgnId.HasValue && lgnId.Value > 0; } set { lgnId = value ? 1 : 0; } }

		[SQLite.Ignore]
		public bool usrIdBool { get { return usrId.HasValue && usrId.Value > 0; } set { usrId = value ? 1 : 0; } }

		[SQLite.Ignore]
		public string usrIdFk { get { if (usrIdObject != null) { return usrIdObject.ToString(); } return "Not set..."; } }
		
		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// declare static properties
		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		public static void initPropertyInfoData()
		{
            // The lookups use the snake_case field names, so they find the wrapper properties, not
            // the camelCase ones.
            Type t = typeof(LgnLoginModel);
            PROPERTY_LGN_ID = t.GetRuntimeProperty(FIELD_LGN_ID);
            PROPERTY_USR_ID = t.GetRuntimeProperty(FIELD_USR_ID);
            PROPERTY_LGN_LAST_DATA_LOAD = t.GetRuntimeProperty(FIELD_LGN_LAST_DATA_LOAD);

			// A new dictionary is built on each call, so calling this again replaces the map
			// instead of adding duplicate keys.
			propertyData = new Dictionary<string, PropertyInfo>();
			propertyData.Add(FIELD_LGN_ID, PROPERTY_LGN_ID);
			propertyData.Add(FIELD_USR_ID, PROPERTY_USR_ID);
			propertyData.Add(FIELD_LGN_LAST_DATA_LOAD, PROPERTY_LGN_LAST_DATA_LOAD);
		}
		

		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// constructors
		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		public LgnLoginModel()
		{
			initialize();
		}

		public LgnLoginModel(object[] arrData)
		{
			if (arrData != null && arrData.Length > 0)
			{
				// mapping..
				lgnId = UtilCast.toInt(arrData[0]);
				usrId = UtilCast.toInt(arrData[1]);
				lgnLastDataLoad = UtilCast.toDateTime(arrData[2]);
			}

			initialize(arrData);
		}

		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// methods
		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		public void mapModel()
		{
			Model.mapModelObject(this);
		}

		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// implemented methods
		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		public object getId()
		{
			// Returns the raw nullable key, so an unsaved model gives null.
			return _lgnId;
		}
		
		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// interface methods
		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		public string getPrefix()
		{
			return PREFIX;
		}

		public string getPk()
		{
			return FIELD_LGN_ID;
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
			// The lock is on this instance only, so it serialises calls on one model, not writes
			// from different instances with the same key.
			lock (this)
			{
				return SQLiteModel.InsertOrReplace(this);
			}
		}

		/// <summary>
		/// Update takes the same InsertOrReplace path as insert, so updating a login with no stored
		/// row creates one.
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
				// The result of the delete is not checked; the method always reports true.
				SQLiteModel.delete<LgnLoginModel>(lgnId);
				return true;
			}
		}

		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// static methods
		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		public static int sort(LgnLoginModel model_01, LgnLoginModel model_02)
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

			// Both sides use ToString, which returns the type's default text, so any two non-null
			// logins compare as equal and sorting keeps no useful order between them.
			return model_01.ToString().CompareTo(model_02.ToString());
		}

		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// private methods
		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		private void initialize()
		{

		}

		private void initialize(object[] arrData)
		{

		}

		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// overrides
		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		public override string ToString()
		{
			return base.ToString();
		}

		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// comparison
		//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
		public int CompareTo(IModelObject compare)
		{
			// A null argument sorts before this model. A non-null one is compared through ToString
			// in the same way as sort.
			if (compare == null)
			{
				return 1;
			}

			return ToString().CompareTo(compare.ToString());
		}

		public int CompareTo(object compare)
		{
			if (compare == null)
			{
				return 1;
			}

			// Any object is accepted and compared only by its string form, so values of other
			// types can compare equal or in either order.
			return ToString().CompareTo(compare.ToString());
		}
	}
}
