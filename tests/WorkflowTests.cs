using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Jalsano.TDS.Tests
{
    public class WorkflowTests
    {
        private const string Submitted = "Correction Request is submitted.";

        /// <summary>Raises a Form 24Q request for the given customer as the signed-in user and returns its reference no.</summary>
        public static string Raise(Site site, string name, string file = null, byte[] fileBytes = null)
        {
            site.Post(new Dictionary<string, string> { { "ddlGrievanceForm", "1" } }, target: Site.Prefix + "ddlGrievanceForm");
            site.Post(new Dictionary<string, string> {
                { "ddlSelectionType", "2" }, { "txtCustomerID", "E1001" }, { "txtCustomerName", name }, { "txtPANtoUpdate", "ABCPK1234A" },
                { "txtDeductionSlNo", "7" }, { "ddlQuarter", "2" }, { "ddlStatus", "1" }, { "txtDescription", "Raised for " + name } },
                "btnSave", file: file, fileBytes: fileBytes);
            Assert.Equal(new[] { Submitted }, site.Alerts());
            site.Post(new Dictionary<string, string> { { "txtSearchName", name } }, "btnSearch");
            return Regex.Match(site.Html, "lnkLoadData[^>]*>(\\d+)</a>").Groups[1].Value;
        }

        /// <summary>Lists the request by its reference no and opens it.</summary>
        public static void Open(Site site, string id)
        {
            site.Post(new Dictionary<string, string> { { "txtSearchName", "" }, { "txtSearchReferenceNo", id } }, "btnSearch");
            site.Post(target: site.LinkTarget("lnkLoadData", id));
        }

        /// <summary>Opens the request as the user, saves it with the status and returns the page's alerts.</summary>
        public static List<string> SetStatus(string user, string id, string status, Dictionary<string, string> more = null)
        {
            Site site = Site.SignIn(user);
            Open(site, id);
            Dictionary<string, string> changes = new Dictionary<string, string> { { "ddlStatus", status }, { "txtDescription", "Status " + status + " by " + user } };
            foreach (var change in more ?? new Dictionary<string, string>())
            {
                changes[change.Key] = change.Value;
            }
            site.Post(changes, "btnSave");
            return site.Alerts();
        }

        public static string LatestStatus(string id)
        {
            Site site = Site.SignIn("clerk1");
            site.Post(new Dictionary<string, string> { { "txtSearchReferenceNo", id } }, "btnSearch");
            return Regex.Match(site.Html, "lnkLoadData[^>]*>" + id + "</a>(?:(?!</tr>).)*", RegexOptions.Singleline).Value;
        }

        [Fact]
        public void BranchUserRaisesARequestWithAZipFile()
        {
            Site site = Site.SignIn("clerk1");
            string name = "Raise" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string id = Raise(site, name, name + ".zip", new byte[2048]);
            string row = LatestStatus(id);
            foreach (string value in new[] { name, "ABCPK1234A", "E1001", "Form24Q", "New", "Raised for " + name, "BR001" })
            {
                Assert.Contains(">" + value + "<", row);
            }
            string stored = Directory.GetFiles(Site.Dir).Single(f => f.Contains(name));
            Assert.Matches(@"UserFiles\\\d{4}-\d{2}\\1\\CorrReq\\\d{8}\\" + name + @"-\d{6}-\d{6}\.zip$", stored);
            Open(site, id);
            Assert.Contains("clerk1", site.Html);
            Assert.NotNull(site.LinkTarget("lnkDownloadZipFile"));
        }

        [Fact]
        public void RolesMoveARequestThroughTheStatusesWithTheBranchAdminStep()
        {
            string id = Raise(Site.SignIn("clerk1"), "Flow" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Assert.Equal(new[] { "Status \"InProgress\" or \"MoreDetailsNeeded\" can be applied.\\nonly if the previous Status is \"ApprovedbyRO\"." },
                SetStatus("superadmin", id, "2"));
            Assert.Equal(new[] { "Status \"Closed\" can be applied\\nonly if the previous Status is \"Resolved\" or \"RejectedbyRO\"." },
                SetStatus("clerk1", id, "7"));
            Assert.Equal(new[] { Submitted }, SetStatus("admin1", id, "8"));
            Assert.Equal(new[] { "Status \"ApprovedbyRO\" is already applied." }, SetStatus("admin2", id, "8"));
            Assert.Equal(new[] { Submitted }, SetStatus("superadmin", id, "2"));
            Assert.Equal(new[] { Submitted }, SetStatus("superadmin", id, "5"));
            Assert.Equal(new[] { Submitted }, SetStatus("clerk1", id, "6"));
            Assert.Equal(new[] { "Status \"Reopen\" can be applied\\nonly if the previous Status is \"Resolved\"." }, SetStatus("clerk1", id, "6"));
            Assert.Equal(new[] { "Status \"Resolved\" can be applied.\\nonly if the previous Status is \"InProgress\"." }, SetStatus("superadmin", id, "5"));
            Assert.Contains(">Reopen<", LatestStatus(id));
        }

        [Fact]
        public void ABranchAdminCannotApproveOrCloseAfterActingLast()
        {
            string id = Raise(Site.SignIn("admin1"), "Admin" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Assert.Equal(new[] { "Status \"ApprovedbyRO\" or \"RejectedbyRO\" cannot be applied.\\nRecommend to login with other Branch Admin." },
                SetStatus("admin1", id, "9"));
            Assert.Equal(new[] { Submitted }, SetStatus("admin2", id, "9"));
            Assert.Equal(new[] { "Status \"Closed\" cannot be applied.\\nRecommend to login with other Branch Admin." }, SetStatus("admin2", id, "7"));
            Assert.Equal(new[] { Submitted }, SetStatus("admin1", id, "7"));
            Assert.Contains(">Closed<", LatestStatus(id));
        }

        [Fact]
        public void WithoutTheBranchAdminStepTheBackOfficeStartsFromNew()
        {
            Site.SetBranchAdminRo("0");
            try
            {
                string id = Raise(Site.SignIn("clerk1"), "NoRo" + Guid.NewGuid().ToString("N").Substring(0, 8));
                Site admin = Site.SignIn("admin1");
                Assert.Equal(new[] { "Select", "New", "AdditionalDetailsGiven", "Reopen", "Closed" }, admin.Options("ddlStatus").Select(o => o.Item2));
                Assert.DoesNotContain("ddlCBSUpdate", admin.Html);
                Assert.Equal(new[] { "Status \"Closed\" can be applied\\nonly if the previous Status is \"Resolved\"." }, SetStatus("clerk1", id, "7"));
                Assert.Equal(new[] { "Status \"AdditionalDetailsGiven\" can be applied\\nonly if the previous Status is \"InProgress\" or \"MoreDetailsNeeded\" or \"Reopen\". " },
                    SetStatus("clerk1", id, "4"));
                Assert.Equal(new[] { Submitted }, SetStatus("superadmin", id, "2"));
                Assert.Equal(new[] { Submitted }, SetStatus("superadmin", id, "3"));
                Assert.Equal(new[] { Submitted }, SetStatus("clerk1", id, "4"));
                Assert.Contains(">AdditionalDetailsGiven<", LatestStatus(id));
            }
            finally
            {
                Site.SetBranchAdminRo("1");
            }
        }

        [Fact]
        public void CbsFieldsNeedEachOtherAndComeBackOnLoad()
        {
            string id = Raise(Site.SignIn("clerk1"), "Cbs" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Assert.Equal(new[] { "Specify Transaction ID." },
                SetStatus("clerk1", id, "-1", new Dictionary<string, string> { { "ddlCBSUpdate", "True" } }));
            Assert.Equal(new[] { "Select Yes option for Whether Change made in CBS ? ." },
                SetStatus("clerk1", id, "-1", new Dictionary<string, string> { { "ddlCBSUpdate", "False" }, { "txtCBSTranID", "TX1" } }));
            Assert.Equal(new[] { Submitted },
                SetStatus("clerk1", id, "-1", new Dictionary<string, string> { { "ddlCBSUpdate", "True" }, { "txtCBSTranID", "TX42" } }));
            Site site = Site.SignIn("clerk1");
            Open(site, id);
            Assert.Equal("True", site.Selected("ddlCBSUpdate"));
            Assert.Equal("TX42", site.Value("txtCBSTranID"));
            Assert.Equal("1", site.Selected("ddlStatus"));
            Assert.Equal(3, Regex.Matches(site.Html, ">New</td>").Count);
        }

        [Fact]
        public void AZipOverOneMegabyteIsRefusedAndNothingIsStored()
        {
            Site site = Site.SignIn("clerk1");
            string name = "Big" + Guid.NewGuid().ToString("N").Substring(0, 8);
            site.Post(new Dictionary<string, string> { { "ddlGrievanceForm", "1" } }, target: Site.Prefix + "ddlGrievanceForm");
            site.Post(new Dictionary<string, string> { { "ddlSelectionType", "2" }, { "txtCustomerName", name }, { "ddlStatus", "1" } },
                "btnSave", file: name + ".zip", fileBytes: new byte[1024 * 1024 + 2048]);
            Assert.Equal(new[] { "File upload limited to \"1 MB\"." }, site.Alerts());
            site.Post(new Dictionary<string, string> { { "txtSearchName", name } }, "btnSearch");
            Assert.Contains("Showing 0-0 of 0", site.Html);
            Assert.DoesNotContain(Directory.GetFiles(Site.Dir), f => f.Contains(name));
        }
    }
}
