//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
// IMPORTS
//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
using telneza.connectionManager.action;
using telneza.data.model;
using telneza.requests.structures;

using ValmeNia;
using System;

namespace UpLive.Mvc.LgnLogin
{
	//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	// Basic controller with the following configuration:
	// 1) The basic methods...
	//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	public class LgnLoginController
	{
		///////////////////////////////////////////////
		// action constants
		///////////////////////////////////////////////
		public const string LGN_DELETE = "LgnLogins/delete";
		/// <summary>
		/// These route names pick the remote action passed to ConnectionManagerAction.Call. Delete,
		/// insert and update each use their own route.
		/// </summary>
		public const string LGN_INSERT = "LgnLogins/insert";
		public const string LGN_UPDATE = "LgnLogins/update";

		///////////////////////////////////////////////
		// event handlers
		///////////////////////////////////////////////
		public delegate void DeletedEvent(int successFlag);
		public delegate void InsertedEvent(object newId);
		public delegate void UpdatedEvent(int successFlag);

		///////////////////////////////////////////////
		// interface events
		///////////////////////////////////////////////
		public static event DeletedEvent onDeleted;
		/// <summary>
		/// The events are static, so a handler subscribed once receives results from every
		/// controller instance, not only the one that made the call.
		/// </summary>
		public static event InsertedEvent onInserted;
		public static event UpdatedEvent onUpdated;

		///////////////////////////////////////////////
		// interface properties
		///////////////////////////////////////////////
		public LgnLoginModel model { get; set; }

		///////////////////////////////////////////////
		// constructors
		///////////////////////////////////////////////
		public LgnLoginController()
		{
			initialize();
		}

        /// <summary>
        /// Looks the login up by the "lgn" prefix first. If nothing is found, it builds an empty
        /// model that carries only the id, so id must print as an integer or int.Parse throws.
        /// </summary>
        public LgnLoginController(object id)
		{
			model = Model.getModel<LgnLoginModel>("lgn", id);
			if (model == null)
			{
                // Passing null as arrData skips the field mapping, so usrId and lgnLastDataLoad
                // stay null.
                model = new LgnLoginModel(null);
                model.lgnId = int.Parse(id.ToString());
			}

			initialize();
		}

		public LgnLoginController(LgnLoginModel model)
		{
			this.model = model;

			initialize();
		}

		/// <summary>
		/// If arrData is null or empty, model stays null until clearData or the model property sets
		/// one.
		/// </summary>
		public LgnLoginController(object[] arrData)
		{
			if (arrData != null && arrData.Length > 0)
			{
				model = new LgnLoginModel(arrData);
			}

			initialize();
		}

		///////////////////////////////////////////////
		// interface methods
		///////////////////////////////////////////////
		public void clearData()
		{
			// With no model, clearData creates a blank one. Otherwise it nulls the three fields in
			// place, so anything holding that model instance sees the cleared values.
			if (model == null)
			{
				model = new LgnLoginModel();
			}
			else
			{
				model.lgnId = null;
				model.usrId = null;
				model.lgnLastDataLoad = null;
			}
		}

		///////////////////////////////////////////////
		// interface asyncronous methods
		///////////////////////////////////////////////
		public async void delete()
		{
			// Delete sends only the login id. Because the method is async void, a caller cannot
			// await it, and results arrive only through the static events.
			RequestCallback rc = new RequestCallback(await ConnectionManagerAction.Call(LGN_DELETE, new object[] { model.lgnId }, RequestData.HTTP_VERB.MULTIPART));
			int successFlag = rc.GetResult<int>();

			deleteCallback(successFlag);
		}

		public async void insert()
		{
            // The date is sent with month and day without leading zeros. A null date is sent as
            // null rather than as an empty string.
            var arrArgs = new object[] { model.usrId, model.lgnLastDataLoad.HasValue ? model.lgnLastDataLoad.Value.ToString("yyyy-M-d") : null };

            RequestCallback rc = new RequestCallback(await ConnectionManagerAction.Call(LGN_INSERT, arrArgs, RequestData.HTTP_VERB.MULTIPART));
			object id = rc.GetResult<object>();

			insertCallback(id);
		}

		public async void update()
		{
			// The argument order is id, user id, then the date, formatted the same way as in
			// insert.
			RequestCallback rc = new RequestCallback(await ConnectionManagerAction.Call(LGN_UPDATE, new object[] { model.lgnId, model.usrId, model.lgnLastDataLoad.HasValue ? model.lgnLastDataLoad.Value.ToString("yyyy-M-d") : null }, RequestData.HTTP_VERB.MULTIPART));
			int successFlag = rc.GetResult<int>();

			updateCallback(successFlag);
		}

		///////////////////////////////////////////////
		// controller methods
		///////////////////////////////////////////////
		private void initialize()
		{

		}

		/// <summary>
		/// A positive flag removes the login from the Model store first and then deletes its local
		/// SQLite row. A zero or negative flag changes nothing and raises no event.
		/// </summary>
		private void deleteCallback(int successFlag)
		{
			if (successFlag > 0)
			{
				Model.delete(model);
				model.delete();
			}
			if (successFlag > 0 && onDeleted != null)
			{
				onDeleted(successFlag);
			}
		}

		private void insertCallback(object id)
		{
			// Only a positive id is taken before the local save; any other reply returns and
			// nothing is stored or raised.
			if (!(id is int) || (int)id <= 0)
				return;
			// Here id is already a positive int, so parsing its text gives back the same number.
			model.lgnId = int.Parse(id.ToString());
			// The local copy is stored only after the server returns a positive id, so the stored
			// row always carries the server's key.
			Model.insert(model);

			if (onInserted != null)
			{
				onInserted(id);
			}
		}

		private void updateCallback(int successFlag)
		{
			// A successful update only raises onUpdated. No local store is written here.
			if (successFlag > 0 && onUpdated != null)
			{
				onUpdated(successFlag);
			}
		}
		
		///////////////////////////////////////////////
		// overrides
		///////////////////////////////////////////////
		public override string ToString()
		{
			try
			{
				// If model is null, this throws, and the object's default string is returned
				// instead.
				return model.ToString();
			}
			catch (Exception)
			{
				return base.ToString();
			}
		}
	}
}
