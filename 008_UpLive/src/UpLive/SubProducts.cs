/*
 * Returns subproduct rows linked to one product's id, or every subproduct row when the product is
 * null.
 */
namespace UpLive
{
	using System.Collections.Generic;

	using PclData.Business.Database;

	using PclData.Entities;
	using MiviTec.Database;

	public static class SubProducts
	{
		public static List<sbp_subproduct> GetFromProduct(IDatabaseEntity product)
		{
			if (product != null)
			{
				return DbContext.GetListLinq<sbp_subproduct>(s => s.prd_id == product.GetId());
			}

			return DbContext.GetList<sbp_subproduct>();
		}
	}
}
