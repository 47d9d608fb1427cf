/*
 * Fetches user rows from SQLite for name lookups, login lookups and promoter or supervisor lists.
 * The list methods select by prm_id permission value or through spv_supervisor links, ordered by
 * usr_name, and put a placeholder user at index 0 unless firstNull is false, so a list shows an
 * all-entries choice first. Single-row lookups catch exceptions and return an empty string or null
 * instead.
 */
using System;
using UpLive.Mvc.UsrUser;
using UpLive.Business.Core.Login;
using System.Collections.Generic;

using telneza.data.sqlite;

namespace UpLive.Collection.Usr
{
	public static class CollectionUsr
    {
		public static String NameById (Int32? id)
		{
			try 
			{
                UsrUserModel user = SQLiteModel.getObjectByProperty<UsrUserModel>("usr_id", id);
                // No matching user yields String.Empty, the same result as a query failure.
                return user != null ? user.usrName : String.Empty;
			}
            catch (Exception) 
			{
				return String.Empty;
			}
		}
        public static UsrUserModel UserByLogin(String login)
        {
            try 
			{
                return SQLiteModel.getObjectByProperty<UsrUserModel>("usr_login", login);
			} 
			catch (Exception)
			{
				return null;
			}
        }

		public static List<UsrUserModel> promoters (bool firstNull = true)
		{
            List<UsrUserModel> retorno = SQLiteModel.getObjectsByProperty<UsrUserModel> ("prm_id", LoginController.Permissions.Promoter, "usr_name");
			if (firstNull) {
                retorno.Insert (0, new UsrUserModel () { usr_name = "Todos Promotores" });
			}

			return retorno;
		}
        public static List<UsrUserModel> promotersBySupervisor(Int32? usrSupervisor, bool firstNull = true)
        {
            // A null usrSupervisor makes ifnull compare usr_supervisor with itself, so promoters
            // of every supervisor with a non-null usr_supervisor are returned.
            List<UsrUserModel> retorno = SQLiteModel.getObjectsByQuery<UsrUserModel> ("select * from usr_user where usr_id in (select usr_promoter from spv_supervisor where usr_supervisor = ifnull(?, usr_supervisor)) order by usr_name", usrSupervisor);
            if (firstNull) {
                retorno.Insert (0, new UsrUserModel () { usr_name = "Todos Promotores" });
            }

            return retorno;
        }
        public static List<UsrUserModel> supervisors(bool firstNull = true)
        {
            List<UsrUserModel> retorno = SQLiteModel.getObjectsByProperty<UsrUserModel>("prm_id", LoginController.Permissions.Supervisor, "usr_name");
            if (firstNull)
            {
                retorno.Insert(0, new UsrUserModel() { usr_name = "Todos Supervisores" });
            }

            return retorno;
        }
        public static List<UsrUserModel> supervisorsByRegionAndDDD(Int32 regId, Int32 ddd)
        {
            // If either filter is positive, ddd wins: regId 3 with ddd 11 runs the cty_ddd query
            // with 11, while regId 3 with ddd 0 runs the region query with 3.
            if (regId > 0 || ddd > 0) {
				String queryDd = "select * from usr_user where usr_id in (select distinct usr_supervisor from spv_supervisor spv where stn_id in (select stn.stn_id from stn_station stn join are_area are on stn.are_id = are.are_id join cty_city cty on cty.cty_id = are.cty_id where cty.cty_ddd = ?))";
				String queryReg = "select * from usr_user where usr_id in (select distinct usr_supervisor from spv_supervisor spv where stn_id in (select stn.stn_id from stn_station stn join are_area are on stn.are_id = are.are_id join cty_city cty on cty.cty_id = are.cty_id join sta_state sta on sta.sta_id = cty.sta_id join reg_region reg on reg.reg_id = sta.reg_id where reg.reg_id = ?))";
				List<UsrUserModel> retorno = SQLiteModel.getObjectsByQuery<UsrUserModel> (ddd > 0 ? queryDd : queryReg, ddd > 0 ? ddd : regId);
				// This path always adds the placeholder, since the method has no firstNull flag.
				retorno.Insert (0, new UsrUserModel () { usr_name = "Todos Supervisores" });

				return retorno;
			}

            // With both filters zero or negative, it falls back to every supervisor, including
            // that method's default placeholder.
            return supervisors();
        }
    }
}
