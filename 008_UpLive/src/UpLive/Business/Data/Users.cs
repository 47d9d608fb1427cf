using PclData.Business.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using UpLive.Business.Core.Login;
using MiviTec.Database;

namespace UpLive.Business.Data
{
    public static class Users
    {
        /// <summary>
        /// One shared instance: every list that asks for a default entry holds this same object, so
        /// a change made to it through one list shows in all of them.
        /// </summary>
        static readonly usr_user DefaultUser = new usr_user()
        {
            usr_id = 0,
            usr_name = "Todos"
        };

        public static usr_user Get(int id)
        {
            return DbContext.GetObject<usr_user>(id);
        }

        /// <summary>
        /// A promoter gets only itself, a supervisor the promoters linked to it, and any other
        /// permission, including -1 when nobody is logged in, every usr_user row, unsorted and
        /// without the default entry.
        /// </summary>
        public static List<usr_user> GetPromotersFromUserPermission()
        {
            if(LoginController.Permission == LoginController.Permissions.Promoter)
            {
                var user = Get(LoginController.Id);
                if(user != null)
                    return new List<usr_user> { user };

                return new List<usr_user>();
            }
            else if(LoginController.Permission == LoginController.Permissions.Supervisor)
            {
                return GetPromotersFromSupervisor(LoginController.Id, false);
            }

            return  DbContext.GetList<usr_user>();
        }

        /// <summary>
        /// A promoter gets an empty list, a supervisor only itself, and any other permission every
        /// supervisor without the default entry.
        /// </summary>
        public static List<usr_user> GetSupervisorsFromUserPermission()
        {
            if (LoginController.Permission == LoginController.Permissions.Promoter)
            {
                return new List<usr_user>();
            }
            else if (LoginController.Permission == LoginController.Permissions.Supervisor)
            {
                var user = Get(LoginController.Id);
                if (user != null)
                    return new List<usr_user> { user };

                return new List<usr_user>();
            }

            return GetSupervisors(false);
        }

        public static List<usr_user> GetPromoters(bool firstNull = true)
        {
            // Returns only users whose prm_id is the promoter permission.
            var promoters = DbContext.GetListLinq<usr_user>(u => u.prm_id == LoginController.Permissions.Promoter);
            promoters?.Sort();

            if (firstNull)
                promoters?.Insert(0, DefaultUser);

            return promoters;
        }

        public static List<usr_user> GetPromotersFromDdd(int ddd, bool firstNull = true)
        {
            var supervisors = DbContext.GetListLinq<spv_supervisor>(s => s.Station?.Area?.City?.cty_ddd == ddd);
            // One id per link with no Distinct, so a promoter linked to two supervisors in this
            // DDD is loaded and listed twice.
            var promoterIds = supervisors?.Select(s => s.usr_promoter).ToList();
            var promoters = new List<usr_user>();
            // promoterIds is enumerated without a null check, so the ?. guards above only hold
            // when GetListLinq returns a list.
            foreach (var id in promoterIds)
            {
                // Each link must carry a usr_promoter; Value throws InvalidOperationException on a
                // null id.
                var promoter = DbContext.GetObject<usr_user>(id.Value);
                if (promoter != null)
                    promoters.Add(promoter);
            }

            // List.Sort uses usr_user's default comparer, so usr_user must be comparable for this
            // to sort.
            promoters?.Sort();

            if (firstNull)
                promoters?.Insert(0, DefaultUser);

            return promoters;
        }

        public static List<usr_user> GetPromotersFromRegion(int regionId, bool firstNull = true)
        {
            // Matches on the region of the station's city's state; a link where any step of that
            // chain is null compares as null and never equals regionId.
            var supervisors = DbContext.GetListLinq<spv_supervisor>(s => s.Station?.Area?.City?.State?.reg_id == regionId);
            var promoterIds = supervisors?.Select(s => s.usr_promoter).ToList();
            var promoters = new List<usr_user>();
            foreach (var id in promoterIds)
            {
                var promoter = DbContext.GetObject<usr_user>(id.Value);
                if (promoter != null)
                    promoters.Add(promoter);
            }

            promoters?.Sort();

            if (firstNull)
                promoters?.Insert(0, DefaultUser);

            return promoters;
        }

        /// <summary>
        /// Example: links (supervisor 5, promoter 7), (5, 9) and (6, 7) with id 5 give users 7 and
        /// 9, sorted, after the default entry when firstNull is true.
        /// </summary>
        public static List<usr_user> GetPromotersFromSupervisor(int id, bool firstNull = true)
        {
            var supervisors = DbContext.GetListLinq<spv_supervisor>(s => s.usr_supervisor == id);
            var promoterIds = supervisors?.Select(s => s.usr_promoter).ToList();
            var promoters = new List<usr_user>();
            foreach (var pid in promoterIds)
            {
                var promoter = DbContext.GetObject<usr_user>(pid.Value);
                if (promoter != null)
                    promoters.Add(promoter);
            }

            promoters?.Sort();

            if (firstNull)
                promoters?.Insert(0, DefaultUser);

            return promoters;
        }

        /// <summary>
        /// Unlike the other getters, firstNull has no default value here, so each caller has to
        /// pass it.
        /// </summary>
        public static List<usr_user> GetSupervisors(bool firstNull)
        {
            var supervisors = DbContext.GetListLinq<usr_user>(u => u.prm_id == LoginController.Permissions.Supervisor);
            supervisors?.Sort();

            if (firstNull)
                supervisors?.Insert(0, DefaultUser);

            return supervisors;
        }

        public static List<usr_user> GetSupervisorsFromDdd(int ddd, bool firstNull = true)
        {
            var supervisors = DbContext.GetListLinq<spv_supervisor>(s => s.Station?.Area?.City?.cty_ddd == ddd);
            // Distinct keeps each supervisor once even when several links in the DDD name it.
            var supervisorIds = supervisors?.Select(s => s.usr_supervisor).Distinct().ToList();
            var supervisorsUsers = new List<usr_user>();
            foreach (var id in supervisorIds)
            {
                var superv = DbContext.GetObject<usr_user>(id.Value);
                if(superv != null)
                    supervisorsUsers.Add(superv);
            }

            supervisorsUsers?.Sort();

            if (firstNull)
                supervisorsUsers?.Insert(0, DefaultUser);

            return supervisorsUsers;
        }

        public static List<usr_user> GetSupervisorsFromRegion(int regionId, bool firstNull = true)
        {
            var supervisors = DbContext.GetListLinq<spv_supervisor>(s => s.Station?.Area?.City?.State?.reg_id == regionId);
            var supervisorIds = supervisors?.Select(s => s.usr_supervisor)?.Distinct()?.ToList();
            var supervisorsUsers = new List<usr_user>();
            // A null usr_supervisor on any link makes Value throw InvalidOperationException.
            foreach (var id in supervisorIds)
            {
                var superv = DbContext.GetObject<usr_user>(id.Value);
                if (superv != null)
                    supervisorsUsers.Add(superv);
            }

            supervisorsUsers?.Sort();

            if (firstNull)
                supervisorsUsers?.Insert(0, DefaultUser);

            return supervisorsUsers;
        }
    }
}
