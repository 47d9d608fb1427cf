using System;

using ValmeNia;
using telneza.data.model;
using telneza.util.strings;
using telneza.connectionManager.action;
using static telneza.requests.structures.RequestData;

namespace UpLive.Mvc.LctLocation
{
	/// <summary>
	/// Class to control and feed model data from and to UI
	/// </summary>
	public class LctLocationController
	{
		/// <summary>
		/// The server method to delete a record.
		/// </summary>
		public const string LCT_DELETE = "LctLocations/delete";
		/// <summary>
		/// The server method to insert a record.
		/// </summary>
		public const string LCT_INSERT = "LctLocations/insert";
		/// <summary>
		/// The server method to update a record.
		/// </summary>
		public const string LCT_UPDATE = "LctLocations/update";

		/// <summary>
		/// An object to hold the model object
		/// </summary>
		public LctLocationModel model { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="UpLive.Mvc.LctLocation.LctLocationController"/> class.
		/// </summary>
		public LctLocationController()
		{
			initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UpLive.Mvc.LctLocation.LctLocationController"/> class.
		/// </summary>
		/// <param name="id">The PK value os the desired record.</param>
		public LctLocationController(object id)
		{
			// Looks up the local "lct" record first. If none exists, an empty model carrying only
			// the given id is used. int.Parse throws when the id's text is not an integer.
			model = Model.getModel<LctLocationModel>("lct", id);
			if(model == null)
			{
				model 				 = new LctLocationModel(null);
				model.lctId 		 = int.Parse(id.ToString());
			}
			initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UpLive.Mvc.LctLocation.LctLocationController"/> class.
		/// </summary>
		/// <param name="model">The default object containing all data.</param>
		public LctLocationController(LctLocationModel model)
		{
			this.model 					= model;
			initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UpLive.Mvc.LctLocation.LctLocationController"/> class.
		/// </summary>
		/// <param name="arrData">An array containing all initial data for this object.</param>
		public LctLocationController(Object[] arrData)
		{
			// A null or empty array leaves model null. clearData later creates a fresh model in
			// that case.
			if(arrData != null && arrData.Length > 0)
				model = new LctLocationModel(arrData);
			initialize();
		}

		/// <summary>
		/// Clears the data.
		/// </summary>
		public void clearData()
		{
			if(model == null)
				model 					= new LctLocationModel();
			else
			{
				model.lctId 			= null;
				model.usrId 			= null;
				model.lctLatitude 		= null;
				model.lctLongitude 		= null;
				model.lctTimestamp 		= null;
			}
		}

		private void initialize()
		{
		}

		#region CRUD
		/// <summary>
		/// The CRUD methods are async void, so callers cannot await them. Results reach callers
		/// only through the static events below.
		/// </summary>
		public async void delete()
		{
		    var response 		= await ConnectionManagerAction.Call(LCT_DELETE, new object[] { model.lctId }, HTTP_VERB.POST, false);
		    var callback 		= new RequestCallback(response);

		    var flag 			= callback.GetResult<int>();
		    deleteCallback(flag);
		}
		
		public async void insert()
		{
		    // Null coordinates are sent as "0". A null timestamp is sent as null, and otherwise as
		    // an unpadded date with the time; 5 March 2024 at 9:07 becomes "2024-3-5 09:07:00".
		    var response 		= await ConnectionManagerAction.Call(LCT_INSERT, new object[] { model.usrId, model.lctLatitude != null ? model.lctLatitude.Value.formatDecimalToServer () : "0", model.lctLongitude != null ? model.lctLongitude.Value.formatDecimalToServer () : "0", model.lctTimestamp != null ? model.lctTimestamp.Value.ToString ("yyyy-M-d HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) : null }, HTTP_VERB.POST, false);
		    var callback 		= new RequestCallback(response);

		    var id 				= callback.GetResult<object>();
		    insertCallback(id);
		}
		
		public async void update()
		{
		    // The argument order matches insert, with lctId prepended.
		    var response 		= await ConnectionManagerAction.Call(LCT_UPDATE, new object[] { model.lctId, model.usrId, model.lctLatitude != null ? model.lctLatitude.Value.formatDecimalToServer () : "0", model.lctLongitude != null ? model.lctLongitude.Value.formatDecimalToServer () : "0", model.lctTimestamp != null ? model.lctTimestamp.Value.ToString ("yyyy-M-d HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) : null }, HTTP_VERB.POST, false);
		    var callback 		= new RequestCallback(response);

		    var flag 			= callback.GetResult<int>();
		    updateCallback(flag);
		}
		#endregion

		#region EVENTS
		public delegate void DeletedEvent(int successFlag);
		public delegate void InsertedEvent(object newId);
		public delegate void UpdatedEvent(int successFlag);

		/// <summary>
		/// The events are static, so every subscriber hears the results of every controller
		/// instance.
		/// </summary>
		public static event DeletedEvent onDeleted;
		public static event InsertedEvent onInserted;
		public static event UpdatedEvent onUpdated;
		#endregion

		#region PARTIAL_METHODS
		/// <summary>
		/// The method that is called when the object delete is completed.
		/// </summary>
		/// <param name="successFlag">0 (zero) if the delete was unsuccessful and 1 (one) if it was.</param>
		private void deleteCallback(int successFlag)
		{
			if (successFlag > 0)
			{
				Model.delete(model);
				model.delete();
			}
			// Only a positive flag raises onDeleted. A failed delete raises nothing.
			if(successFlag > 0 && onDeleted != null)
				onDeleted (successFlag);
		}

		/// <summary>
		/// The method that is called when the object insert is completed.
		/// </summary>
		/// <param name="id">The new primary key.</param>
		private void insertCallback(object id)
		{
			// The server's new id is written into the model before it is stored locally, so the
			// local row carries the server key. A result that is no positive integer returns
			// before anything is stored or raised.
			if (!(id is int) || (int)id <= 0)
				return;
			model.lctId = int.Parse(id.ToString());
			Model.insert(model);

			if(onInserted != null)
				onInserted (id);
		}

		/// <summary>
		/// The method that is called when the object update is completed.
		/// </summary>
		/// <param name="successFlag">0 (zero) if the update was unsuccessful and 1 (one) if it was.</param>
		private void updateCallback(int successFlag)
		{
			// Only a positive flag raises onUpdated.
			if(successFlag > 0 && onUpdated != null)
				onUpdated (successFlag);
		}
		#endregion

		#region OVERRIDEN
		/// <summary>
		/// Returns the text of the model object
		/// </summary>
		/// <returns>The text of model.</returns>
		public override string ToString()
		{
			// Falls back to the default type name when model is null or its ToString throws.
			try
			{
				return model.ToString();
			}
			catch(Exception exception)
			{
				return base.ToString();
			}
		}
		#endregion
	}
}
