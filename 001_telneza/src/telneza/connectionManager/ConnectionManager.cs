/*
 * Holds the shared static settings that ConnectionManagerAction.Call reads on every request: the
 * time limit, whether quotes are stripped, and the Base64 switch. It also holds the message and
 * offline code that Call returns instead of server text. init should run once before the first
 * request.
 */
using telneza.util.strings;

namespace telneza.connectionManager {
    public class ConnectionManager {
        #region attributes
        #region properties
        public static int                           Verbose;
        public static bool                          RequestBase64;
        public static bool                          RemoveSurroundingQuotes;
        public static double                        RequestLimitInSeconds;
        public static string                        RequestTimeLimitExceeded            = "Tempo limite excedido...";
        public static string                        UserOfflineMessage                  = "Verifique sua conexão com a Internet";
        #endregion
        #endregion

        #region enums
        public enum NetworkStatus {
            NotConnected,
            WifiDataNetwork,
            MobileDataNetwork
        }
        #endregion

        #region cons
        /// <summary>
        /// Call returns this code as its decimal string when the connection is refused, so callers
        /// compare the answer with USER_OFFLINE.ToString().
        /// </summary>
        public const int                            USER_OFFLINE                        = -8975421;
        #endregion

        #region methods
        #region global
        public static void init(int verbose, double requestLimitInSeconds, bool requestBase64, bool removeQuotes) {
            Verbose                 = verbose;
            RequestBase64           = requestBase64;
            RequestLimitInSeconds   = requestLimitInSeconds;
            RemoveSurroundingQuotes = removeQuotes;
        }
        #endregion
        #endregion
    }
}
