/*
 * Reads holiday rows from the local SQLite store through static helpers that never throw. They can
 * load every row, or check whether today's local date or a given DateTime has a matching year,
 * month and day row. Any exception is swallowed and becomes an empty list or false.
 */
namespace UpLive.Collection.Hly
{
    using System;
    using System.Collections.Generic;
    using telneza.data.model;
    using telneza.data.sqlite;
    using UpLive.Mvc.HlyHolyday;

    public static class CollectionHly
    {
        public static List<HlyHolydayModel> all()
        {
            // Starts as an empty list so that a failed read returns an empty list rather than
            // null.
            var collectionHolydays = new List<HlyHolydayModel>();

            try
            {
                collectionHolydays = SQLiteModel.all<HlyHolydayModel>();

                return collectionHolydays;
            }
            catch (Exception)
            {
                return collectionHolydays;
            }
        }

        public static bool IsTodayHolyday()
        {
            try
            {
                // strftime is given 'now' in local time, so "today" is the device's local date. The
                // query returns true only for an exact count of 1, so duplicate rows give false.
                var query = @"select count(0) from hly_holyday hly where hly_year = strftime('%Y', 'now', 'localtime') and hly_month = strftime('%m', 'now', 'localtime') and hly_date = strftime('%d', 'now', 'localtime');";
                return SQLiteModel.scalar(query) == 1;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsHolyday(DateTime date)
        {
            try
            {
                // The date parts are written as bare integers: a Month of 3 and a Day of 5 become
                // 3 and 5, without the zero padding that strftime gives in IsTodayHolyday.
                var query = string.Format("select count(0) from hly_holyday hly where hly_year = {0} and hly_month = {1} and hly_date = {2};", date.Year, date.Month, date.Day);
                // As with today's check, duplicate rows for one date make this return false.
                return SQLiteModel.scalar(query) == 1;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
