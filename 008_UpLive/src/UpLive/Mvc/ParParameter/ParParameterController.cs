/*
 * Sends create, update and delete requests for one parameter to the server and, on a positive
 * reply, mirrors the change in the local model store. Each request method is async void: it posts
 * through ConnectionManagerAction.Call, reads the typed result from RequestCallback and passes it
 * to a private callback. Callers can learn the outcome only through the static onDeleted,
 * onInserted and onUpdated events. Because those events are static, every subscriber hears the
 * results of every controller instance.
 */
#region

using System;
using telneza.connectionManager.action;
using ValmeNia;
using telneza.data.model;
using telneza.requests.structures;

#endregion

namespace UpLive.Mvc.ParParameter
{
    public class ParParameterController
    {
#region Handlers

        public delegate void DeletedEvent(int successFlag);
        public delegate void InsertedEvent(object newId);
        public delegate void UpdatedEvent(int successFlag);

        public static event DeletedEvent onDeleted;
        public static event InsertedEvent onInserted;
        public static event UpdatedEvent onUpdated;

#endregion

#region Data

        public const string                     PAR_DELETE                              = "ParParameters/delete";
        public const string                     PAR_INSERT                              = "ParParameters/insert";
        public const string                     PAR_UPDATE                              = "ParParameters/update";

        /// <summary>
        /// Null after the parameterless constructor and after the array constructor with an empty
        /// array, until clearData or a caller assigns one.
        /// </summary>
        public ParParameterModel                model { get; set; }
#endregion

        public ParParameterController()
        {
            initialize();
        }
        public ParParameterController(object id)
        {
            // Tries the model store first under the "par" prefix. On a miss it builds an empty
            // model whose id comes from id.ToString(), so a non-numeric id throws in int.Parse.
            model = Model.getModel<ParParameterModel>("par", id);
            if(model == null)
            {
                model = new ParParameterModel();
                model.parId = int.Parse(id.ToString());
            }
            initialize();
        }
        public ParParameterController(ParParameterModel model)
        {
            this.model = model;
            initialize();
        }
        public ParParameterController(object[] arrData)
        {
            if(arrData != null && arrData.Length > 0)
            {
                model = new ParParameterModel(arrData);
            }
            initialize();
        }

        /// <summary>
        /// Reuses an existing model and clears its three fields. Each field set raises that field's
        /// change event.
        /// </summary>
        public void clearData()
        {
            if(model == null)
                model = new ParParameterModel();

            else
            {
                model.parId = null;
                model.parName = null;
                model.parValue = null;
            }
        }

        public async void delete()
        {
            // Only the id is sent. The reply is read as an int success flag.
            var response = await ConnectionManagerAction.Call(PAR_DELETE, new object[] { model.parId }, RequestData.HTTP_VERB.POST, false);
            var result = new RequestCallback(response).GetResult<int>();
            deleteCallback(result);
        }
        public async void insert()
        {
            // No id is sent, because the server assigns it. The reply is read as an object and
            // checked in insertCallback.
            var response = await ConnectionManagerAction.Call(PAR_INSERT, new object[] {model.parName,model.parValue }, RequestData.HTTP_VERB.POST, false);
            var result = new RequestCallback(response).GetResult<object>();
            insertCallback(result);
        }
        public async void update()
        {
            var response = await ConnectionManagerAction.Call(PAR_UPDATE, new object[] {model.parId,model.parName,model.parValue }, RequestData.HTTP_VERB.POST, false);
            var result = new RequestCallback(response).GetResult<int>();
            updateCallback(result);
        }

        void initialize()
        {

        }

        /// <summary>
        /// Does nothing for a flag of zero or less. On success the model is first removed through
        /// Model.delete and then deleted from SQLite, before onDeleted fires.
        /// </summary>
        void deleteCallback(int successFlag)
        {
            if(successFlag > 0)
            {
                Model.delete(model);
                model.delete();
                if(onDeleted != null)
                    onDeleted(successFlag);
            }
        }
        /// <summary>
        /// The id returned by the server must be a positive int. Only then is the model stored
        /// locally, and then onInserted gets the raw id.
        /// </summary>
        void insertCallback(object id)
        {
            if (!(id is int) || (int)id <= 0)
                return;
            model.parId = int.Parse(id.ToString());
            Model.insert(model);
            if(onInserted != null)
                onInserted(id);
        }
        /// <summary>
        /// Writes nothing locally. It only raises onUpdated when the flag is positive.
        /// </summary>
        void updateCallback(int successFlag)
        {
            if(successFlag > 0)
            {
                if(onUpdated != null)
                    onUpdated(successFlag);
            }
        }

        public override string ToString()
        {
            // Falls back to the default type name when model is null and model.ToString() throws.
            try { return model.ToString(); }
            catch(Exception) { return base.ToString(); }
        }
    }
}
