/*
 * Converts JSON into typed objects with Newtonsoft.Json. fromJSon fills a fresh instance and, if
 * filling fails, returns a new empty one, so T needs a public parameterless constructor.
 * fromJSonString has no fallback and lets deserialization errors propagate.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace telneza.data.device
{
    public static class ObjectFromJSon
    {
        public static T fromJSon<T>(JObject json)
        {
            object instance = null;
            var type = typeof(T);
            try
            {
                instance = System.Activator.CreateInstance(type);
                JsonConvert.PopulateObject(json.ToString(), instance);
                return (T)instance;

            }
            catch (System.Exception e)
            {
                return (T)System.Activator.CreateInstance(type);
            }
        }

        public static T fromJSonString<T>(string json)
        {
            return (T)JsonConvert.DeserializeObject(json, typeof(T));
        }
    }
}
