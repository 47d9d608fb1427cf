/*
 * Holds one string per list row, exposed as Item so list cells can bind to it.
 */
using System.Collections.Generic;

namespace UpLive.Entities.List
{
    public class SingleListItem
    {
        string item;
        public string Item { get { return item; } set { item = value; } }
    }
}
