using System;

using telneza.data.model;
using telneza.util.casts;
using telneza.connectionManager;
using telneza.connectionManager.action;
using telneza.requests.structures;
using ValmeNia;

using UpLive.Mvc.RegRegion;

namespace UpLive.Mvc.RegRegion
{
    /// <summary>
    /// Sends region create, update and delete calls to the server. Results are reported through
    /// static events shared by every instance.
    /// </summary>
    public class RegRegionController
    {
        public delegate void DeletedEvent(int successFlag);
        public delegate void InsertedEvent(object newId);
        public delegate void UpdatedEvent(int successFlag);

        public RegRegionModel model { get; set; }

        public const string REG_DELETE = "RegRegions/delete";
        public const string REG_INSERT = "RegRegions/insert";
        public const string REG_UPDATE = "RegRegions/update";

        /// <summary>
        /// Static events stay subscribed across pages. Handlers must be removed, or they keep
        /// firing and keep their targets alive.
        /// </summary>
        public static event DeletedEvent onDeleted;
        public static event InsertedEvent onInserted;
        public static event UpdatedEvent onUpdated;

        public RegRegionController()
        {
            initialize();
        }
        public RegRegionController(object id)
        {
            // Looks in the local cache first. If the id is absent, a shell holding only the id is
            // used and regName stays null.
            model = Model.getModel<RegRegionModel>("reg", id);
            if (model == null)
            {
                model = new RegRegionModel(null);
                // Throws if id does not print as an integer.
                model.regId = int.Parse(id.ToString());
            }
            initialize();
        }
        public RegRegionController(RegRegionModel model)
        {
            this.model = model;
            initialize();
        }
        public RegRegionController(object[] arrData)
        {
            // For null or empty data the model stays null, and later calls that read model will
            // throw.
            if (arrData != null && arrData.Length > 0)
                model = new RegRegionModel(arrData);

            initialize();
        }

        public void clearData()
        {
            // Creates a model when none exists. Otherwise it only blanks the fields, so event
            // subscribers on the existing model are kept.
            if (model == null)
                model = new RegRegionModel();

            else
            {
                model.regId = null;
                model.regName = null;
            }
        }
        /// <summary>
        /// async void. The caller cannot await completion, and exceptions are not returned to it.
        /// Completion is signalled only through onDeleted.
        /// </summary>
        public async void delete()
        {
            ValmeNia.RequestCallback callback = new ValmeNia.RequestCallback(
                await ConnectionManagerAction.Call(REG_DELETE, new object[] { model.regId }, RequestData.HTTP_VERB.POST, false)
            );
            // Only a positive flag raises onDeleted. A zero or negative result is silently
            // dropped. The local cache is not touched here.
            deleteCallback(callback.GetResult<int>());
        }
        public async void insert()
        {
            ValmeNia.RequestCallback callback = new ValmeNia.RequestCallback(
                await ConnectionManagerAction.Call(REG_INSERT, new object[] { model.regName }, RequestData.HTTP_VERB.POST, false)
            );
            insertCallback(callback.GetResult<object>());
        }
        public async void update()
        {
            // Arguments go in the order id, name, which the server endpoint depends on.
            ValmeNia.RequestCallback callback = new ValmeNia.RequestCallback(
                await ConnectionManagerAction.Call(REG_UPDATE,
                    new object[] { model.regId, model.regName }, RequestData.HTTP_VERB.POST, false)
            );
            updateCallback(callback.GetResult<int>());
        }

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
            // The returned id must print as an integer, or the parse throws before the local
            // insert. A null id throws too.
            model.regId = int.Parse(id.ToString());
            // The row is cached locally only once the server id is set, so the cache key matches
            // the server.
            Model.insert(model);

            if (onInserted != null)
                onInserted(id);
        }
        private void updateCallback(int successFlag)
        {
            if (successFlag > 0 && onUpdated != null)
                onUpdated(successFlag);
        }

        public override string ToString()
        {
            try
            {
                // model may be null, or regName may be null. In those cases this falls back to the
                // type name.
                return model.ToString();
            }
            catch(Exception)
            {
                return base.ToString();
            }
        }
    }
}
