//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
// IMPORTS
//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
using telneza.data.sqlite;

using System.Collections.Generic;
using UpLive.Mvc.VlrValueRange;

namespace UpLive.Collection.Vlr
{
	public static class CollectionVlr
	{
        public static List<VlrValueRangeModel> byPrdId(int prdId)
		{
			// The column name is passed as a plain string and must match the stored column of
			// VlrValueRangeModel exactly. Only rows whose prd_id equals prdId are returned.
			return SQLiteModel.getObjectsByProperty<VlrValueRangeModel>("prd_id", prdId);
		}
	}
}
