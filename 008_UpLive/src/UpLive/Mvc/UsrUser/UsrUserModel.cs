/*
 * Describes one row of the usr_user table, the form in which a user record moves between the
 * server, the Model class and SQLite. Each column has a camelCase property that stores the value
 * and raises its change event, plus a property named like the column that forwards to it. The
 * camelCase properties are marked Ignore, so SQLite maps only the column-named ones. The types and
 * fields arrays, together with getPrefix and getPk, let generic code handle the model by position,
 * and initPropertyInfoData builds a reflection map keyed by column name.
 */
using System;
using System.Collections.Generic;
using telneza.data.model;
using SQLite;
using telneza.util.casts;
using System.Reflection;
using telneza.data.sqlite;
using UpLive.Mvc.PrmPermission;

namespace UpLive.Mvc.UsrUser
{
    /// <summary>
    /// The Table attribute maps the class to usr_user, the same name as TABLE_NAME.
    /// </summary>
    [Table("usr_user")]
	public class UsrUserModel : IModelObject
	{
		#region DATABASE                                                                                                                                
        public const string PREFIX	= "usr";
		public const string TABLE_NAME	= "usr_user";
		public const string FIELD_ENTITY_NAME	= "ENTITY_NAME";
		public const string ENTITY_NAME	= "";

		/// <summary>
		/// The ? placeholders in these statements are positional. SQLITE_UPDATE binds usr_id last
		/// for its WHERE clause, while SQLITE_INSERT binds it first.
		/// </summary>
		public const string SQLITE_TABLE_DEFINITION	= "CREATE TABLE IF NOT EXISTS [usr_user] ([usr_id] int(10) UNIQUE, [prm_id] int(10), [usr_cpf] string(11), [usr_name] string(80), [usr_origin] string(60), [usr_company] string(60), [usr_login] string(60), [usr_password] string(60));";
		public const string SQLITE_INSERT           	= "INSERT INTO [usr_user] ([usr_id], [prm_id], [usr_cpf], [usr_name], [usr_origin], [usr_company], [usr_login], [usr_password]) VALUES (?, ?, ?, ?, ?, ?, ?, ?);";
		public const string SQLITE_UPDATE           	= "UPDATE [usr_user] SET [prm_id] = ?, [usr_cpf] = ?, [usr_name] = ?, [usr_origin] = ?, [usr_company] = ?, [usr_login] = ?, [usr_password] = ? WHERE [usr_id] = ?;";
		public const string SQLITE_DELETE           	= "DELETE FROM [usr_user] WHERE [usr_id] = ?;";
		public const string SQLITE_SELECT           	= "SELECT [usr_id], [prm_id], [usr_cpf], [usr_name], [usr_origin], [usr_company], [usr_login], [usr_password] FROM [usr_user] WHERE [usr_id] = ?;";
		public const string SQLITE_SELECT_BY_PRM_ID 	= "SELECT [usr_id], [prm_id], [usr_cpf], [usr_name], [usr_origin], [usr_company], [usr_login], [usr_password] FROM usr_user WHERE [prm_id] = ?";

		/// <summary>
		/// types and fields run in parallel, in the order the Object[] constructor reads them; keep
		/// all three aligned when a column is added. Example: index 2 is usr_cpf, of type string.
		/// </summary>
		public static readonly string[] types                 	= new string[]{	"int", "int", "string", "string", "string", "string", "string", "string" };
		public static readonly string[] fields                	= new string[] {	"usr_id", "prm_id", "usr_cpf", "usr_name", "usr_origin", "usr_company", "usr_login", "usr_password" };

		public const string FIELD_USR_ID       	= "usr_id";
        public const string FIELD_PRM_ID       	= "prm_id";
        public const string FIELD_USR_CPF      	= "usr_cpf";
        public const string FIELD_USR_NAME     	= "usr_name";
        public const string FIELD_USR_ORIGIN   	= "usr_origin";
        public const string FIELD_USR_COMPANY  	= "usr_company";
        public const string FIELD_USR_LOGIN    	= "usr_login";
        public const string FIELD_USR_PASSWORD 	= "usr_password";

		public const string TYPE_USR_ID       	= "int";
        public const string TYPE_PRM_ID       	= "int";
        public const string TYPE_USR_CPF      	= "string";
        public const string TYPE_USR_NAME     	= "string";
        public const string TYPE_USR_ORIGIN   	= "string";
        public const string TYPE_USR_COMPANY  	= "string";
        public const string TYPE_USR_LOGIN    	= "string";
        public const string TYPE_USR_PASSWORD	= "string";

		/// <summary>
		/// prm_id is the only foreign key listed, matching prmIdObject.
		/// </summary>
		public static readonly string[] fieldsFk	= new string[]{	"prm_id"};

		#endregion

		#region Fields
        private Int32? _usrId;
        private Int32? _prmId;
        private String _usrCpf;
        private String _usrName;
        private String _usrOrigin;
        private String _usrCompany;
        private String _usrLogin;
        private String _usrPassword;
        
		/// <summary>
		/// Set by initPropertyInfoData and null until it has run.
		/// </summary>
		public static PropertyInfo PROPERTY_USR_ID;
		public static PropertyInfo PROPERTY_PRM_ID;
		public static PropertyInfo PROPERTY_USR_CPF;
		public static PropertyInfo PROPERTY_USR_NAME;
		public static PropertyInfo PROPERTY_USR_ORIGIN;
		public static PropertyInfo PROPERTY_USR_COMPANY;
		public static PropertyInfo PROPERTY_USR_LOGIN;
        public static PropertyInfo PROPERTY_USR_PASSWORD;

        /// <summary>
        /// Keyed by column name. Each call to initPropertyInfoData builds a new dictionary, so a
        /// repeat call replaces it rather than failing on duplicate keys.
        /// </summary>
        public static Dictionary<string, PropertyInfo> propertyData;
		#endregion

		#region Events
		public event EventHandler onChangedUsrId;
		public event EventHandler onChangedPrmId;
		public event EventHandler onChangedUsrCpf;
		public event EventHandler onChangedUsrName;
		public event EventHandler onChangedUsrOrigin;
		public event EventHandler onChangedUsrCompany;
		public event EventHandler onChangedUsrLogin;
		public event EventHandler onChangedUsrPassword;
		#endregion

		#region Properties
		/// <summary>
		/// Column-named property that SQLite maps; it forwards to usrId, so values read from the
		/// database also raise onChangedUsrId.
		/// </summary>
		public Int32? usr_id
		{
			get { return usrId; }
			set { usrId = value; }
		}
		[Ignore]
        public Int32? usrId
		{
			get { return _usrId; }
			set
			{
				_usrId = value;
				if (onChangedUsrId != null)
					onChangedUsrId(this, EventArgs.Empty);
			}
		}
		public Int32? prm_id
		{
			get { return prmId; }
			set { prmId = value; }
		}
        [Ignore]
        public Int32? prmId
		{
			get { return _prmId; }
			set
			{
                _prmId = value;
                // Every assignment, even null or an unchanged value, looks up the matching
                // PrmPermissionModel and replaces prmIdObject, so prmIdFk always follows prmId.
                prmIdObject = Model.getModel<PrmPermissionModel>("prm", value);
				if (onChangedPrmId != null)
					onChangedPrmId(this, EventArgs.Empty);
			}
		}
		public String usr_cpf
		{
			get { return usrCpf; }
			set { usrCpf = value; }
		}
		[Ignore]
        public String usrCpf
		{
			get { return _usrCpf; }
			set
			{
				_usrCpf = value;
				if (onChangedUsrCpf != null)
					onChangedUsrCpf(this, EventArgs.Empty);
			}
		}
		public String usr_name
		{
			get { return usrName; }
			set { usrName = value; }
		}
		[Ignore]
        public String usrName
		{
			get { return _usrName; }
			set
			{
				_usrName = value;
				if (onChangedUsrName != null)
					onChangedUsrName(this, EventArgs.Empty);
			}
		}
		public String usr_origin
		{
			get { return usrOrigin; }
			set { usrOrigin = value; }
		}
		[Ignore]
        public String usrOrigin
		{
			get { return _usrOrigin; }
			set
			{
				_usrOrigin = value;
				if (onChangedUsrOrigin != null)
					onChangedUsrOrigin(this, EventArgs.Empty);
			}
		}
		public String usr_company
		{
			get { return usrCompany; }
			set { usrCompany = value; }
		}
		[Ignore]
        public String usrCompany
		{
			get { return _usrCompany; }
			set
			{
				_usrCompany = value;
				if (onChangedUsrCompany != null)
					onChangedUsrCompany(this, EventArgs.Empty);
			}
		}
		public String usr_login
		{
			get { return usrLogin; }
			set { usrLogin = value; }
		}
		[Ignore]
        public String usrLogin
		{
			get { return _usrLogin; }
			set
			{
				_usrLogin = value;
				if (onChangedUsrLogin != null)
					onChangedUsrLogin(this, EventArgs.Empty);
			}
		}
		// Not stored on the device: the password stays in memory only and its column is left empty.
		[Ignore]
		public String usr_password
		{
			get { return usrPassword; }
			set { usrPassword = value; }
		}
		[Ignore]
        public String usrPassword
		{
			get { return _usrPassword; }
			set
			{
				_usrPassword = value;
				if (onChangedUsrPassword != null)
					onChangedUsrPassword(this, EventArgs.Empty);
			}
		}
		#endregion

		#region SQLITE COMPLEMENTARY PROPERTIES

		#region identifier property
		[Ignore]
		public bool usrIdBool
		{
			// True only for a positive id; setting true stores 1 and false stores 0, never null.
			// Example: a usrId of 0 or null reads as false.
			get { return usrId == null ? false : usrId.Value > 0; }
			set { usrId = value ? 1 : 0; }
		}
		#endregion
		#region boolean properties
		[Ignore]
		public bool prmIdBool
		{
			// Same rule as usrIdBool, applied to prmId; the setter goes through prmId and so also
			// refreshes prmIdObject.
			get { return prmId == null ? false : prmId.Value > 0; }
			set { prmId = value ? 1 : 0; }
		}
		#endregion
		#region foreign properties
        [Ignore]
        public PrmPermissionModel prmIdObject { get; set; }
        #endregion

		#region re-direct properties
		[Ignore]
		public string prmIdFk
		{
			get
			{
				if (prmIdObject != null)
				{
					return prmIdObject.ToString();
				}
				// Text shown when no permission object was found for prmId, including when prmId
				// is null.
				return "Not set...";
			}
		}
		#endregion

		#endregion

		#region HELPERS
		/// <summary>
		/// Looks properties up by the FIELD_* column names, so it finds the column-named forwarders
		/// and not the camelCase properties; GetRuntimeProperty returns null for a name that has no
		/// public property.
		/// </summary>
		public static void initPropertyInfoData()
		{
			propertyData = new Dictionary<string, PropertyInfo>();
			Type typeInfo = typeof(UsrUserModel);
			#region FIELD  usr_id - usr_id
			PROPERTY_USR_ID = typeInfo.GetRuntimeProperty(FIELD_USR_ID);
            propertyData.Add(FIELD_USR_ID, PROPERTY_USR_ID);
			#endregion
			#region FIELD  prm_id - prm_id
			PROPERTY_PRM_ID = typeInfo.GetRuntimeProperty(FIELD_PRM_ID);
            propertyData.Add(FIELD_PRM_ID, PROPERTY_PRM_ID);
			#endregion
			#region FIELD  usr_cpf - usr_cpf
			PROPERTY_USR_CPF = typeInfo.GetRuntimeProperty(FIELD_USR_CPF);
            propertyData.Add(FIELD_USR_CPF, PROPERTY_USR_CPF);
			#endregion
			#region FIELD  usr_name - usr_name
			PROPERTY_USR_NAME = typeInfo.GetRuntimeProperty(FIELD_USR_NAME);
            propertyData.Add(FIELD_USR_NAME, PROPERTY_USR_NAME);
			#endregion
			#region FIELD  usr_origin - usr_origin
			PROPERTY_USR_ORIGIN = typeInfo.GetRuntimeProperty(FIELD_USR_ORIGIN);
            propertyData.Add(FIELD_USR_ORIGIN, PROPERTY_USR_ORIGIN);
			#endregion
			#region FIELD  usr_company - usr_company
			PROPERTY_USR_COMPANY = typeInfo.GetRuntimeProperty(FIELD_USR_COMPANY);
            propertyData.Add(FIELD_USR_COMPANY, PROPERTY_USR_COMPANY);
			#endregion
			#region FIELD  usr_login - usr_login
			PROPERTY_USR_LOGIN = typeInfo.GetRuntimeProperty(FIELD_USR_LOGIN);
            propertyData.Add(FIELD_USR_LOGIN, PROPERTY_USR_LOGIN);
			#endregion
			#region FIELD  usr_password - usr_password
			PROPERTY_USR_PASSWORD = typeInfo.GetRuntimeProperty(FIELD_USR_PASSWORD);
            propertyData.Add(FIELD_USR_PASSWORD, PROPERTY_USR_PASSWORD);
			#endregion
		}
		#endregion

		#region CONSTRUCTORS

		public UsrUserModel()
		{
			initialize();
		}
		/// <summary>
		/// Reads values by fixed positions 0 to 7, so a non-empty array with fewer than eight items
		/// throws IndexOutOfRangeException. A null or empty array leaves every field null. Each
		/// value goes through the camelCase setter, so setting prmId also loads prmIdObject.
		/// </summary>
		public UsrUserModel(Object[] arrData)
		{
			if (arrData != null && arrData.Length > 0)
			{
                                                        usrId 		= UtilCast.toInt(arrData[0]);
                                        prmId 		= UtilCast.toInt(arrData[1]);
                                        usrCpf 		= UtilCast.toString(arrData[2]);
                                        usrName 		= UtilCast.toString(arrData[3]);
                                        usrOrigin 		= UtilCast.toString(arrData[4]);
                                        usrCompany 		= UtilCast.toString(arrData[5]);
                                        usrLogin 		= UtilCast.toString(arrData[6]);
                                        usrPassword 		= UtilCast.toString(arrData[7]);
                            }

			initialize(arrData);
		}
		#endregion

		#region PUBLIC METHODS
		#region helpers
		public void mapModel()
		{
			Model.mapModelObject(this);
		}
		#endregion
		#region IModelObject implementation
		/// <summary>
		/// Returns the boxed nullable, so a model without an id yields a null reference.
		/// </summary>
		public Object getId()
		{
			return _usrId;
		}
		
        public String   getPrefix()
		{
            return UsrUserModel.PREFIX;
		}
		public String getPk()
		{
            return UsrUserModel.FIELD_USR_ID; ;
		}
		public String[] getTypes()
		{
            return UsrUserModel.types;
		}
		public String[] getFields()
		{
            return UsrUserModel.fields;
		}
		#endregion
		#region SQLITE Methods
		#region insert, updsate and delete
		/// <summary>
		/// insert and update run the same insert-or-replace, so either one creates or overwrites
		/// the row with this usr_id; the lock covers only this instance.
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
				// Deletes by usrId and returns true once the call comes back without throwing.
				SQLiteModel.delete<UsrUserModel>(usrId, null);
				return true;
			}
		}
		#endregion
		#endregion
		/// <summary>
		/// Null sorts before any model, and two nulls are equal. Two models compare by ToString,
		/// which is usrName with null read as empty, using culture-sensitive string comparison.
		/// Example: null against a model gives -1, and "A" against "B" gives a negative value.
		/// </summary>
		public static int sort(UsrUserModel model_01, UsrUserModel model_02)
		{
			if (model_01 == null)
				return model_02 == null ? 0 : -1;
			if (model_02 == null)
				return 1;

			return model_01.ToString().CompareTo(model_02.ToString());
		}
		#endregion

		#region PRIVATE METHODS
		private void initialize()
		{
		}
		private void initialize(Object[] arrData)
		{
		}
		#endregion

		#region Inherited Methods
		public override string ToString()
		{
			// A null usrName becomes an empty string, so sort and CompareTo never compare null
			// text.
			return usrName ?? string.Empty;
		}
		#region IComparable
		/// <summary>
		/// Both overloads compare by ToString, so any object's text can be compared; a null
		/// argument sorts this model after it.
		/// </summary>
		public int CompareTo(IModelObject compare)
		{
			if (compare == null)
				return 1;
			return this.ToString().CompareTo(compare.ToString());
		}

		#endregion
		public int CompareTo(Object compare)
		{
			if (compare == null)
				return 1;
			return this.ToString().CompareTo(compare.ToString());
		}
		#endregion
	
	}
}
