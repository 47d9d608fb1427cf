/*
 * Maps one row of the srp_sales_report SQLite table to an object holding eleven nullable integers.
 * Each column has a snake_case property, named exactly like the column, that forwards to an
 * [Ignore]d camelCase property; that property stores the value and raises a per-field change
 * event. Static arrays, plus a reflection lookup built by initPropertyInfoData, describe the
 * columns in a fixed order for code working through IModelObject. insert, update and delete pass
 * the instance to SQLiteModel. An instance starts either empty or filled from an object array
 * given in column order.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using SQLite;
using telneza.data.model;
using telneza.data.sqlite;
using telneza.util.casts;

namespace UpLive.Mvc.SrpSalesReport
{
	/// <summary>
	/// The table name here and TABLE_NAME hold the same text, so a rename has to change both.
	/// </summary>
	[TableAttribute("srp_sales_report")]
	public class SrpSalesReportModel : IModelObject
	{
		/// <summary>
		/// getPrefix returns this value, and every column name starts with it followed by an
		/// underscore.
		/// </summary>
		public const string PREFIX = "srp";
		public const string TABLE_NAME = "srp_sales_report";
		public const string FIELD_ENTITY_NAME = "ENTITY_NAME";

		/// <summary>
		/// srp_id is the only column declared UNIQUE, and it is the column the UPDATE, DELETE and
		/// SELECT statements filter on. In SQLite the int(n) widths only give the column integer
		/// affinity and do not limit the values stored.
		/// </summary>
		public const string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS [srp_sales_report] ([srp_id] int(10) UNIQUE, [srp_reg] int(10), [srp_ddd] int(10), [srp_supervisor] int(10), [srp_promoter] int(10), [srp_sub_product] int(10), [srp_year] int(5), [srp_month] int(3), [srp_date] int(3), [srp_week] int(10), [srp_value] int(10));";
		/// <summary>
		/// The eleven placeholders take values in the same order as the fields array.
		/// </summary>
		public const string SQLITE_INSERT = "INSERT INTO [srp_sales_report] ([srp_id], [srp_reg], [srp_ddd], [srp_supervisor], [srp_promoter], [srp_sub_product], [srp_year], [srp_month], [srp_date], [srp_week], [srp_value]) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?);";
		/// <summary>
		/// The order here differs from the fields array: srp_id is bound last because it feeds the
		/// WHERE clause, so its value goes into the eleventh parameter.
		/// </summary>
		public const string SQLITE_UPDATE = "UPDATE [srp_sales_report] SET [srp_reg] = ?, [srp_ddd] = ?, [srp_supervisor] = ?, [srp_promoter] = ?, [srp_sub_product] = ?, [srp_year] = ?, [srp_month] = ?, [srp_date] = ?, [srp_week] = ?, [srp_value] = ? WHERE [srp_id] = ?;";
		public const string SQLITE_DELETE = "DELETE FROM [srp_sales_report] WHERE [srp_id] = ?;";
		public const string SQLITE_SELECT = "SELECT [srp_id], [srp_reg], [srp_ddd], [srp_supervisor], [srp_promoter], [srp_sub_product], [srp_year], [srp_month], [srp_date], [srp_week], [srp_value] FROM [srp_sales_report] WHERE [srp_id] = ?;";
		
		/// <summary>
		/// Each name is both a column name and the name of a public property. initPropertyInfoData
		/// looks the property up by this string, so renaming either the property or the constant
		/// makes that lookup return null.
		/// </summary>
		public const string FIELD_SRP_ID = "srp_id";
		public const string FIELD_SRP_REG = "srp_reg";
		public const string FIELD_SRP_DDD = "srp_ddd";
		public const string FIELD_SRP_SUPERVISOR = "srp_supervisor";
		public const string FIELD_SRP_PROMOTER = "srp_promoter";
		public const string FIELD_SRP_SUB_PRODUCT = "srp_sub_product";
		public const string FIELD_SRP_YEAR = "srp_year";
		public const string FIELD_SRP_MONTH = "srp_month";
		public const string FIELD_SRP_DATE = "srp_date";
		public const string FIELD_SRP_WEEK = "srp_week";
		public const string FIELD_SRP_VALUE = "srp_value";

		public const string TYPE_SRP_ID = "int";
		public const string TYPE_SRP_REG = "int";
		public const string TYPE_SRP_DDD = "int";
		public const string TYPE_SRP_SUPERVISOR = "int";
		public const string TYPE_SRP_PROMOTER = "int";
		public const string TYPE_SRP_SUB_PRODUCT = "int";
		public const string TYPE_SRP_YEAR = "int";
		public const string TYPE_SRP_MONTH = "int";
		public const string TYPE_SRP_DATE = "int";
		public const string TYPE_SRP_WEEK = "int";
		public const string TYPE_SRP_VALUE = "int";

		/// <summary>
		/// types and fields are parallel by index, so entry i of each describes the same column.
		/// getTypes and getFields hand out these shared static arrays themselves, so writing into a
		/// returned array changes it for every caller.
		/// </summary>
		public static readonly string[] types = { TYPE_SRP_ID, TYPE_SRP_REG, TYPE_SRP_DDD, TYPE_SRP_SUPERVISOR, TYPE_SRP_PROMOTER, TYPE_SRP_SUB_PRODUCT, TYPE_SRP_YEAR, TYPE_SRP_MONTH, TYPE_SRP_DATE, TYPE_SRP_WEEK, TYPE_SRP_VALUE };
		public static readonly string[] fields = { FIELD_SRP_ID, FIELD_SRP_REG, FIELD_SRP_DDD, FIELD_SRP_SUPERVISOR, FIELD_SRP_PROMOTER, FIELD_SRP_SUB_PRODUCT, FIELD_SRP_YEAR, FIELD_SRP_MONTH, FIELD_SRP_DATE, FIELD_SRP_WEEK, FIELD_SRP_VALUE };
		/// <summary>
		/// No foreign-key columns are listed, and readers get null here rather than an empty array.
		/// </summary>
		public static readonly string[] fieldsFk = null;

		/// <summary>
		/// null means the column was never set or was loaded as NULL.
		/// </summary>
		private int? _srpId;
		private int? _srpReg;
		private int? _srpDdd;
		private int? _srpSupervisor;
		private int? _srpPromoter;
		private int? _srpSubProduct;
		private int? _srpYear;
		private int? _srpMonth;
		private int? _srpDate;
		private int? _srpWeek;
		private int? _srpValue;

		/// <summary>
		/// These stay null until initPropertyInfoData runs. They are static, so one call fills them
		/// for all instances.
		/// </summary>
		public static PropertyInfo PROPERTY_SRP_ID;
		public static PropertyInfo PROPERTY_SRP_REG;
		public static PropertyInfo PROPERTY_SRP_DDD;
		public static PropertyInfo PROPERTY_SRP_SUPERVISOR;
		public static PropertyInfo PROPERTY_SRP_PROMOTER;
		public static PropertyInfo PROPERTY_SRP_SUB_PRODUCT;
		public static PropertyInfo PROPERTY_SRP_YEAR;
		public static PropertyInfo PROPERTY_SRP_MONTH;
		public static PropertyInfo PROPERTY_SRP_DATE;
		public static PropertyInfo PROPERTY_SRP_WEEK;
		public static PropertyInfo PROPERTY_SRP_VALUE;
		
		/// <summary>
		/// Each event belongs to one instance and fires on every assignment through the camelCase
		/// setter, even when the new value equals the old one.
		/// </summary>
		public event EventHandler onChangedSrpId;
		public event EventHandler onChangedSrpReg;
		public event EventHandler onChangedSrpDdd;
		public event EventHandler onChangedSrpSupervisor;
		public event EventHandler onChangedSrpPromoter;
		public event EventHandler onChangedSrpSubProduct;
		public event EventHandler onChangedSrpYear;
		public event EventHandler onChangedSrpMonth;
		public event EventHandler onChangedSrpDate;
		public event EventHandler onChangedSrpWeek;
		public event EventHandler onChangedSrpValue;

		/// <summary>
		/// The SQLite mapping reads and writes this snake_case property because it has no [Ignore].
		/// It forwards to srpId, so loading a value from the database raises onChangedSrpId like
		/// any other assignment.
		/// </summary>
		public int? srp_id
		{
			get
			{
				return this.srpId;
			}
			set
			{
				this.srpId = value;
			}
		}
		/// <summary>
		/// [Ignore] keeps this property out of the table mapping, so the column is not mapped
		/// twice. The setter does no equality check before raising the event.
		/// </summary>
		[Ignore]
		public int? srpId
		{
			get { return _srpId; }
			set
			{
				_srpId = value;
				// The null test is needed because an event with no subscribers is null, and
				// invoking it would throw.
				if (onChangedSrpId != null)
					onChangedSrpId (this, System.EventArgs.Empty);
			}
		}
		public int? srp_reg
		{
			get
			{
				return this.srpReg;
			}
			set
			{
				this.srpReg = value;
			}
		}
		[Ignore]
		public int? srpReg
		{
			get { return _srpReg; }
			set
			{
				_srpReg = value;
				if (onChangedSrpReg != null)
					onChangedSrpReg (this, System.EventArgs.Empty);
			}
		}
		public int? srp_ddd
		{
			get
			{
				return this.srpDdd;
			}
			set
			{
				this.srpDdd = value;
			}
		}
		[Ignore]
		public int? srpDdd
		{
			get { return _srpDdd; }
			set
			{
				_srpDdd = value;
				if (onChangedSrpDdd != null)
					onChangedSrpDdd (this, System.EventArgs.Empty);
			}
		}
		public int? srp_supervisor
		{
			get
			{
				return this.srpSupervisor;
			}
			set
			{
				this.srpSupervisor = value;
			}
		}
		[Ignore]
		public int? srpSupervisor
		{
			get { return _srpSupervisor; }
			set
			{
				_srpSupervisor = value;
				if (onChangedSrpSupervisor != null)
					onChangedSrpSupervisor (this, System.EventArgs.Empty);
			}
		}
		public int? srp_promoter
		{
			get
			{
				return this.srpPromoter;
			}
			set
			{
				this.srpPromoter = value;
			}
		}
		[Ignore]
		public int? srpPromoter
		{
			get { return _srpPromoter; }
			set
			{
				_srpPromoter = value;
				if (onChangedSrpPromoter != null)
					onChangedSrpPromoter (this, System.EventArgs.Empty);
			}
		}
		public int? srp_sub_product
		{
			get
			{
				return this.srpSubProduct;
			}
			set
			{
				this.srpSubProduct = value;
			}
		}
		[Ignore]
		public int? srpSubProduct
		{
			get { return _srpSubProduct; }
			set
			{
				_srpSubProduct = value;
				if (onChangedSrpSubProduct != null)
					onChangedSrpSubProduct (this, System.EventArgs.Empty);
			}
		}
		public int? srp_year
		{
			get
			{
				return this.srpYear;
			}
			set
			{
				this.srpYear = value;
			}
		}
		[Ignore]
		public int? srpYear
		{
			get { return _srpYear; }
			set
			{
				_srpYear = value;
				if (onChangedSrpYear != null)
					onChangedSrpYear (this, System.EventArgs.Empty);
			}
		}
		public int? srp_month
		{
			get
			{
				return this.srpMonth;
			}
			set
			{
				this.srpMonth = value;
			}
		}
		[Ignore]
		public int? srpMonth
		{
			get { return _srpMonth; }
			set
			{
				_srpMonth = value;
				if (onChangedSrpMonth != null)
					onChangedSrpMonth (this, System.EventArgs.Empty);
			}
		}
		public int? srp_date
		{
			get
			{
				return this.srpDate;
			}
			set
			{
				this.srpDate = value;
			}
		}
		[Ignore]
		public int? srpDate
		{
			get { return _srpDate; }
			set
			{
				_srpDate = value;
				if (onChangedSrpDate != null)
					onChangedSrpDate (this, System.EventArgs.Empty);
			}
		}
		public int? srp_week
		{
			get
			{
				return this.srpWeek;
			}
			set
			{
				this.srpWeek = value;
			}
		}
		[Ignore]
		public int? srpWeek
		{
			get { return _srpWeek; }
			set
			{
				_srpWeek = value;
				if (onChangedSrpWeek != null)
					onChangedSrpWeek (this, System.EventArgs.Empty);
			}
		}
		public int? srp_value
		{
			get
			{
				return this.srpValue;
			}
			set
			{
				this.srpValue = value;
			}
		}
		[Ignore]
		public int? srpValue
		{
			get { return _srpValue; }
			set
			{
				_srpValue = value;
				if (onChangedSrpValue != null)
					onChangedSrpValue (this, System.EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// The Bool views read true only for a positive value, so null, 0 and negatives all read
		/// false; for example, srpValue = -3 gives srpValueBool false. Setting a Bool view writes 1
		/// or 0, never null, through the camelCase setter, so the change event fires.
		/// </summary>
		[Ignore]
		public Boolean srpIdBool
		{
			get { return srpId == null ? false : srpId > 0; }
			set { srpId = value ? 1 : 0; }
		}
		[Ignore]
		public Boolean srpRegBool
		{
			get { return srpReg == null ? false : srpReg > 0; }
			set { srpReg = value ? 1 : 0; }
		}
		[Ignore]
		public Boolean srpDddBool
		{
			get { return srpDdd == null ? false : srpDdd > 0; }
			set { srpDdd = value ? 1 : 0; }
		}
		[Ignore]
		public Boolean srpSupervisorBool
		{
			get { return srpSupervisor == null ? false : srpSupervisor > 0; }
			set { srpSupervisor = value ? 1 : 0; }
		}
		[Ignore]
		public Boolean srpPromoterBool
		{
			get { return srpPromoter == null ? false : srpPromoter > 0; }
			set { srpPromoter = value ? 1 : 0; }
		}
		[Ignore]
		public Boolean srpSubProductBool
		{
			get { return srpSubProduct == null ? false : srpSubProduct > 0; }
			set { srpSubProduct = value ? 1 : 0; }
		}
		[Ignore]
		public Boolean srpYearBool
		{
			get { return srpYear == null ? false : srpYear > 0; }
			set { srpYear = value ? 1 : 0; }
		}
		[Ignore]
		public Boolean srpMonthBool
		{
			get { return srpMonth == null ? false : srpMonth > 0; }
			set { srpMonth = value ? 1 : 0; }
		}
		[Ignore]
		public Boolean srpDateBool
		{
			get { return srpDate == null ? false : srpDate > 0; }
			set { srpDate = value ? 1 : 0; }
		}
		[Ignore]
		public Boolean srpWeekBool
		{
			get { return srpWeek == null ? false : srpWeek > 0; }
			set { srpWeek = value ? 1 : 0; }
		}
		[Ignore]
		public Boolean srpValueBool
		{
			get { return srpValue == null ? false : srpValue > 0; }
			set { srpValue = value ? 1 : 0; }
		}
		
		public const string ENTITY_NAME = "";
		
		/// <summary>
		/// Maps each column name to its PropertyInfo. It stays null until initPropertyInfoData
		/// runs.
		/// </summary>
		public static Dictionary<string, PropertyInfo> propertyData;
		/// <summary>
		/// Each call builds a fresh dictionary that replaces the previous one and re-fills the
		/// static PROPERTY_* fields, so calling it twice does not hit duplicate-key errors. It must
		/// run before propertyData or any PROPERTY_* field is read.
		/// </summary>
		public static void initPropertyInfoData ()
		{
			propertyData = new Dictionary<string, PropertyInfo>();
			Type objType = typeof(SrpSalesReportModel);
			
			PROPERTY_SRP_ID = objType.GetRuntimeProperty (FIELD_SRP_ID);
			propertyData.Add (FIELD_SRP_ID, PROPERTY_SRP_ID);
			
			PROPERTY_SRP_REG = objType.GetRuntimeProperty (FIELD_SRP_REG);
			propertyData.Add (FIELD_SRP_REG, PROPERTY_SRP_REG);
			
			PROPERTY_SRP_DDD = objType.GetRuntimeProperty (FIELD_SRP_DDD);
			propertyData.Add (FIELD_SRP_DDD, PROPERTY_SRP_DDD);
			
			PROPERTY_SRP_SUPERVISOR = objType.GetRuntimeProperty (FIELD_SRP_SUPERVISOR);
			propertyData.Add (FIELD_SRP_SUPERVISOR, PROPERTY_SRP_SUPERVISOR);
			
			PROPERTY_SRP_PROMOTER = objType.GetRuntimeProperty (FIELD_SRP_PROMOTER);
			propertyData.Add (FIELD_SRP_PROMOTER, PROPERTY_SRP_PROMOTER);
			
			PROPERTY_SRP_SUB_PRODUCT = objType.GetRuntimeProperty (FIELD_SRP_SUB_PRODUCT);
			propertyData.Add (FIELD_SRP_SUB_PRODUCT, PROPERTY_SRP_SUB_PRODUCT);
			
			PROPERTY_SRP_YEAR = objType.GetRuntimeProperty (FIELD_SRP_YEAR);
			propertyData.Add (FIELD_SRP_YEAR, PROPERTY_SRP_YEAR);
			
			PROPERTY_SRP_MONTH = objType.GetRuntimeProperty (FIELD_SRP_MONTH);
			propertyData.Add (FIELD_SRP_MONTH, PROPERTY_SRP_MONTH);
			
			PROPERTY_SRP_DATE = objType.GetRuntimeProperty (FIELD_SRP_DATE);
			propertyData.Add (FIELD_SRP_DATE, PROPERTY_SRP_DATE);
			
			PROPERTY_SRP_WEEK = objType.GetRuntimeProperty (FIELD_SRP_WEEK);
			propertyData.Add (FIELD_SRP_WEEK, PROPERTY_SRP_WEEK);
			
			PROPERTY_SRP_VALUE = objType.GetRuntimeProperty (FIELD_SRP_VALUE);
			propertyData.Add (FIELD_SRP_VALUE, PROPERTY_SRP_VALUE);
		}
		
		public void mapModel ()
		{
            Model.mapModelObject(this);
		}
		/// <summary>
		/// Returns the boxed backing field. An unset id boxes to null, and a set id boxes to an
		/// int.
		/// </summary>
		public object getId ()
		{
			return this._srpId;
		}
		public string getPrefix ()
		{
			return PREFIX;
		}
		/// <summary>
		/// The key is reported as the column name srp_id, not as the property name srpId.
		/// </summary>
		public string getPk ()
		{
			return FIELD_SRP_ID;
		}
		public string[] getTypes ()
		{
			return SrpSalesReportModel.types;
		}
		public string[] getFields ()
		{
			return SrpSalesReportModel.fields;
		}
		/// <summary>
		/// insert and update both call the same SQLiteModel.InsertOrReplace, so here they behave
		/// identically. lock(this) only serialises calls made on this same instance.
		/// </summary>
		public bool insert ()
		{
			lock (this)
			{
                return SQLiteModel.InsertOrReplace(this);
			}
		}
		public bool update ()
		{
			lock (this)
			{
                return SQLiteModel.InsertOrReplace(this);
			}
		}
		public bool delete ()
		{
			lock (this)
			{
                // The result of the call is not read, so delete returns true whenever the call
                // does not throw.
                SQLiteModel.delete<SrpSalesReportModel>(srpId, null);
				return true;
			}
		}
		/// <summary>
		/// Null sorts before non-null, and two nulls compare equal.
		/// Non-null records compare by ToString, which gives the type name, so they all compare
		/// equal.
		/// </summary>
		public static int sort(SrpSalesReportModel model_01, SrpSalesReportModel model_02)
		{
			if (model_01 == null)
				return model_02 == null ? 0 : -1;
			if (model_02 == null)
				return 1;
			
			return model_01.ToString().CompareTo(model_02.ToString());
		}
		
		/// <summary>
		/// All eleven columns stay null, since initialize() has an empty body.
		/// </summary>
		public SrpSalesReportModel ()
		{
			this.initialize();
		}
		/// <summary>
		/// The array must follow the order of fields and hold at least eleven items, because only a
		/// non-zero length is checked before indexes 0 to 10 are read. A null or empty array leaves
		/// every column null. The setters raise events here, but nothing can have subscribed yet
		/// inside the constructor.
		/// </summary>
		public SrpSalesReportModel (object[] arrData)
		{
            if (arrData != null && arrData.Length > 0) {
                srpId = UtilCast.toInt(arrData[0]);
                srpReg = UtilCast.toInt(arrData[1]);
                srpDdd = UtilCast.toInt(arrData[2]);
                srpSupervisor = UtilCast.toInt(arrData[3]);
                srpPromoter = UtilCast.toInt(arrData[4]);
                srpSubProduct = UtilCast.toInt(arrData[5]);
                srpYear = UtilCast.toInt(arrData[6]);
                srpMonth = UtilCast.toInt(arrData[7]);
                srpDate = UtilCast.toInt(arrData[8]);
                srpWeek = UtilCast.toInt(arrData[9]);
                srpValue = UtilCast.toInt(arrData[10]);
            }
			this.initialize (arrData);
		}
		
		private void initialize ()
		{
		}
		private void initialize (object[] arrData)
		{
		}
		
		/// <summary>
		/// base.ToString() gives the type's full name, so every instance produces the same string.
		/// That is why the sort and CompareTo methods rank all non-null records equal.
		/// </summary>
		public override string ToString()
		{
			return base.ToString();
		}
        /// <summary>
        /// A null argument ranks this instance after it by returning 1. Any other argument is
        /// compared by its ToString text, so two instances of this class compare as 0.
        /// </summary>
        public Int32 CompareTo(telneza.data.model.IModelObject compare)
        {
            if (compare == null)
                return 1;
            return this.ToString().CompareTo(compare.ToString());
        }
        /// <summary>
        /// This overload has the same rules for any object: null returns 1, and everything else is
        /// compared by ToString text.
        /// </summary>
        public Int32 CompareTo(object compare)
        {
            if (compare == null)
                return 1;
            return this.ToString().CompareTo(compare.ToString());
        }
	}
}
