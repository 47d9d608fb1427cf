/*
 * Builds request payloads. setData writes each item's text followed by "||", passes the string and
 * that separator's length 2 to UtilString.trimEnd, then appends "..$". Null items become empty
 * text, a null array gives null, and an empty array gives "..$".
 */
using telneza.util.strings;
using telneza.security;
using telneza.requests.structures;
using SQLite;

namespace telneza.requests
{
    public static class Requester
    {
        public static string        remoteUrl;

        public static string setData(object[] data)
        {
            if (data == null)
                return null;

            string obj = string.Empty;
            foreach (object o in data)
                obj += (o != null ? o.ToString() : string.Empty) + "||";
            if (!string.IsNullOrEmpty(obj))
                UtilString.trimEnd(ref obj, 2);
            return $"{obj}..$";
        }
    }
}
