/*
 * Stores a user's id, permission, name and phone as a SQLite row, plus a shortened form of the
 * name.
 */
using PclData;
using PclData.Business;
using PclData.Entities;
using SQLite;
using System;
using MiviTec.Database;

namespace MiviTec.System
{
    public class LoggedUser
    {
        [PrimaryKey]
        public int Id { get; set; }
        public int Permission { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }

        public static string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS LoggedUser (Id INTEGER PRIMARY KEY, Permission INTEGER, Name TEXT, Phone TEXT)";

        /// <summary>
        /// Cuts the name at the first space, so "Alpha Beta" gives "Alpha". A name with no space is
        /// returned whole, and a null name gives null.
        /// </summary>
        public string NameShort => Name?.Substring(0, Name.IndexOf(" ") < 0 ? Name.Length : Name.IndexOf(" "));
    }
}
