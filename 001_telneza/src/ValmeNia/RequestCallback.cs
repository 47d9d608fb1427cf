using System;
using System.Globalization;
using Newtonsoft.Json;

namespace ValmeNia
{
    /// <summary>
    /// Reads the plain-text answer of a telneza request (ConnectionManagerAction.Call). A bare
    /// integer is an error code, or the flag / new id of a CRUD call; any other answer is the
    /// JSON array of ModelJSOn.
    /// </summary>
    public class RequestCallback
    {
        public string response { get; private set; }
        private int? code;

        public RequestCallback(string response)
        {
            this.response = response;
            int value;
            if (response != null && int.TryParse(response.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                code = value;
            else
                code = null;
        }

        /// <summary>
        /// int: the integer answer, 0 when the answer is no integer (so "> 0" success checks fail).
        /// int?: the integer answer (an error code), null when the answer is no integer.
        /// object: the integer answer (a new id), otherwise the answer text.
        /// string: the answer text as it came.
        /// Other types (ModelJSOn[]): the answer deserialized from JSON, default (null) when the
        /// answer is an integer, empty or does not deserialize.
        /// </summary>
        public T GetResult<T>()
        {
            object result = null;
            var type = typeof(T);
            try
            {
                if (type == typeof(int))
                    result = code ?? 0;
                else if (type == typeof(int?))
                    result = code;
                else if (type == typeof(string))
                    result = response;
                else if (type == typeof(object))
                    result = code.HasValue ? (object)code.Value : response;
                else if (!code.HasValue && !string.IsNullOrWhiteSpace(response))
                    result = JsonConvert.DeserializeObject<T>(response);
            }
            catch (Exception e)
            {
                result = null;
            }
            return result == null ? default(T) : (T)result;
        }
    }
}
