/*
 * Wraps one holiday record and sends its delete, insert and update requests to the HlyHolydays
 * endpoints as POST calls. Results come back through static events. Each CRUD method is async
 * void: it awaits the call, reads the result through a RequestCallback and hands it to a private
 * callback. Callers therefore learn the outcome only by subscribing to onDeleted, onInserted or
 * onUpdated before calling. Insert also writes the record to the local store under the id the
 * server returns.
 */
namespace UpLive.Mvc.HlyHolyday
{
    using System;
    using telneza.connectionManager.action;
    using telneza.requests.structures;
    using ValmeNia;
    using telneza.data.model;

    public class HlyHolydayController
    {
        public const string HLY_DELETE = "HlyHolydays/delete";
        public const string HLY_INSERT = "HlyHolydays/insert";
        public const string HLY_UPDATE = "HlyHolydays/update";

        #region callbackDeclaration

        public delegate void DeletedEvent(int successFlag);
        public delegate void InsertedEvent(object newId);
        public delegate void UpdatedEvent(int successFlag);

        #endregion

        #region callbacks

        /// <summary>
        /// Static, so a subscriber hears about results from every controller instance, not only the
        /// one it called.
        /// </summary>
        public static event DeletedEvent onDeleted;
        public static event InsertedEvent onInserted;
        public static event UpdatedEvent onUpdated;

        #endregion

        public HlyHolydayModel model { get; set; }

        #region constructor

        public HlyHolydayController()
        {
            initialize();
        }

        /// <summary>
        /// Looks the record up locally under the "hly" key. If none is found, it builds an empty
        /// model that carries only the id, which must parse as an int or int.Parse throws.
        /// </summary>
        public HlyHolydayController(object id)
        {
            model = Model.getModel<HlyHolydayModel>("hly", id);
            if (model == null)
            {
                model = new HlyHolydayModel(null);
                model.hlyId = int.Parse(id.ToString());
            }

            initialize();
        }

        public HlyHolydayController(HlyHolydayModel model)
        {
            this.model = model;
            initialize();
        }

        /// <summary>
        /// With a null or empty array, model stays null until clearData creates one.
        /// </summary>
        public HlyHolydayController(object[] arrData)
        {
            if (arrData != null && arrData.Length > 0)
                model = new HlyHolydayModel(arrData);

            initialize();
        }

        #endregion

        #region crud functions

        public void clearData()
        {
            // When a model already exists, it is cleared in place rather than replaced, so any
            // other holder of the same instance sees the reset.
            if(model == null)
                model = new HlyHolydayModel();
            else
            {
                model.hlyId = null;
                model.hlyYear = null;
                model.hlyMonth = null;
                model.hlyDate = null;
			}
        }

        public async void delete()
        {
            // Parameters are positional, so their order must match the endpoint: the id for
            // delete, year, month and date for insert, and the id followed by those three for
            // update.
            var response = await ConnectionManagerAction.Call(HLY_DELETE, new object[] { model.hlyId }, RequestData.HTTP_VERB.POST, false);

            var callBack = new RequestCallback(response);
            // Only a flag above 0 reaches onDeleted, so a failed delete raises no event at all.
            var successFlag = callBack.GetResult<int>();

			deleteCallback(successFlag);
        }

        public async void insert()
        {
            var response = await ConnectionManagerAction.Call(HLY_INSERT, new object[] { model.hlyYear, model.hlyMonth, model.hlyDate }, RequestData.HTTP_VERB.POST, false);

            var callBack = new RequestCallback(response);
            // The new id is read as an object and converted to an int in insertCallback.
            var id = callBack.GetResult<object>();

			insertCallback(id);
        }

        public async void update()
        {
            var response = await ConnectionManagerAction.Call(HLY_UPDATE, new object[] { model.hlyId, model.hlyYear, model.hlyMonth, model.hlyDate }, RequestData.HTTP_VERB.POST, false);

            var callBack = new RequestCallback(response);
            var successFlag = callBack.GetResult<int>();

			updateCallback(successFlag);
        }
        #endregion

        #region default functions

        private void initialize()
        {
        }

        private void deleteCallback(int successFlag)
        {
            if (successFlag > 0 && onDeleted != null)
                onDeleted(successFlag);
        }

        private void insertCallback(object id)
        {
            // The returned id must print as an int, otherwise int.Parse throws here. Only after it
            // is parsed is the record written locally and onInserted fired with the raw id. No
            // success check applies, unlike delete and update.
            model.hlyId = int.Parse(id.ToString());
            Model.insert(model);

            if (onInserted != null)
                onInserted(id);
        }

        private void updateCallback(int successFlag)
        {
            if (successFlag > 0 && onUpdated != null)
                onUpdated(successFlag);
        }

        #endregion

        /// <summary>
        /// Falls back to the default type name when model is null or its own ToString throws.
        /// </summary>
        public override string ToString()
        {
            try
            {
                return this.model.ToString();
            }
            catch (Exception)
            {
                return base.ToString();
            }
        }
    }
}
