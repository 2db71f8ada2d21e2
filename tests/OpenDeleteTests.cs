using System.IO;
using System.Linq;
using Xunit;
using Jalsano.TDS.Tests;
using static Req;

public class OpenDeleteTests
{
    static readonly string[] Locked = { "ddlGrievanceForm", "ddlSelectionType", "ddlFinYear" };

    [Fact]
    public void OpenFillsLocksAndShowsHistory()
    {
        string n = Name();
        Raise(Clerk(), n, "OPENP1234Q", "2", "3", Old);
        Site s = Clerk();
        Open(s, n);
        Assert.Equal(new[] { "2", "3", Old, "3", "True", "1" }, Locked.Concat(new[] { "ddlQuarter", "ddlCBSUpdate", "ddlStatus" }).Select(s.Selected));
        Assert.Equal(new[] { "C1", n, "OPENP1234Q", "7", "TX1", "1" }, new[] { "txtCustomerID", "txtCustomerName", "txtPANtoUpdate", "txtDeductionSlNo", "txtCBSTranID", "txtSerialNo" }.Select(s.Value));
        Assert.Matches("<td>New</td>\\s*<td>l1</br>l2</td>\\s*<td>[\\d: -]{16}</td>\\s*<td>clerk1</td>", s.Html);
        Assert.DoesNotContain("lnkDownloadZipFile", s.Html);
        Assert.All(Locked, id => Assert.True(s.Disabled(id)));
    }

    [Fact]
    public void DownloadReturnsTheStoredZip()
    {
        string n = Name();
        Site s = Clerk();
        Raise(s, n, file: "a.zip");
        Open(s, n);
        s.Post(target: s.LinkTarget("lnkDownloadZipFile"));
        Assert.Matches("^attachment; filename=a-[\\d-]{13}\\.zip$", s.Response.Content.Headers.GetValues("Content-Disposition").Single());
        Assert.Equal(Zip, s.Response.Content.ReadAsByteArrayAsync().Result);
    }

    [Fact]
    public void DeleteRemovesRequestAndFile()
    {
        string n = Name();
        Site s = Clerk();
        Raise(s, n, file: n + ".zip");
        bool Stored() => Directory.GetFiles(Site.Dir, "*", SearchOption.AllDirectories).Any(f => f.Contains(n + "-"));
        Assert.True(Stored());
        Click(s, "hlnkDelete", Find(s, n).Single());
        Assert.Contains("Request deleted successfully.", s.Alerts());
        Assert.Empty(Find(s, n));
        Assert.False(Stored());
    }

    [Fact]
    public void NewEmptiesTheForm()
    {
        string n = Name();
        Site s = Clerk();
        Raise(s, n, form: "2", year: Old);
        Open(s, n);
        s.Post(button: "btnNew");
        Assert.Equal(new[] { "", "", "", "", "", "-1" }, new[] { "txtCustomerID", "txtCustomerName", "txtPANtoUpdate", "txtDeductionSlNo", "txtSerialNo", "hdnGrievanceID" }.Select(s.Value));
        Assert.Equal(new[] { "-1", "-1", Year, "-1", "-1" }, Locked.Concat(new[] { "ddlQuarter", "ddlStatus" }).Select(s.Selected));
    }

    [Fact]
    public void DeleteOnlyNewAlreadyDeletedAndSuperAdminLinks()
    {
        string n = Name(), gone = "Correction Request already deleted.\\nClick Show All to refresh details.";
        Site s = Clerk(), other = Site.SignIn("admin1");
        Raise(s, n + "A"); Raise(s, n + "B");
        SetStatus("admin1", n + "B", "9"); SetStatus("clerk1", n + "B", "7");
        Find(other, n);
        var ids = Find(s, n);
        Assert.Contains("return OnDelete(", s.Html);
        Click(s, "hlnkDelete", ids[0]);
        Assert.Contains("Deletion is allowed only for Request with \"New\" Status.", s.Alerts());
        Click(s, "lnkLoadData", ids[0]);
        Assert.True(s.Disabled("btnSave"));
        Click(s, "hlnkDelete", ids[1]);
        Assert.Contains("Request deleted successfully.", s.Alerts());
        Assert.Equal(ids[0], Find(s, n).Single());
        Click(other, "lnkLoadData", ids[1]);
        Assert.Contains(gone, other.Alerts());
        Click(other, "hlnkDelete", ids[1]);
        Assert.Contains(gone, other.Alerts());
        s = Site.SignIn("superadmin");
        Assert.Single(Find(s, n));
        Assert.Null(s.LinkTarget("hlnkDelete"));
        Assert.DoesNotContain("return OnDelete(", s.Html);
    }
}
