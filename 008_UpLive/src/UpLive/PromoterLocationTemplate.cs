using UpLive.UI.Components.Templates;

namespace UpLive
{
    /// <summary>
    /// One PromoterLocationData row: the promoter's name.
    /// </summary>
    public class PromoterLocationTemplate : SimpleListTemplate
    {
        public PromoterLocationTemplate() : base("Name")
        {
        }
    }
}
