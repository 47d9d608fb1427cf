using PclData;
using PclData.Business;
using PclData.Business.File;
using PclData.Entities;
using SQLite;
using System;
using MiviTec.Database;

namespace MiviTec.System
{
    /// <summary>
    /// The signed-in user kept on the device.
    /// </summary>
    public class LoggedUser
    {
        [PrimaryKey]
        public int Id { get; }
        public int Permission { get; }
        public string Name { get; }
        public string Phone { get; }

        /// <summary>
        /// Text up to the first space, or the whole name when there is none; "Ana Lima" gives
        /// "Ana".
        /// </summary>
        public string NameShort => Name?.Substring(0, Name.IndexOf(" ") < 0 ? Name.Length : Name.IndexOf(" "));
    }
}
