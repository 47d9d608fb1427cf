using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace telneza.data.device
{
    public static class ObjectFromJSon
    {
        public static T fromJSon<T>(JObject json)
        {
            object rType = null;
            var type = typeof(T);
            try
            {
                rType = System.Activator.CreateInstance(type);
                JsonConvert.PopulateObject(json.ToString(), rType);
                return (T)rType;

            }
            catch (System.Exception e)
            {
                return (T)System.Activator.CreateInstance(type);
            }
        }

        public static T fromJSonString<T>(string json)
        {
            var rString = (T)JsonConvert.DeserializeObject(json, typeof(T));
            return rString;
        }
    }
}
