/*
 * Holds one holiday row as four nullable ints (id, year, month, day) stored in the hly_holyday
 * SQLite table. Each column has a snake_case property that forwards to an [Ignore]-marked
 * camelCase property, which stores the backing field and raises that field's change event. insert
 * and update both call SQLiteModel.InsertOrReplace while locking the instance, and delete passes
 * hlyId. The static PROPERTY_* fields and propertyData stay null until initPropertyInfoData runs.
 */
using System;
using telneza.data.model;
using SQLite;
using telneza.util.casts;
using System.Reflection;
using Plugin.Geolocator.Abstractions;
using System.Collections.Generic;
using Plugin.Geolocator;
using telneza.data.sqlite;

namespace UpLive.Mvc.HlyHolyday {
	[TableAttribute("hly_holyday")]
	public class HlyHolydayModel : IModelObject {
		public const string PREFIX = "hly";
		public const string TABLE_NAME = "hly_holyday";
		public const string FIELD_ENTITY_NAME = "ENTITY_NAME";
		/// <summary>
		/// hly_id is the only UNIQUE column, and getPk reports it as the key.
		/// </summary>
		public const string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS [hly_holyday] ([hly_id] int(10) UNIQUE, [hly_year] int(5), [hly_month] int(3), [hly_date] int(3));";
		public const string SQLITE_INSERT = "INSERT INTO [hly_holyday] ([hly_id], [hly_year], [hly_month], [hly_date]) VALUES (?, ?, ?, ?);";
		public const string SQLITE_UPDATE = "UPDATE [hly_holyday] SET [hly_year] = ?, [hly_month] = ?, [hly_date] = ? WHERE [hly_id] = ?;";
		public const string SQLITE_DELETE = "DELETE FROM [hly_holyday] WHERE [hly_id] = ?;";
		public const string SQLITE_SELECT = "SELECT [hly_id], [hly_year], [hly_month], [hly_date] FROM [hly_holyday] WHERE [hly_id] = ?;";
		public const string FIELD_HLY_ID = "hly_id";
		public const string FIELD_HLY_YEAR = "hly_year";
		public const string FIELD_HLY_MONTH = "hly_month";
		public const string FIELD_HLY_DATE = "hly_date";
		public const string TYPE_HLY_ID = "int";
		public const string TYPE_HLY_YEAR = "int";
		public const string TYPE_HLY_MONTH = "int";
		public const string TYPE_HLY_DATE = "int";
		public const string ENTITY_NAME = "";
		private int? _hlyId;
		private int? _hlyYear;
		private int? _hlyMonth;
		private int? _hlyDate;
		/// <summary>
		/// types and fields are parallel arrays: entry i of one describes entry i of the other.
		/// Their order matches the positions the object[] constructor reads.
		/// </summary>
		public static readonly string[] types = new[] { "int", "int", "int", "int" };
		public static readonly string[] fields = new[] { "hly_id", "hly_year", "hly_month", "hly_date" };
		/// <summary>
		/// No foreign-key fields are declared, so fieldsFk is null rather than an empty array.
		/// </summary>
		public static readonly string[] fieldsFk = null;
		public static PropertyInfo PROPERTY_HLY_ID;
		public static PropertyInfo PROPERTY_HLY_YEAR;
		public static PropertyInfo PROPERTY_HLY_MONTH;
		public static PropertyInfo PROPERTY_HLY_DATE;
		public static Dictionary<string, PropertyInfo> propertyData;

		/// <summary>
		/// Only the camelCase setters raise these events; the snake_case setters reach them by
		/// forwarding.
		/// </summary>
		public event EventHandler onChangedHlyId;
		public event EventHandler onChangedHlyYear;
		public event EventHandler onChangedHlyMonth;
		public event EventHandler onChangedHlyDate;

		public HlyHolydayModel() {
			this.initialize();
		}

		/// <summary>
		/// Reads positions 0 to 3 in the fields order, so a non-empty array shorter than four
		/// throws IndexOutOfRangeException. A null or empty array leaves every field null. No
		/// handler can be subscribed yet, so these assignments raise no events.
		/// </summary>
		public HlyHolydayModel(object[] arrData) {
			if(arrData != null && arrData.Length > 0) {
				this.hlyId = UtilCast.toInt(arrData[0]);
				this.hlyYear = UtilCast.toInt(arrData[1]);
				this.hlyMonth = UtilCast.toInt(arrData[2]);
				this.hlyDate = UtilCast.toInt(arrData[3]);
			}
			this.initialize(arrData);
		}

		/// <summary>
		/// Under the SQLite attribute mapping, a property that lacks [Ignore] is mapped as a column
		/// by its name, so this name must equal FIELD_HLY_ID.
		/// </summary>
		public int? hly_id {
			get {
				return this.hlyId;
			}
			set {
				this.hlyId = value;

			}
		}
		/// <summary>
		/// [Ignore] keeps this alias out of the column mapping so the same value is not mapped
		/// twice.
		/// </summary>
		[Ignore]
		public int? hlyId {
			get {
				return this._hlyId;
			}
			set {
				this._hlyId = value;
				// Raising is skipped when nothing is subscribed.
				if(this.onChangedHlyId != null) {
					this.onChangedHlyId(this, EventArgs.Empty);
				}
			}
		}

		public int? hly_year {
			get {
				return this.hlyYear;
			}
			set {
				this.hlyYear = value;

			}
		}
		[Ignore]
		public int? hlyYear {
			get {
				return this._hlyYear;
			}
			set {
				this._hlyYear = value;
				if(this.onChangedHlyYear != null) {
					this.onChangedHlyYear(this, EventArgs.Empty);
				}
			}
		}

		public int? hly_month {
			get {
				return this.hlyMonth;
			}
			set {
				this.hlyMonth = value;

			}
		}
		[Ignore]
		public int? hlyMonth {
			get {
				return this._hlyMonth;
			}
			set {
				this._hlyMonth = value;
				if(this.onChangedHlyMonth != null) {
					this.onChangedHlyMonth(this, EventArgs.Empty);
				}
			}
		}

		public int? hly_date {
			get {
				return this.hlyDate;
			}
			set {
				this.hlyDate = value;

			}
		}
		[Ignore]
		public int? hlyDate {
			get {
				return this._hlyDate;
			}
			set {
				this._hlyDate = value;
				if(this.onChangedHlyDate != null) {
					this.onChangedHlyDate(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Null, zero or a negative id reads as false. Writing true stores 1 and writing false
		/// stores 0, and each write raises onChangedHlyId. For example, an id of 5 reads true, and
		/// setting false changes it to 0.
		/// </summary>
		[Ignore]
		public bool hlyIdBool {
			get {
				return this.hlyId == null ? false : this.hlyId > 0;
			}
			set {
				this.hlyId = value ? 1 : 0;
			}
		}
		[Ignore]
		public bool hlyYearBool {
			get {
				return this.hlyYear == null ? false : this.hlyYear > 0;
			}
			set {
				this.hlyYear = value ? 1 : 0;
			}
		}
		[Ignore]
		public bool hlyMonthBool {
			get {
				return this.hlyMonth == null ? false : this.hlyMonth > 0;
			}
			set {
				this.hlyMonth = value ? 1 : 0;
			}
		}
		[Ignore]
		public bool hlyDateBool {
			get {
				return this.hlyDate == null ? false : this.hlyDate > 0;
			}
			set {
				this.hlyDate = value ? 1 : 0;
			}
		}

		/// <summary>
		/// GetRuntimeProperty finds the snake_case properties because their names equal the FIELD_*
		/// constants. Calling this again replaces the dictionary instead of adding duplicates.
		/// </summary>
		public static void initPropertyInfoData() {
			HlyHolydayModel.propertyData = new Dictionary<string, PropertyInfo>();
			Type _myType = typeof(HlyHolydayModel);
			HlyHolydayModel.PROPERTY_HLY_ID = _myType.GetRuntimeProperty(FIELD_HLY_ID);
			HlyHolydayModel.propertyData.Add(HlyHolydayModel.FIELD_HLY_ID, HlyHolydayModel.PROPERTY_HLY_ID);
			HlyHolydayModel.PROPERTY_HLY_YEAR = _myType.GetRuntimeProperty(FIELD_HLY_YEAR);
			HlyHolydayModel.propertyData.Add(HlyHolydayModel.FIELD_HLY_YEAR, HlyHolydayModel.PROPERTY_HLY_YEAR);
			HlyHolydayModel.PROPERTY_HLY_MONTH = _myType.GetRuntimeProperty(FIELD_HLY_MONTH);
			HlyHolydayModel.propertyData.Add(HlyHolydayModel.FIELD_HLY_MONTH, HlyHolydayModel.PROPERTY_HLY_MONTH);
			HlyHolydayModel.PROPERTY_HLY_DATE = _myType.GetRuntimeProperty(FIELD_HLY_DATE);
			HlyHolydayModel.propertyData.Add(HlyHolydayModel.FIELD_HLY_DATE, HlyHolydayModel.PROPERTY_HLY_DATE);
		}
		public void mapModel() {
			Model.mapModelObject(this);
		}
		/// <summary>
		/// Returns the boxed backing field, so an unset id comes back as null.
		/// </summary>
		public object getId() {
			return this._hlyId;
		}
		public string getPrefix() {
			return HlyHolydayModel.PREFIX;
		}
		public string getPk() {
			return HlyHolydayModel.FIELD_HLY_ID;
		}
		public string[] getTypes() {
			return HlyHolydayModel.types;
		}
		public string[] getFields() {
			return HlyHolydayModel.fields;
		}
		/// <summary>
		/// insert and update are the same InsertOrReplace call. The lock on this instance only
		/// serialises concurrent persistence calls on one object.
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
		/// Returns true unconditionally once the delete call returns.
		/// </summary>
		public bool delete() {
			lock (this) {
				SQLiteModel.delete<HlyHolydayModel>(this.hlyId, null);
				return true;
			}
		}
		/// <summary>
		/// A null argument sorts first; two nulls compare equal. Non-null models compare by
		/// ToString(), which here returns the type name, so any two non-null models compare as 0.
		/// </summary>
		public static int sort(HlyHolydayModel model_01, HlyHolydayModel model_02) {
			if(model_01 == null)
				return model_02 == null ? 0 : -1;
			if(model_02 == null)
				return 1;
			return model_01.ToString().CompareTo(model_02.ToString());
		}
		/// <summary>
		/// Both initialize overloads are empty, so the constructors get no extra setup from them.
		/// </summary>
		private void initialize() {
		}
		private void initialize(object[] arrData) {
		}
		/// <summary>
		/// base.ToString gives the type name, so every comparison below compares type names, not
		/// field values.
		/// </summary>
		public override string ToString() {
			return base.ToString();
		}
		/// <summary>
		/// A null argument sorts before this instance. Two HlyHolydayModel instances give the same
		/// string, so they compare as 0.
		/// </summary>
		public int CompareTo(IModelObject compare) {
			if(compare == null)
				return 1;
			return this.ToString().CompareTo(compare.ToString());
		}
		public int CompareTo(object compare) {
			if(compare == null)
				return 1;
			return this.ToString().CompareTo(compare.ToString());
		}
	}
}
