/*
 * Holds one StaStateModel and sends its delete, insert or update to a server through
 * ConnectionManagerAction. When the server reports success, the result is mirrored in local
 * storage and announced through a static event. Constructors either load the model by id from
 * Model under the prefix "sta", wrap a given model, or build one from an array. The three
 * operations are async void, so callers cannot await them and learn the outcome only from
 * onDeleted, onInserted or onUpdated.
 */
using System;
using telneza.data.model;
using telneza.connectionManager.action;
using telneza.requests.structures;

namespace UpLive.Mvc.StaState
{
	public class StaStateController
	{
		/// <summary>
		/// All three endpoints are called with the GET verb. Their argument arrays must match the
		/// parameter order each endpoint expects.
		/// </summary>
		public const string STA_DELETE = "StaStates/delete";
		public const string STA_INSERT = "StaStates/insert";
		public const string STA_UPDATE = "StaStates/update";
		
		public delegate void DeletedEvent(int successFlag);
		/// <summary>
		/// The events are static, so a subscriber hears results from every controller instance, not
		/// only one.
		/// </summary>
		public static event DeletedEvent onDeleted;
		public delegate void InsertedEvent(object newId);
		public static event InsertedEvent onInserted;
		public delegate void UpdatedEvent(int successFlag);
		public static event UpdatedEvent onUpdated;

		public StaStateModel model { get; set; }
		
		public StaStateController ()
		{
			this.initialize();
		}
		/// <summary>
		/// When no stored model is found, a new model is built with only staId set. In that case
		/// the id must print as an integer, because int.Parse runs on its ToString.
		/// </summary>
		public StaStateController (object id)
		{
			this.model = Model.getModel<StaStateModel>("sta", id);
			if (this.model == null)
			{
				this.model = new StaStateModel(null);
				this.model.staId = int.Parse(id.ToString());
			}
			
			this.initialize();
		}
		public StaStateController (StaStateModel model)
		{
			this.model = model;
			this.initialize ();
		}
		/// <summary>
		/// A null or empty array leaves model null, and delete, insert and update would then fail
		/// when they dereference it.
		/// </summary>
		public StaStateController (object[] arrData)
		{
            if (arrData != null && arrData.Length > 0)
            {
                model = new StaStateModel(arrData);
            }
			this.initialize();
		}

		/// <summary>
		/// An existing model keeps its identity: its four fields are cleared in place, so handlers
		/// already attached to it stay attached.
		/// </summary>
		public void clearData ()
		{
			if (model == null)
				model = new StaStateModel ();
			else
			{
				model.staId = null;
				model.regId = null;
				model.staName = null;
				model.staAbbreviation = null;
			}
		}
		public async void delete ()
		{
			ValmeNia.RequestCallback callback = new ValmeNia.RequestCallback(await ConnectionManagerAction.Call(STA_DELETE, new object[] {model.staId}, RequestData.HTTP_VERB.GET, false));
			int successFlag = callback.GetResult<int>();
			deleteCallback(successFlag);
		}
		public async void insert ()
		{
			// staId is not sent because insertCallback takes the new id from the server's reply.
			ValmeNia.RequestCallback callback = new ValmeNia.RequestCallback(await ConnectionManagerAction.Call(STA_INSERT, new object[] {model.regId, model.staName, model.staAbbreviation}, RequestData.HTTP_VERB.GET, false));
			object newId = callback.GetResult<object>();
			insertCallback(newId);
		}
		public async void update ()
		{
			ValmeNia.RequestCallback callback = new ValmeNia.RequestCallback(await ConnectionManagerAction.Call(STA_UPDATE, new object[] {model.staId, model.regId, model.staName, model.staAbbreviation}, RequestData.HTTP_VERB.GET, false));
			int successFlag = callback.GetResult<int>();
			updateCallback(successFlag);
		}
		
		private void initialize ()
		{
		}
		/// <summary>
		/// Only a positive flag removes the model, first from Model and then from SQLite through
		/// model.delete(). A zero or negative flag changes nothing and raises no event.
		/// </summary>
		private void deleteCallback(int successFlag){
			if (successFlag > 0) {
				Model.delete(model);
				model.delete();
			}
			if (successFlag > 0 && onDeleted != null)
				onDeleted(successFlag);
		}
		private void insertCallback (object id)
		{
			// Stores the server-assigned id locally before onInserted fires, so handlers see the
			// saved model. A reply that is no positive integer returns before anything is stored.
			if (!(id is int) || (int)id <= 0)
				return;
			model.staId = int.Parse(id.ToString());
			Model.insert (model);
			if (onInserted != null)
			    onInserted (id);
		}
		/// <summary>
		/// A successful update only raises onUpdated and does not write the model to local storage.
		/// </summary>
		private void updateCallback(int successFlag){
			if (successFlag > 0 && onUpdated != null)
				onUpdated(successFlag);
		}
		/// <summary>
		/// When model is null, the NullReferenceException is caught and the controller's own type
		/// name is returned instead.
		/// </summary>
		public override string ToString ()
		{
			try
			{
				return model.ToString ();
			}
			catch (Exception)
			{
				return base.ToString ();
			}
		}
	}
}
