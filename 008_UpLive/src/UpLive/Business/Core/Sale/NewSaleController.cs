/*
 * Builds sales one at a time and queues them for sending, keeping all state in static fields that
 * every caller shares. Each setter creates the draft sale if none exists and then fills one field.
 * AddSale copies the draft into the queue only when all eight required fields are set, and it
 * leaves the draft in place, so later entries can reuse its values. SendSales posts the queue
 * through SalesRequester, and ProcessResult removes accepted sales from the queue and builds the
 * user message. FinishSales discards both the draft and the queue.
 */
using System;
using System.Collections.Generic;
using MiviTec.Database;
using PclData.Entities;
using System.Threading.Tasks;
using MiviTec.Entities.Sale;
using PclCommunication.Response;
using System.Collections.ObjectModel;
using PclCommunication.Response.Core;
using PclData.Business.Database;
using UpLive.Entities.NewSale;

namespace UpLive.Business.Core.Sale
{
    public static class NewSaleController
    {
        /// <summary>
        /// The draft sale. It is null until a setter first runs, and again after FinishSales.
        /// </summary>
        private static sal_sale CurrentSale;

        /// <summary>
        /// The queue of sales ready to send. It stays null until the first successful AddSale, and
        /// FinishSales sets it back to null.
        /// </summary>
        private static List<sal_sale> CurrentSales;

        /// <summary>
        /// Finds the supervisor row whose promoter is the logged-in user and copies its station,
        /// promoter and supervisor onto the draft. If no row matches, all three fields become null.
        /// </summary>
        private static void GetLoggedUserStation()
        {
            var supervisor = DbContext.GetObjectLinq<spv_supervisor>(s => s.usr_promoter.Value == Login.LoginController.Id);

            if (CurrentSale != null)
            {
                CurrentSale.stn_id = supervisor?.stn_id;

                CurrentSale.usr_id = supervisor?.usr_promoter;

                CurrentSale.usr_supervisor = supervisor?.usr_supervisor;
            }
        }

        /// <summary>
        /// Replaces the draft with an empty sale. Only promoters get it prefilled from their own
        /// supervisor row.
        /// </summary>
        private static void NewSale()
        {
            CurrentSale = new sal_sale();

            if (Login.LoginController.Permission == Login.LoginController.Permissions.Promoter)
            {
                GetLoggedUserStation();
            }
        }

        private static void CheckCurrentSale()
        {
            if (CurrentSale == null)
            {
                NewSale();
            }
        }

        /// <summary>
        /// Returns the expected phone-number length for the draft's station city: 9 when the city
        /// flag is 1 and 8 for any other flag value. It returns 0 when there is no positive station
        /// id or the station, area, city or flag is missing. A flag of -1 also returns 0.
        /// </summary>
        public static int GetLineLength()
        {
            var stationId = CurrentSale?.stn_id;

            if ((stationId ?? 0) <= 0)
            {
                return 0;
            }

            var station = DbContext.GetObjectLinq<stn_station>(s => s.stn_id == CurrentSale.stn_id);

            var nineDigits = station?.Area?.City?.cty_has_nine_digits;

            return (nineDigits ?? -1) == -1 ? 0 : (nineDigits ?? 0) == 1 ? 9 : 8;

        }

        public static void SetDdd(IDatabaseEntity item)
        {
            // Every setter first ensures a draft exists, so the setters can be called in any
            // order. Passing a null item clears the field.
            CheckCurrentSale();
            CurrentSale.sal_ddd = item?.GetId();
        }

        public static void SetDate(DateTime date)
        {
            CheckCurrentSale();
            CurrentSale.sal_timestamp = date;
        }

        public static void SetNumber(string number)
        {
            CheckCurrentSale();
            CurrentSale.sal_number = number;
        }

        public static void SetProduct(IDatabaseEntity item)
        {
            CheckCurrentSale();
            CurrentSale.sbp_id = item?.GetId();
        }

        /// <summary>
        /// Besides the promoter, this resets the station to the one from that promoter's supervisor
        /// row, or to null if there is none. It does not change the supervisor field.
        /// </summary>
        public static void SetPromoter(IDatabaseEntity item)
        {
            CheckCurrentSale();
            CurrentSale.usr_id = item?.GetId();

            var supervisor = DbContext.GetObjectLinq<spv_supervisor>(s => s.usr_promoter == CurrentSale.usr_id);
            CurrentSale.stn_id = supervisor?.stn_id;
        }

        public static void SetSupervisor(IDatabaseEntity item)
        {
            CheckCurrentSale();
            CurrentSale.usr_supervisor = item?.GetId();
        }

        /// <summary>
        /// Writes the same field as SetProduct, so whichever of the two runs last decides the
        /// value.
        /// </summary>
        public static void SetSubproduct(IDatabaseEntity item)
        {
            CheckCurrentSale();
            CurrentSale.sbp_id = item?.GetId();
        }

        public static void SetValueRange(IDatabaseEntity item)
        {
            CheckCurrentSale();
            CurrentSale.vlr_id = item?.GetId();
        }

        /// <summary>
        /// Copies the eight draft fields into a new sale, so later edits to the draft do not alter
        /// sales already queued.
        /// </summary>
        private static sal_sale Clone()
        {
            var newSale = new sal_sale()
            {
                usr_id = CurrentSale?.usr_id,
                sbp_id = CurrentSale?.sbp_id,
                stn_id = CurrentSale?.stn_id,
                vlr_id = CurrentSale?.vlr_id,
                sal_ddd = CurrentSale?.sal_ddd,
                sal_number = CurrentSale?.sal_number,
                sal_timestamp = CurrentSale?.sal_timestamp,
                usr_supervisor = CurrentSale?.usr_supervisor
            };

            newSale.LoadForeignKeys();
            return newSale;
        }

        private static void CheckList()
        {
            if (CurrentSales == null)
            {
                CurrentSales = new List<sal_sale>();
            }
        }

        /// <summary>
        /// False when there is no draft or any of the eight fields is null. These are the same
        /// fields that Clone copies.
        /// </summary>
        private static bool CheckCurrentSaleIntegrity()
        {
            if (CurrentSale == null)
            {
                return false;
            }

            return CurrentSale.sal_timestamp != null && CurrentSale.sal_ddd != null && CurrentSale.sal_number != null && CurrentSale.sbp_id != null && CurrentSale.stn_id != null && CurrentSale.usr_id != null && CurrentSale.usr_supervisor != null && CurrentSale.vlr_id != null;
        }

        public static bool AddSale()
        {
            if (CheckCurrentSaleIntegrity())
            {
                return Add();
            }

            return false;
        }

        /// <summary>
        /// Any exception from creating the queue, cloning or loading foreign keys is reported as
        /// false, and nothing is queued.
        /// </summary>
        private static bool Add()
        {
            try
            {
                CheckList();
                CurrentSales.Add(Clone());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void FinishSales()
        {
            CurrentSale = null;
            CurrentSales = null;
        }

        public static bool CanSendSales()
        {
            // A null queue gives null, which compares as false.
            return CurrentSales?.Count > 0;
        }

        public static async Task<BatchResponse<AppSaleResult>> SendSales()
        {
            return await SalesRequester.SendSales(CurrentSales);
        }

        /// <summary>
        /// With transport errors, nothing is removed from the queue and every error message is
        /// joined into the Error result.
        /// </summary>
        public static NewSaleResult ProcessResult(BatchResponse<AppSaleResult> result)
        {
            if (result.HasErrors)
            {
                string errors = "Falha na operaçãom as vendas NÃO foram inseridas!\n";

                foreach (OperationError error in result.Errors)
                {
                    errors += $"{error.Message}\n";
                }

                return new NewSaleResult()
                    {
                        Status = NewSaleResult.Result.Error,
                        Message = errors
                    };
            }

            string messageErrors = "Algumas linhas informadas já existiam em nossa base e não foram registradas:\n";
            string messageSuccess = "Vendas registradas com sucesso";

            // Each sale with Success equal to 1 is removed from the queue. Every other sale is
            // kept and listed with its message.
            foreach (var sale in result.Entities)
            {
                if (sale.Success == 1)
                {
                    RemoveSale(sale);
                }
                else
                {
                    messageErrors += $"{sale.GetNumber} - {sale.GetMessage()}\n";
                }
            }

            // Reports Success only when the queue is empty. For example, with two sales queued and
            // both accepted, the count drops to 0. A null queue never matches, so it falls through
            // to SomeRepeatedLines.
            if (CurrentSales?.Count == 0)
            {

                return new NewSaleResult()
                {
                    Message = messageSuccess,
                    Status = NewSaleResult.Result.Success
                };
            }

            return new NewSaleResult()
                {
                    Message = messageErrors,
                    Status = NewSaleResult.Result.SomeRepeatedLines,
                };
        }

        /// <summary>
        /// Removes only the first queued sale that the result reports as equal, so each result
        /// removes at most one entry.
        /// </summary>
        private static void RemoveSale(AppSaleResult sale)
        {
            for (int i = 0; i < CurrentSales?.Count; i++)
            {
                if (sale.Equals(CurrentSales[i]))
                {
                    CurrentSales.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Sorts the queue itself in place, then copies it into a new collection. The collection is
        /// empty when there is no queue.
        /// </summary>
        public static ObservableCollection<sal_sale> GetSales()
        {
            var result = new ObservableCollection<sal_sale>();

            CurrentSales?.Sort();

            if (CurrentSales != null)
            {
                foreach (var sale in CurrentSales)
                {
                    result.Add(sale);
                }
            }

            return result;
        }
    }
}
