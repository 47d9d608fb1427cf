/*
 * Fetches sales data from the server through ConnectionManagerAction and feeds it into local
 * storage and the sale behaviour. Each request method calls an endpoint with GET and reads the
 * reply through RequestCallback, as a ModelJSOn array or, for register, a string. A non-null array
 * goes to a private callback. updateInfoCallback writes the returned items through one SQLite
 * connection and raises onSalesInfoUpdated, while noSalesTodayCallback hands data to
 * BehaviourSale.noSales and raises onNoSalesDataUpdated. register sends a batch, refreshes through
 * update and reports rejected numbers. The events are static, so subscribers hear results from
 * every instance.
 */
using ValmeNia;
using telneza.connectionManager.action;
using telneza.requests.structures;
using System;
using UpLive.UI;
using UpLive.Behaviour.User;
using System.Threading.Tasks;
using telneza.data.model;
using UpLive.Behaviour.Sale;
using telneza.data.sqlite;
using UpLive.Util.DataState;


namespace UpLive.Requests
{
                /// <summary>
                /// Holds no instance state, so any instance serves as well as another; only the
                /// static events are shared.
                /// </summary>
                public class RequestSal
                {
                                /// <summary>
                                /// Endpoint paths passed to ConnectionManagerAction.Call as the
                                /// action to invoke.
                                /// </summary>
                                private const string TODAY_SALES_BY_PRODUCT_SINTETIC = "SalSales/getTodaySalesByProductSintetic";
                                private const string TODAY_SALES_BY_PRODUCT_ANALYTIC = "SalSales/getTodaySalesByProduct";
                                private const string MONTH_SALES = "SalSales/getMonthSales";
                                private const string UPDATE_INFO = "SalSales/updateInfo";
                                private const string INSERT_BATCH = "SalSales/insertBatch";
                                private const string SALES = "SalSales/sales";
                                private const string SALES_TODAY = "SalSales/salesToday";
                                private const string SALES_NOT_TODAY = "SalSales/salesNotToday";

                                private delegate void SalesInserted(string flagSuccess);

                                public delegate void SalesInfoUpdatedEvent();
                                /// <summary>
                                /// Raised at the end of updateInfoCallback, after the returned
                                /// items are written and the database connection is disposed.
                                /// </summary>
                                public static event SalesInfoUpdatedEvent onSalesInfoUpdated;

                                private delegate Task SalesInfoUpdated(ModelJSOn[] data);

                                public delegate void CurrentSalesInformation(UtilDataItem[] data);

                                public delegate void SalesDataUpdatedEvent();
                                public static event SalesDataUpdatedEvent onSalesDataUpdated;

                                public delegate void NoSalesDataUpdatedEvent();
                                /// <summary>
                                /// Raised only after BehaviourSale.noSales has finished with the
                                /// reply from salesNotToday.
                                /// </summary>
                                public static event NoSalesDataUpdatedEvent onNoSalesDataUpdated;

                                private delegate Task NoSalesInfoUpdated(ModelJSOn[] data);

                                public RequestSal()
                                {
                                }

                                /// <summary>
                                /// The debugger steps over this method. update is awaited first, so
                                /// checkInvalidNumbers runs only after the refresh ends. An
                                /// exception from either call is caught and dropped, so the
                                /// returned task completes without fault.
                                /// </summary>
                                [System.Diagnostics.DebuggerStepThrough]
                                private async Task loadCallback(string invalidNumbers)
                                {
                                                try
                                                {
                                                                await update();
                                                                BehaviourSale.checkInvalidNumbers(invalidNumbers);
                                                }
                                                catch (Exception)
                                                {

                                                }
                                }
                                private async Task noSalesTodayCallback(ModelJSOn[] data)
                                {
                                                // Awaited before the event fires, so subscribers run
                                                // after noSales has handled the data.
                                                await BehaviourSale.noSales(data);
                                                if (onNoSalesDataUpdated != null)
                                                               onNoSalesDataUpdated();
                                }

                                /// <summary>
                                /// Opens one connection per call and shares it across all items in
                                /// order. A null array writes nothing, but the event is still
                                /// raised.
                                /// </summary>
                                private void updateInfoCallback(ModelJSOn[] jsonData)
                                {
                                                var db = new SQLiteData();
                                                // The using block disposes the connection once the
                                                // loop ends, so the event below fires with the
                                                // connection already closed.
                                                using (var connection = db?.getDb())
                                                {
                                                                if (jsonData != null)
                                                                               foreach (var item in jsonData)
                                                                                              item.initializeData(connection);
                                                }

                                                if (onSalesInfoUpdated != null)
                                                               onSalesInfoUpdated();
                                }




                                /// <summary>
                                /// The seven filters travel as one object array in this fixed
                                /// order, with null for any unset int filter. Reordering it changes
                                /// which value lands in which position.
                                /// </summary>
                                public async Task sales(string dateMin, string dateMax, int? regId, int? salDdd, int? supId, int? prdId, int? usrId)
                                {
                                                var requestCall = await ConnectionManagerAction.Call(SALES, new object[] {
                                                                dateMin, dateMax, regId, salDdd, supId, prdId, usrId
                                                }, RequestData.HTTP_VERB.GET, requestLoose: false);

                                                var request = new RequestCallback(requestCall);
                                                // A null result means no readable reply. The user
                                                // then gets a warning alert instead of a refresh,
                                                // and onSalesInfoUpdated is not raised.
                                                var jsonData = request.GetResult<ModelJSOn[]>();
                                                if (jsonData != null)
                                                               updateInfoCallback(jsonData);
                                                else
                                                               await UiAlertManager.Warning("Falha na requisição...");
                                }

                                public async Task salesToday()
                                {
                                                // Sends only the current user's id from
                                                // BehaviourUser. The server reply is handled the
                                                // same way as in sales.
                                                var requestCall = await ConnectionManagerAction.Call(SALES_TODAY, UpLive.Behaviour.User.BehaviourUser.id, RequestData.HTTP_VERB.GET, requestLoose: false);

                                                var request = new RequestCallback(requestCall);
                                                var jsonData = request.GetResult<ModelJSOn[]>();
                                                if (jsonData != null)
                                                               updateInfoCallback(jsonData);
                                                else
                                                               await UiAlertManager.Warning("Falha na requisição...");
                                }

                                public async Task salesNotToday()
                                {
                                                var requestCall = await ConnectionManagerAction.Call(SALES_NOT_TODAY, UpLive.Behaviour.User.BehaviourUser.id, RequestData.HTTP_VERB.GET, requestLoose: false);

                                                var request = new RequestCallback(requestCall);
                                                var jsonData = request.GetResult<ModelJSOn[]>();
                                                // Unlike salesToday, a null reply here shows no
                                                // warning and raises no event.
                                                if (jsonData != null)
                                                               await noSalesTodayCallback(jsonData);
                                }


                                [System.Diagnostics.DebuggerStepThrough]
                                public async Task update()
                                {
                                                // Uses the current user's id, like salesToday, but
                                                // stays silent on failure.
                                                var requestCall = await ConnectionManagerAction.Call(UPDATE_INFO, BehaviourUser.id, RequestData.HTTP_VERB.GET, requestLoose: false);
                                                var request = new RequestCallback(requestCall);
                                                var jsonData = request.GetResult<ModelJSOn[]>();

                                                // On a null reply nothing is written and
                                                // onSalesInfoUpdated is not raised.
                                                if (jsonData != null)
                                                               updateInfoCallback(jsonData);
                                }
                                [System.Diagnostics.DebuggerStepThrough]
                                public async Task<bool> register(string data)
                                {
                                                // The whole batch string is the single argument of a
                                                // GET call, and the reply is read as a string of
                                                // invalid numbers.
                                                var requestCall = await ConnectionManagerAction.Call(INSERT_BATCH, data, RequestData.HTTP_VERB.GET, requestLoose: false);
                                                var request = new RequestCallback(requestCall);
                                                var invalidNumbers = request.GetResult<string>();

                                                // Runs before the reply is examined, so local data
                                                // is refreshed whether the batch was fully accepted,
                                                // partly rejected or got no readable reply. An
                                                // exception thrown here propagates, and the batch
                                                // result is never returned.
                                                await update();
                                                // The server answers with the invalid numbers; an
                                                // empty reply means every sale in the batch was
                                                // accepted, so only then does this return true. A
                                                // null one is no readable answer.
                                                if (invalidNumbers == null)
                                                               return false;
                                                if (!String.IsNullOrEmpty(invalidNumbers))
                                                {
                                                                // A reply such as a list of rejected numbers is
                                                                // handed to BehaviourSale, and the method reports
                                                                // false although the rest of the batch may have been
                                                                // stored.
                                                                BehaviourSale.checkInvalidNumbers(invalidNumbers);
                                                                return false;
                                                }
                                                else
                                                               return true;
                                }

                }
}
