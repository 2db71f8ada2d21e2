using System.Web.UI;

public partial class SiteMaster : MasterPage
{
    /// <summary>
    /// The heading shown above the page's content.
    /// </summary>
    public string PanelHeader { get; set; }
}
