using System;
using System.Threading.Tasks;
using telneza.data.sqlite;
using UpLive.Business.Core.Login;
using UpLive.Mvc.UsrUser;
using UpLive.Requests;

namespace UpLive.Behaviour.User
{
    /// <summary>
    /// Usuário logado da geração antiga: a sessão é a mesma do LoginController (MiviTec.System.LoggedUser)
    /// </summary>
    public static class BehaviourUser
    {
        #region properties
        public static int id
        {
            get { return LoginController.Id; }
        }

        public static int permission
        {
            get { return LoginController.Permission; }
        }

        public static string nameFirst
        {
            get { return LoginController.User?.NameShort; }
        }

        public static string permissionLevel
        {
            get { return LoginController.Role; }
        }
        #endregion

        #region methods
        /// <summary>
        /// Código do usuário logado, 0 quando ninguém está logado
        /// </summary>
        public static int loggedUser()
        {
            try
            {
                return LoginController.IsLogged ? LoginController.Id : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Carrega do servidor os dados do usuário logado para as tabelas locais
        /// </summary>
        public static async Task<bool> load()
        {
            try
            {
                RequestsUsr request = new RequestsUsr();
                return await request.load();
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static async Task reload()
        {
            try
            {
                RequestsUsr request = new RequestsUsr();
                await request.reload();
            }
            catch (Exception)
            {
            }
        }

        public static void logout()
        {
            try
            {
                LoginController.Logoff();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Grava o usuário como sessão atual, a partir da usr_user local; a sessão do mesmo usuário fica como está
        /// </summary>
        public static void userLoggedSave(int userId)
        {
            try
            {
                if (LoginController.IsLogged && LoginController.Id == userId)
                    return;

                UsrUserModel user = SQLiteModel.getObject<UsrUserModel>(userId);
                if (user != null)
                    LoginController.Login(new MiviTec.System.LoggedUser { Id = userId, Permission = user.prmId ?? 0, Name = user.usrName });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Recebe o model do usuário carregado (RequestsUsr) e o grava como usuário logado
        /// </summary>
        public static void GetModel(UsrUserModel model)
        {
            if (model != null && model.usrId.HasValue)
                userLoggedSave(model.usrId.Value);
        }
        #endregion
    }
}
