using PclData.Entities;
using SQLite;
using System;

namespace MiviTec.Database
{
    /// <summary>
    /// Row of the permission table naming a user role.
    /// </summary>
    public class prm_permission : IDatabaseEntity, IComparable<prm_permission>
    {
        [PrimaryKey]
        public int? prm_id { get; }
        public string prm_name { get; }

        public override string ToString()
        {
            // A null name stands for the "all permissions" entry.
            return prm_name ?? "Todas";
        }

        public int GetId()
        {
            return prm_id.Value;
        }

        public void LoadForeignKeys()
        {
        }

        public int CompareTo(prm_permission other)
        {
            return prm_name.CompareTo(other.prm_name);
        }
    }
}
