/*
 * Keeps the login state in two static fields and mirrors it in DataDevice storage. init loads the
 * saved values, and login and logout change the fields and the stored copies together.
 */
using telneza.data.device;

namespace ValmeNia
{
    public static class LoginSimple
    {
        public static int userId;
        public static bool isLogged;

        public static void init()
        {
            userId = DataDevice.instance.pullFieldInt("telneza.login.userId");
            isLogged = DataDevice.instance.pullField<bool>("telneza.login.isLogged");
        }

        public static void login(int id)
        {
            isLogged = true;
            userId = id;
            DataDevice.instance.pushField("telneza.login.userId", id, true);
            DataDevice.instance.pushField("telneza.login.isLogged", isLogged, true);
            // store runs after both pushes, so the saved id and flag are persisted together.
            DataDevice.instance.store();
        }

        public static void logout()
        {
            isLogged = false;
            // Removes the saved id; the static userId goes back to 0, as init would read it.
            userId = 0;
            DataDevice.instance.deleteField("telneza.login.userId");
            DataDevice.instance.pushField("telneza.login.isLogged", isLogged, true);
            DataDevice.instance.store();
        }
    }
}
