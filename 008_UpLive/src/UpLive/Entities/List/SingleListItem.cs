using System.Collections.Generic;

namespace UpLive.Entities.List
{
    /// <summary>
    /// The value is write-only: it is stored but cannot be read back from outside.
    /// </summary>
    public class SingleListItem
    {
        string sl;
        public string Item { set { sl = value; } }
    }
}
