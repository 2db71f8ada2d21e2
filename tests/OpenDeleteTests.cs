/*
 * Covers opening a listed request into the form, downloading its stored zip, deleting it and
 * emptying the form with New, each as the user's role allows. Locked holds the three lists that an
 * opened request disables and that New resets.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using static Jalsano.TDS.Tests.Requests;

namespace Jalsano.TDS.Tests
{
    public class OpenDeleteTests
    {
        private static readonly string[] Locked = { "ddlGrievanceForm", "ddlSelectionType", "ddlFinYear" };

        [Fact]
        public void OpeningARequestFillsAndLocksTheFormAndShowsItsHistory()
        {
            string name = UniqueName("Open");
            Raise(Site.SignIn("clerk1"), name, "OPENP1234Q", "2", "3", OldYear);
            Site site = Site.SignIn("clerk1");
            Open(site, name);
            // These are the values posted when the request was raised: form 2, type 3, the old
            // year, quarter 3, CBS update True and status New (1).
            Assert.Equal(new[] { "2", "3", OldYear, "3", "True", "1" }, Locked.Concat(new[] { "ddlQuarter", "ddlCBSUpdate", "ddlStatus" }).Select(site.Selected));
            Assert.Equal(new[] { "C1", name, "OPENP1234Q", "7", "TX1", "1" },
                new[] { "txtCustomerID", "txtCustomerName", "txtPANtoUpdate", "txtDeductionSlNo", "txtCBSTranID", "txtSerialNo" }.Select(site.Value));
            // The history row shows status New, the two description lines joined by </br>, a
            // 16-character time stamp and the user who saved.
            Assert.Matches("<td>New</td>\\s*<td>l1</br>l2</td>\\s*<td>[\\d: -]{16}</td>\\s*<td>clerk1</td>", site.Html);
            // No file was uploaded, so no download link is shown.
            Assert.DoesNotContain("lnkDownloadZipFile", site.Html);
            Assert.All(Locked, id => Assert.True(site.Disabled(id)));
            // A Form24Q only type opens while the list holds the types of Form26Q.
            site = Site.SignIn("clerk1");
            Raise(site, name + "S", type: "5");
            site.Post(Values("ddlGrievanceForm", "2"), target: Site.Prefix + "ddlGrievanceForm");
            Open(site, name + "S");
            Assert.Equal("5", site.Selected("ddlSelectionType"));
        }

        [Fact]
        public async Task DownloadSendsTheStoredZip()
        {
            string name = UniqueName("Open");
            Site site = Site.SignIn("clerk1");
            Raise(site, name, file: "a.zip");
            Open(site, name);
            // With no argument, LinkTarget takes the link from the first row that has one.
            site.Post(target: site.LinkTarget("lnkDownloadZipFile"));
            // The stored file name gets a hyphen and a 13-character suffix of digits and hyphens
            // before .zip.
            Assert.Matches("^attachment; filename=a-[\\d-]{13}\\.zip$", site.Response.Content.Headers.GetValues("Content-Disposition").Single());
            Assert.Equal(Zip, await site.Response.Content.ReadAsByteArrayAsync());
        }

        [Fact]
        public void DeleteRemovesTheRequestAndItsFile()
        {
            string name = UniqueName("Open");
            Site site = Site.SignIn("clerk1");
            Raise(site, name, file: name + ".zip");
            // The upload is saved in the site's folder under the given name with a hyphen
            // appended.
            Assert.Contains(Directory.GetFiles(Site.Dir), f => f.Contains(name + "-"));
            Click(site, "hlnkDelete", Search(site, name).Single());
            Assert.Equal(new[] { "Request deleted successfully." }, site.Alerts());
            Assert.Empty(Search(site, name));
            Assert.DoesNotContain(Directory.GetFiles(Site.Dir), f => f.Contains(name + "-"));
        }

        [Fact]
        public void NewEmptiesTheForm()
        {
            string name = UniqueName("Open");
            Site site = Site.SignIn("clerk1");
            Raise(site, name, form: "2", year: OldYear);
            Open(site, name);
            site.Post(button: "btnNew");
            // The hidden id goes back to -1 along with the emptied boxes.
            Assert.Equal(new[] { "", "", "", "", "", "-1" },
                new[] { "txtCustomerID", "txtCustomerName", "txtPANtoUpdate", "txtDeductionSlNo", "txtSerialNo", "hdnGrievanceID" }.Select(site.Value));
            // The locked lists return to Select, except the financial year, which returns to the
            // current year.
            Assert.Equal(new[] { "-1", "-1", Year, "-1", "-1" }, Locked.Concat(new[] { "ddlQuarter", "ddlStatus" }).Select(site.Selected));
        }

        [Fact]
        public void OnlyNewRequestsDeleteAndADeletedRequestIsReportedAsSuch()
        {
            // gone keeps the backslash and n as two characters, because Alerts returns the message
            // escapes as they were written.
            string name = UniqueName("Open"), gone = "Correction Request already deleted.\\nClick Show All to refresh details.";
            Site site = Site.SignIn("clerk1"), other = Site.SignIn("admin1");
            Raise(site, name + "A");
            Raise(site, name + "B");
            SetStatus("admin1", name + "B", "9");
            SetStatus("clerk1", name + "B", "7");
            // admin1 lists both requests before the deletion, so its page still shows the deleted
            // row afterwards.
            Search(other, name);
            var listed = Search(site, name);
            // Click posts the delete straight back, so the OnDelete script never runs in this
            // test.
            Assert.Contains("return OnDelete(", site.Html);
            // listed[0] is B, the newer request, which is no longer New.
            Click(site, "hlnkDelete", listed[0]);
            Assert.Equal(new[] { "Deletion is allowed only for Request with \"New\" Status." }, site.Alerts());
            Click(site, "lnkLoadData", listed[0]);
            // The request that is not New opens with Save disabled.
            Assert.True(site.Disabled("btnSave"));
            Click(site, "hlnkDelete", listed[1]);
            Assert.Equal(new[] { "Request deleted successfully." }, site.Alerts());
            Assert.Equal(listed[0], Search(site, name).Single());
            Click(other, "lnkLoadData", listed[1]);
            Assert.Equal(new[] { gone }, other.Alerts());
            Click(other, "hlnkDelete", listed[1]);
            Assert.Equal(new[] { gone }, other.Alerts());
            site = Site.SignIn("superadmin");
            Assert.Single(Search(site, name));
            // superadmin sees the request but gets no delete link and no delete script.
            Assert.Null(site.LinkTarget("hlnkDelete"));
            Assert.DoesNotContain("return OnDelete(", site.Html);
        }
    }
}
