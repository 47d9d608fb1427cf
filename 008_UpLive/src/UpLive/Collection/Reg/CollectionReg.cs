/*
 * Loads all region rows and by default inserts a placeholder region named "Todas Regiões" at index
 * 0; pass firstNull false to omit it.
 */
using UpLive.Mvc.RegRegion;
using System.Collections.Generic;

using telneza.data.sqlite;

namespace UpLive.Collection.Reg
{
    public static class CollectionReg 
    {
        public static List<RegRegionModel> all(bool firstNull = true)
        {
			List<RegRegionModel> retorno = SQLiteModel.all<RegRegionModel>();
			if (firstNull) {
                retorno.Insert (0, new RegRegionModel () { reg_name = "Todas Regiões" });
			}

			return retorno;
        }
    }
}
