using UpLive.Mvc.PrdProduct;
using System.Collections.Generic;

using telneza.data.sqlite;

namespace UpLive.Collection.Prd
{
    public static class CollectionPrd
    {
        /// <summary>
        /// With firstNull set, index 0 holds a placeholder product.
        /// </summary>
        public static List<PrdProductModel> all(bool firstNull = true)
        {
			List<PrdProductModel> retorno = SQLiteModel.all<PrdProductModel>();
			if (firstNull) {
                retorno.Insert (0, new PrdProductModel () { prd_name = "Todos Produtos" });
			}

			return retorno;
        }
    }
}
