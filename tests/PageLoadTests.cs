/*
 * Checks what the page shows on its first load for each role, and that the start page refuses an
 * unknown name.
 */
using System.Linq;
using Xunit;

namespace Jalsano.TDS.Tests
{
    public class PageLoadTests
    {
        [Fact]
        public void BranchUserSeesThePageWithItsListsAndTheSessionYear()
        {
            Site site = Site.SignIn("clerk1");
            Assert.Contains("<h2 id=\"panelHeader\">Correction Request</h2>", site.Html);
            string[] types = { "-1", "1", "2", "3", "4", "5", "6", "7" };
            Assert.Equal(types, site.Options("ddlSelectionType").Select(o => o.Item1));
            // The search type list offers the same values as the entry list.
            Assert.Equal(types, site.Options("ddlSearchDropDownList").Select(o => o.Item1));
            Assert.Equal(new[] { "Select", "New", "AdditionalDetailsGiven", "Reopen", "Closed" }, site.Options("ddlStatus").Select(o => o.Item2));
            // The financial year starts in April, so from January to March the previous calendar
            // year is expected.
            int year = System.DateTime.Today.Month >= 4 ? System.DateTime.Today.Year : System.DateTime.Today.Year - 1;
            Assert.Equal(year.ToString(), site.Selected("ddlFinYear"));
        }

        [Fact]
        public void TheStatusChoicesFollowTheRole()
        {
            Site admin = Site.SignIn("admin1");
            Assert.Equal(new[] { "Select", "New", "ApprovedbyRO", "RejectedbyRO", "AdditionalDetailsGiven", "Reopen", "Closed" },
                admin.Options("ddlStatus").Select(o => o.Item2));
            Site superAdmin = Site.SignIn("superadmin");
            // superadmin gets its own set of statuses and no New button.
            Assert.Equal(new[] { "Select", "Inprogress", "MoreDetailsNeeded", "Resolved" }, superAdmin.Options("ddlStatus").Select(o => o.Item2));
            Assert.DoesNotContain("btnNew", superAdmin.Html);
        }

        [Fact]
        public void AnUnknownUserNameIsRefusedOnTheStartPage()
        {
            Site site = new Site();
            site.Get("");
            // The start page has no master content area, so its ids take no prefix.
            site.Post(new System.Collections.Generic.Dictionary<string, string> { { "txtUserName", "nobody" } }, "btnSignIn", prefix: "");
            Assert.Contains("<span id=\"lblMessage\" style=\"color:Red;\">Unknown user name.</span>", site.Html);
        }
    }
}
