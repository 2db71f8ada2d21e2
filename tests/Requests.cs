using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Jalsano.TDS.Tests
{
    /// <summary>
    /// The steps that tests take on the Correction Request page: raise, search, open and work a request.
    /// </summary>
    public static class Requests
    {
        public const string Submitted = "Correction Request is submitted.";
        /// <summary>
        /// Year is the financial year: three months before today, so month 2 of year Y gives Y-1.
        /// OldYear is two years before that.
        /// </summary>
        public static readonly string Year = DateTime.Today.AddMonths(-3).Year.ToString(), OldYear = (int.Parse(Year) - 2).ToString();
        /// <summary>
        /// Posted by default with every upload, and compared byte for byte on download.
        /// </summary>
        public static readonly byte[] Zip = { 80, 75, 5, 6, 1, 2, 3 };

        public static string UniqueName(string prefix)
        {
            // Ten hex characters keep names unique across runs, so a search by name lists only one
            // test's requests.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        public static Dictionary<string, string> Values(params string[] idsAndValues)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            // Arguments come in id/value pairs; an odd count throws IndexOutOfRangeException on
            // the last id.
            for (int i = 0; i < idsAndValues.Length; i += 2)
            {
                values[idsAndValues[i]] = idsAndValues[i + 1];
            }
            return values;
        }

        /// <summary>Raises a request with status New as the signed-in user; the page must say it is submitted.</summary>
        public static void Raise(Site site, string name, string pan = "ABCDE1234F", string form = "1", string type = "2", string year = null, string file = null, byte[] fileBytes = null)
        {
            // Selecting the form posts back first so that the type list for that form is filled
            // before the type is posted.
            site.Post(Values("ddlGrievanceForm", form), target: Site.Prefix + "ddlGrievanceForm");
            // fileBytes is sent only when a file name is given; with none the request carries no
            // zip.
            site.Post(Values("ddlSelectionType", type, "txtCustomerID", "C1", "txtCustomerName", name, "txtPANtoUpdate", pan, "txtDeductionSlNo", "7",
                "ddlQuarter", "3", "ddlStatus", "1", "txtDescription", "l1\nl2", "ddlCBSUpdate", "True", "txtCBSTranID", "TX1", "ddlFinYear", year ?? Year),
                "btnSave", file: file, fileBytes: fileBytes ?? Zip);
            Assert.Equal(new[] { Submitted }, site.Alerts());
        }

        /// <summary>Searches by part of the customer name and the other given filters; returns the reference nos listed.</summary>
        public static List<string> Search(Site site, string name, params string[] idsAndValues)
        {
            // Every filter is reset because the page keeps earlier filters; -1 is Select.
            Dictionary<string, string> filters = Values("txtSearchName", name, "txtSearchPAN", "", "txtSearchReferenceNo", "", "txtSearchBranchCode", "",
                "ddlSearchDropDownList", "-1", "ddlSearchStatusList", "-1", "ddlSearchForm", "-1", "ddlSearchFinYear", "-1");
            foreach (var filter in Values(idsAndValues))
            {
                filters[filter.Key] = filter.Value;
            }
            site.Post(filters, "btnSearch");
            return ReferenceNos(site);
        }

        public static List<string> ReferenceNos(Site site)
        {
            // Reference nos are the text of the lnkLoadData links; &#39; is the encoded quote in
            // their postback script.
            return Matches(site.Html, "\\$lnkLoadData&#39;[^>]*>(\\d+)<");
        }

        public static List<string> Matches(string html, string pattern)
        {
            return Regex.Matches(html, pattern).Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        /// <summary>The listed request's row, from its reference no to the end of the row.</summary>
        public static string Row(Site site, string referenceNo)
        {
            // The tempered dot stops the match at the row's own </tr>.
            return Regex.Match(site.Html, "lnkLoadData[^>]*>" + referenceNo + "</a>(?:(?!</tr>).)*", RegexOptions.Singleline).Value;
        }

        /// <summary>Clicks a link (open or delete) in the row of the listed request.</summary>
        public static void Click(Site site, string link, string referenceNo)
        {
            // Matching ">no</a><" keeps a reference no from matching a longer one that contains
            // it.
            site.Post(target: site.LinkTarget(link, referenceNo + "</a>"));
        }

        public static void Open(Site site, string name)
        {
            // Single fails unless the name lists exactly one request.
            Click(site, "lnkLoadData", Search(site, name).Single());
        }

        /// <summary>Opens the request as the user, saves it with the status (and other changes) and returns the page's alerts.</summary>
        public static List<string> SetStatus(string user, string name, string status, params string[] idsAndValues)
        {
            Site site = Site.SignIn(user);
            Open(site, name);
            // The description always changes, so each save adds its own history line.
            Dictionary<string, string> changes = Values("ddlStatus", status, "txtDescription", "Status " + status + " by " + user);
            foreach (var change in Values(idsAndValues))
            {
                changes[change.Key] = change.Value;
            }
            site.Post(changes, "btnSave");
            return site.Alerts();
        }
    }
}
