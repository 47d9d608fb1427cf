/*
 * A plain row model with an id, a title and an amount held as text; the static PROPERTY_ fields
 * name those properties as strings.
 */
using System.Collections.Generic;

namespace UpLive.Entities.List
{
    public class ListItem
    {
        public ListItem()
        {
        }

        public int Id { get; set; }

        public string Title { get; set; }

        public string Amount { get; set; }

        public static string PROPERTY_ID = "Id";
        public static string PROPERTY_TITLE = "Title";
        public static string PROPERTY_AMOUNT = "Amount";
    }
}
