//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
// IMPORTS
//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
using telneza.data.sqlite;
using System.Collections.Generic;
using UpLive.Mvc.SbpSubproduct;

namespace UpLive.Collection.Sbp
{
	public static class CollectionSbp
	{
		public static List<SbpSubproductModel> all()
        {
			// Returns every SbpSubproductModel row in the local SQLite store. No filter or
			// ordering is applied here.
			return SQLiteModel.all<SbpSubproductModel>();
		}
	}
}
