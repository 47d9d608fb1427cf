/*
 * Returns every area row from the SQLite store as AreAreaModel objects, with no filtering.
 */
using UpLive.Mvc.AreArea;
using System.Collections.Generic;

using telneza.data.sqlite;

namespace UpLive.Collection.Are
{
    public static class CollectionAre
    {
        public static List<AreAreaModel> all()
        {
            return SQLiteModel.all<AreAreaModel>();
        }
    }
}
