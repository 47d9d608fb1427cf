/*
 * Maps one row of the SQLite table sal_sale onto an object whose properties raise change events.
 * Each column has a snake_case property, which is the name the table mapping and the reflection
 * cache use, and it forwards to an [Ignore]d camelCase property that writes the backing field and
 * raises that column's onChanged event. Setting any of the five foreign-key ids also passes the
 * new id to Model.getModel and stores the result in the matching *Object property. ToString, the
 * *Fk strings and all three comparisons read those objects. insert and update both save through
 * SQLiteModel.InsertOrReplace, and delete removes by salId.
 */
using telneza.data.model;
using telneza.data.sqlite;
using telneza.util.casts;

using SQLite;

using System;
using System.Collections.Generic;
using System.Reflection;

using UpLive.Mvc.SbpSubproduct;
using UpLive.Mvc.StnStation;
using UpLive.Mvc.UsrUser;
using UpLive.Mvc.VlrValueRange;

namespace UpLive.Mvc.SalSale
{
	/// <summary>
	/// The Table attribute binds the class to sal_sale. The [Ignore] attributes keep the camelCase,
	/// *Object, *Bool and *Fk properties out of the SQLite-net mapping, so only the snake_case
	/// properties become columns.
	/// </summary>
	[Table ("sal_sale")]
	public class SalSaleModel : IModelObject
	{
		public const string ENTITY_NAME = "";
		// SQLite's info
		public const string PREFIX = "sal";
		public const string TABLE_NAME = "sal_sale";
		public const string FIELD_ENTITY_NAME = "ENTITY_NAME";
		/// <summary>
		/// sal_id is declared UNIQUE, not as a primary key. The column order here must match
		/// SQLITE_INSERT, SQLITE_SELECT, the fields and types arrays and the indices read by the
		/// object[] constructor, so a new column has to be added to all of them in the same
		/// position.
		/// </summary>
		public const string SQLITE_TABLE_DEFINITION =
			("CREATE TABLE IF NOT EXISTS [sal_sale] (" +
			"[sal_id] int(10) UNIQUE, " +
			"[usr_id] int(10), " +
			"[usr_supervisor] int(10), " +
			"[stn_id] int(10), " +
			"[sbp_id] int(10), " +
			"[vlr_id] int(10), " +
			"[sal_ddd] int(3), " +
			"[sal_number] string(11), " +
			"[sal_date] DateTime, " +
			"[sal_year] int(5), " +
			"[sal_month] int(3), " +
			"[sal_timestamp] DateTime" +
			");");
		public const string SQLITE_INSERT = "INSERT INTO [sal_sale] ([sal_id], [usr_id], [usr_supervisor], [stn_id], [sbp_id], [vlr_id], [sal_ddd], [sal_number], [sal_date], [sal_year], [sal_month], [sal_timestamp]) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?);";
		/// <summary>
		/// Unlike SQLITE_INSERT, this binds sal_id last, after the other eleven columns, because it
		/// appears only in the WHERE clause.
		/// </summary>
		public const string SQLITE_UPDATE = "UPDATE [sal_sale] SET [usr_id] = ?, [usr_supervisor] = ?, [stn_id] = ?, [sbp_id] = ?, [vlr_id] = ?, [sal_ddd] = ?, [sal_number] = ?, [sal_date] = ?, [sal_year] = ?, [sal_month] = ?, [sal_timestamp] = ? WHERE [sal_id] = ?;";
		public const string SQLITE_DELETE = "DELETE FROM [sal_sale] WHERE [sal_id] = ?;";
		public const string SQLITE_SELECT = "SELECT [sal_id], [usr_id], [usr_supervisor], [stn_id], [sbp_id], [vlr_id], [sal_ddd], [sal_number], [sal_date], [sal_year], [sal_month], [sal_timestamp] FROM [sal_sale] WHERE [sal_id] = ?;";
		// fks
		public const string SQLITE_SELECT_BY_USR_ID = "SELECT [sal_id], [usr_id], [usr_supervisor], [stn_id], [sbp_id], [vlr_id], [sal_ddd], [sal_number], [sal_date], [sal_year], [sal_month], [sal_timestamp] FROM sal_sale WHERE [usr_id] = ?";
		public const string SQLITE_SELECT_BY_USR_SUPERVISOR = "SELECT [sal_id], [usr_id], [usr_supervisor], [stn_id], [sbp_id], [vlr_id], [sal_ddd], [sal_number], [sal_date], [sal_year], [sal_month], [sal_timestamp] FROM sal_sale WHERE [usr_supervisor] = ?";
		public const string SQLITE_SELECT_BY_STN_ID = "SELECT [sal_id], [usr_id], [usr_supervisor], [stn_id], [sbp_id], [vlr_id], [sal_ddd], [sal_number], [sal_date], [sal_year], [sal_month], [sal_timestamp] FROM sal_sale WHERE [stn_id] = ?";
		public const string SQLITE_SELECT_BY_SBP_ID = "SELECT [sal_id], [usr_id], [usr_supervisor], [stn_id], [sbp_id], [vlr_id], [sal_ddd], [sal_number], [sal_date], [sal_year], [sal_month], [sal_timestamp] FROM sal_sale WHERE [sbp_id] = ?";
		public const string SQLITE_SELECT_BY_VLR_ID = "SELECT [sal_id], [usr_id], [usr_supervisor], [stn_id], [sbp_id], [vlr_id], [sal_ddd], [sal_number], [sal_date], [sal_year], [sal_month], [sal_timestamp] FROM sal_sale WHERE [vlr_id] = ?";
		// Field definition.
		public const string FIELD_SAL_ID = "sal_id";
		public const string FIELD_USR_ID = "usr_id";
		public const string FIELD_USR_SUPERVISOR = "usr_supervisor";
		public const string FIELD_STN_ID = "stn_id";
		public const string FIELD_SBP_ID = "sbp_id";
		public const string FIELD_VLR_ID = "vlr_id";
		public const string FIELD_SAL_DDD = "sal_ddd";
		public const string FIELD_SAL_NUMBER = "sal_number";
		public const string FIELD_SAL_DATE = "sal_date";
		public const string FIELD_SAL_YEAR = "sal_year";
		public const string FIELD_SAL_MONTH = "sal_month";
		public const string FIELD_SAL_TIMESTAMP = "sal_timestamp";
		// Data type definition.
		public const string TYPE_SAL_ID = "int";
		public const string TYPE_USR_ID = "int";
		public const string TYPE_USR_SUPERVISOR = "int";
		public const string TYPE_STN_ID = "int";
		public const string TYPE_SBP_ID = "int";
		public const string TYPE_VLR_ID = "int";
		public const string TYPE_SAL_DDD = "int";
		public const string TYPE_SAL_NUMBER = "string";
		public const string TYPE_SAL_DATE = "DateTime";
		public const string TYPE_SAL_YEAR = "int";
		public const string TYPE_SAL_MONTH = "int";
		public const string TYPE_SAL_TIMESTAMP = "DateTime";
		/// <summary>
		/// types and fields are parallel arrays: entry i of each describes the same column, in the
		/// same order as the constructor's arrData indices. getTypes and getFields hand out these
		/// same array instances, so a caller that writes into them changes them for every
		/// SalSaleModel.
		/// </summary>
		public static readonly string[] types = { TYPE_SAL_ID, TYPE_USR_ID, TYPE_USR_SUPERVISOR, TYPE_STN_ID, TYPE_SBP_ID, TYPE_VLR_ID, TYPE_SAL_DDD, TYPE_SAL_NUMBER, TYPE_SAL_DATE, TYPE_SAL_YEAR, TYPE_SAL_MONTH, TYPE_SAL_TIMESTAMP };
		public static readonly string[] fields = { FIELD_SAL_ID, FIELD_USR_ID, FIELD_USR_SUPERVISOR, FIELD_STN_ID, FIELD_SBP_ID, FIELD_VLR_ID, FIELD_SAL_DDD, FIELD_SAL_NUMBER, FIELD_SAL_DATE, FIELD_SAL_YEAR, FIELD_SAL_MONTH, FIELD_SAL_TIMESTAMP };
		// object.fk
		public static readonly string[] fieldsFk = { FIELD_USR_ID, FIELD_USR_SUPERVISOR, FIELD_STN_ID, FIELD_SBP_ID, FIELD_VLR_ID };
		/// <summary>
		/// The backing fields are nullable so that a column without a value stays null. Only the
		/// camelCase setters write them, and each write raises that column's event.
		/// </summary>
		private Nullable<int> _salId;
		private Nullable<int> _usrId;
		private Nullable<int> _usrSupervisor;
		private Nullable<int> _stnId;
		private Nullable<int> _sbpId;
		private Nullable<int> _vlrId;
		private Nullable<int> _salDdd;
		private string _salNumber;
		private Nullable<DateTime> _salDate;
		private Nullable<int> _salYear;
		private Nullable<int> _salMonth;
		private Nullable<DateTime> _salTimestamp;
		/// <summary>
		/// These static PropertyInfo fields and propertyData stay null until initPropertyInfoData
		/// runs. Nothing in this class calls it, so it must run before any code reads them.
		/// </summary>
		public static PropertyInfo PROPERTY_SAL_ID;
		public static PropertyInfo PROPERTY_USR_ID;
		public static PropertyInfo PROPERTY_USR_SUPERVISOR;
		public static PropertyInfo PROPERTY_STN_ID;
		public static PropertyInfo PROPERTY_SBP_ID;
		public static PropertyInfo PROPERTY_VLR_ID;
		public static PropertyInfo PROPERTY_SAL_DDD;
		public static PropertyInfo PROPERTY_SAL_NUMBER;
		public static PropertyInfo PROPERTY_SAL_DATE;
		public static PropertyInfo PROPERTY_SAL_YEAR;
		public static PropertyInfo PROPERTY_SAL_MONTH;
		public static PropertyInfo PROPERTY_SAL_TIMESTAMP;
		public static Dictionary<string, PropertyInfo> propertyData;
		/// <summary>
		/// Leaves every column null. No foreign-key lookup runs, so all five *Object properties
		/// stay null.
		/// </summary>
		public SalSaleModel ()
		{
			initialize ();
		}
		/// <summary>
		/// Assigns through the camelCase setters, so each foreign-key id triggers its
		/// Model.getModel lookup. For example, arrData[1] = 5 sets usrId to 5 and usrIdObject to
		/// Model.getModel("usr", 5). A non-empty array must hold at least twelve entries or
		/// indexing throws IndexOutOfRangeException. A null or empty array leaves every column
		/// null.
		/// </summary>
		public SalSaleModel (object[] arrData)
		{
			if (arrData != null && arrData.Length > 0)
			{
				this.salId = UtilCast.toInt (arrData [0]);
				this.usrId = UtilCast.toInt (arrData [1]);
				this.usrSupervisor = UtilCast.toInt (arrData [2]);
				this.stnId = UtilCast.toInt (arrData [3]);
				this.sbpId = UtilCast.toInt (arrData [4]);
				this.vlrId = UtilCast.toInt (arrData [5]);
				this.salDdd = UtilCast.toInt (arrData [6]);
				this.salNumber = UtilCast.toString (arrData [7]);
				this.salDate = UtilCast.toDateTime (arrData [8]);
				this.salYear = UtilCast.toInt (arrData [9]);
				this.salMonth = UtilCast.toInt (arrData [10]);
				this.salTimestamp = UtilCast.toDateTime (arrData [11]);
			}
			initialize (arrData);
		}
		#region "Events"
		/// <summary>
		/// Each onChanged event fires on every assignment, even when the value is unchanged, with
		/// this instance as sender and EventArgs.Empty.
		/// </summary>
		public event EventHandler onChangedSalId;
		// Foreign Key usrModel
		public event EventHandler onChangedUsrId;
		/// <summary>
		/// The usrId setter fills this property. Assigning it directly does not change usrId, and
		/// the next assignment to usrId overwrites it.
		/// </summary>
		[Ignore]
		public UsrUserModel usrIdObject { get; set; }
		// Foreign Key usrModel
		public event EventHandler onChangedUsrSupervisor;
		[Ignore]
		public UsrUserModel usrSupervisorObject { get; set; }
		// Foreign Key stnModel
		public event EventHandler onChangedStnId;
		[Ignore]
		public StnStationModel stnIdObject { get; set; }
		// Foreign Key sbpModel
		public event EventHandler onChangedSbpId;
		[Ignore]
		public SbpSubproductModel sbpIdObject { get; set; }
		// Foreign Key vlrModel
		public event EventHandler onChangedVlrId;
		[Ignore]
		public VlrValueRangeModel vlrIdObject { get; set; }
		public event EventHandler onChangedSalDdd;
		public event EventHandler onChangedSalNumber;
		public event EventHandler onChangedSalDate;
		public event EventHandler onChangedSalYear;
		public event EventHandler onChangedSalMonth;
		public event EventHandler onChangedSalTimestamp;
		#endregion
		#region "Properties"
		/// <summary>
		/// SQLite-net maps this snake_case property to the sal_id column, and initPropertyInfoData
		/// finds it by FIELD_SAL_ID. It forwards to salId, so loading a row raises the same event
		/// as setting salId in code.
		/// </summary>
		public Nullable<int> sal_id
		{
			get { return salId; }
			set { salId = value; }
		}
		/// <summary>
		/// Holds the key value that getId returns and that delete passes to SQLiteModel.delete.
		/// </summary>
		[Ignore]
		public Nullable<int> salId
		{
			get { return _salId; }
			set 
			{ 
				_salId = value;
				if (onChangedSalId != null)
				onChangedSalId (this, EventArgs.Empty);
			}
		}
		public Nullable<int> usr_id
		{
			get { return usrId; }
			set { usrId = value; }
		}
		[Ignore]
		public Nullable<int> usrId
		{
			get { return _usrId; }
			set 
			{ 
				_usrId = value;
				// The lookup runs on every assignment, including null, so usrIdObject always
				// reflects the latest id. Setting usrId to 7 replaces the object previously
				// resolved for another id.
				usrIdObject = Model.getModel<UsrUserModel> ("usr", value);
				if (onChangedUsrId != null)
				onChangedUsrId (this, EventArgs.Empty);
			}
		}
		public Nullable<int> usr_supervisor
		{
			get { return usrSupervisor; }
			set { usrSupervisor = value; }
		}
		[Ignore]
		public Nullable<int> usrSupervisor
		{
			get { return _usrSupervisor; }
			set 
			{ 
				_usrSupervisor = value;
				// The supervisor is resolved with the same "usr" prefix as usrId, so both ids
				// point into the same set of user models.
				usrSupervisorObject = Model.getModel<UsrUserModel> ("usr", value);
				if (onChangedUsrSupervisor != null)
				onChangedUsrSupervisor (this, EventArgs.Empty);
			}
		}
		public Nullable<int> stn_id
		{
			get { return stnId; }
			set { stnId = value; }
		}
		[Ignore]
		public Nullable<int> stnId
		{
			get { return _stnId; }
			set 
			{ 
				_stnId = value;
				// Same pattern as usrId: the id is resolved with the "stn" prefix into
				// stnIdObject.
				stnIdObject = Model.getModel<StnStationModel> ("stn", value);
				if (onChangedStnId != null)
				onChangedStnId (this, EventArgs.Empty);
			}
		}
		public Nullable<int> sbp_id
		{
			get { return sbpId; }
			set { sbpId = value; }
		}
		[Ignore]
		public Nullable<int> sbpId
		{
			get { return _sbpId; }
			set 
			{ 
				_sbpId = value;
				// sbpIdObject resolved here is what ToString reads, through its prdIdObject, for
				// the product name. A later change to sbpId therefore also changes the sale's
				// display text and its sort position.
				sbpIdObject = Model.getModel<SbpSubproductModel> ("sbp", value);
				if (onChangedSbpId != null)
				onChangedSbpId (this, EventArgs.Empty);
			}
		}
		public Nullable<int> vlr_id
		{
			get { return vlrId; }
			set { vlrId = value; }
		}
		[Ignore]
		public Nullable<int> vlrId
		{
			get { return _vlrId; }
			set 
			{ 
				_vlrId = value;
				// Resolved with the "vlr" prefix into vlrIdObject, which vlrIdFk displays.
				vlrIdObject = Model.getModel<VlrValueRangeModel> ("vlr", value);
				if (onChangedVlrId != null)
				onChangedVlrId (this, EventArgs.Empty);
			}
		}
		public Nullable<int> sal_ddd
		{
			get { return salDdd; }
			set { salDdd = value; }
		}
		[Ignore]
		public Nullable<int> salDdd
		{
			get { return _salDdd; }
			set 
			{ 
				_salDdd = value;
				if (onChangedSalDdd != null)
				onChangedSalDdd (this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// Kept as a string. ToString inserts a dash before the last four characters only when it
		/// is at least four characters long.
		/// </summary>
		public string sal_number
		{
			get { return salNumber; }
			set { salNumber = value; }
		}
		[Ignore]
		public string salNumber
		{
			get { return _salNumber; }
			set 
			{ 
				_salNumber = value;
				if (onChangedSalNumber != null)
				onChangedSalNumber (this, EventArgs.Empty);
			}
		}
		public Nullable<DateTime> sal_date
		{
			get { return salDate; }
			set { salDate = value; }
		}
		[Ignore]
		public Nullable<DateTime> salDate
		{
			get { return _salDate; }
			set 
			{ 
				_salDate = value;
				if (onChangedSalDate != null)
				onChangedSalDate (this, EventArgs.Empty);
			}
		}
		/// <summary>
		/// salYear and salMonth are separate columns. Setting salDate does not update them, so code
		/// that changes the date has to set them itself.
		/// </summary>
		public Nullable<int> sal_year
		{
			get { return salYear; }
			set { salYear = value; }
		}
		[Ignore]
		public Nullable<int> salYear
		{
			get { return _salYear; }
			set 
			{ 
				_salYear = value;
				if (onChangedSalYear != null)
				onChangedSalYear (this, EventArgs.Empty);
			}
		}
		public Nullable<int> sal_month
		{
			get { return salMonth; }
			set { salMonth = value; }
		}
		[Ignore]
		public Nullable<int> salMonth
		{
			get { return _salMonth; }
			set 
			{ 
				_salMonth = value;
				if (onChangedSalMonth != null)
				onChangedSalMonth (this, EventArgs.Empty);
			}
		}
		public Nullable<DateTime> sal_timestamp
		{
			get { return salTimestamp; }
			set { salTimestamp = value; }
		}
		[Ignore]
		public Nullable<DateTime> salTimestamp
		{
			get { return _salTimestamp; }
			set 
			{ 
				_salTimestamp = value;
				if (onChangedSalTimestamp != null)
				onChangedSalTimestamp (this, EventArgs.Empty);
			}
		}
		#endregion
		
		
		
		#region Converted properties... just being careful!!
		/// <summary>
		/// Each *Bool getter returns true only for a positive value; null, 0 and negative values
		/// all give false. The setter writes 1 or 0 through the camelCase setter, so for a
		/// foreign-key id it also runs the lookup. For example, usrIdBool = true sets usrId to 1
		/// and resolves user 1.
		/// </summary>
		[Ignore]
		public bool salIdBool
		{
			get { return salId == null ? false : salId > 0; }
			set { salId = value ? 1 : 0; }
		}
		[Ignore]
		public bool usrIdBool
		{
			get { return usrId == null ? false : usrId > 0; }
			set { usrId = value ? 1 : 0; }
		}
		[Ignore]
		public bool usrSupervisorBool
		{
			get { return usrSupervisor == null ? false : usrSupervisor > 0; }
			set { usrSupervisor = value ? 1 : 0; }
		}
		[Ignore]
		public bool stnIdBool
		{
			get { return stnId == null ? false : stnId > 0; }
			set { stnId = value ? 1 : 0; }
		}
		[Ignore]
		public bool sbpIdBool
		{
			get { return sbpId == null ? false : sbpId > 0; }
			set { sbpId = value ? 1 : 0; }
		}
		[Ignore]
		public bool vlrIdBool
		{
			get { return vlrId == null ? false : vlrId > 0; }
			set { vlrId = value ? 1 : 0; }
		}
		[Ignore]
		public bool salDddBool
		{
			get { return salDdd == null ? false : salDdd > 0; }
			set { salDdd = value ? 1 : 0; }
		}
		[Ignore]
		public bool salYearBool
		{
			get { return salYear == null ? false : salYear > 0; }
			set { salYear = value ? 1 : 0; }
		}
		[Ignore]
		public bool salMonthBool
		{
			get { return salMonth == null ? false : salMonth > 0; }
			set { salMonth = value ? 1 : 0; }
		}
		#endregion
		
		
		
		#region "Foreign keys"
		/// <summary>
		/// Returns the resolved user's ToString. It returns the placeholder "Not set..." when
		/// usrIdObject is null, either because usrId is null or because the lookup returned null.
		/// </summary>
		[Ignore]
		public string usrIdFk
		{
			get 
			{
				if (usrIdObject != null)
					return usrIdObject.ToString ();

				return "Not set...";
			}
		}
		[Ignore]
		public string usrSupervisorFk
		{
			get 
			{
				if (usrSupervisorObject != null)
					return usrSupervisorObject.ToString ();

				return "Not set...";
			}
		}
		[Ignore]
		public string stnIdFk
		{
			get 
			{
				if (stnIdObject != null)
					return stnIdObject.ToString ();

				return "Not set...";
			}
		}
		[Ignore]
		public string sbpIdFk
		{
			get 
			{
				if (sbpIdObject != null)
					return sbpIdObject.ToString ();

				return "Not set...";
			}
		}
		[Ignore]
		public string vlrIdFk
		{
			get 
			{
				if (vlrIdObject != null)
					return vlrIdObject.ToString ();

				return "Not set...";
			}
		}
		#endregion
		/// <summary>
		/// Initiates the field info cache.
		/// </summary>
		public static void initPropertyInfoData ()
		{
			// A new dictionary is built on every call, so calling this again replaces the cache
			// rather than failing on duplicate keys. The FIELD_ names equal the snake_case
			// property names, which lets GetRuntimeProperty find them. A name with no matching
			// property would store null.
			propertyData = new Dictionary<string, PropertyInfo> ();
			var tpModel = typeof (SalSaleModel);
			PROPERTY_SAL_ID = tpModel.GetRuntimeProperty (FIELD_SAL_ID);
			propertyData.Add (FIELD_SAL_ID, PROPERTY_SAL_ID);
			PROPERTY_USR_ID = tpModel.GetRuntimeProperty (FIELD_USR_ID);
			propertyData.Add (FIELD_USR_ID, PROPERTY_USR_ID);
			PROPERTY_USR_SUPERVISOR = tpModel.GetRuntimeProperty (FIELD_USR_SUPERVISOR);
			propertyData.Add (FIELD_USR_SUPERVISOR, PROPERTY_USR_SUPERVISOR);
			PROPERTY_STN_ID = tpModel.GetRuntimeProperty (FIELD_STN_ID);
			propertyData.Add (FIELD_STN_ID, PROPERTY_STN_ID);
			PROPERTY_SBP_ID = tpModel.GetRuntimeProperty (FIELD_SBP_ID);
			propertyData.Add (FIELD_SBP_ID, PROPERTY_SBP_ID);
			PROPERTY_VLR_ID = tpModel.GetRuntimeProperty (FIELD_VLR_ID);
			propertyData.Add (FIELD_VLR_ID, PROPERTY_VLR_ID);
			PROPERTY_SAL_DDD = tpModel.GetRuntimeProperty (FIELD_SAL_DDD);
			propertyData.Add (FIELD_SAL_DDD, PROPERTY_SAL_DDD);
			PROPERTY_SAL_NUMBER = tpModel.GetRuntimeProperty (FIELD_SAL_NUMBER);
			propertyData.Add (FIELD_SAL_NUMBER, PROPERTY_SAL_NUMBER);
			PROPERTY_SAL_DATE = tpModel.GetRuntimeProperty (FIELD_SAL_DATE);
			propertyData.Add (FIELD_SAL_DATE, PROPERTY_SAL_DATE);
			PROPERTY_SAL_YEAR = tpModel.GetRuntimeProperty (FIELD_SAL_YEAR);
			propertyData.Add (FIELD_SAL_YEAR, PROPERTY_SAL_YEAR);
			PROPERTY_SAL_MONTH = tpModel.GetRuntimeProperty (FIELD_SAL_MONTH);
			propertyData.Add (FIELD_SAL_MONTH, PROPERTY_SAL_MONTH);
			PROPERTY_SAL_TIMESTAMP = tpModel.GetRuntimeProperty (FIELD_SAL_TIMESTAMP);
			propertyData.Add (FIELD_SAL_TIMESTAMP, PROPERTY_SAL_TIMESTAMP);
		}
		/// <summary>
		/// Code to map the relational objects...
		/// Use: 
		/// Manual mapping, for special cases... will cost CPU.
		/// </summary>
		public void mapModel ()
		{
			// Hands the whole instance to Model.mapModelObject and performs no mapping itself.
			Model.mapModelObject (this);
		}
		/// <summary>
		/// Gets the PK value.
		/// </summary>
		/// <returns>The identifier.</returns>
		public object getId ()
		{
			// Returns the backing field boxed as object, so an unsaved model with no key yields
			// null.
			return _salId;
		}
		/// <summary>
		/// Gets the prefix of the model.
		/// </summary>
		/// <returns>The prefix.</returns>
		public string getPrefix ()
		{
			return PREFIX;
		}
		/// <summary>
		/// Gets PK name.
		/// </summary>
		/// <returns>The PK.</returns>
		public string getPk ()
		{
			return FIELD_SAL_ID;
		}
		/// <summary>
		/// Gets a string array with fields types.
		/// </summary>
		/// <returns>The types.</returns>
		public string[] getTypes ()
		{
			return SalSaleModel.types;
		}
		/// <summary>
		/// Gets a string array with fields names.
		/// </summary>
		/// <returns>The fields.</returns>
		public string[] getFields ()
		{
			return SalSaleModel.fields;
		}
		/// <summary>
		/// Inserts the info.
		/// </summary>
		public bool insert ()
		{
			// lock(this) serializes insert, update and delete on this one instance only. insert
			// and update both call InsertOrReplace, so they behave the same way.
			lock (this)
			{
				return SQLiteModel.InsertOrReplace (this);
			}
		}
		/// <summary>
		/// Update the info.
		/// </summary>
		public bool update ()
		{
			lock (this)
			{
				return SQLiteModel.InsertOrReplace (this);
			}
		}
		/// <summary>
		/// Deletes this instance.
		/// </summary>
		public bool delete ()
		{
			lock (this)
			{
				// Deletes by salId with null as the second argument. Once SQLiteModel.delete
				// returns, the method reports true. An exception thrown by the call propagates out
				// of the lock.
				SQLiteModel.delete<SalSaleModel> (this.salId, null);
				return true;
			}
		}
		/// <summary>
		/// Sort the specified model_01 and model_02.
		/// </summary>
		/// <returns>The sort.</returns>
		/// <param name="model_01">Model_01.</param>
		/// <param name="model_02">Model_02.</param>
		public static int sort (SalSaleModel model_01, SalSaleModel model_02)
		{
			// A null model sorts before anything; two nulls compare equal.
			if (model_01 == null)
				return model_02 == null ? 0 : -1;
			if (model_02 == null)
				return 1;

			// Compares the ToString texts with string.CompareTo, which uses the current culture's
			// rules. For example, two sales of the same product with area codes 11 and 21 order by
			// the text "(11)" before "(21)".
			return model_01.ToString ().CompareTo (model_02.ToString ());
		}
		/// <summary>
		/// Supports MV4C
		/// </summary>
		private void initialize ()
		{
			// Both initialize overloads have empty bodies, so the constructors' calls to them have
			// no effect.
			;
		}
		private void initialize (object[] arrData)
		{
			;
		}
		public override string ToString ()
		{
			// Shows the sale as product name, area code in parentheses, then the number with a
			// dash before its last four digits, e.g. salDdd 11 and number "987654321" give
			// "<product> (11) 98765-4321". The product is left empty when sbpIdObject or its
			// prdIdObject is not resolved, and a number shorter than four digits has no dash;
			// sort and both CompareTo methods compare by this text.
			return string.Format ("{0} ({1}) {2}", sbpIdObject?.prdIdObject?.prdName, salDdd, salNumber == null || salNumber.Length < 4 ? salNumber : salNumber.Insert (salNumber.Length - 4, "-"));
		}
		#region "IComparable<IModelObject> Implementation"
		/// <summary>
		/// A null argument sorts before this instance. Otherwise the display texts are compared, so
		/// two sales with the same product, area code and number compare equal even when their
		/// salId values differ.
		/// </summary>
		public int CompareTo (IModelObject compare)
		{
			if (compare == null)
				return 1;
			
			return ToString ().CompareTo (compare.ToString ());
		}
		#endregion
		#region "IComparable implementation"
		/// <summary>
		/// Uses compare.ToString() whatever the argument's type. A non-model object is therefore
		/// compared by its own text rather than being rejected.
		/// </summary>
		public int CompareTo (object compare)
		{
			if (compare == null)
				return 1;
			
			return ToString ().CompareTo (compare.ToString ());
		}
		#endregion
	}
}
