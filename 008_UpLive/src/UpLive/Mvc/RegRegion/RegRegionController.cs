/*
 * Sends create, update and delete requests for one region record to the server and, when the reply
 * reports success, applies the change locally and raises a static event. Each public action builds
 * a positional parameter array from model, awaits ConnectionManagerAction.Call, wraps the reply in
 * a RequestCallback and hands the typed result to a private callback. The actions are async void,
 * so callers cannot await them and learn the outcome only through onDeleted, onInserted or
 * onUpdated.
 */
using System;
using Xamarin.Forms;
using System.Linq.Expressions;

using telneza.util.casts;
using telneza.data.model;
using telneza.util.strings;
using telneza.connectionManager.action;

using ValmeNia;
using UpLive.Mvc.RegRegion;

namespace UpLive.Mvc.RegRegion
{
	public class RegRegionController
	{
		public const string REG_DELETE		    = "RegRegions/delete";
		public const string REG_INSERT		    = "RegRegions/insert";
		public const string REG_UPDATE		    = "RegRegions/update";
        
        public delegate void DeletedEvent(int successFlag);
        public delegate void InsertedEvent(object newId);
        public delegate void UpdatedEvent(int successFlag);

        /// <summary>
        /// Static, so a handler receives the outcome of every controller's calls, not just one
        /// instance's.
        /// </summary>
        public static event DeletedEvent onDeleted;
        public static event InsertedEvent onInserted;
        public static event UpdatedEvent onUpdated;

		public RegRegionModel model						            { get; set; }
        
        public RegRegionController()
        {
            initialize();
        }
		/// <summary>
		/// Reuses the record cached under prefix "reg" when one exists; otherwise starts a fresh
		/// model holding only the id, so id "7" gives regId 7. An id whose text is not an integer
		/// makes int.Parse throw.
		/// </summary>
		public RegRegionController(object id)
		{
		    model               = Model.getModel<RegRegionModel>("reg", id);
		    if (model == null)
		    {
		        model           = new RegRegionModel();
		        model.regId	    = int.Parse(id.ToString());
		    }
            
            initialize();
		}
		public RegRegionController(RegRegionModel model)
		{
		    this.model          = model;
            
            initialize();
		}
		/// <summary>
		/// A null or empty array leaves model null, and the actions read model, so one must be set
		/// first; clearData creates an empty one when model is null.
		/// </summary>
		public RegRegionController(object[] arrData)
		{
		    if (arrData != null && arrData.Length > 0)
                model           = new RegRegionModel(arrData);
		    
            initialize();
		}

        public void clearData()
        {
            if (model == null)
                model = new RegRegionModel();
            else
            {
                model.regId              = null;
                model.regName            = null;
                model.regPortoAddress    = null;
                model.regPortoScheduling = null;
            }
        }
        
		public async void delete()
		{
		    var result      = new RequestCallback(await ConnectionManagerAction.Call(REG_DELETE, new object [] { model.regId }));
		    deleteCallback(result.GetResult<int>());
		}
        public async void insert()
        {
            // The server assigns the id, so only the three editable values go out.
            var result      = new RequestCallback(await ConnectionManagerAction.Call(REG_INSERT, new object [] { model.regName, model.regPortoAddress, model.regPortoScheduling }));
            insertCallback(result.GetResult<object>());
        }
        public async void update()
        {
            // Order must match the server action: regId first, then name, address and scheduling.
            var result      = new RequestCallback(await ConnectionManagerAction.Call(REG_UPDATE, new object [] { model.regId, model.regName, model.regPortoAddress, model.regPortoScheduling }));
            updateCallback(result.GetResult<int>());
        }

		private void initialize()
		{
		}
        private void deleteCallback(int successFlag)
        {
            // The local copy is removed only after the server reports a positive flag; zero or
            // below leaves everything in place and raises nothing.
            if (successFlag > 0)
            {
                Model.delete(model);
                model.delete();
            }
            if (successFlag > 0)
                if (onDeleted != null)
                    onDeleted(successFlag);
        }
        private void insertCallback(object id)
        {
            // A result that is no positive integer (null, an error code) returns before anything
            // is stored or raised.
            if (!(id is int) || (int)id <= 0)
                return;
            // Only a boxed int above zero gets here, so the parse cannot fail; for a reply of 42,
            // regId becomes 42 before the model is stored and the event carries 42.
            model.regId		    = int.Parse(id.ToString());
            Model.insert(model);

            if (onInserted != null)
                onInserted(id);
        }
        private void updateCallback(int successFlag)
        {
            // Unlike insert and delete, a successful update writes nothing locally; it only
            // notifies listeners.
            if (successFlag > 0)
                if (onUpdated != null)
                    onUpdated(successFlag);
        }
        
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
	}
}
