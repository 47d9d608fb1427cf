/*
 * Loads value-range rows whose vlr_state is 1. When a product is given, only rows with that
 * product's id are returned; otherwise rows for every product are returned.
 */
namespace UpLive.Business.Data
{
	using System.Collections.Generic;

	using PclData.Business.Database;

	using PclData.Entities;
	using MiviTec.Database;

	public static class ValueRanges
    {

		public static List<vlr_value_range> GetListFromProduct(IDatabaseEntity product)
		{
			if (product != null)
			{
				return DbContext.GetListLinq<vlr_value_range>(v => v.prd_id == product.GetId() && v.vlr_state == 1);
			}
			else
			{
				return DbContext.GetListLinq<vlr_value_range>(v => v.vlr_state == 1);
			}
		}
    }
}
