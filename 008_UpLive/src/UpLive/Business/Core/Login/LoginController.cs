/*
 * Holds the signed-in user in a static field and mirrors it in the local database so the session
 * outlives a restart. Authenticate sends the credentials through LoginRequester and hands the
 * returned entity to Login, which stores it only when it has a non-empty Name. IsLogged reloads
 * the stored user when the field is empty, and Logoff clears both the field and the table. Id and
 * Permission fall back to -1 with no user, and Role looks up the permission's name on each read.
 */
using PclData.Business.Database;
using System;
using System.Linq;
using System.Threading.Tasks;
using UpLive.Business.Data;
using MiviTec.Database;

namespace UpLive.Business.Core.Login
{
    public static class LoginController
    {
        /// <summary>
        /// prm_id of each role in prm_permission.
        /// </summary>
        public static class Permissions
        {
            public const int Promoter = 1;
            public const int Supervisor = 2;
            public const int Manager = 3;
        }

        public static MiviTec.System.LoggedUser User;

        public static int Id
        {
            get { return User?.Id ?? -1; }
        }
        
        public static int Permission
        {
            get { return User?.Permission ?? -1; }
        }

        public static string Name
        {
            get { return User?.NameShort ?? "Efetuar login..."; }
        }

        public static string Role
        {
            get
            {
                var permission = Permission;
                var currentProfile = Db.All<prm_permission>(false).Where(p => p.prm_id == permission).FirstOrDefault();

                return currentProfile?.prm_name ?? "Efetuar login...";
            }
        }

        public static bool IsLogged
        {
            get
            {
                // Only this getter reloads from the database, so after a restart Id, Permission,
                // Name and Role return their fallbacks until IsLogged has been read once.
                if (User == null)
                    User = Db.First<MiviTec.System.LoggedUser>();

                return User != null;
            }
        }

        public static async Task<PclCommunication.Response.SingleResponse<MiviTec.System.LoggedUser>> Authenticate(string login, string password)
        {
            var response = await LoginRequester.Login(login, password);
            Login(response.Entity);

            return response;
        }
        
        public static void Login(MiviTec.System.LoggedUser user)
        {
            if(user != null && !string.IsNullOrEmpty(user.Name))
            {
                User = user;
                Db.InsertOrReplace(User);
            }
        }

        public static void Logoff()
        {
            User = null;
            Db.Clear<MiviTec.System.LoggedUser>();
        }
    }
}
