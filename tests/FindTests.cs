/*
 * Tests the request list of the Correction Request page through Site and the Requests helpers:
 * Show All and Show Not Closed, the search filters, the branches a user may see, the pager,
 * Refresh after a save and the report. Each test names its requests with UniqueName so that it can
 * pick out its own rows among those other tests leave in the shared database, and it reads
 * reference numbers back from the returned HTML. AssertPage checks the status label, the row count
 * and the pager buttons against the page window worked out from a total, a page number and a page
 * size.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Jalsano.TDS.Tests.Requests;

namespace Jalsano.TDS.Tests
{
    public class FindTests
    {
        /// <summary>Checks the grid status line, the rows shown and which pager buttons are enabled.</summary>
        private static void AssertPage(Site site, int total, int page, int size = 10)
        {
            // Pages round up and the window is clipped at the total: 11 rows in pages of 10 give 2
            // pages, and page 2 runs from 11 to 11.
            int pages = (total + size - 1) / size, from = total == 0 ? 0 : (page - 1) * size + 1, to = Math.Min(total, page * size);
            Assert.Equal($"Showing {from}-{to} of {total} [Page {page} of {pages}]", site.Text("lblGridStatus"));
            // Math.Sign adds the one row that to - from leaves out, and an empty list, where from
            // and to are both 0, gives 0 rows.
            Assert.Equal(to - from + Math.Sign(total), ReferenceNos(site).Count);
            // First and Previous are disabled on page 1 or below, and Next and Last on the last
            // page, so with no rows (page 0 of 0) all four are disabled.
            Assert.Equal(new[] { page <= 1, page <= 1, page >= pages, page >= pages }, new[] { "btnFirst", "btnPrevious", "btnNext", "btnLast" }.Select(site.Disabled));
        }

        [Fact]
        public void ShowAllListsTheOwnBranchNewestFirst()
        {
            string name = UniqueName("Find");
            Raise(Site.SignIn("clerk1"), name + "A");
            Raise(Site.SignIn("clerk2"), name + "B");
            Site site = Site.SignIn("clerk1");
            site.Post(button: "btnShowAll");
            var listed = ReferenceNos(site).Select(int.Parse).ToList();
            // The total is read from the label because the branch list also holds rows from other
            // tests.
            AssertPage(site, int.Parse(Matches(site.Text("lblGridStatus"), "of (\\d+)")[0]), 1);
            // The list must come in descending order of reference number.
            Assert.Equal(listed.OrderByDescending(r => r), listed);
            // clerk2's request stays out of clerk1's branch list even though it was raised last.
            Assert.DoesNotContain(name + "B", site.Html);
            // The request clerk1 has just raised tops the list, and a search by the name finds
            // only that request.
            Assert.Equal(listed[0].ToString(), Search(site, name).Single());
        }

        [Fact]
        public void ShowNotClosedLeavesOutClosedRequests()
        {
            string name = UniqueName("Find");
            Site site = Site.SignIn("clerk1");
            Raise(site, name + "A");
            Raise(site, name + "B");
            // The two saves, by admin1 and then by clerk1, bring request A to a status that Show
            // Not Closed leaves out.
            SetStatus("admin1", name + "A", "9");
            SetStatus("clerk1", name + "A", "7");
            site = Site.SignIn("clerk1");
            site.Post(button: "btnShowAll");
            Assert.Contains(name + "A", site.Html);
            site.Post(button: "btnShowNotClosed");
            Assert.DoesNotContain(name + "A", site.Html);
            Assert.Contains(name + "B", site.Html);
            // Another page size keeps the filter; Show All drops it.
            site.Post(Values("cmbGoTo", "20"), target: Site.Prefix + "cmbGoTo");
            Assert.DoesNotContain(name + "A", site.Html);
            site.Post(button: "btnShowAll");
            Assert.Contains(name + "A", site.Html);
        }

        [Fact]
        public void SearchFiltersAndTheBranchLicence()
        {
            // The PAN is Q plus nine upper-case characters taken from the unique part of the name,
            // so only this test's request carries it.
            string name = UniqueName("Find"), pan = "Q" + name.Substring(5, 9).ToUpper();
            Site site = Site.SignIn("clerk1");
            Raise(site, name + " O'Brien");
            Raise(site, name + " Smith", pan, "2", "3", OldYear);
            SetStatus("admin1", name + " Smith", "8");
            // Searching from the third character on shows that the name is matched anywhere, not
            // only at its start.
            var both = Search(site, name.Substring(2));
            AssertPage(site, 2, 1);
            string first = Search(site, name + " O'Br").Single(), second = Search(site, "", "txtSearchPAN", pan).Single();
            Assert.Equal(new[] { second, first }, both);
            Assert.Equal(new[] { first }, Search(site, "", "txtSearchReferenceNo", first));
            Assert.Equal(new[] { first }, Search(site, name, "ddlSearchStatusList", "1"));
            // Each filter names a value that only the Smith request has: status 8 from admin1's
            // save, type 3, form 2 and the old financial year.
            foreach (var filter in new[] { "ddlSearchStatusList|8", "ddlSearchDropDownList|3", "ddlSearchForm|2", "ddlSearchFinYear|" + OldYear })
            {
                Assert.Equal(new[] { second }, Search(site, name, filter.Split('|')));
            }
            Assert.Equal(both, Search(site, name, "txtSearchBranchCode", "BR001"));
            Assert.Empty(Search(site, name, "txtSearchBranchCode", "BR002"));
            // CorrReqAcrossIndia is never granted: the ZO/RO user does not see the branches under it.
            site = Site.SignIn("roclerk");
            Assert.Empty(Search(site, name, "txtSearchBranchCode", "BR001"));
            // An empty result shows as page 0 of 0 with every pager button disabled.
            AssertPage(site, 0, 0);
            Assert.Empty(Search(site, name));
        }

        [Fact]
        public void PagingButtonsGoToPageAndPageSize()
        {
            string name = UniqueName("Find");
            Site site = Site.SignIn("clerk1");
            // Eleven requests fill one page of ten and leave one row over.
            for (int i = 0; i < 11; i++)
            {
                Raise(site, name);
            }
            var firstPage = Search(site, name);
            AssertPage(site, 11, 1);
            site.Post(button: "btnNext");
            AssertPage(site, 11, 2);
            var all = firstPage.Concat(ReferenceNos(site)).Select(int.Parse).ToList();
            // The two pages together hold no duplicate and keep the descending order across the
            // page break.
            Assert.Equal(all.Distinct().OrderByDescending(r => r), all);
            site.Post(button: "btnPrevious");
            Assert.Equal(firstPage, ReferenceNos(site));
            site.Post(button: "btnLast");
            AssertPage(site, 11, 2);
            site.Post(button: "btnFirst");
            AssertPage(site, 11, 1);
            // A page past the last one lands on the last page.
            site.Post(Values("txtGoToPage", "5"), target: Site.Prefix + "txtGoToPage");
            AssertPage(site, 11, 2);
            // Not a number, or below 1, keeps the page.
            foreach (string page in new[] { "x", "0" })
            {
                site.Post(Values("txtGoToPage", page), target: Site.Prefix + "txtGoToPage");
                AssertPage(site, 11, 2);
                Assert.Equal("2", site.Value("txtGoToPage"));
            }
            site.Post(Values("cmbGoTo", "20"), target: Site.Prefix + "cmbGoTo");
            // The larger page size goes back to page 1, which now holds all 11 rows.
            AssertPage(site, 11, 1, 20);
        }

        [Fact]
        public void RefreshAfterASaveReloadsTheList()
        {
            string name = UniqueName("Find");
            Site site = Site.SignIn("clerk1");
            Raise(site, name);
            Assert.Matches("<input[^>]*btnRefresh", site.Html);
            site.Post(button: "btnRefresh");
            // Refresh reloads the list, so the request just saved is its first row.
            Assert.Equal(ReferenceNos(site)[0], Search(site, name).Single());
        }

        [Fact]
        public void TheReportListsTheSearchedRequests()
        {
            string name = UniqueName("Find");
            Site site = Site.SignIn("clerk1");
            Raise(site, name + "A");
            Raise(site, name + "B");
            var listed = Search(site, name);
            site.Post(button: "btnGenerateReport");
            // The report button only registers a window.open call, and its relative address is
            // fetched under the GrievanceAddressal folder.
            site.Get("GrievanceAddressal/" + Matches(site.Html, "window.open\\('([^']*)'")[0]);
            // Both sides are sorted, so only the set of reference numbers is compared and the
            // report's own order is ignored.
            Assert.Equal(listed.OrderBy(r => r), Matches(site.Html, "<tr>\\s*<td>(\\d+)</td>").OrderBy(r => r));
        }
    }
}
