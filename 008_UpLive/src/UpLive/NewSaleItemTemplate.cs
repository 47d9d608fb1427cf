using UpLive.UI.Components.Templates;

namespace UpLive
{
    /// <summary>
    /// One queued sal_sale row: its line number as "(ddd) number".
    /// </summary>
    public class NewSaleItemTemplate : SimpleListTemplate
    {
        public NewSaleItemTemplate() : base("GetNumber")
        {
        }
    }
}
