/*
 * Loads every location row from the local SQLite store, returning an empty list instead of
 * throwing when the read fails.
 */
namespace UpLive.Collection.Lct
{
    using System;
    using System.Collections.Generic;
    using telneza.data.model;
    using telneza.data.sqlite;
    using UpLive.Mvc.LctLocation;

    public static class CollectionLct
    {
        public static List<LctLocationModel> all()
        {
            // Starts empty so that a failed read returns an empty list, not null.
            var collectionLocations = new List<LctLocationModel>();

            try
            {
                collectionLocations = SQLiteModel.all<LctLocationModel>();

                return collectionLocations;
            }
            catch (Exception)
            {
                return collectionLocations;
            }
        }
    }
}
