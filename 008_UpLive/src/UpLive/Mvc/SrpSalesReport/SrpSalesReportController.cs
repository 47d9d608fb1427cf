/*
 * Sends delete, insert and update requests for one sales report record to the server and awaits
 * each reply. The result goes to a private callback that, on success, changes the local copy and
 * raises a static event. The model property holds the record and is filled by one of four
 * constructors. The public operations are async void and cannot be awaited, so the events are the
 * only sign of completion.
 */
using System;

using ValmeNia;
using telneza.connectionManager.action;
using telneza.data.model;
using telneza.requests.structures;

using UpLive.Mvc.SrpSalesReport;

namespace UpLive.Mvc.SrpSalesReport
{
    public class SrpSalesReportController
    {
        #region public constants
        #region requests [ const ] & [ get-set ]
        /// <summary>
        /// Paths passed to ConnectionManagerAction.Call; the value arrays built in delete, insert
        /// and update must keep their order.
        /// </summary>
        public const string SRP_DELETE = "SrpSalesReports/delete";
        public const string SRP_INSERT = "SrpSalesReports/insert";
        public const string SRP_UPDATE = "SrpSalesReports/update";
        #endregion
        #endregion
        #region public events
        #region event: deleted
        public delegate void DeletedEvent(int successFlag);
        /// <summary>
        /// Static events are shared by every instance, so a subscriber hears every controller's
        /// results.
        /// </summary>
        public static event DeletedEvent onDeleted;
        #endregion
        #region event: inserted
        public delegate void InsertedEvent(object newId);
        public static event InsertedEvent onInserted;
        #endregion
        #region event: updated
        public delegate void UpdatedEvent(int successFlag);
        public static event UpdatedEvent onUpdated;
        #endregion
        #endregion
        #region public properties
        #region model
        /// <summary>
        /// Null after the parameterless constructor or an empty array; the request methods read it
        /// unchecked.
        /// </summary>
        public SrpSalesReportModel model
        {
            get;
            set;
        }
        #endregion
        #endregion
        #region constructors
        #region public
        public SrpSalesReportController()
        {
            initialize();
        }

        public SrpSalesReportController(object id)
        {
            // Falls back to a blank model carrying only the parsed key when the lookup under srp
            // finds nothing; "15" gives srpId 15, "abc" throws FormatException.
            model = Model.getModel<SrpSalesReportModel>("srp", id);
            if (model == null)
            {
                model = new SrpSalesReportModel(null);
                model.srpId = int.Parse(id.ToString());
            }

            initialize();
        }

        public SrpSalesReportController(SrpSalesReportModel model)
        {
            this.model = model;
            initialize();
        }

        public SrpSalesReportController(object[] arrData)
        {
            if (arrData != null && arrData.Length > 0)
            {
                model = new SrpSalesReportModel(arrData);
            }

            initialize();
        }
        #endregion
        #endregion
        #region public methods
        #region clear data
        public void clearData()
        {
            // A null model is replaced by a fresh one; otherwise the same instance is kept and all
            // eleven values are set to null.
            if (model == null)
                model = new SrpSalesReportModel();
            else
            {
                model.srpId = null;
                model.srpReg = null;
                model.srpDdd = null;
                model.srpSupervisor = null;
                model.srpPromoter = null;
                model.srpSubProduct = null;
                model.srpYear = null;
                model.srpMonth = null;
                model.srpDate = null;
                model.srpWeek = null;
                model.srpValue = null;
            }
        }
        #endregion
        #region model operations
        #region delete
        public async void delete()
        {
            // Sends only the key and waits for an int flag before touching anything.
            var res = new RequestCallback(await ConnectionManagerAction.Call(SRP_DELETE, new object[] { model.srpId }));
            deleteCallback(res.GetResult<int>());
        }
        #endregion
        #region insert
        public async void insert()
        {
            // Sends the ten data fields without the key, which comes back as the reply, in the
            // positional order the server reads.
            var res = new RequestCallback(await ConnectionManagerAction.Call(SRP_INSERT, new object[] { model.srpReg,model.srpDdd,model.srpSupervisor,model.srpPromoter,model.srpSubProduct,model.srpYear,model.srpMonth,model.srpDate,model.srpWeek,model.srpValue }));
            var id = res.GetResult<object>();
            insertCallback(id);
        }
        #endregion
        #region update
        public async void update()
        {
            // Same ten fields as insert, with the key placed first.
            var res = new RequestCallback(await ConnectionManagerAction.Call(SRP_UPDATE, new object[] { model.srpId,model.srpReg,model.srpDdd,model.srpSupervisor,model.srpPromoter,model.srpSubProduct,model.srpYear,model.srpMonth,model.srpDate,model.srpWeek,model.srpValue }));
            updateCallback(res.GetResult<int>());
        }
        #endregion
        #endregion
        #endregion
        #region private methods
        #region initialize
        private void initialize()
        {}
        #endregion
        #region callbacks
        #region delete
        /// <summary>
        /// Only a positive flag is announced, after the local row is removed.
        /// </summary>
        private void deleteCallback(int successFlag)
        {
            // A flag of 2 removes the row and raises onDeleted with 2; 0 or -1 changes nothing.
            if (successFlag > 0)
            {
                Model.delete(model);
                model.delete();
            }
            if (successFlag > 0 && onDeleted != null)
                onDeleted(successFlag);
        }
        #endregion
        #region insert
        /// <summary>
        /// The id is assigned before Model.insert so the local row is saved with its server key. An
        /// id that is no positive integer returns before anything is stored or announced.
        /// </summary>
        private void insertCallback(object id)
        {
            // A boxed int 40 sets srpId to 40 and is announced; a string "40" or a long fails the
            // is int test and is ignored.
            if (!(id is int) || (int)id <= 0)
                return;
            model.srpId = int.Parse(id.ToString());
            Model.insert(model);
            if (onInserted != null)
                onInserted(id);
        }
        #endregion
        #region update
        private void updateCallback(int successFlag)
        {
            // Raises onUpdated only; the local model is not written back on this path.
            if (successFlag > 0 && onUpdated != null)
                onUpdated(successFlag);
        }
        #endregion
        #endregion
        #endregion
        #region class overrides
        public override string ToString()
        {
            try
            {
                // A null model throws here, and the catch returns the controller's default text
                // instead.
                return model.ToString();
            }
            catch (Exception)
            {
                return base.ToString();
            }
        }
        #endregion
    }
}
