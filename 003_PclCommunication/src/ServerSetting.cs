using System;

namespace PclCommunication
{
    /// <summary>
    /// The one server setting: when Server is set (from UPLIVE_SERVER at the app's start), every
    /// server address keeps its path and query and goes to that host instead.
    /// </summary>
    public static class ServerSetting
    {
        public static string Server;

        public static string Apply(string url)
        {
            if (string.IsNullOrEmpty(Server) || string.IsNullOrEmpty(url))
                return url;

            return Server.TrimEnd('/') + new Uri(url).PathAndQuery;
        }
    }
}
