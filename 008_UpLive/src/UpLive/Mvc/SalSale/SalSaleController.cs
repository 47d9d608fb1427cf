/*
 * Wraps one SalSaleModel and sends its delete, insert and update to the server through
 * ConnectionManagerAction, posting the model's fields as a positional argument array to a fixed
 * route. Each operation awaits the reply, reads a result from a RequestCallback and hands it to a
 * private callback that may update the shared Model store and then raise an event. The events are
 * static, so every subscriber hears the outcome of every controller instance. The constructors
 * take the model from the store by id, from an existing model or from a raw data array.
 */
namespace UpLive.Mvc.SalSale
{
#region imports
using System;
using telneza.data.model;
using telneza.util.strings;
using telneza.requests.structures;
using telneza.connectionManager.action;
using ValmeNia;
#endregion
public class SalSaleController
{
	public delegate void DeletedEvent(int successFlag);
	public delegate void InsertedEvent(Object newId);
	public delegate void UpdatedEvent(int successFlag);

	public static event DeletedEvent onDeleted;
	public static event InsertedEvent onInserted;
	public static event UpdatedEvent onUpdated;
	
	public const string SAL_DELETE = "SalSales/delete";
	public const string SAL_INSERT = "SalSales/insert";
	public const string SAL_UPDATE = "SalSales/update";

	public SalSaleModel model
	{ get; set; }


	public SalSaleController()
    {
        initialize();
    }    
	public SalSaleController(Object id)
    {
        // When the store has no "sal" entry for this id, a blank model is built with only salId
        // set, so the id must parse as an int or int.Parse throws.
        model = Model.getModel<SalSaleModel>("sal", id);
        if (model == null)
        {
            model = new SalSaleModel(null);
            model.salId = int.Parse(id.ToString());
        }
        initialize();
    }	
    public SalSaleController(SalSaleModel model)
    {
        this.model = model;
        initialize();
    }	
    public SalSaleController(object[] arrData)
    {
        // A null or empty array leaves model null; clearData creates one later.
        if (arrData != null && arrData.Length > 0)
        {
            model = new SalSaleModel(arrData);
        }
        initialize();
    }

	public void clearData()
    {
        if (model == null)
            model = new SalSaleModel();
        else
        {
            model.salId = null;
            model.usrId = null;
            model.usrSupervisor = null;
            model.stnId = null;
            model.sbpId = null;
            model.vlrId = null;
            model.salDdd = null;
            model.salNumber = null;
            model.salDate = null;
            model.salYear = null;
            model.salMonth = null;
            model.salTimestamp = null;
        }
    }
	
	/// <summary>
	/// Being async void, callers cannot await this or catch its exceptions; the static events are
	/// the only way to learn the result.
	/// </summary>
	public async void delete()
    {
        RequestCallback rcReturn = new RequestCallback(await ConnectionManagerAction.Call(SAL_DELETE, new object[] { model.salId }, RequestData.HTTP_VERB.POST, false));
        int iSuccessFlag = rcReturn.GetResult<int>();
         deleteCallback(iSuccessFlag);
    }
    public async void insert()
    {
        // Argument order must match the server's insert route, and salId is left out because the
        // server supplies it. Dates go unpadded, so month 3 day 5 gives "-3-5"; the timestamp uses
        // invariant culture while the date uses the current one.
        RequestCallback rcReturn = new RequestCallback(await ConnectionManagerAction.Call(SAL_INSERT, new object[] { model.usrId, model.usrSupervisor, model.stnId, model.sbpId, model.vlrId, model.salDdd, model.salNumber, model.salDate.HasValue ? model.salDate.Value.ToString("yyyy-M-d") : null, model.salYear, model.salMonth, model.salTimestamp.HasValue ? model.salTimestamp.Value.ToString("yyyy-M-d HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) : null }, RequestData.HTTP_VERB.POST, false));
        object oNewId = rcReturn.GetResult<object>();
         insertCallback(oNewId);
    }
	public async void update()
	{
        // Same order as insert, with salId added first.
        RequestCallback rcReturn = new RequestCallback(await ConnectionManagerAction.Call(SAL_UPDATE, new object[] { model.salId, model.usrId, model.usrSupervisor, model.stnId, model.sbpId, model.vlrId, model.salDdd, model.salNumber, model.salDate.HasValue ? model.salDate.Value.ToString("yyyy-M-d") : null, model.salYear, model.salMonth, model.salTimestamp.HasValue ? model.salTimestamp.Value.ToString("yyyy-M-d HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) : null }, RequestData.HTTP_VERB.POST, false));
        int iSuccessFlag = rcReturn.GetResult<int>();
         updateCallback(iSuccessFlag);
    }

    public string modelData
    {
        get
        {
            try
            {
                string sReturn = "{0}.{1}.{2}.{3}.{4}.{5}.{6}.{7}@";
                // A null salDate makes .Value throw, which the catch turns into an empty string; a
                // null stnId prints as the word "null" while other nulls print as nothing.
                sReturn = string.Format(sReturn, model.usrId, model.usrSupervisor, (!model.stnId.HasValue) ? "null" : model.stnId.ToString(), model.sbpId, model.vlrId, model.salDdd, model.salNumber, UtilString.formatDatetimeToServer(model.salDate.Value));
                return sReturn;
            }
            catch (Exception) { return string.Empty; }
        }
    }
    public string dateValue
    {
        get
        {
            try { return UtilString.formatDatetimeToBrazil(model.salDate, false, false); }
            catch (Exception) { return string.Empty; }
        }
    }
    public string stringValue
    {
        get
        {
            try { return this.ToString(); }
            catch (Exception) { return string.Empty; }
        }
    }
		

    private void initialize()
    {
    }
    private void deleteCallback(int successFlag)
    {
        // Only a positive flag removes the model from the store and from itself, and only then is
        // onDeleted raised.
        if (successFlag > 0)
        {
            Model.delete(model);
            model.delete();
        }
        if (successFlag > 0 && onDeleted != null)
            onDeleted(successFlag);
    }
    private void insertCallback(Object id)
    {
        // Only a positive id is a new key; an error code or any other answer leaves the record
        // neither stored nor announced.
        if (!(id is int) || (int)id <= 0)
            return;
        // id is already known to be a positive int here, so the parse round-trips it.
        this.model.salId = int.Parse(id.ToString());
        Model.insert(this.model);
        if (onInserted != null)
            onInserted(id);
    }
    private void updateCallback(int successFlag)
    {
        // Unlike delete and insert, a successful update leaves the Model store untouched and only
        // raises the event.
        if (successFlag > 0 && onUpdated != null)
            onUpdated(successFlag);
    }
	public override string ToString()
	{
		try
        {
            // A null model throws here and falls back to the type name.
            return this.model.ToString();
        }
        catch (Exception) { return base.ToString(); }
	}
}
}
