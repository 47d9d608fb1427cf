using System;
using telneza.connectionManager.action;
using telneza.data.model;
using UpLive.Mvc.SlgSalesGoal;

namespace UpLive.Mvc.SlgSalesGoal
{
    /// <summary>
    /// Wraps one SlgSalesGoalModel and sends its create, change and delete calls to the server; the
    /// static events are shared by every instance, so a handler hears about every controller's
    /// operations.
    /// </summary>
    public class SlgSalesGoalController
    {
        // ***********************
        // ** DATA
        // ***********************
        // --> CONSTANTS
        public const string SLG_DELETE = "SlgSalesGoals/delete";
        public const string SLG_INSERT = "SlgSalesGoals/insert";
        public const string SLG_UPDATE = "SlgSalesGoals/update";
        // --> INSTANCES
        public SlgSalesGoalModel model { get; set; }
        // --> EVENTS
        /// <summary>Represents the method that will handle the delete events</summary>
        public delegate void DeletedEvent(int successFlag);
        /// <summary>Represents the method that will handle the insert events</summary>
        public delegate void InsertedEvent(object newId);
        /// <summary>Represents the method that will handle the update events</summary>
        public delegate void UpdatedEvent(int successFlag);
        /// <summary>occurs when a row is deleted</summary>
        public static event DeletedEvent onDeleted;
        /// <summary>occurs when a row is inserted</summary>
        public static event InsertedEvent onInserted;
        /// <summary>occurs when a row is updated</summary>
        public static event UpdatedEvent onUpdated;

        // ***********************
        // ** CONSTRUCTORS
        // ***********************
        /// <summary>constructor for an empty controller</summary>
        public SlgSalesGoalController()
        {
            initialize();
        }
        /// <summary>constructor for a controller pre loaded with data</summary>
        public SlgSalesGoalController(object id)
        {
            // The cached model is used when present; otherwise a fresh model carries only the id,
            // so its other fields stay null until loaded.
            model = telneza.data.model.Model.getModel<SlgSalesGoalModel>(SlgSalesGoalModel.PREFIX, id);
            if (model == null)
            {
                model = new SlgSalesGoalModel(null);
                // Throws when id's text is not an integer, and a null id fails at ToString before
                // this point.
                model.slgId = int.Parse(id.ToString());
            }
            initialize();
        }
        /// <summary>constructor for a controller pre loaded with data</summary>
        public SlgSalesGoalController(SlgSalesGoalModel model)
        {
            this.model = model;
            initialize();
        }
        /// <summary>constructor for a controller pre loaded with data</summary>
        public SlgSalesGoalController(object[] arrData)
        {
            // A null or empty array leaves model null, so delete, insert, update and ToString
            // reach a null model until clearData or the model setter supplies one.
            if (arrData != null && arrData.Length > 0)
            {
                model = new SlgSalesGoalModel(arrData);
            }
            initialize();
        }

        // ***********************
        // ** METHODS
        // ***********************
        // --> PUBLIC
        /// <summary>prepares the model to become a new row</summary>
        public void clearData()
        {
            if (model == null)
            {
                model = new SlgSalesGoalModel();
            }
            else
            {
                // The fields are nulled in place rather than by swapping in a new model, so
                // handlers already attached to this model's change events stay attached and fire
                // once per field.
                model.slgId = null;
                model.slgYear = null;
                model.slgMonth = null;
                model.ctyId = null;
                model.prdId = null;
                model.slgValue = null;
            }
        }
        /// <summary>asynchronously deletes the current model from the server</summary>
        public async void delete()
        {
            // The server is sent only the key; deleteCallback removes the local row once the
            // server confirms.
            var _response = await ConnectionManagerAction.Call(SLG_DELETE, new object[] { model.slgId });
            var _callback = new ValmeNia.RequestCallback(_response);
            // Handlers run only when this flag is above zero, so a zero or negative result ends
            // silently.
            var _successFLag = _callback.GetResult<int>();
            
            // As an async void method, any exception thrown by the call or the result parsing
            // cannot be awaited or caught by the caller.
            deleteCallback(_successFLag);
        }
        /// <summary>asynchronously inserts the current model on the server</summary>
        public async void insert()
        {
            // The argument order must match what the server expects for insert; the key is left
            // out because the server assigns it.
            var _response = await ConnectionManagerAction.Call(SLG_INSERT, 
                                                    new object[] {  model.slgYear,
                                                                    model.slgMonth,
                                                                    model.ctyId,
                                                                    model.prdId,
                                                                    model.slgValue});
            var _callback = new ValmeNia.RequestCallback(_response);
            var _newId = _callback.GetResult<object>();
            
            // insertCallback takes only a positive result as the new id.
            insertCallback(_newId);
        }
        /// <summary>asynchronously updates the current model on the server</summary>
        public async void update()
        {
            // The key goes first here, unlike the local SQLITE_UPDATE text, which binds it last.
            var _response = await ConnectionManagerAction.Call(SLG_UPDATE, 
                                                    new object[] {  model.slgId,
                                                                    model.slgYear,
                                                                    model.slgMonth,
                                                                    model.ctyId,
                                                                    model.prdId,
                                                                    model.slgValue});
            var _callback = new ValmeNia.RequestCallback(_response);
            var _successFLag = _callback.GetResult<int>();
            
            updateCallback(_successFLag);
        }
        
        // --> PRIVATE
        /// <summary>initialize internal data</summary>
        private void initialize()
        {
        }
        /// <summary>callback for the delete operation</summary>
        private void deleteCallback(int successFlag)
        {
            if (successFlag > 0)
            {
                Model.delete(model);
                model.delete();
            }
            if(successFlag > 0 && onDeleted != null)
            {
                onDeleted(successFlag);
            }
        }
        /// <summary>callback for the insert operation</summary>
        /// <param name="newId">the id of the newly inserted row</param>
        private void insertCallback(Object newId)
        {
            // The id is stored locally before listeners are told, so they see a saved row; a result
            // that is no positive integer (no answer, an error code) returns here, so nothing is
            // stored or raised.
            if (!(newId is int) || (int)newId <= 0)
                return;
            model.slgId = int.Parse(newId.ToString());
            Model.insert(model);
            if(onInserted != null)
            {
                onInserted(newId);
            }
        }
        /// <summary>callback for the update operation</summary>
        private void updateCallback(int successFlag)
        {
            if(successFlag > 0 && onUpdated != null)
            {
                onUpdated(successFlag);
            }
        }
        
        // --> OVERRIDABLE
        /// <summary>shows the model string representation</summary>
        public override string ToString()
        {
            // A null model would throw, so the object's default text is returned instead.
            try
            {
                return model.ToString();
            }
            catch (Exception)
            {
                return base.ToString();
            }
            
        }
    }
}
