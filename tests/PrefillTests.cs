/*
 * Opens the page the way a link from another screen would, with each query value encrypted. It
 * checks that the form is filled and locked from the link, and that saving the form raises the
 * request.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Jalsano.Framework;
using Xunit;

namespace Jalsano.TDS.Tests
{
    public class PrefillTests
    {
        private static Site OpenLink(string corrType, string customerName)
        {
            BasePage page = new BasePage();
            string key = new SecureRandom().GetRandomKey(), query = "";
            var values = new Dictionary<string, string> { { "Gar", "1" }, { "formID", "Form24" }, { "grievanceAddressal", corrType }, { "custID", "E1002" },
                { "custName", customerName }, { "pan", "ABCPD2345B" }, { "dedSlno", "31" }, { "quarter", "Quarter3" } };
            foreach (var value in values)
            {
                // Each value is encrypted on its own with a fresh random key, and the results are
                // joined into the query string.
                query += (query == "" ? "?" : "&") + value.Key + "=" + page.Encrypt_Query_String_Others(value.Value, key, false);
            }
            Site site = Site.SignIn("clerk1");
            site.Get("GrievanceAddressal/GrievanceAddressal.aspx" + query);
            return site;
        }

        [Fact]
        public void ADeductionLinkOpensThePagePrefilledAndItsSaveRaisesTheRequest()
        {
            string name = "Prefill " + System.Guid.NewGuid().ToString("N").Substring(0, 8);
            Site site = OpenLink("5", name);
            Assert.Equal("1", site.Selected("ddlGrievanceForm"));
            Assert.Equal("5", site.Selected("ddlSelectionType"));
            // Quarter3 in the link selects quarter 3.
            Assert.Equal("3", site.Selected("ddlQuarter"));
            Assert.Equal("1", site.Selected("ddlStatus"));
            // A prefilled page locks the form, type and year lists, as an opened request does.
            Assert.True(site.Disabled("ddlGrievanceForm") && site.Disabled("ddlSelectionType") && site.Disabled("ddlFinYear"));
            Assert.Equal(name, site.Value("txtCustomerName"));
            // Only the description is added, and every other field comes from the link.
            site.Post(new Dictionary<string, string> { { "txtDescription", "From the deduction screen" } }, "btnSave");
            Assert.Equal(new[] { "Correction Request is submitted." }, site.Alerts());
            site.Post(new Dictionary<string, string> { { "txtSearchName", name } }, "btnSearch");
            // The new row is cut from its Salary Details cell to the end of the row, and each
            // value from the link must appear as a cell in it.
            string row = Regex.Match(site.Html, "<td>Salary Details</td>(?:(?!</tr>).)*", RegexOptions.Singleline).Value;
            foreach (string value in new[] { name, "ABCPD2345B", "E1002", "Form24Q", "3", "31", "New", "From the deduction screen" })
            {
                Assert.Contains("<td>" + value + "</td>", row);
            }
        }

        [Fact]
        public void ALinkForCorrectionTypeOneLeavesTheQuarterAtSelect()
        {
            Site site = OpenLink("1", "Anita Desai");
            Assert.Equal("1", site.Selected("ddlSelectionType"));
            // With type 1 the quarter in the link is not applied and the list stays at Select,
            // while the PAN is still filled in.
            Assert.Equal("-1", site.Selected("ddlQuarter"));
            Assert.Equal("ABCPD2345B", site.Value("txtPANtoUpdate"));
        }
    }
}
