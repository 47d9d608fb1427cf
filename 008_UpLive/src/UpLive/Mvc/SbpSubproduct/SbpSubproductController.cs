/*
 * Sends delete, insert and update requests for one subproduct to the connection layer and mirrors
 * a successful result into local storage. Each request names its endpoint by a path constant and
 * passes fields of the held model. Each async method awaits the call, wraps the reply in a
 * RequestCallback and reads a typed result. It then hands that result to a private callback, which
 * decides whether to change local state and raise a static event. Because the events are static, a
 * handler hears results from every controller instance.
 */
using System;
using telneza.connectionManager.action;
using telneza.data.model;
using ValmeNia;

namespace UpLive.Mvc.SbpSubproduct
{
	public class SbpSubproductController
	{
		public delegate void DeletedEvent(int successFlag);
		public delegate void InsertedEvent(object newId);
		public delegate void UpdatedEvent(int successFlag);

		#region events

			public static event DeletedEvent onDeleted;
			public static event InsertedEvent onInserted;
			public static event UpdatedEvent onUpdated;

		#endregion
		
		public SbpSubproductModel model { get; set; }

		#region constants
			public const string SBP_DELETE = "SbpSubproducts/delete";
			public const string SBP_INSERT = "SbpSubproducts/insert";
			public const string SBP_UPDATE = "SbpSubproducts/update";
		#endregion
		public void clearData()
		{
			if (this.model == null)
				this.model = new SbpSubproductModel ();
			else
			{
				model.sbpId = null;
				model.prdId = null;
				model.sbpName = null;
			}
		}
		
	#region insert/update/delete
		
		/// <summary>
		/// Being async void, this method cannot be awaited by callers; the onDeleted event is the
		/// only signal that the request finished.
		/// </summary>
		public async void delete()
		{
			RequestCallback callback = new RequestCallback(await ConnectionManagerAction.Call(SBP_DELETE, new object[]{ model.sbpId }));
			int successFlag = callback.GetResult<int>();
	
			deleteCallback(successFlag);
		}
		
		public async void insert()
		{
		    RequestCallback callback = new RequestCallback(await ConnectionManagerAction.Call (SBP_INSERT, new object[]
		    {
		        model.prdId, model.sbpName
		    }));
			var id = callback.GetResult<object>();

			insertCallback (id);
		}
		
		public async void update()
		{
		    RequestCallback callback = new RequestCallback(await ConnectionManagerAction.Call (SBP_UPDATE, new object[]
		    {
		        model.sbpId, model.prdId, model.sbpName
		    }));
			int successFlag = callback.GetResult<int>();
		
			updateCallback(successFlag);
		}

	#endregion
		
	#region constructors and initialization
		
		public SbpSubproductController()
		{
			this.initialize();
		}
		
		/// <summary>
		/// Uses the cached "sbp" model for this id if there is one. Otherwise it builds a model
		/// holding only sbpId, parsed from the id's text, so id "7" gives sbpId 7.
		/// </summary>
		public SbpSubproductController(object id)
		{
			this.model = Model.getModel<SbpSubproductModel>("sbp", id);
			if (this.model == null)
			{
				this.model = new SbpSubproductModel(null);
				this.model.sbpId = int.Parse(id.ToString());
			}
	
			this.initialize();
		}
		
		public SbpSubproductController(SbpSubproductModel model)
		{
			this.model = model;
			
			this.initialize();
		}
		
		public SbpSubproductController(object[] arrData)
		{
			// A null or empty array leaves model null until clearData or another assignment sets
			// it.
			if (arrData != null && arrData.Length > 0)
				this.model = new SbpSubproductModel (arrData);
			
			this.initialize();
		}
		
		private void initialize()
		{
		}

    #endregion
		
	#region callbacks
		
		/// <summary>
		/// Only a flag above zero removes the model, first from the shared Model registry and then
		/// from the SQLite table.
		/// </summary>
		private void deleteCallback(int successFlag)
		{
			if (successFlag > 0)
			{
				Model.delete(model);
				model.delete();
			}
			if (successFlag > 0 && onDeleted != null)
				onDeleted(successFlag);
		}

		private void insertCallback(object id)
		{
			// The reply must be a boxed int above zero. A long, a string such as "5", or 0 returns
			// without storing anything or raising onInserted.
			if (!(id is int) || (int)id <= 0)
				return;
			this.model.sbpId = int.Parse(id.ToString());
			Model.insert(this.model);
	
			if (onInserted != null)
				onInserted (id);
		}

		private void updateCallback(int successFlag)
		{
			if (successFlag > 0 && onUpdated != null)
				onUpdated(successFlag);
		}
		
	#endregion
		
	public override string ToString()
	{
		try
		{
			return model.ToString();
		}
		catch(Exception e)
		{
			// Falls back to the type name when model.ToString throws, for example when model is
			// null.
			return base.ToString ();
		}
	}
	}
}
