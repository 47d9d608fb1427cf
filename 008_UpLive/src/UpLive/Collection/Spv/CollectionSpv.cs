/*
 * Looks up the spv_supervisor row whose usr_promoter matches a given promoter and returns either
 * its supervisor or its station.
 */
using System;

using telneza.data.sqlite;
using UpLive.Mvc.SpvSupervisor;

namespace UpLive.Collection.Spv
{
    public static class CollectionSpv
    {
        public static Int32? SupervisorByPromoter(Int32? promoter)
        {
            SpvSupervisorModel spvSup = SQLiteModel.getObjectByProperty<SpvSupervisorModel> ("usr_promoter", promoter);
            return spvSup != null ? spvSup.usrSupervisor : null;
        }
        public static Int32? GetStationFromPromoter(Int32? promoter)
        {
            try
            {
                SpvSupervisorModel spvSup = SQLiteModel.getObjectByProperty<SpvSupervisorModel> ("usr_promoter", promoter);
                // No matching row gives 0 here, not null as in SupervisorByPromoter, and any query
                // failure also gives 0.
                return spvSup != null ? spvSup.stnId : 0;
            }
            catch (Exception) 
            {
                return 0;
            }
        }
    }
}
