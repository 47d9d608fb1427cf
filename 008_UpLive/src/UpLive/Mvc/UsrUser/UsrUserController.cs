/*
 * Wraps one UsrUserModel and keeps it in step with the server. delete, insert and update send the
 * model's fields to a fixed endpoint through ConnectionManagerAction, read back an int or an
 * object, and pass it to a private callback that updates local storage and raises a static event.
 * load, reload and login each hand the work to a new RequestsUsr. After a login, modelLoaded
 * installs the returned model, fills station, ddd and numberLength from local data, and then
 * records the user as logged in.
 */
using Plugin.Geolocator.Abstractions;
using System;
using System.Threading.Tasks;
using UpLive.Mvc.SpvSupervisor;
using UpLive.Requests;
using UpLive.Collection.Cty;
using UpLive.Mvc.CtyCity;
using Xamarin.Forms;
using XLabs.Forms.Controls;
using ValmeNia;
using telneza.connectionManager.action;
using telneza.requests.structures;
using telneza.data.model;
using telneza.data.sqlite;
using UpLive.Behaviour.User;

namespace UpLive.Mvc.UsrUser
{
    public class UsrUserController
	{
		#region FIELDS
		/// <summary>
		/// Endpoint paths passed to ConnectionManagerAction.Call; all three requests are sent as
		/// POST.
		/// </summary>
		public const string USR_DELETE = "UsrUsers/delete";
		public const string USR_INSERT = "UsrUsers/insert";
		public const string USR_UPDATE = "UsrUsers/update";
        /// <summary>
        /// station and ddd are null unless a SpvSupervisorModel row exists for the current user;
        /// numberLength is 9 or 8 and is set by getNumberLength.
        /// </summary>
        public int? station;
        public int numberLength;
        public int? ddd;
        #endregion

        #region EVENTS
        public delegate void DeletedEvent(int successFlag);
        public delegate void InsertedEvent(object newId);
        public delegate void UpdatedEvent(int successFlag);

        /// <summary>
        /// These events are static, so a handler hears results from every controller instance; each
        /// one is raised only after a positive result.
        /// </summary>
        public static event DeletedEvent onDeleted;
        public static event InsertedEvent onInserted;
        public static event UpdatedEvent onUpdated;
        #endregion

        #region PROPERTIES
        public UsrUserModel model { get; set; }
        #endregion

        #region CONSTRUCTORS
        public UsrUserController()
		{
			initialize();
		}
		/// <summary>
		/// Looks the user up by id. If nothing is found, it makes an empty model that carries only
		/// the id, so id.ToString() must parse as an int or int.Parse throws.
		/// </summary>
		public UsrUserController(Object id)
		{
            model = Model.getModel<UsrUserModel>("usr", id);
            if (model == null)
            {
                model = new UsrUserModel(null);
                model.usrId = int.Parse(id.ToString());
            }
			initialize();
		}
		public UsrUserController(UsrUserModel model)
		{
			this.model = model;
			initialize();
		}
		/// <summary>
		/// A null or empty array leaves model null; otherwise the values are read by position, in
		/// the order of UsrUserModel.fields.
		/// </summary>
		public UsrUserController(Object[] arrData)
		{
			if (arrData != null && arrData.Length > 0)
			{
				model = new UsrUserModel(arrData);
			}
			initialize();
		}
		#endregion

		#region PUBLIC METHODS
		/// <summary>
		/// Resets every field to null in place, so handlers attached to the model's change events
		/// see each reset; a new model is made only when there is none.
		/// </summary>
		public void clearData()
		{
			if (model == null)
			{
				model = new UsrUserModel();
			}
			else
			{
				model.usrId = null;
				model.prmId = null;
				model.usrCpf = null;
				model.usrName = null;
				model.usrOrigin = null;
				model.usrCompany = null;
				model.usrLogin = null;
				model.usrPassword = null;
			}
		}
        /// <summary>
        /// async void, so callers cannot await this and learn the outcome only through onDeleted;
        /// only usrId is sent.
        /// </summary>
        public async void delete()
        {
            RequestCallback  result = new RequestCallback(await ConnectionManagerAction.Call(USR_DELETE, new Object[] { model.usrId }, RequestData.HTTP_VERB.POST, false));
            int successFlag = result.GetResult<int>();
            deleteCallback(successFlag);
        }
        /// <summary>
        /// usrId is not sent; the id the server returns is applied in insertCallback.
        /// </summary>
        public async void insert()
        {
            RequestCallback result = new RequestCallback(await ConnectionManagerAction.Call(USR_INSERT, new Object[] { model.prmId, model.usrCpf, model.usrName, model.usrOrigin, model.usrCompany, model.usrLogin, model.usrPassword }, RequestData.HTTP_VERB.POST, false));
            Object   id = result.GetResult<Object>();
            insertCallback(id);
        }
        public async void update()
        {
            // Parameters are usrId first, then the same seven fields in the same order as insert.
            RequestCallback	result = new RequestCallback(await ConnectionManagerAction.Call(USR_UPDATE, new Object[] { model.usrId, model.prmId, model.usrCpf, model.usrName, model.usrOrigin, model.usrCompany, model.usrLogin, model.usrPassword }, RequestData.HTTP_VERB.POST, false));
            int successFlag = result.GetResult<int>();
            updateCallback(successFlag);
        }
        #endregion

        #region PRIVATE METHODS
        private void initialize()
		{
		}
		/// <summary>
		/// Each of these creates a new RequestsUsr and returns its result unchanged.
		/// </summary>
		public async System.Threading.Tasks.Task<bool> load()
		{
			RequestsUsr requestLoad = new RequestsUsr();
			return await requestLoad.load();
		}
        public async System.Threading.Tasks.Task reload()
		{
			RequestsUsr requestLoad = new RequestsUsr();
			await requestLoad.reload();
		}
        public async Task<bool> login(string login, string password)
        {
            RequestsUsr requestLoad = new RequestsUsr();
			return await requestLoad.login(login, password);
        }
        /// <summary>
        /// A null model is ignored and leaves all state as it was. mdl.usrId must have a value,
        /// because getStation and userLoggedSave both read .Value.
        /// </summary>
        public void modelLoaded(UsrUserModel mdl)
        {
            if (mdl != null)
            {
                model = mdl;                
                getStation();
                getNumberLength();

                BehaviourUser.userLoggedSave(mdl.usrId.Value);
            }
            
        }

        /// <summary>
        /// Any exception is swallowed, which leaves ddd and station at their previous values; both
        /// are cleared to null only when the lookup returns no row.
        /// </summary>
        private void getStation()
        {
            try
            {
                SpvSupervisorModel mdl = SQLiteModel.getObjectByProperty<SpvSupervisorModel>(SpvSupervisorModel.FIELD_USR_PROMOTER, model.usrId.Value, null);
                if (mdl != null)
                {
                    ddd = CollectionCty.DddUserInt(model.usrId.Value);
                    station = mdl.stnId.Value;
                }
                else
                {
                    ddd = station = null;
                }
            }
            catch (Exception)
            {
                
            }
        }        
        private void getNumberLength()
        {
            try
            {
                // Example: true gives numberLength 9 and false gives 8; if the call throws, the
                // catch uses 8.
                bool hasNineDigits = CollectionCty.HasNineDigits(null);
                numberLength = hasNineDigits ? 9 : 8;
            }
            catch (Exception)
            {
                numberLength = 8;
            }
        }
        #endregion

        #region CALLBACKS
        /// <summary>
        /// On a positive flag the model is removed through Model.delete and then from SQLite; zero
        /// or a negative flag changes nothing and raises no event.
        /// </summary>
        private     void deleteCallback(int successFlag)
		{
            if (successFlag > 0)
            {
                Model.delete(model);
                model.delete();
            }
            if (successFlag > 0 && onDeleted != null)
				onDeleted(successFlag);
		}
		private     void insertCallback(Object id)
		{
			// Only a boxed int above zero gets past this check; null, a non-int such as a long or
			// a string, or 0 ends here with no event. Example: 42 sets usrId to 42, adds the model
			// through Model.insert, then raises onInserted(42).
			if (!(id is int) || (int)id <= 0)
				return;
			model.usrId = int.Parse(id.ToString());
			Model.insert(model);
			
			if(onInserted != null)
				onInserted(id);
		}
		private     void updateCallback(int successFlag)
		{
            // An update changes no local storage here; it only raises onUpdated when the flag is
            // positive.
            if (successFlag > 0 && onUpdated != null)
				onUpdated(successFlag);
		}
		#endregion

		#region inherited methods
		/// <summary>
		/// Falls back to the default type name when model.ToString() throws, for example when model
		/// is null.
		/// </summary>
		public override string ToString()
		{
			try
			{
				return model.ToString();
			}
			catch (Exception)
			{
				return base.ToString();
			}
		}
		#endregion
	}
}
