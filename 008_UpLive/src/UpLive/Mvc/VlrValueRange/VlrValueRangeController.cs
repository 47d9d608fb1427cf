/*
 * Sends a VlrValueRangeModel's fields to remote delete, insert and update services, and on a
 * positive result mirrors the change into local storage and raises the matching static event. Each
 * service method awaits ConnectionManagerAction.Call, reads the result through RequestCallback,
 * and passes it to a private callback that decides whether the call succeeded. The events are
 * static, so every subscriber hears the results of every controller instance. The async void
 * methods return before the request completes, so results reach callers only through these events.
 */
using System;
using UpLive.Requests;
using ValmeNia;
using telneza.connectionManager.action;
using telneza.requests.structures;
using telneza.data.model;
using telneza.data.sqlite;

namespace UpLive.Mvc.VlrValueRange
{
	public class VlrValueRangeController
	{
		#region structures
		public delegate void DeletedEvent(int successFlag);
		public delegate void InsertedEvent(object newId);
		public delegate void UpdatedEvent(int successFlag);
		#endregion
		#region services
		public const String VLR_DELETE = "VlrValueRanges/delete";
		public const String VLR_INSERT = "VlrValueRanges/insert";
		public const String VLR_UPDATE = "VlrValueRanges/update";
		#endregion
		#region events
		public static event DeletedEvent onDeleted;
		public static event InsertedEvent onInserted;
		public static event UpdatedEvent onUpdated;
		#endregion
		#region variables
		public VlrValueRangeModel model { get; set; }
		#endregion
		#region construcotrs
		public VlrValueRangeController()
		{
			initialize();
		}

		/// <summary>
		/// Looks the record up by the vlr prefix and id; if none is found, creates an empty model
		/// whose vlrId is parsed from the id's text, e.g. "7" gives 7, and a non-numeric id makes
		/// Int32.Parse throw.
		/// </summary>
		public VlrValueRangeController(Object id)
		{
			model = Model.getModel<VlrValueRangeModel>(VlrValueRangeModel.PREFIX, id);
			if (model == null)
			{
				model = new VlrValueRangeModel();
				model.vlrId = Int32.Parse(id.ToString());
			}
			initialize();
		}

		public VlrValueRangeController(VlrValueRangeModel model)
		{
			this.model = model;
			initialize();
		}

		/// <summary>
		/// A null or empty array leaves model unset.
		/// </summary>
		public VlrValueRangeController(Object[] arrData)
		{
			if (arrData != null && arrData.Length > 0)
			{
				model = new VlrValueRangeModel(arrData);
			}
			initialize();
		}
		#endregion construcotrs
		#region queries
		/// <summary>
		/// Nulls each field on the existing model rather than replacing it, so handlers attached to
		/// the model's change events stay attached and are notified of each cleared field.
		/// </summary>
		public void clearData()
		{
			if (model == null)
				model = new VlrValueRangeModel();
			else
			{
				model.vlrId = null;
				model.prdId = null;
				model.vlrRange = null;
			}
		}
		#endregion queries
		#region services
		public async void delete()
		{
			// Only vlrId is sent to the delete service.
			ValmeNia.RequestCallback callback = new ValmeNia.RequestCallback(await ConnectionManagerAction.Call(VLR_DELETE, new Object[] { model.vlrId }, RequestData.HTTP_VERB.POST, false));
			int successFlag = callback.GetResult<int>();
			deleteCallback(successFlag);
		}

		public async void insert()
		{
			// The id is not sent; the server returns it and insertCallback stores it.
			ValmeNia.RequestCallback callback = new ValmeNia.RequestCallback(await ConnectionManagerAction.Call(VLR_INSERT, new Object[] { model.prdId, model.vlrRange }, RequestData.HTTP_VERB.POST, false));
			Object newId = callback.GetResult<Object>();
			insertCallback(newId);
		}

		public async void update()
		{
			ValmeNia.RequestCallback callback = new ValmeNia.RequestCallback(await ConnectionManagerAction.Call(VLR_UPDATE, new Object[] { model.vlrId, model.prdId, model.vlrRange }, RequestData.HTTP_VERB.POST, false));
			int successFlag = callback.GetResult<int>();
			updateCallback(successFlag);
		}

		#endregion services
		#region help
		private void initialize() { }

		/// <summary>
		/// A flag above zero removes the model from the Model registry and from SQLite before
		/// notifying; zero or a negative flag changes nothing and raises no event.
		/// </summary>
		private void deleteCallback(int successFlag)
		{
			if (successFlag > 0)
			{
				telneza.data.model.Model.delete(model);
				model.delete();
				if (onDeleted != null)
					onDeleted(successFlag);
			}
		}

		/// <summary>
		/// Accepts only a boxed int above zero: a result of 12 sets vlrId to 12 and registers the
		/// model, while 0, null or the string "12" return without any change.
		/// </summary>
		private void insertCallback(Object id)
		{
			if (!(id is int) || (int)id <= 0)
				return;
			model.vlrId = Int32.Parse(id.ToString());
			telneza.data.model.Model.insert(model);
			if (onInserted != null)
				onInserted(id);
		}

		/// <summary>
		/// Local data is not touched here; only onUpdated fires, and only when the flag is above
		/// zero.
		/// </summary>
		private void updateCallback(int successFlag)
		{
			if (successFlag > 0)
				if (onUpdated != null)
					onUpdated(successFlag);
		}

		/// <summary>
		/// Falls back to the default type name when model.ToString throws, for example when model
		/// is null.
		/// </summary>
		public override string ToString()
		{
			try
			{
				return model.ToString();
			}
			catch (Exception) { }
			return base.ToString();
		}
		#endregion
	}
}
