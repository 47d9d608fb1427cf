/*
 * Wraps the user-related server calls (load, reload, login, fetch locations, send a location) and
 * stores what they return in the local SQLite database. Each public method awaits
 * ConnectionManagerAction.Call and wraps the result in a RequestCallback. A non-null int? result
 * is treated as an error code, and the method returns false. Otherwise it reads a ModelJSOn[] and
 * hands it to a private handler. The user handler clears the sale, user and supervisor tables,
 * stores the new models and resolves the logged user for BehaviourUser.GetModel.
 */
using System;
using SQLite;
using telneza.data.model;
using telneza.data.sqlite;
using telneza.connectionManager.action;
using ValmeNia;
using UpLive.Mvc.SalSale;
using UpLive.Mvc.SpvSupervisor;
using UpLive.Mvc.UsrUser;
using UpLive.Behaviour.User;
using UpLive.Util.ErrorMessage;
using UpLive.Collection.Usr;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace UpLive.Requests
{
	public class RequestsUsr
	{
		delegate void LocationsCallback (ModelJSOn[] data);
		delegate void SendLocationDelegate(int returnFlag);
		delegate void UserRequestCallback (ModelJSOn[] data);
		public delegate void UserReloadedEvent ();
		
		/// <summary>
		/// Set only by login. It is read by userRequestCallback as a fallback lookup key, and stays
		/// null until login runs.
		/// </summary>
		string userLogin;
		
		const string USR_LOAD = "UsrUsers/load";
		const string USR_LOGIN = "UsrUsers/login";
		const string USR_LOCATIONS = "UsrUsers/locations";
		const string USR_SEND_LOCATION = "UsrUsers/sendLocation";
		
		public event UserReloadedEvent onUserReloaded;
		
		/// <summary>
		/// Opens one connection for the whole batch and lets each model write itself through it.
		/// Nothing is cleared first, and a null array just opens and disposes the connection.
		/// </summary>
		void locationsCallback(ModelJSOn[] jsonData)
		{
			SQLiteConnection db;
			SQLiteData data = new SQLiteData ();

			using (db = data.getDb())
			{
				if(jsonData != null)
				{
					foreach(ModelJSOn model in jsonData)
					{
						model.initializeData(db);
					}
				}
			}
		
		}
		
		void SendLocationCallback(int returnFlag)
		{
		}
		
		void userRequestCallback(ModelJSOn[] jsonData)
		{
			UsrUserModel loggedUser = null;
			// These tables are emptied before storing, so afterwards they hold only what this
			// response carries. A null response leaves them empty.
			telneza.data.sqlite.SQLiteModel.clear<SalSaleModel> ();
			telneza.data.sqlite.SQLiteModel.clear<UsrUserModel> ();
			telneza.data.sqlite.SQLiteModel.clear<SpvSupervisorModel> ();
			
			SQLiteConnection db;
			SQLiteData data = new SQLiteData ();
			
			using (db = data.getDb())
			{
				if(jsonData != null)
				{
					foreach(ModelJSOn model in jsonData)
					{
						model.initializeData(db);
					}
				}
			}
			
			// Prefers the stored user id. When it is zero or less, the user is looked up by the
			// login name kept from the last login call.
			int loggedUserId = BehaviourUser.loggedUser ();
			if (loggedUserId > 0)
			{
				loggedUser = telneza.data.sqlite.SQLiteModel.getObject<UsrUserModel>(loggedUserId);
			}
			else
			{
				loggedUser = CollectionUsr.UserByLogin (userLogin);
			}
				
			BehaviourUser.GetModel(loggedUser);
		}
		
		/// <summary>
		/// Unlike userRequestCallback, this stores each model without clearing any table and
		/// without a shared connection. A null array throws in the foreach.
		/// </summary>
		void userReloadRequestCallback(ModelJSOn[] data)
		{
			foreach (ModelJSOn modelJSON in data)
			{
				modelJSON.initializeDataSQLite ();
			}
			
			if (onUserReloaded == null)
				return;
			
			onUserReloaded ();
		}
		
		public async Task<bool> locations()
		{
			RequestCallback requestCallback = new RequestCallback (await ConnectionManagerAction.Call (USR_LOCATIONS, new object [] { BehaviourUser.loggedUser() }));
			// The result is first read as a nullable int. A non-null value is an error code, and
			// the method returns false without touching the database.
			int? errorCode = requestCallback.GetResult <int?> ();
			
			if (errorCode == null)
			{
				ModelJSOn[] data = requestCallback.GetResult <ModelJSOn[]> ();
				locationsCallback (data);
				return true;
			}
			return false;
		}

		public async Task<bool> SendLocation(double latitude, double longitude)
		{
			// Coordinates are sent as dot-separated strings with at most eight fractional digits.
			// For example, on a comma-decimal culture -23.5505199123 formats as "-23,5505199123",
			// becomes "-23.5505199123", splits into "-23" and "5505199123" and is cut to
			// "-23.55051991".
			String latitudeString = latitude.ToString ();
			String longitudeString = longitude.ToString ();
			
			latitudeString = latitudeString.Replace (",", ".");
			longitudeString = longitudeString.Replace (",", ".");
			
			String[] latitudeSplit = latitudeString.Split('.');
			String[] longitudeSplit = longitudeString.Split('.');
			
			// The cut truncates rather than rounds. It applies only when exactly one dot is
			// present, so a whole number or exponent form such as "1E-05" passes through
			// unchanged.
			if (latitudeSplit != null && latitudeSplit.Length == 2)
			{
				if (latitudeSplit[1].Length > 8)
				{
					latitudeString = String.Format ("{0}.{1}", latitudeSplit[0], latitudeSplit[1].Substring(0, 8));
				}
			}
			
			if (longitudeSplit != null && longitudeSplit.Length == 2)
			{
				if (longitudeSplit[1].Length > 8)
				{
					longitudeString = String.Format ("{0}.{1}", longitudeSplit[0], longitudeSplit[1].Substring (0, 8));
				}
			}
			
			RequestCallback requestCallback = new RequestCallback (await ConnectionManagerAction.Call (USR_SEND_LOCATION, new object [] { BehaviourUser.loggedUser (), latitudeString, longitudeString }));
			int? errorCode = requestCallback.GetResult <int?> ();

			if (errorCode == null)
			{
				int returnFlag = requestCallback.GetResult <int> ();
				SendLocationCallback (returnFlag);
				return true;
			}
			return false;
		}

		public async Task<bool> load()
		{
			// Returns true whenever no error code comes back, even if the data array is null; in
			// that case the tables are still cleared.
			RequestCallback requestCallback = new RequestCallback (await ConnectionManagerAction.Call (USR_LOAD, new object [] { BehaviourUser.loggedUser() }));
			int? errorCode = requestCallback.GetResult <int?> ();
			
			if (errorCode == null)
			{
			 	ModelJSOn[] data = requestCallback.GetResult <ModelJSOn[]> ();
				userRequestCallback (data);
				return true;
			}
			return false;
		}
		
		public async Task<bool> reload()
		{
			// Same request and handling as load(); onUserReloaded is raised once the data is
			// stored.
			RequestCallback requestCallback = new RequestCallback (await ConnectionManagerAction.Call (USR_LOAD, new object [] { BehaviourUser.loggedUser() }));
			int? errorCode = requestCallback.GetResult <int?> ();
			
			if (errorCode == null)
			{
				ModelJSOn[] data = requestCallback.GetResult <ModelJSOn[]> ();
				userRequestCallback (data);
				if (onUserReloaded != null)
					onUserReloaded ();
				return true;
			}
			return false;
		}
		
		public async Task<bool> login(string login, string password)
		{
			// Stored before the call so the callback can find the user by login when no id is set.
			// It stays set even if the login fails.
			userLogin = login;
			RequestCallback requestCallback = new RequestCallback (await ConnectionManagerAction.Call (USR_LOGIN, new object [] { login, password }));
			int? errorCode = requestCallback.GetResult <int?> ();

			if (errorCode == null)
			{
				ModelJSOn[] data = requestCallback.GetResult <ModelJSOn[]> ();

				// Unlike load, a null data array counts as failure here, so no tables are cleared.
				if (data != null)
				{
					userRequestCallback (data);
					return true;
				}
			}
			return false;
		}
	}
}
