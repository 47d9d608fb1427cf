/*
 * Describes one row of the spv_supervisor table: a key and three foreign keys, all nullable ints,
 * stored in SQLite. Each column has a snake_case property that the SQLite mapping sees and an
 * [Ignore] camelCase twin that holds the value. The twin raises a change event and, for the
 * foreign keys, loads the referenced user or station through Model.getModel. Static SQL text,
 * field lists and a reflection table describe the columns for code elsewhere. The reflection table
 * stays empty until initPropertyInfoData runs. Instance methods persist the row through
 * SQLiteModel, and ordering falls back to ToString text.
 */
using SQLite;

using System;
using System.Reflection;
using System.Collections.Generic;

using telneza.data.model;
using telneza.data.sqlite;
using telneza.util.casts;

using UpLive.Mvc.UsrUser;
using UpLive.Mvc.StnStation;

namespace UpLive.Mvc.SpvSupervisor
{
    /// <summary>
    /// The table name here and the snake_case property names must match the FIELD_ constants, since
    /// the mapping goes by name.
    /// </summary>
    [Table("spv_supervisor")]
    public class SpvSupervisorModel : IModelObject
    {
        #region public constants
        #region model [ const ] & [ get-set ]
        public const string ENTITY_NAME = SpvSupervisorModel.TABLE_NAME;
        #endregion
        #region database definition [ const ]
        #region sqlite
        /* table definition */
        public const string PREFIX = "spv";
        public const string TABLE_NAME = "spv_supervisor";
        public const string FIELD_ENTITY_NAME = "ENTITY_NAME";

        /// <summary>
        /// Only spv_id carries a constraint, UNIQUE; the other three columns accept duplicates and
        /// nulls.
        /// </summary>
        public const string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS [" + TABLE_NAME + "] ([spv_id] int(10) UNIQUE, [usr_supervisor] int(10), [usr_promoter] int(10), [stn_id] int(10));";

        /* sql queries */
        public const string SQLITE_INSERT = @"INSERT INTO [" + TABLE_NAME + @"] ([" + FIELD_SPV_ID + @"], [" + FIELD_USR_SUPERVISOR + @"], [" + FIELD_USR_PROMOTER + @"], [" + FIELD_STN_ID + @"]) VALUES (?, ?, ?, ?);";
        /// <summary>
        /// Parameter order differs from SQLITE_INSERT: the three fields come first and the key is
        /// bound last, in the WHERE clause.
        /// </summary>
        public const string SQLITE_UPDATE = @"UPDATE [" + TABLE_NAME + @"] SET [" + FIELD_USR_SUPERVISOR + @"] = ?, [" + FIELD_USR_PROMOTER + @"] = ?, [" + FIELD_STN_ID + @"] = ? WHERE [" + FIELD_SPV_ID + @"] = ?;";
        public const string SQLITE_DELETE = @"DELETE FROM [" + TABLE_NAME + @"] WHERE [" + FIELD_SPV_ID + @"] = ?;";
        /// <summary>
        /// Takes the key as its single parameter and returns the four columns in the order of the
        /// fields array.
        /// </summary>
        public const string SQLITE_SELECT = @"SELECT [" + FIELD_SPV_ID + @"], [" + FIELD_USR_SUPERVISOR + @"], [" + FIELD_USR_PROMOTER + @"], [" + FIELD_STN_ID + @"] FROM [" + TABLE_NAME + @"] WHERE [" + FIELD_SPV_ID + @"] = ?;";

        /* queries */
        public const string SQLITE_SELECT_BY_USR_SUPERVISOR = @"SELECT [" + FIELD_SPV_ID + @"], [" + FIELD_USR_SUPERVISOR + @"], [" + FIELD_USR_PROMOTER + @"], [" + FIELD_STN_ID + @"] FROM " + TABLE_NAME + @" WHERE [" + FIELD_USR_SUPERVISOR + @"] = ?";
        /// <summary>
        /// Filters on one foreign key, so it can return many rows, one per matching assignment.
        /// </summary>
        public const string SQLITE_SELECT_BY_USR_PROMOTER = @"SELECT [" + FIELD_SPV_ID + @"], [" + FIELD_USR_SUPERVISOR + @"], [" + FIELD_USR_PROMOTER + @"], [" + FIELD_STN_ID + @"] FROM " + TABLE_NAME + @" WHERE [" + FIELD_USR_PROMOTER + @"] = ?";
        public const string SQLITE_SELECT_BY_STN_ID = @"SELECT [" + FIELD_SPV_ID + @"], [" + FIELD_USR_SUPERVISOR + @"], [" + FIELD_USR_PROMOTER + @"], [" + FIELD_STN_ID + @"] FROM " + TABLE_NAME + @" WHERE [" + FIELD_STN_ID + @"] = ?";

        /* field by field definition */
        public const string FIELD_SPV_ID = "spv_id";
        /// <summary>
        /// These strings double as property names: initPropertyInfoData resolves the mapped
        /// properties by them, so renaming a property requires changing its constant too.
        /// </summary>
        public const string FIELD_USR_SUPERVISOR = "usr_supervisor";
        public const string FIELD_USR_PROMOTER = "usr_promoter";
        public const string FIELD_STN_ID = "stn_id";
        public const string TYPE_SPV_ID = "int";
        public const string TYPE_USR_SUPERVISOR = "int";
        public const string TYPE_USR_PROMOTER = "int";
        public const string TYPE_STN_ID = "int";

        /* general information */
        public static readonly string[] types = new string[] { TYPE_SPV_ID, TYPE_USR_SUPERVISOR, TYPE_USR_PROMOTER, TYPE_STN_ID };
        /// <summary>
        /// Index order here matches types, the SELECT column lists and the array constructor, which
        /// reads arrData[0] to arrData[3] in this same sequence.
        /// </summary>
        public static readonly string[] fields = new string[] { FIELD_SPV_ID, FIELD_USR_SUPERVISOR, FIELD_USR_PROMOTER, FIELD_STN_ID };
        /// <summary>
        /// The same list minus the key: only the columns that reference other tables.
        /// </summary>
        public static readonly string[] fieldsFk = new string[] { FIELD_USR_SUPERVISOR, FIELD_USR_PROMOTER, FIELD_STN_ID };
        #endregion
        #endregion
        #endregion 
        #region public events
        #region event: onChangedSpvId
        /// <summary>
        /// Raised on every assignment, even when the value is unchanged.
        /// </summary>
        public event EventHandler onChangedSpvId;
        #endregion
        #region event: onChangedUsrSupervisor
        public event EventHandler onChangedUsrSupervisor;
        /// <summary>
        /// Filled by the usrSupervisor setter; [Ignore] keeps it out of the table.
        /// </summary>
        [Ignore]public UsrUserModel usrSupervisorObject { get; set; }
        #endregion
        #region event: onChangedUsrPromoter
        public event EventHandler onChangedUsrPromoter;
        [Ignore]public UsrUserModel usrPromoterObject { get; set; }
        #endregion
        #region event: onChangedStnId
        public event EventHandler onChangedStnId;
        [Ignore]public StnStationModel stnIdObject { get; set; }
        #endregion
        #endregion
        #region member properties
        #region fields
        private int? _spvId;
        private int? _usrSupervisor;
        private int? _usrPromoter;
        private int? _stnId;
        /// <summary>
        /// Mapped column for the key; reads and writes go through spvId, so a write here also
        /// raises onChangedSpvId.
        /// </summary>
        public int? spv_id
        {
            get
            {
                return this.spvId;
            }
            set
            {
                this.spvId = value;
            }
        }
        /// <summary>
        /// [Ignore] stops the key from being mapped a second time under this name.
        /// </summary>
        [Ignore]
        public int? spvId
        {
            get
            {
                return this._spvId;
            }
            set
            {
                this._spvId = value;
                if (this.onChangedSpvId != null)
                    this.onChangedSpvId(this, EventArgs.Empty);
            }
        }
        public int? usr_supervisor
        {
            get
            {
                return this.usrSupervisor;
            }
            set
            {
                this.usrSupervisor = value;
            }
        }
        [Ignore]
        public int? usrSupervisor
        {
            get
            {
                return this._usrSupervisor;
            }
            set
            {
                this._usrSupervisor = value;
                // The lookup runs on every assignment, including null, before the event fires, so
                // handlers already see the object for the new key.
                this.usrSupervisorObject = Model.getModel<UsrUserModel>("usr", value);
                if (this.onChangedUsrSupervisor != null)
                    this.onChangedUsrSupervisor(this, EventArgs.Empty);
            }
        }
        public int? usr_promoter
        {
            get
            {
                return this.usrPromoter;
            }
            set
            {
                this.usrPromoter = value;
            }
        }
        [Ignore]
        public int? usrPromoter
        {
            get
            {
                return this._usrPromoter;
            }
            set
            {
                this._usrPromoter = value;
                // Same order as in usrSupervisor: user lookup under prefix usr first, then the
                // event.
                this.usrPromoterObject = Model.getModel<UsrUserModel>("usr", value);
                if (this.onChangedUsrPromoter != null)
                    this.onChangedUsrPromoter(this, EventArgs.Empty);
            }
        }
        public int? stn_id
        {
            get
            {
                return this.stnId;
            }
            set
            {
                this.stnId = value;
            }
        }
        [Ignore]
        public int? stnId
        {
            get
            {
                return this._stnId;
            }
            set
            {
                this._stnId = value;
                // Resolves against the station cache under prefix stn rather than the user cache.
                this.stnIdObject = Model.getModel<StnStationModel>("stn", value);
                if (this.onChangedStnId != null)
                    this.onChangedStnId(this, EventArgs.Empty);
            }
        }
        #endregion
        #region properties
        [Ignore]
        public bool spvIdBool
        {
            get
            {
                // True only for a positive key: null, 0 or -3 give false, 5 gives true.
                return this.spvId == null ? false : this.spvId.Value > 0;
            }
            set
            {
                // Writes 1 or 0, never null, so setting false then reading spvId gives 0.
                this.spvId = value ? 1 : 0;
            }
        }
        [Ignore]
        public bool usrSupervisorBool
        {
            get
            {
                return this.usrSupervisor == null ? false : this.usrSupervisor.Value > 0;
            }
            set
            {
                // Going through the setter means true also loads the user with id 1, and false the
                // user with id 0.
                this.usrSupervisor = value ? 1 : 0;
            }
        }
        [Ignore]
        public bool usrPromoterBool
        {
            get
            {
                return this.usrPromoter == null ? false : this.usrPromoter.Value > 0;
            }
            set
            {
                this.usrPromoter = value ? 1 : 0;
            }
        }
        [Ignore]
        public bool stnIdBool
        {
            get
            {
                return this.stnId == null ? false : this.stnId.Value > 0;
            }
            set
            {
                this.stnId = value ? 1 : 0;
            }
        }
        [Ignore]
        public string usrSupervisorFk
        {
            get
            {
                // Shows "Not set..." whenever no object was resolved, whether the key is null or
                // the lookup found nothing.
                return this.usrSupervisorObject == null ? "Not set..." : this.usrSupervisorObject.ToString();
            }
        }
        [Ignore]
        public string usrPromoterFk
        {
            get
            {
                return this.usrPromoterObject == null ? "Not set..." : this.usrPromoterObject.ToString();
            }
        }
        [Ignore]
        public string stnIdFk
        {
            get
            {
                return this.stnIdObject == null ? "Not set..." : this.stnIdObject.ToString();
            }
        }
        #endregion
        #endregion
        #region constructors
        #region constructor: default
        /// <summary>
        /// All four values stay null and no lookups run.
        /// </summary>
        public SpvSupervisorModel()
        {
            initialize();
        }
        #endregion
        #region constructor: (object[] data)
        public SpvSupervisorModel(object[] arrData)
        {
            // Only a non-empty array is checked; it must hold at least four items, or indexing
            // throws IndexOutOfRangeException. Each setter fires its lookup and event while no
            // handler can yet be attached.
            if (arrData != null && arrData.Length > 0)
            {
                this.spvId = UtilCast.toInt(arrData[0]);
                this.usrSupervisor = UtilCast.toInt(arrData[1]);
                this.usrPromoter = UtilCast.toInt(arrData[2]);
                this.stnId = UtilCast.toInt(arrData[3]);
            }
            initialize(arrData);
        }
        #endregion
        #endregion
        #region static information
        /// <summary>
        /// Null until initPropertyInfoData runs.
        /// </summary>
        public static PropertyInfo PROPERTY_SPV_ID;
        public static PropertyInfo PROPERTY_USR_SUPERVISOR;
        public static PropertyInfo PROPERTY_USR_PROMOTER;
        public static PropertyInfo PROPERTY_STN_ID;
        public static Dictionary<string, PropertyInfo> propertyData;
        #endregion
        #region static methods
        public static void initPropertyInfoData()
        {
            // Each call builds a new dictionary and replaces the old one, so calling it again is
            // harmless. GetRuntimeProperty gives null for a missing name, and that null is stored
            // as it is.
            propertyData = new Dictionary<string, PropertyInfo>();
            Type t = typeof(SpvSupervisorModel);
            PROPERTY_SPV_ID = t.GetRuntimeProperty(FIELD_SPV_ID);
            propertyData.Add(FIELD_SPV_ID, PROPERTY_SPV_ID);
            PROPERTY_USR_SUPERVISOR = t.GetRuntimeProperty(FIELD_USR_SUPERVISOR);
            propertyData.Add(FIELD_USR_SUPERVISOR, PROPERTY_USR_SUPERVISOR);
            PROPERTY_USR_PROMOTER = t.GetRuntimeProperty(FIELD_USR_PROMOTER);
            propertyData.Add(FIELD_USR_PROMOTER, PROPERTY_USR_PROMOTER);
            PROPERTY_STN_ID = t.GetRuntimeProperty(FIELD_STN_ID);
            propertyData.Add(FIELD_STN_ID, PROPERTY_STN_ID);
        }
        #endregion
        #region public methods
        #region member methods
        #region model mapping
        public void mapModel()
        {
            Model.mapModelObject(this);
        }
        #endregion
        #region id control
        /// <summary>
        /// Returns the nullable backing value, so an unsaved row reports null rather than 0.
        /// </summary>
        public object getId()
        {
            return this._spvId;
        }
        #endregion
        #region model operations
        #region getPrefix
        /// <summary>
        /// Same prefix the controller passes to Model.getModel when looking this record up.
        /// </summary>
        public string getPrefix()
        {
            return PREFIX;
        }
        #endregion
        #region getPk
        public string getPk()
        {
            return FIELD_SPV_ID;
        }
        #endregion
        #region getTypes
        public string[] getTypes()
        {
            return SpvSupervisorModel.types;
        }
        #endregion
        #region getFields
        public string[] getFields()
        {
            return SpvSupervisorModel.fields;
        }
        #endregion
        #region insert
        public bool insert()
        {
            // Locks only this instance, so calls on different instances of the same row are not
            // kept apart. Insert and update both go to SQLiteModel.InsertOrReplace.
            lock (this)
            {
                return SQLiteModel.InsertOrReplace(this);
            }
        }
        #endregion
        #region update
        public bool update()
        {
            lock (this)
            {
                return SQLiteModel.InsertOrReplace(this);
            }
        }
        #endregion
        #region delete
        public bool delete()
        {
            lock (this)
            {
                // Deletes by spvId and returns true whatever that call reports.
                SQLiteModel.delete<SpvSupervisorModel>(this.spvId, null);
                return true;
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion
        #region static methods
        #region sort
        /// <summary>
        /// Implements a sorting function for classes extending the IModelObject interface
        /// </summary>
        /// <param name="model_01">The first model to be compared</param>
        /// <param name="model_02">The second model to be compared</param>
        /// <returns>Either: minus 1, zero or positive 1</returns>
        public static int sort(SpvSupervisorModel model_01, SpvSupervisorModel model_02)
        {
            // Nulls sort first: (null, m) gives -1, (m, null) gives 1, two nulls give 0; otherwise
            // the ToString texts decide.
            if (model_01 == null)
                return model_02 == null ? 0 : -1;
            if (model_02 == null)
                return 1;
            return model_01.ToString().CompareTo(model_02.ToString());
        }
        #endregion
        #endregion
        #region private methods
        #region initialize
        /// <summary>
        /// Both hooks are empty; each constructor calls one of them last.
        /// </summary>
        private void initialize()
        {}
        private void initialize(object[] arrData)
        {}
        #endregion
        #endregion
        #region interfaces implementation
        #region IComparable [members]
        public int CompareTo(IModelObject compare)
        {
            // A null argument sorts before this instance; otherwise only the ToString texts are
            // compared, including against other model types.
            if (compare == null)
                return 1;
            return this.ToString().CompareTo(compare.ToString());
        }
        public int CompareTo(object compare)
        {
            if (compare == null)
                return 1;
            return this.ToString().CompareTo(compare.ToString());
        }
        #endregion
        #endregion
        #region class overrides
        public override string ToString()
        {
            // Gives the full type name, so two instances of this class always compare equal in
            // sort and CompareTo.
            return base.ToString();
        }
        #endregion
    }
}
