/*
 * Carries one CtyCityModel through server create, change and removal calls. Each public request
 * method posts the model's fields to a CtyCitys route, parses the reply with RequestCallback, and
 * hands it to a private callback that acts only on a positive answer. On that answer the callback
 * updates local storage where needed and raises a static event. Because the events are static,
 * handlers added anywhere receive outcomes for every city controller. Requests read model
 * directly, so a controller built from an empty array needs a model, for example from clearData,
 * before sending.
 */
using System;

using ValmeNia;

using Xamarin.Forms;


using telneza.data.model;
using telneza.connectionManager.action;
using telneza.requests.structures;

namespace UpLive.Mvc.CtyCity
{
    public class CtyCityController
    {
        public CtyCityModel model				{ get; set; }

        public delegate void DeletedEvent	(int  successFlag);
        public delegate void InsertedEvent	(Object newId);
        public delegate void UpdatedEvent	(int  successFlag);
        /// <summary>
        /// Raised only for positive server answers; handlers stay attached across instances until
        /// removed.
        /// </summary>
        public static event DeletedEvent	onDeleted;
        public static event InsertedEvent	onInserted;
        public static event UpdatedEvent	onUpdated;

        public CtyCityController() { initialize(); }
        public CtyCityController(object id)
        {
            // When no stored city matches, a new model holds just the parsed id. Text that is not
            // an integer makes int.Parse throw.
            model = Model.getModel<CtyCityModel>(CtyCityModel.PREFIX, id);
            if (model == null)
            {
                model = new CtyCityModel(null);
                model.ctyId = int.Parse(id.ToString());
            }
            initialize();
        }
        public CtyCityController(CtyCityModel model)
        {
            this.model = model;
            initialize();
        }
        /// <summary>
        /// model stays null for a null or empty array.
        /// </summary>
        public CtyCityController(Object[] arrData)
        {
            if (arrData != null && arrData.Length > 0)
            {
                model = new CtyCityModel(arrData);
            }
            initialize();
        }

        /// <summary>
        /// Keeps the same model object and nulls all five of its fields, so any other reference to
        /// that object sees the cleared values.
        /// </summary>
        public void clearData()
        {
            if (model == null)
            {
                model = new CtyCityModel();
            }
            else
            {
                model.ctyId = null;
                model.staId = null;
                model.ctyDdd = null;
                model.ctyName = null;
                model.ctyHasNineDigits = null;
            }
        }

        /// <summary>
        /// Because this is async void, it cannot be awaited; callers learn the outcome from
        /// onDeleted.
        /// </summary>
        public async void delete()
        {
            string response = await ConnectionManagerAction.Call(CtyCityController.CTY_DELETE, new Object[] { model.ctyId }, RequestData.HTTP_VERB.POST, false);
            RequestCallback callback = new RequestCallback(response);
            int result = callback.GetResult<int>();
            deleteCallback(result);
        }
        public async void insert()
        {
            // Sends no ctyId; insertCallback takes the new id from the reply.
            string response = await ConnectionManagerAction.Call(CtyCityController.CTY_INSERT, new Object[] { model.staId, model.ctyDdd, model.ctyName, model.ctyHasNineDigits }, RequestData.HTTP_VERB.POST, false);
            RequestCallback callback = new RequestCallback(response);
            object result = callback.GetResult<object>();
            insertCallback(result);
        }
        public async void update()
        {
            // Sends the same four values as insert, with ctyId added in front.
            string response = await ConnectionManagerAction.Call(CtyCityController.CTY_UPDATE, new Object[] { model.ctyId, model.staId, model.ctyDdd, model.ctyName, model.ctyHasNineDigits }, RequestData.HTTP_VERB.POST, false);
            RequestCallback callback = new RequestCallback(response);
            int result = callback.GetResult<int>();
            updateCallback(result);
        }

        private void initialize() { }

        /// <summary>
        /// The local copy is dropped only after a positive count. Zero or a negative answer leaves
        /// the cache, the table and listeners untouched.
        /// </summary>
        private void deleteCallback(int successFlag)
        {
            if (successFlag > 0)
            {
                Model.delete(model);
                model.delete();
            }
            if (successFlag > 0 && CtyCityController.onDeleted != null)
            {
                CtyCityController.onDeleted.Invoke(successFlag);
            }
        }
        /// <summary>
        /// Only a positive id is taken; it is stored on the model before the local cache insert so
        /// the record is keyed by the server id. Any other answer stores and raises nothing.
        /// </summary>
        private void insertCallback(Object id)
        {
            if (!(id is int) || (int)id <= 0)
                return;
            // The server id is written first, so Model.insert stores the record under it.
            model.ctyId = int.Parse(id.ToString());
            Model.insert(this.model);
            
            if (CtyCityController.onInserted != null)
            {
                CtyCityController.onInserted.Invoke(id);
            }
        }
        /// <summary>
        /// No local write happens here; only listeners learn of a positive result.
        /// </summary>
        private void updateCallback(int successFlag)
        {
            if (successFlag > 0 && CtyCityController.onUpdated != null)
            {
                CtyCityController.onUpdated.Invoke(successFlag);
            }
        }

        /// <summary>
        /// A null model makes the call throw, and the type name is returned instead.
        /// </summary>
        public override string ToString() { try { return model.ToString(); } catch (Exception) { return base.ToString(); } }

		/// <summary>
		/// Routes handed to ConnectionManagerAction.Call, each sent as a POST.
		/// </summary>
		public const String CTY_DELETE	= "CtyCitys/delete";
		public const String CTY_INSERT	= "CtyCitys/insert";
		public const String CTY_UPDATE	= "CtyCitys/update";
    }
}
