using System;

namespace telneza.data.model
{
    /// <summary>
    /// A record of a local table. Every *Model class implements it, so Model and ModelTable can
    /// key, map and store records without knowing their type.
    /// </summary>
    public interface IModelObject : IComparable<IModelObject>, IComparable
    {
        /// <summary>
        /// Fills the foreign "...Object" properties from the mapped tables (Model.mapModelObject).
        /// </summary>
        void mapModel();

        /// <summary>
        /// The primary key value; ModelTable keys its dictionary by it, so null is never stored.
        /// </summary>
        object getId();
        /// <summary>
        /// The three-letter table prefix, e.g. "usr".
        /// </summary>
        string getPrefix();
        /// <summary>
        /// The primary key column, e.g. "usr_id".
        /// </summary>
        string getPk();
        /// <summary>
        /// Column types, positional with getFields().
        /// </summary>
        string[] getTypes();
        string[] getFields();

        /// <summary>
        /// SQLite operations on the local database; true when the row was written.
        /// </summary>
        bool insert();
        bool update();
        bool delete();
    }
}
