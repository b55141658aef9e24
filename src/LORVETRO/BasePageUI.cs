using System.Web.UI;

namespace LORVETRO
{
    /// <summary>
    /// Base page of the site's pages
    /// </summary>
    public class BasePageUI : Page
    {
    }
}
