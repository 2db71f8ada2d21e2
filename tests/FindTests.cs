using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using Jalsano.TDS.Tests;
using static Req;

public static class Req
{
    public static readonly string Year = DateTime.Today.AddMonths(-3).Year.ToString(), Old = (int.Parse(Year) - 2).ToString();
    public static readonly byte[] Zip = { 80, 75, 5, 6, 1, 2, 3 };
    public static string Name() => "Find" + Guid.NewGuid().ToString("N").Substring(0, 10);
    public static Site Clerk() => Site.SignIn("clerk1");

    public static Dictionary<string, string> D(params string[] kv)
    {
        var d = new Dictionary<string, string>();
        for (int i = 0; i < kv.Length; i += 2) d[kv[i]] = kv[i + 1];
        return d;
    }

    public static void Save(Site s, Dictionary<string, string> f, string file = null)
    {
        s.Post(f, "btnSave", file: file, fileBytes: Zip);
        Assert.Contains("Correction Request is submitted.", s.Alerts());
    }

    public static void Raise(Site s, string name, string pan = "ABCDE1234F", string form = "1", string type = "2", string year = null, string file = null)
    {
        s.Post(D("ddlGrievanceForm", form), target: Site.Prefix + "ddlGrievanceForm");
        Save(s, D("ddlSelectionType", type, "txtCustomerID", "C1", "txtCustomerName", name, "txtPANtoUpdate", pan, "txtDeductionSlNo", "7", "ddlQuarter", "3",
            "ddlStatus", "1", "txtDescription", "l1\nl2", "ddlCBSUpdate", "True", "txtCBSTranID", "TX1", "ddlFinYear", year ?? Year), file);
    }

    public static List<string> Find(Site s, string name, params string[] kv)
    {
        var f = D("txtSearchName", name, "txtSearchPAN", "", "txtSearchReferenceNo", "", "txtSearchBranchCode", "",
            "ddlSearchDropDownList", "-1", "ddlSearchStatusList", "-1", "ddlSearchForm", "-1", "ddlSearchFinYear", "-1");
        foreach (var p in D(kv)) f[p.Key] = p.Value;
        s.Post(f, "btnSearch");
        return Refs(s);
    }

    public static List<string> All(string html, string re) => Regex.Matches(html, re).Cast<Match>().Select(m => m.Groups[1].Value).ToList();
    public static List<string> Refs(Site s) => All(s.Html, "\\$lnkLoadData&#39;[^>]*>(\\d+)<");
    public static void Click(Site s, string link, string id) => s.Post(target: s.LinkTarget(link, id + "</a>"));
    public static void Open(Site s, string name) => Click(s, "lnkLoadData", Find(s, name).Single());

    public static void SetStatus(string user, string name, string status)
    {
        Site s = Site.SignIn(user);
        Open(s, name);
        Save(s, D("ddlStatus", status, "txtDescription", "s" + status));
    }

    public static void Page(Site s, int total, int page, int size = 10)
    {
        int pages = (total + size - 1) / size, from = total == 0 ? 0 : (page - 1) * size + 1, to = Math.Min(total, page * size);
        Assert.Equal($"Showing {from}-{to} of {total} [Page {page} of {pages}]", s.Text("lblGridStatus"));
        Assert.Equal(to - from + Math.Sign(total), Refs(s).Count);
        Assert.Equal(new[] { page <= 1, page <= 1, page >= pages, page >= pages },
            new[] { "First", "Previous", "Next", "Last" }.Select(b => Regex.IsMatch(s.Html, "\\$btn" + b + "\"[^<]*disabled")));
    }
}

public class FindTests
{
    [Fact]
    public void ShowAllListsOwnBranchNewestFirst()
    {
        string n = Name();
        Raise(Clerk(), n + "A");
        Raise(Site.SignIn("clerk2"), n + "B");
        Site s = Clerk();
        s.Post(button: "btnShowAll");
        var refs = Refs(s).Select(int.Parse).ToList();
        Page(s, int.Parse(All(s.Text("lblGridStatus"), "of (\\d+)")[0]), 1);
        Assert.Equal(refs.OrderByDescending(r => r), refs);
        Assert.DoesNotContain(n + "B", s.Html);
        Assert.Equal(refs[0].ToString(), Find(s, n).Single());
    }

    [Fact]
    public void ShowNotClosedLeavesOutClosed()
    {
        string n = Name();
        Site s = Clerk();
        Raise(s, n + "A"); Raise(s, n + "B");
        SetStatus("admin1", n + "A", "9"); SetStatus("clerk1", n + "A", "7");
        s = Clerk();
        s.Post(button: "btnShowAll");
        Assert.Contains(n + "A", s.Html);
        s.Post(button: "btnShowNotClosed");
        Assert.DoesNotContain(n + "A", s.Html);
        Assert.Contains(n + "B", s.Html);
    }

    [Fact]
    public void SearchFiltersAndBranchLicence()
    {
        string n = Name(), pan = "Q" + n.Substring(5, 9).ToUpper();
        Site s = Clerk();
        Raise(s, n + " O'Brien");
        Raise(s, n + " Smith", pan, "2", "3", Old);
        SetStatus("admin1", n + " Smith", "8");
        var both = Find(s, n.Substring(2));
        Page(s, 2, 1);
        string a = Find(s, n + " O'Br").Single(), b = Find(s, "", "txtSearchPAN", pan).Single();
        Assert.Equal(new[] { b, a }, both);
        Assert.Equal(new[] { a }, Find(s, "", "txtSearchReferenceNo", a));
        Assert.Equal(new[] { a }, Find(s, n, "ddlSearchStatusList", "1"));
        foreach (var f in new[] { "ddlSearchStatusList|8", "ddlSearchDropDownList|3", "ddlSearchForm|2", "ddlSearchFinYear|" + Old })
            Assert.Equal(new[] { b }, Find(s, n, f.Split('|')));
        Assert.Equal(both, Find(s, n, "txtSearchBranchCode", "BR001"));
        Assert.Empty(Find(s, n, "txtSearchBranchCode", "BR002"));
        // CorrReqAcrossIndia is never granted
        s = Site.SignIn("roclerk");
        Assert.Empty(Find(s, n, "txtSearchBranchCode", "BR001"));
        Page(s, 0, 0);
        Assert.Empty(Find(s, n));
    }

    [Fact]
    public void PagingButtonsGoToPageAndPageSize()
    {
        string n = Name();
        Site s = Clerk();
        for (int i = 0; i < 11; i++) Raise(s, n);
        var p1 = Find(s, n);
        Page(s, 11, 1);
        s.Post(button: "btnNext");
        Page(s, 11, 2);
        var all = p1.Concat(Refs(s)).Select(int.Parse).ToList();
        Assert.Equal(all.Distinct().OrderByDescending(r => r), all);
        s.Post(button: "btnPrevious");
        Assert.Equal(p1, Refs(s));
        s.Post(button: "btnLast");
        Page(s, 11, 2);
        s.Post(button: "btnFirst");
        Page(s, 11, 1);
        // past the last: last; not a number, < 1: kept
        foreach (string page in new[] { "5", "x", "0" })
        {
            s.Post(D("txtGoToPage", page), target: Site.Prefix + "txtGoToPage");
            Page(s, 11, 2);
            Assert.Equal("2", s.Value("txtGoToPage"));
        }
        s.Post(D("cmbGoTo", "20"), target: Site.Prefix + "cmbGoTo");
        Page(s, 11, 1, 20);
    }

    [Fact]
    public void RefreshAfterSaveReloadsTheList()
    {
        string n = Name();
        Site s = Clerk();
        Raise(s, n);
        Assert.Matches("<input[^>]*btnRefresh", s.Html);
        s.Post(button: "btnRefresh");
        string top = Refs(s)[0];
        Assert.Equal(top, Find(s, n).Single());
    }

    [Fact]
    public void ReportListsTheSearchedRequests()
    {
        string n = Name();
        Site s = Clerk();
        Raise(s, n + "A"); Raise(s, n + "B");
        var refs = Find(s, n);
        s.Post(button: "btnGenerateReport");
        s.Get("GrievanceAddressal/" + All(s.Html, "window.open\\('([^']*)'")[0]);
        Assert.Equal(refs.OrderBy(r => r), All(s.Html, "<tr>\\s*<td>(\\d+)</td>").OrderBy(r => r));
    }
}
