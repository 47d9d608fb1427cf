namespace PclData.Entities
{
    /// <summary>
    /// Database Entity interface
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public interface IDatabaseEntity
    {
        int GetId();
        /// <summary>
        /// Called once after every type is loaded, so referenced records can be looked up then.
        /// </summary>
        void LoadForeignKeys();
    }
}
