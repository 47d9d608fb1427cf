/*
 * Sends create, update and delete requests for one station to the server and, on a reply reporting
 * success, applies the change to local storage and raises a static event. Coordinates are turned
 * into server-formatted text before sending, with a missing value sent as "0". The actions are
 * async void: the caller resumes at once, and the outcome arrives only through onDeleted,
 * onInserted or onUpdated, which every controller instance shares.
 */
using System;
using Xamarin.Forms;
using System.Linq.Expressions;

using telneza.util.casts;
using telneza.data.model;
using telneza.util.strings;
using telneza.connectionManager.action;

using ValmeNia;
using UpLive.Mvc.StnStation;


namespace UpLive.Mvc.StnStation
{
	public class StnStationController
	{
		public const string STN_DELETE			        = "StnStations/delete";
		public const string STN_INSERT			        = "StnStations/insert";
		public const string STN_UPDATE			        = "StnStations/update";
        
        public delegate void DeletedEvent(int successFlag);
        public delegate void InsertedEvent(object newId);
        public delegate void UpdatedEvent(int successFlag);

        public static event DeletedEvent onDeleted;
        public static event InsertedEvent onInserted;
        public static event UpdatedEvent onUpdated;

		public StnStationModel model						    { get; set; }
        
        public StnStationController()
        {
            initialize();
        }
		/// <summary>
		/// Takes the cached station under prefix "stn" when one exists; otherwise creates a model
		/// carrying only the id parsed from id's text, so a non-numeric id throws.
		/// </summary>
		public StnStationController(object id)
		{
		    model               = Model.getModel<StnStationModel>("stn", id);
		    if (model == null)
		    {
		        model           = new StnStationModel();
		        model.stnId	    = int.Parse(id.ToString());
		    }
            
            initialize();
		}
		public StnStationController(StnStationModel model)
		{
		    this.model          = model;
            
            initialize();
		}
		/// <summary>
		/// With a null or empty array model stays null, and the actions need a model before they
		/// run.
		/// </summary>
		public StnStationController(object[] arrData)
		{
		    if (arrData != null && arrData.Length > 0)
                model           = new StnStationModel(arrData);
		    
            initialize();
		}

        public void clearData()
        {
            if (model == null)
                model = new StnStationModel();
            else
            {
                model.stnId              = null;
                // Setting areId to null also re-runs the area lookup through the areId setter.
                model.areId              = null;
                model.stnName            = null;
                model.stnLatitude        = null;
                model.stnLongitude       = null;
            }
        }
        
		public async void delete()
		{
		    var result      = new RequestCallback(await ConnectionManagerAction.Call(STN_DELETE, new object [] { model.stnId }));
		    deleteCallback(result.GetResult<int>());
		}
		public async void insert()
		{
		    // The server insert takes no id; order is area, name, latitude, longitude, and a null
		    // coordinate goes as the text "0".
		    object[] param  = new object [] { model.areId, model.stnName, model.stnLatitude != null ? UtilString.formatDecimalToServer(model.stnLatitude.Value) : "0"
		                                                                                           , model.stnLongitude != null ? UtilString.formatDecimalToServer(model.stnLongitude.Value) : "0" };
            
		    var result      = new RequestCallback(await ConnectionManagerAction.Call(STN_INSERT, param));
		    insertCallback(result.GetResult<object>());
		}
		public async void update()
		{
		    // Same layout as insert with stnId in front.
		    var result      = new RequestCallback(await ConnectionManagerAction.Call(STN_UPDATE, new object [] { model.stnId, model.areId, model.stnName, model.stnLatitude != null ? UtilString.formatDecimalToServer(model.stnLatitude.Value) : "0"
		                                                                                                                                                 , model.stnLongitude != null ? UtilString.formatDecimalToServer(model.stnLongitude.Value) : "0" }));
		    updateCallback(result.GetResult<int>());
		}

		private void initialize()
		{
		}
        private void deleteCallback(int successFlag)
        {
            // Removal from the cache and the SQLite table both wait for a positive flag; anything
            // else changes nothing and raises no event.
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
            // Returns on a result that is no positive integer, before storing.
            if (!(id is int) || (int)id <= 0)
                return;
            // Reached only with a boxed int above zero, so parsing its text gives the same number;
            // for example 15 becomes stnId 15 before Model.insert.
            model.stnId		    = int.Parse(id.ToString());
            Model.insert(model);

            if (onInserted != null)
                onInserted(id);
        }
        private void updateCallback(int successFlag)
        {
            // A successful update is not written locally here; it only notifies listeners.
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
