/*
 * Keeps a string-keyed settings dictionary in one file under the app's ApplicationData folder.
 * save turns the dictionary into BSON with Json.NET, Base64-encodes those bytes and writes them as
 * a single length-prefixed string; load reads that string back and undoes each step in reverse.
 * Both reach the file only through the path property, so what save writes is what load reads.
 * readFromFile and getAppPath are separate helpers that do not touch that file. No method lets an
 * exception escape: save ends silently, while load and readFromFile return null.
 */
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using UpLive.Droid.Device;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;

[assembly: Dependency(typeof(DeviceData))]

namespace UpLive.Droid.Device
{
    public class DeviceData : telneza.data.device.IDataDevice
    {
        private const string FILENAME = "app_config.data";
        private const string FILENAME_TYPE_MAP = "app_config_type_map.data";
        /// <summary>
        /// Recomputed on every access by joining the ApplicationData folder with FILENAME, so save
        /// and load always agree on the location.
        /// </summary>
        private string path
        {
            get
            {
                string appData = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                return Path.Combine(appData, FILENAME);
            }
        }

        public string getAppPath()
        {
            return System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }
        /// <summary>
        /// Returns the whole file as text, or null when reading throws for any reason, such as a
        /// missing file or a bad path. A null result therefore differs from an empty file, which
        /// yields an empty string.
        /// </summary>
        public string readFromFile(string filename)
        {
            string readString = string.Empty;

            try
            {
                readString = System.IO.File.ReadAllText(filename);
            }
            catch (Exception ex)
            {
                readString = null;
            }
            return readString;
        }

        public void save(Dictionary<string, object> dataObject)
        {
            FileStream fs = null;
            MemoryStream ms = null;

            try
            {
                ms = new MemoryStream();
                // ms.ToArray runs only after this block ends, so the writer has finished the BSON
                // document. MemoryStream.ToArray still works even if disposing the writer closed
                // the stream.
                using (BsonWriter writer = new BsonWriter(ms))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    serializer.Serialize(writer, dataObject);
                }

                string baseString = Convert.ToBase64String(ms.ToArray());
                fs = File.Open(path, FileMode.OpenOrCreate);

                // BinaryWriter.Write(string) puts a 7-bit encoded length before the characters,
                // and this is the layout BinaryReader.ReadString in load expects.
                BinaryWriter bw = new BinaryWriter(fs);
                bw.Write(baseString);
                bw.Flush();
                fs.Flush();
            }
            catch (Exception ex)
            {
                string msg = " {0}";
                msg = string.Format(msg, ex.Message);
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }
        /// <summary>
        /// Returns an empty dictionary when the file is absent or holds an empty string, and null
        /// when any step throws. Callers can therefore tell "nothing saved" apart from
        /// "unreadable".
        /// </summary>
        public Dictionary<string, object> load()
        {
            Dictionary<string, object> dObj = new Dictionary<string, object>();
            FileStream fs = null;
            MemoryStream ms = null;

            try
            {
                if (File.Exists(path))
                {
                    fs = File.Open(path, FileMode.Open);
                    fs.Seek(0, System.IO.SeekOrigin.Begin);

                    BinaryReader br = new BinaryReader(fs);
                    string baseString = br.ReadString();
                    if (!string.IsNullOrEmpty(baseString))
                    {
                        byte[] rawBson = Convert.FromBase64String(baseString);

                        ms = new MemoryStream(rawBson);
                        using(BsonReader reader = new BsonReader(ms))
                        {
                            JsonSerializer serializer = new JsonSerializer();
                            // Json.NET gives values typed as object back as its own types, for
                            // example JObject or JArray for nested structures and long for whole
                            // numbers. Callers must not expect the exact types that were saved.
                            dObj = serializer.Deserialize<Dictionary<string, object>>(reader);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                string stackTrace = ex.StackTrace;
                return null;
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }

            return dObj;
        }
    }
}
