using SQLite;
using System;

namespace PclData.Entities.TableInfo
{
    /// <summary>
    /// Tabla que guarda los nombres de cada tabla que se actualiza, con su version
    /// </summary>
    public class TableInfo
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public TableInfo() { }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Id
        /// </summary>
        [PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Nombre Tabla
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// Version
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// String con sentencia de creación de tablas.
        /// </summary>
        public string SqlQuery { get; set; }

        public static string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS TableInfo (Id INTEGER PRIMARY KEY, TableName TEXT, Version INTEGER, SqlQuery TEXT)";

        #endregion Public Properties
    }
}
