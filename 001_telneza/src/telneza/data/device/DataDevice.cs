using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace telneza.data.device
{
    /// <summary>
    /// Named fields kept on the device (login state, settings...). They live in memory and are
    /// written to the platform's IDataDevice, got from DependencyService, only by store().
    /// </summary>
    public class DataDevice
    {
        private static DataDevice                   _instance;
        private readonly object                     fieldsLock                      = new object();
        private IDataDevice                         device;
        private Dictionary<string, object>          fields;

        /// <summary>
        /// The shared instance; the first use runs init() when nobody called it yet.
        /// </summary>
        public static DataDevice instance
        {
            get
            {
                if (_instance == null)
                    init();
                return _instance;
            }
        }

        /// <summary>
        /// Reads the stored fields through the platform. Without a registered IDataDevice, or when
        /// the read fails, it starts empty and the fields stay in memory only.
        /// </summary>
        public static void init()
        {
            var dataDevice = new DataDevice();
            try
            {
                dataDevice.device = DependencyService.Get<IDataDevice>();
            }
            catch (Exception e)
            {
                dataDevice.device = null;
            }
            dataDevice.load();
            _instance = dataDevice;
        }

        private void load()
        {
            Dictionary<string, object> loaded = null;
            try
            {
                if (device != null)
                    loaded = device.load();
            }
            catch (Exception e)
            {
                loaded = null;
            }
            fields = loaded ?? new Dictionary<string, object>();
        }

        /// <summary>
        /// The value as stored, null when the key is missing. Values read back from the device
        /// come as the serializer gives them (whole numbers as long, objects as JObject).
        /// </summary>
        public object pullField(string key)
        {
            lock (fieldsLock)
            {
                object value;
                if (key != null && fields.TryGetValue(key, out value))
                    return value;
                return null;
            }
        }

        /// <summary>
        /// The value converted to T; default(T) when the key is missing or does not convert.
        /// </summary>
        public T pullField<T>(string key)
        {
            try
            {
                var value = pullField(key);
                if (value == null)
                    return default(T);
                if (value is T)
                    return (T)value;
                if (value is JToken)
                    return ((JToken)value).ToObject<T>();
                var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                return default(T);
            }
        }

        /// <summary>
        /// The value as int, 0 when missing.
        /// </summary>
        public int pullFieldInt(string key)
        {
            return pullField<int>(key);
        }

        /// <summary>
        /// Sets the field in memory; an existing one is replaced only when overwrite is true.
        /// store() writes it to the device.
        /// </summary>
        public void pushField(string key, object value, bool overwrite = true)
        {
            if (key == null)
                return;
            lock (fieldsLock)
            {
                if (fields.ContainsKey(key))
                {
                    if (!overwrite)
                        return;
                    fields.Remove(key);
                }
                fields.Add(key, value);
            }
        }

        public void deleteField(string key)
        {
            if (key == null)
                return;
            lock (fieldsLock)
                fields.Remove(key);
        }

        /// <summary>
        /// Writes all the fields through the platform; does nothing without an IDataDevice.
        /// </summary>
        public void store()
        {
            try
            {
                if (device == null)
                    return;
                lock (fieldsLock)
                    device.save(new Dictionary<string, object>(fields));
            }
            catch (Exception e)
            {
            }
        }
    }
}
