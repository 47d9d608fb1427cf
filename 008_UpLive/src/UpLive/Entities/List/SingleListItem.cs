using System.Collections.Generic;

namespace UpLive.Entities.List
{
    public class SingleListItem
    {
        string sl;
        public string Item { get { return sl; } set { sl = value; } }
    }
}
