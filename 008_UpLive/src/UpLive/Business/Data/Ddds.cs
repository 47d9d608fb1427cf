using PclData.Business.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using UpLive.Business.Core.Login;
using MiviTec.Database;

namespace UpLive.Business.Data
{
    public static class Ddds
    {
        static readonly cty_city DefaultDdd = new cty_city()
        {
            cty_id = 0,
            sta_id = 0,
            cty_name = "Todos"
        };

        public static List<cty_city> All(bool firstNull = true)
        {
            var ddds = new List<cty_city>();
            var dddsFromDb = DbContext.GetList<cty_city>();

            foreach(var ddd in dddsFromDb)
            {
                // The DDD overwrites the city's own id and name, so Distinct and Sort below see
                // DDD values; how far duplicates merge rests on cty_city's own equality and
                // ordering.
                ddd.cty_id = ddd.cty_ddd;
                ddd.cty_name = ddd.cty_ddd?.ToString();
                ddds.Add(ddd);
            }

            ddds = ddds.Distinct()?.ToList();
            ddds.Sort();

            if (firstNull)
                ddds.Insert(0, DefaultDdd);

            return ddds;
        }

        public static List<cty_city> GetDddFromRegion(int region, bool firstNull = true)
        {
            // Cities with no State pass the filter for every region.
            var ddd = All(false)?.Where(c => (c.State?.reg_id == region) || (c.State == null))?.ToList();

            // The default entry is added only when the first item's id is not already 0, so a city
            // whose DDD is 0 isn't preceded by a second 0 entry.
            if (ddd?.Count > 0 && ddd[0].cty_id != 0 && firstNull)
                ddd?.Insert(0, DefaultDdd);

            return ddd;
        }

        public static List<cty_city> GetDddsFromSupervisor()
        {
            var ddds = new List<cty_city>();
            var supervisors = DbContext.GetListLinq<spv_supervisor>(s => s.usr_supervisor == LoginController.Id);
            if (supervisors != null)
            {
                foreach (var supervisor in supervisors)
                {
                    cty_city city = new cty_city();
                    city.cty_id = supervisor.Station.Area.City.cty_ddd.Value;
                    city.cty_name = city.cty_id.Value.ToString();

                    // Several links can lead to the same DDD; this check keeps one entry per
                    // value, in first-seen order.
                    if (ddds.Exists(c => c.cty_id == city.cty_id) == false)
                    {
                        ddds.Add(city);
                    }
                }
            }
            return ddds;
        }

        public static cty_city GetDddFromPromoter()
        {
            // With no link naming the logged user as promoter, an empty cty_city comes back rather
            // than null, so GetFromUserPermission still returns a one-item list.
            var ddd = new cty_city();
            var supervisor = DbContext.GetObjectLinq<spv_supervisor>(s => s.usr_promoter == LoginController.Id);
            if (supervisor != null)
            {
                ddd.cty_id = supervisor.Station.Area.City.cty_ddd.Value;
                ddd.cty_name = ddd.cty_id.Value.ToString();
            }

            return ddd;
        }

        /// <summary>
        /// Promoters and supervisors get only their own DDDs and never the default entry, whatever
        /// firstNull says; any other permission, including -1 when nobody is logged in, gets
        /// All(firstNull).
        /// </summary>
        public static List<cty_city> GetFromUserPermission(bool firstNull)
        {
            if (LoginController.Permission == LoginController.Permissions.Promoter)
            {
                return new List<cty_city> { GetDddFromPromoter() };
            }
            else if (LoginController.Permission == LoginController.Permissions.Supervisor)
            {
                return GetDddsFromSupervisor();
            }

            return All(firstNull);
        }
    }
}
