using System.Collections.Generic;

namespace telneza.data.device
{
    /// <summary>
    /// The platform's storage of the app fields, registered with DependencyService and used by
    /// DataDevice.
    /// </summary>
    public interface IDataDevice
    {
        string getAppPath();
        /// <summary>
        /// Whole text of a file, null when it cannot be read.
        /// </summary>
        string readFromFile(string filename);
        /// <summary>
        /// Writes all the fields at once.
        /// </summary>
        void save(Dictionary<string, object> dataObject);
        /// <summary>
        /// The fields written by save: empty when nothing was saved, null when reading failed.
        /// </summary>
        Dictionary<string, object> load();
    }
}
