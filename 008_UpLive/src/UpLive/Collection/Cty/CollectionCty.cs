/*
 * Reads city rows from SQLite to answer questions about cty_ddd values: the distinct list per
 * region, the value for a station or for a promoter's station, and whether a city has nine digits.
 * Every method wraps its query in try/catch and turns any exception into a fixed fallback (an
 * empty list, 0, or true), so callers never see database errors. Several queries reach a
 * promoter's city through spv_supervisor, then stn_station, are_area and cty_city, keyed by
 * BehaviourUser.id or a given user id.
 */
using System;
using UpLive.Mvc.CtyCity;
using System.Collections.Generic;

using telneza.data.sqlite;
using UpLive.Behaviour.User;

namespace UpLive.Collection.Cty
{
	public static class CollectionCty
	{
        public static List<CtyCityModel> getDddByRegion(Int32? region, bool firstNull = true)
        {
            try 
            {
				// When region is null, ifnull makes the filter compare reg_id with itself, so
				// states of every region with a non-null reg_id are included.
				List<CtyCityModel> retorno = SQLiteModel.getObjectsByQuery<CtyCityModel>("select distinct cty_ddd from cty_city where sta_id in (select sta_id from sta_state where reg_id = ifnull(?, reg_id)) order by 1", region);
                if (firstNull)
                {
                    // The placeholder at index 0 carries only a name and no cty_ddd, so list
                    // consumers see it before the real values.
                    retorno.Insert(0, new CtyCityModel() { ctyName = "Todos Ddds" });
                }

				return retorno;
            } 
            catch (Exception)
            {
                return new List<CtyCityModel>();
            }
        }
        public static Int32 DddByStation(Int32? station)
        {
            try 
            {
                CtyCityModel retorno = SQLiteModel.getObjectByQuery<CtyCityModel>("select cty_ddd from cty_city cty join stn_station stn on stn.cty_id = cty.cty_id where stn.stn_id = ?", station);
                // A matched row with a null ctyDdd throws on .Value and lands in the catch, so
                // that case and no match both yield 0.
                return retorno != null ? retorno.ctyDdd.Value : 0;
            } 
            catch (Exception)
            {
                return 0;
            }
        }
        public static List<CtyCityModel> DddAll()
        {
            try 
            {
				return  SQLiteModel.getObjectsByQuery<CtyCityModel>("select distinct cty_ddd from cty_city cty order by cty_ddd");
            } 
            catch (Exception)
            {
                return new List<CtyCityModel>();
            }
        }
        public static List<CtyCityModel> DddUser()
        {
            try 
            {
				return SQLiteModel.getObjectsByQuery<CtyCityModel>("select cty_ddd from cty_city cty join are_area are on are.cty_id = cty.cty_id join stn_station stn on stn.are_id = are.are_id where stn.stn_id = (select spv.stn_id from spv_supervisor spv where spv.usr_promoter = ?)", BehaviourUser.id);
            } 
            catch (Exception)
            {
                return new List<CtyCityModel>();
            }
        }

        public static Int32? DddUserInt(Int32 userId)
        {
            try 
            {
                List<CtyCityModel> cty = SQLiteModel.getObjectsByQuery<CtyCityModel>("select cty_ddd from cty_city cty join are_area are on are.cty_id = cty.cty_id join stn_station stn on stn.are_id = are.are_id where stn.stn_id = (select spv.stn_id from spv_supervisor spv where spv.usr_promoter = ?)", userId);
                // An empty result throws on index 0 and is caught, returning 0; with several rows
                // only the first is used.
                return cty [0].ctyDdd;
            } 
            catch (Exception)
            {
                return 0;
            }
        }
        public static Boolean HasNineDigits(String ddd = null)
        {
            try 
            {
                CtyCityModel cty = null;
                if (String.IsNullOrEmpty(ddd))
                {
                    cty = SQLiteModel.getObjectByQuery<CtyCityModel>("select * from cty_city cty join are_area are on are.cty_id = cty.cty_id join stn_station stn on stn.are_id = are.are_id where stn.stn_id = (select spv.stn_id from spv_supervisor spv where spv.usr_promoter = ?)", BehaviourUser.id);
                }
                else
                {
                    cty = SQLiteModel.getObjectByQuery<CtyCityModel>("select * from cty_city cty where cty.cty_ddd = ?", ddd);
                }

                return cty != null ? cty.ctyHasNineDigitsBool : false;
            } 
            catch (Exception)
            {
                // A query failure reports true, unlike the false returned when no city row
                // matches.
                return true;
            }
        }
	}
}
