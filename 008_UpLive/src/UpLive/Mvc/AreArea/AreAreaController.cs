/*
 * Wraps one AreAreaModel and sends its delete, insert and update requests to the server as POST
 * calls. Each reply goes through RequestCallback and then to a matching private callback, which
 * changes local storage and raises a static event only when the answer is positive. Because the
 * events are static, every attached handler hears results from every instance of this controller,
 * not only from the one that sent the request. Each request reads model directly, so model must be
 * set before any of them is called.
 */
using System;

using ValmeNia;

using Xamarin.Forms;


using telneza.data.model;
using telneza.connectionManager.action;
using telneza.requests.structures;

namespace UpLive.Mvc.AreArea
{
    public class AreAreaController
    {
        public AreAreaModel model				{ get; set; }

        public delegate void DeletedEvent	(int  successFlag);
        public delegate void InsertedEvent	(Object newId);
        public delegate void UpdatedEvent	(int  successFlag);
        /// <summary>
        /// A subscriber stays attached to these across all controller instances until it is
        /// removed.
        /// </summary>
        public static event DeletedEvent	onDeleted;
        public static event InsertedEvent	onInserted;
        public static event UpdatedEvent	onUpdated;

        public AreAreaController() { initialize(); }
        public AreAreaController(object id)
        {
            // When no stored record matches, a new model holds only the requested id. The id's
            // text must be an integer, or int.Parse throws: "7" works, while "abc" throws
            // FormatException.
            model = Model.getModel<AreAreaModel>(AreAreaModel.PREFIX, id);
            if (model == null)
            {
                model = new AreAreaModel(null);
                model.areId = int.Parse(id.ToString());
            }
            initialize();
        }
        public AreAreaController(AreAreaModel model)
        {
            this.model = model;
            initialize();
        }
        /// <summary>
        /// A null or empty array leaves model null; clearData will then create one.
        /// </summary>
        public AreAreaController(Object[] arrData)
        {
            if (arrData != null && arrData.Length > 0)
            {
                model = new AreAreaModel(arrData);
            }
            initialize();
        }

        /// <summary>
        /// Nulls the fields on the existing model rather than replacing it, so handlers on its
        /// change events stay attached and fire once for each cleared field.
        /// </summary>
        public void clearData()
        {
            if (model == null)
            {
                model = new AreAreaModel();
            }
            else
            {
                model.areId = null;
                model.ctyId = null;
                model.areName = null;
            }
        }

        /// <summary>
        /// Because this is async void, callers cannot await it; completion is seen only through
        /// onDeleted. Only the id is sent.
        /// </summary>
        public async void delete()
        {
            string response = await ConnectionManagerAction.Call(AreAreaController.ARE_DELETE, new Object[] { model.areId }, RequestData.HTTP_VERB.POST, false);
            RequestCallback callback = new RequestCallback(response);
            int result = callback.GetResult<int>();
            deleteCallback(result);
        }
        public async void insert()
        {
            // No id is sent. The server's reply is expected to carry the new id, which
            // insertCallback reads.
            string response = await ConnectionManagerAction.Call(AreAreaController.ARE_INSERT, new Object[] { model.ctyId, model.areName }, RequestData.HTTP_VERB.POST, false);
            RequestCallback callback = new RequestCallback(response);
            object result = callback.GetResult<object>();
            insertCallback(result);
        }
        public async void update()
        {
            // Sends the id first, then the other fields in table column order.
            string response = await ConnectionManagerAction.Call(AreAreaController.ARE_UPDATE, new Object[] { model.areId, model.ctyId, model.areName }, RequestData.HTTP_VERB.POST, false);
            RequestCallback callback = new RequestCallback(response);
            int result = callback.GetResult<int>();
            updateCallback(result);
        }

        private void initialize() { }

        /// <summary>
        /// On a positive flag, the model goes to Model.delete and then to its own SQLite delete,
        /// before listeners are told.
        /// </summary>
        private void deleteCallback(int successFlag)
        {
            if (successFlag > 0)
            {
                Model.delete(model);
                model.delete();
            }
            if (successFlag > 0 && AreAreaController.onDeleted != null)
            {
                AreAreaController.onDeleted.Invoke(successFlag);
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
            model.areId = int.Parse(id.ToString());
            Model.insert(this.model);
            
            if (AreAreaController.onInserted != null)
            {
                AreAreaController.onInserted.Invoke(id);
            }
        }
        /// <summary>
        /// Update writes nothing locally, because the model already holds the values that were
        /// sent; only listeners are told.
        /// </summary>
        private void updateCallback(int successFlag)
        {
            if (successFlag > 0 && AreAreaController.onUpdated != null)
            {
                AreAreaController.onUpdated.Invoke(successFlag);
            }
        }

        /// <summary>
        /// When model is null, the call throws and the object's type name is returned instead.
        /// </summary>
        public override string ToString() { try { return model.ToString(); } catch (Exception) { return base.ToString(); } }

		/// <summary>
		/// Routes passed to ConnectionManagerAction.Call.
		/// </summary>
		public const String ARE_DELETE	= "AreAreas/delete";
		public const String ARE_INSERT	= "AreAreas/insert";
		public const String ARE_UPDATE	= "AreAreas/update";
    }
}
