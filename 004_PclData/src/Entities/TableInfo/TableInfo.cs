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
        public int Id { get; }

        /// <summary>
        /// Nombre Tabla
        /// </summary>
        public string TableName { get; }

        /// <summary>
        /// Version
        /// </summary>
        public int Version { get; }

        /// <summary>
        /// String con sentencia de creación de tablas.
        /// </summary>
        public string SqlQuery { get; }

        #endregion Public Properties
    }
}
