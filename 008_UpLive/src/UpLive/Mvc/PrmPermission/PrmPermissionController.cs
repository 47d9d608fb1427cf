/*
 * Mirrors the product controller for a permission record. It finds or builds the model, posts
 * delete, insert or update requests to the PrmPermissions endpoints, and lets private callbacks
 * apply successful replies locally before raising static events. Because the public calls are
 * async void, the events are the only way a caller learns the outcome.
 */
using System;

using ValmeNia;

using telneza.connectionManager.action;

using telneza.requests;
using telneza.requests.structures;

using telneza.data.model;

namespace UpLive.Mvc.PrmPermission {
	public class PrmPermissionController {
		public const string PRM_DELETE = "PrmPermissions/delete";
		public const string PRM_INSERT = "PrmPermissions/insert";
		public const string PRM_UPDATE = "PrmPermissions/update";
		
		public PrmPermissionModel model {
			get;
			set;
		}
		
		public PrmPermissionController() {
			initialize();
		}
				
		/// <summary>
		/// Falls back to a blank record carrying only the id when the Model store has none; the id
		/// must print as an integer or int.Parse throws FormatException.
		/// </summary>
		public PrmPermissionController(object id) {
			model = Model.getModel<PrmPermissionModel>(PrmPermissionModel.PREFIX, id);
			if (model == null) {
				model = new PrmPermissionModel(null);
				model.prmId = int.Parse(id.ToString());
			}
			initialize();
		}

		public PrmPermissionController(PrmPermissionModel model) {
			this.model = model;
			initialize();
		}

		public PrmPermissionController(object[] arrData) {
			if (arrData != null && arrData.Length > 0) {
				model = new PrmPermissionModel(arrData);
			}
			initialize();
		}

		/// <summary>
		/// Setting both fields through their properties fires each change event on the model.
		/// </summary>
		public void clearData() {
			if (model == null) {
				model = new PrmPermissionModel();
			} else {
				model.prmId = null;
				model.prmName = null;
			}
		}

		#region dataBaseCrud
		public async void delete() {
			var requestResult = await ConnectionManagerAction.Call(PRM_DELETE, new object[] { model.prmId }, RequestData.HTTP_VERB.POST, false);
			var result = new RequestCallback(requestResult);
			deleteCallback(result.GetResult<int>());
		}
		
		public async void insert() {
			var requestResult = await ConnectionManagerAction.Call(PRM_INSERT, new object[] { model.prmName }, RequestData.HTTP_VERB.POST, false);
			var result = new RequestCallback(requestResult);
			insertCallback(result.GetResult<object>());
		}
		
		/// <summary>
		/// Sends the id and the new name; the reply is read as an int flag for updateCallback.
		/// </summary>
		public async void update() {
			var requestResult = await ConnectionManagerAction.Call(PRM_UPDATE, new object[] { model.prmId, model.prmName }, RequestData.HTTP_VERB.POST, false);
			var result = new RequestCallback(requestResult);
			updateCallback(result.GetResult<int>());
		}
		#endregion

		#region events
		public delegate void DeletedEvent(int successFlag);
		/// <summary>
		/// Shared by all instances, so a listener cannot tell which controller finished except by
		/// the flag or id it is given.
		/// </summary>
		public static event DeletedEvent onDeleted;
		
		public delegate void InsertedEvent(object newId);
		public static event InsertedEvent onInserted;
		
		public delegate void UpdatedEvent(int successFlag);
		public static event UpdatedEvent onUpdated;
		#endregion

		#region validacao das propriedades
		private void initialize()  {
		}
		#endregion
	
		#region methods	  
		private void deleteCallback(int successFlag) {
	        if (successFlag > 0) {
	            Model.delete(model);
	            model.delete();
	        }
	        if (successFlag > 0 && onDeleted != null) {
	            onDeleted(successFlag);
	        }
		}
		
		/// <summary>
		/// Only a positive id (not an error code or other answer) is written locally; the raw
		/// returned value, not the parsed one, is passed to listeners.
		/// </summary>
		private void insertCallback(object id) {
			if (!(id is int) || (int)id <= 0)
				return;
			model.prmId =  int.Parse(id.ToString());
			Model.insert(model);
	        
	        if (onInserted != null) {
	            onInserted(id);
	        }
		}
		
		/// <summary>
		/// Update only signals success; unlike insert and delete, it leaves the local table and the
		/// Model store untouched.
		/// </summary>
		private void updateCallback(int successFlag) {
	        if (successFlag > 0 && onUpdated != null) {
	            onUpdated(successFlag);
	        }
		}
		#endregion

		#region result methods
		/// <summary>
		/// Falls back to the object's type name when reading the model's text throws, e.g. while
		/// model is null.
		/// </summary>
		public override string ToString() {
	      try {
	      	return model.ToString();
	      } catch (Exception ex ) {
	      	return base.ToString();
	      }
	    }
		#endregion
	}
}
