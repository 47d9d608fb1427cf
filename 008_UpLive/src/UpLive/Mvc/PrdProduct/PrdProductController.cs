/*
 * Keeps one product record in step with a remote service. Each of delete, insert and update posts
 * the record's fields to its own endpoint and reads the reply as a number or id. The matching
 * private callback then updates the local copy and raises a static event. The public calls are
 * async void, so a caller cannot await them and learns the outcome only through onDeleted,
 * onInserted or onUpdated.
 */
using System;

using ValmeNia;

using telneza.connectionManager.action;

using telneza.requests;
using telneza.requests.structures;

using telneza.data.model;

namespace UpLive.Mvc.PrdProduct {
	public class PrdProductController {
		public const string PRD_DELETE = "PrdProducts/delete";
		public const string PRD_INSERT = "PrdProducts/insert";
		public const string PRD_UPDATE = "PrdProducts/update";
		
		public PrdProductModel model {
			get;
			set;
		}
		
		public PrdProductController() {
			initialize();
		}
				
		/// <summary>
		/// Takes the record from the shared Model store by prefix and id. When none is found, it
		/// builds an empty record holding only the id, so id must print as an integer, e.g. 7 or
		/// "7", or int.Parse throws.
		/// </summary>
		public PrdProductController(object id) {
			model = Model.getModel<PrdProductModel>(PrdProductModel.PREFIX, id);
			if (model == null) {
				model = new PrdProductModel(null);
				model.prdId = int.Parse(id.ToString());
			}
			initialize();
		}

		public PrdProductController(PrdProductModel model) {
			this.model = model;
			initialize();
		}

		/// <summary>
		/// A null or empty array leaves model null; clearData will then create one.
		/// </summary>
		public PrdProductController(object[] arrData) {
			if (arrData != null && arrData.Length > 0) {
				model = new PrdProductModel(arrData);
			}
			initialize();
		}

		public void clearData() {
			if (model == null) {
				model = new PrdProductModel();
			} else {
				model.prdId = null;
				model.prdName = null;
			}
		}

		#region dataBaseCrud
		public async void delete() {
			var requestResult = await ConnectionManagerAction.Call(PRD_DELETE, new object[] { model.prdId }, RequestData.HTTP_VERB.POST, false);
			var result = new RequestCallback(requestResult);
			deleteCallback(result.GetResult<int>());
		}
		
		/// <summary>
		/// Sends only the name, because the service picks the new id and returns it to
		/// insertCallback.
		/// </summary>
		public async void insert() {
			var requestResult = await ConnectionManagerAction.Call(PRD_INSERT, new object[] { model.prdName }, RequestData.HTTP_VERB.POST, false);
			var result = new RequestCallback(requestResult);
			insertCallback(result.GetResult<object>());
		}
		
		public async void update() {
			var requestResult = await ConnectionManagerAction.Call(PRD_UPDATE, new object[] { model.prdId, model.prdName }, RequestData.HTTP_VERB.POST, false);
			var result = new RequestCallback(requestResult);
			updateCallback(result.GetResult<int>());
		}
		#endregion

		#region events
		public delegate void DeletedEvent(int successFlag);
		/// <summary>
		/// Static, so every subscriber hears the results of every controller instance; the flag is
		/// the only argument passed.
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
		/// <summary>
		/// A positive flag removes the record through Model.delete and then from the local table.
		/// Zero or below changes nothing and raises no event.
		/// </summary>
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
		/// The returned id must be a positive int, or this returns before the local copy is
		/// written and before listeners run.
		/// </summary>
		private void insertCallback(object id) {
			if (!(id is int) || (int)id <= 0)
				return;
			model.prdId =  int.Parse(id.ToString());
			Model.insert(model);
	        
	        if (onInserted != null) {
	            onInserted(id);
	        }
		}
		
		private void updateCallback(int successFlag) {
	        if (successFlag > 0 && onUpdated != null) {
	            onUpdated(successFlag);
	        }
		}
		#endregion

		#region result methods
		/// <summary>
		/// If model is null, the call throws and the object's type name is returned instead.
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
