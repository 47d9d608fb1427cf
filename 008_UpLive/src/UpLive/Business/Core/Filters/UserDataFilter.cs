/*
 * Keeps the user's current filter choices as typed values that outside code can read but change
 * only through the Set methods. Each object setter takes a picker's selected item and keeps it
 * only when its runtime type matches. The two date setters store whatever they are given.
 */
using System;
using MiviTec.Database;

namespace UpLive.Business.Core.Filters
{
    /// <summary>
    /// What the user chose in the filter pickers; a picker item that is not of the field's type
    /// (the empty "all" entry) leaves the field null.
    /// </summary>
    public class UserDataFilter
    {
        public reg_region Region { get; private set; }
        public cty_city Ddd { get; private set; }
        public usr_user Supervisor { get; private set; }
        public usr_user Promoter { get; private set; }
        public prd_product Product { get; private set; }
        public vlr_value_range ValueRange { get; private set; }
        public DateTime? DateFrom { get; private set; }
        public DateTime? DateTo { get; private set; }

        /// <summary>
        /// The as cast also gives null for a null argument, so passing null or an object of another
        /// type clears the field and never throws.
        /// </summary>
        public void SetRegion(object region)
        {
            Region = region as reg_region;
        }

        public void SetDdd(object ddd)
        {
            Ddd = ddd as cty_city;
        }

        public void SetSupervisor(object supervisor)
        {
            // Supervisor and Promoter share the usr_user type, so neither setter tells a
            // supervisor from a promoter; it keeps any user it is given.
            Supervisor = supervisor as usr_user;
        }

        public void SetPromoter(object promoter)
        {
            Promoter = promoter as usr_user;
        }

        public void SetProduct(object product)
        {
            Product = product as prd_product;
        }

        public void SetValueRange(object valueRange)
        {
            ValueRange = valueRange as vlr_value_range;
        }

        public void SetDateFrom(DateTime? date)
        {
            DateFrom = date;
        }

        public void SetDateTo(DateTime? date)
        {
            DateTo = date;
        }
    }
}
