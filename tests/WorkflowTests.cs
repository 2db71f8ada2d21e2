/*
 * Exercises a request-tracking web workflow end to end through a signed-in Site helper. Each test
 * raises a request under a fresh name, drives status changes as different users, and checks the
 * returned alerts, the search row and stored files. Names from UniqueName keep each test from
 * matching another test's rows. One test changes the global branch-admin setting and restores "1"
 * in a finally block.
 */
using System.IO;
using System.Linq;
using Xunit;
using static Jalsano.TDS.Tests.Requests;

namespace Jalsano.TDS.Tests
{
    public class WorkflowTests
    {
        /// <summary>
        /// Signs in as clerk1 in a new session and expects exactly one search hit for the name.
        /// Single throws if the name matches zero or several rows, which is why names come from
        /// UniqueName.
        /// </summary>
        private static string LatestRow(string name)
        {
            Site site = Site.SignIn("clerk1");
            return Row(site, Search(site, name).Single());
        }

        [Fact]
        public void BranchUserRaisesARequestWithAZipFile()
        {
            Site site = Site.SignIn("clerk1");
            string name = UniqueName("Raise");
            Raise(site, name, "ABCPK1234A", file: name + ".zip", fileBytes: new byte[2048]);
            string row = LatestRow(name);
            // The row must contain every listed value as a whole cell. The value "l1\nl2" checks
            // that the remarks keep their raw newline in the list view.
            foreach (string value in new[] { name, "ABCPK1234A", "C1", "Form24Q", "3", "7", "New", "l1\nl2", "BR001", Year })
            {
                Assert.Contains("<td>" + value + "</td>", row);
            }
            // Single fails if the upload was stored zero times or more than once under this name.
            string stored = Directory.GetFiles(Site.Dir).Single(f => f.Contains(name));
            // The stored path must run through UserFiles, a year-month folder, 1\CorrReq and an
            // eight-digit folder, then end in the name, two six-digit parts and .zip.
            Assert.Matches(@"UserFiles\\\d{4}-\d{2}\\1\\CorrReq\\\d{8}\\" + name + @"-\d{6}-\d{6}\.zip$", stored);
            Assert.Equal(2048, new FileInfo(stored).Length);
            Open(site, name);
            // In the opened request's history, the newline appears as a break tag, followed by a
            // 16-character timestamp of digits, colons, spaces and dashes, and then the signing
            // user.
            Assert.Matches("<td>New</td>\\s*<td>l1</br>l2</td>\\s*<td>[\\d: -]{16}</td>\\s*<td>clerk1</td>", site.Html);
            Assert.NotNull(site.LinkTarget("lnkDownloadZipFile"));
        }

        [Fact]
        public void RolesMoveARequestThroughTheStatusesWithTheBranchAdminStep()
        {
            string name = UniqueName("Flow");
            Raise(Site.SignIn("clerk1"), name);
            // Each SetStatus call returns the alerts the page raised, and Submitted marks success.
            // In this order, the back office and clerk1 are refused first, then one branch admin
            // approves and a second approval is refused as already applied.
            Assert.Equal(new[] { "Status \"InProgress\" or \"MoreDetailsNeeded\" can be applied.\\nonly if the previous Status is \"ApprovedbyRO\"." },
                SetStatus("superadmin", name, "2"));
            Assert.Equal(new[] { "Status \"Closed\" can be applied\\nonly if the previous Status is \"Resolved\" or \"RejectedbyRO\"." },
                SetStatus("clerk1", name, "7"));
            Assert.Equal(new[] { Submitted }, SetStatus("admin1", name, "8"));
            Assert.Equal(new[] { "Status \"ApprovedbyRO\" is already applied." }, SetStatus("admin2", name, "8"));
            Assert.Equal(new[] { Submitted }, SetStatus("superadmin", name, "2"));
            Assert.Equal(new[] { Submitted }, SetStatus("superadmin", name, "5"));
            // Repeating the same status fails because the previous status has changed. The
            // superadmin's repeat fails the same way, so the row ends on Reopen.
            Assert.Equal(new[] { Submitted }, SetStatus("clerk1", name, "6"));
            Assert.Equal(new[] { "Status \"Reopen\" can be applied\\nonly if the previous Status is \"Resolved\"." }, SetStatus("clerk1", name, "6"));
            Assert.Equal(new[] { "Status \"Resolved\" can be applied.\\nonly if the previous Status is \"InProgress\"." }, SetStatus("superadmin", name, "5"));
            Assert.Contains("<td>Reopen</td>", LatestRow(name));
        }

        [Fact]
        public void ABranchAdminCannotApproveOrCloseAfterActingLast()
        {
            string name = UniqueName("Admin");
            Raise(Site.SignIn("admin1"), name);
            // admin1 raised the request and is refused, while admin2 may act. admin2 is then
            // refused the next step, which admin1 may take.
            Assert.Equal(new[] { "Status \"ApprovedbyRO\" or \"RejectedbyRO\" cannot be applied.\\nRecommend to login with other Branch Admin." },
                SetStatus("admin1", name, "9"));
            Assert.Equal(new[] { Submitted }, SetStatus("admin2", name, "9"));
            Assert.Equal(new[] { "Status \"Closed\" cannot be applied.\\nRecommend to login with other Branch Admin." }, SetStatus("admin2", name, "7"));
            Assert.Equal(new[] { Submitted }, SetStatus("admin1", name, "7"));
            Assert.Contains("<td>Closed</td>", LatestRow(name));
        }

        [Fact]
        public void WithoutTheBranchAdminStepTheBackOfficeStartsFromNew()
        {
            // This is global site state. The finally block restores "1" even when an assertion
            // throws, so later tests keep the branch admin step.
            Site.SetBranchAdminRo("0");
            try
            {
                string name = UniqueName("NoRo");
                Raise(Site.SignIn("clerk1"), name);
                Site admin = Site.SignIn("admin1");
                // The second item of each option pair is its display text. Without the step, the
                // admin sees no approval statuses and no CBS dropdown.
                Assert.Equal(new[] { "Select", "New", "AdditionalDetailsGiven", "Reopen", "Closed" }, admin.Options("ddlStatus").Select(o => o.Item2));
                Assert.DoesNotContain("ddlCBSUpdate", admin.Html);
                Assert.Equal(new[] { "Status \"Closed\" can be applied\\nonly if the previous Status is \"Resolved\"." }, SetStatus("clerk1", name, "7"));
                Assert.Equal(new[] { "Status \"AdditionalDetailsGiven\" can be applied\\nonly if the previous Status is \"InProgress\" or \"MoreDetailsNeeded\" or \"Reopen\". " },
                    SetStatus("clerk1", name, "4"));
                Assert.Equal(new[] { Submitted }, SetStatus("superadmin", name, "2"));
                Assert.Equal(new[] { Submitted }, SetStatus("superadmin", name, "3"));
                Assert.Equal(new[] { Submitted }, SetStatus("clerk1", name, "4"));
                Assert.Contains("<td>AdditionalDetailsGiven</td>", LatestRow(name));
            }
            finally
            {
                Site.SetBranchAdminRo("1");
            }
        }

        [Fact]
        public void CbsFieldsNeedEachOtherAndComeBackOnLoad()
        {
            string name = UniqueName("Cbs");
            Raise(Site.SignIn("clerk1"), name);
            // The CBS dropdown and transaction ID are validated together. True with an empty ID is
            // refused, False is refused, and only True with an ID saves.
            Assert.Equal(new[] { "Specify Transaction ID." }, SetStatus("clerk1", name, "-1", "ddlCBSUpdate", "True", "txtCBSTranID", ""));
            Assert.Equal(new[] { "Select Yes option for Whether Change made in CBS ? ." }, SetStatus("clerk1", name, "-1", "ddlCBSUpdate", "False"));
            Assert.Equal(new[] { Submitted }, SetStatus("clerk1", name, "-1", "ddlCBSUpdate", "True", "txtCBSTranID", "TX42"));
            Site site = Site.SignIn("clerk1");
            Open(site, name);
            // In a new session both CBS values reload and the status stays "1". The "-1" post
            // appears as a history remark under New.
            Assert.Equal("True", site.Selected("ddlCBSUpdate"));
            Assert.Equal("TX42", site.Value("txtCBSTranID"));
            Assert.Equal("1", site.Selected("ddlStatus"));
            Assert.Matches("<td>New</td>\\s*<td>Status -1 by clerk1</td>", site.Html);
        }

        [Fact]
        public void AZipOverOneMegabyteIsRefusedAndNothingIsStored()
        {
            Site site = Site.SignIn("clerk1");
            string name = UniqueName("Big");
            // This first post targets the form dropdown, so the page handles that selection before
            // the save post.
            site.Post(Values("ddlGrievanceForm", "1"), target: Site.Prefix + "ddlGrievanceForm");
            // At 1 MB plus 2048 bytes, the file is just over the limit.
            site.Post(Values("ddlSelectionType", "2", "txtCustomerName", name, "ddlStatus", "1"), "btnSave", file: name + ".zip", fileBytes: new byte[1024 * 1024 + 2048]);
            Assert.Equal(new[] { "File upload limited to \"1 MB\"." }, site.Alerts());
            // After the refusal, nothing may be searchable or left on disk.
            Assert.Empty(Search(site, name));
            Assert.DoesNotContain(Directory.GetFiles(Site.Dir), f => f.Contains(name));
        }
    }
}
