/*
 * Sends delete, insert and update requests for one supervisor record to the server and awaits each
 * reply. A private callback receives the reply and, only on a positive result, updates the local
 * copy and raises a static event. The record lives in the model property, which the constructors
 * fill from a cached lookup by id, from a given model, or from a raw value array. The public
 * operations are async void, so a caller cannot await them and learns the outcome only through
 * onDeleted, onInserted or onUpdated.
 */
using System;

using ValmeNia;
using telneza.connectionManager.action;
using telneza.data.model;
using telneza.requests.structures;

using UpLive.Mvc.SpvSupervisor;

namespace UpLive.Mvc.SpvSupervisor
{
    public class SpvSupervisorController
    {
        #region public constants
        #region requests [ const ] & [ get-set ]
        /// <summary>
        /// Request paths for ConnectionManagerAction.Call; each call sends model values as a
        /// positional array whose order is fixed in delete, insert and update.
        /// </summary>
        public const string SPV_DELETE = "SpvSupervisors/delete";
        public const string SPV_INSERT = "SpvSupervisors/insert";
        public const string SPV_UPDATE = "SpvSupervisors/update";
        #endregion
        #endregion
        #region public events
        #region event: deleted
        public delegate void DeletedEvent(int successFlag);
        /// <summary>
        /// Static, so a subscriber hears the results of every controller instance, not only one.
        /// </summary>
        public static event DeletedEvent onDeleted;
        #endregion
        #region event: inserted
        public delegate void InsertedEvent(object newId);
        public static event InsertedEvent onInserted;
        #endregion
        #region event: updated
        public delegate void UpdatedEvent(int successFlag);
        public static event UpdatedEvent onUpdated;
        #endregion
        #endregion
        #region public properties
        #region model
        /// <summary>
        /// Left null by the parameterless constructor and by the array constructor given null or an
        /// empty array; delete, insert and update read it without a check, so it must be set first.
        /// </summary>
        public SpvSupervisorModel model
        {
            get;
            set;
        }
        #endregion
        #endregion
        #region constructors
        #region public
        public SpvSupervisorController()
        {
            initialize();
        }

        public SpvSupervisorController(object id)
        {
            // Looks the record up under the prefix spv; when none is found, a blank model gets
            // only its key, so id 7 or "7" yields spvId 7 with the other fields null, while a
            // non-numeric id makes int.Parse throw FormatException.
            model = Model.getModel<SpvSupervisorModel>("spv", id);
            if (model == null)
            {
                model = new SpvSupervisorModel(null);
                model.spvId = int.Parse(id.ToString());
            }

            initialize();
        }

        public SpvSupervisorController(SpvSupervisorModel model)
        {
            this.model = model;
            initialize();
        }

        public SpvSupervisorController(object[] arrData)
        {
            if (arrData != null && arrData.Length > 0)
            {
                model = new SpvSupervisorModel(arrData);
            }

            initialize();
        }
        #endregion
        #endregion
        #region public methods
        #region clear data
        public void clearData()
        {
            // Clears the existing instance in place, so other holders of it see the nulls; each
            // assignment runs the model's setter and raises its change event.
            if (model == null)
                model = new SpvSupervisorModel();
            else
            {
                model.spvId = null;
                model.usrSupervisor = null;
                model.usrPromoter = null;
                model.stnId = null;
            }
        }
        #endregion
        #region model operations
        #region delete
        public async void delete()
        {
            // Only the key is sent; nothing changes locally until the reply arrives as an int
            // flag.
            var res = new RequestCallback(await ConnectionManagerAction.Call(SPV_DELETE, new object[] { model.spvId }));
            deleteCallback(res.GetResult<int>());
        }
        #endregion
        #region insert
        public async void insert()
        {
            // The key is left out because the server assigns it; the reply reaches insertCallback
            // untyped.
            var res = new RequestCallback(await ConnectionManagerAction.Call(SPV_INSERT, new object[] { model.usrSupervisor,model.usrPromoter,model.stnId }));
            var id = res.GetResult<object>();
            insertCallback(id);
        }
        #endregion
        #region update
        public async void update()
        {
            // Sends the key first, then the three fields; this path only raises onUpdated and
            // leaves local storage unchanged.
            var res = new RequestCallback(await ConnectionManagerAction.Call(SPV_UPDATE, new object[] { model.spvId,model.usrSupervisor,model.usrPromoter,model.stnId }));
            updateCallback(res.GetResult<int>());
        }
        #endregion
        #endregion
        #endregion
        #region private methods
        #region initialize
        private void initialize()
        {}
        #endregion
        #region callbacks
        #region delete
        /// <summary>
        /// A flag of zero or below is treated as failure and is not announced. On success the local
        /// row is removed from the cache and the database.
        /// </summary>
        private void deleteCallback(int successFlag)
        {
            // A flag of 1 removes the row and raises onDeleted with 1; a flag of 0 leaves model
            // and storage as they were.
            if (successFlag > 0)
            {
                Model.delete(model);
                model.delete();
            }
            if (successFlag > 0 && onDeleted != null)
                onDeleted(successFlag);
        }
        #endregion
        #region insert
        /// <summary>
        /// The order matters. The id must be set before Model.insert, or the local row would be
        /// stored without its key. An id that is no positive integer returns before anything is
        /// stored or announced.
        /// </summary>
        private void insertCallback(object id)
        {
            // A boxed int 12 passes and sets spvId to 12, while a long 12 or the string "12" fails
            // the is int test and is dropped.
            if (!(id is int) || (int)id <= 0)
                return;
            model.spvId = int.Parse(id.ToString());
            Model.insert(model);
            if (onInserted != null)
                onInserted(id);
        }
        #endregion
        #region update
        private void updateCallback(int successFlag)
        {
            if (successFlag > 0 && onUpdated != null)
                onUpdated(successFlag);
        }
        #endregion
        #endregion
        #endregion
        #region class overrides
        public override string ToString()
        {
            try
            {
                // A null model throws here and falls back to the controller's default text.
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
