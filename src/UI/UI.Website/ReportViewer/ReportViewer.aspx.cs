// Stand-in for the report engine: decrypts the report name and the filters that the
// Correction Request page sends, and shows the matching requests in a plain table.
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using Jalsano.Framework;
using Jalsano.TDS.BusinessLayer.Facade;

public partial class ReportViewer_ReportViewer : BasePage
{
    /// <summary>
    /// Indexed directly by the stored status code, so code 1 shows as "New" and index 0 is blank. A
    /// code above 9 or below 0 throws here.
    /// </summary>
    private static readonly string[] StatusNames = { "", "New", "InProgress", "MoreDetailsNeeded", "AdditionalDetailsGiven", "Resolved", "Reopen", "Closed", "ApprovedbyRO", "RejectedbyRO" };

    protected void Page_Load(object sender, EventArgs e)
    {
        string reportName = Decrypt_Query_String_Others(Request.QueryString["rpt"], false);
        if (reportName == null)
        {
            litReportName.Text = "Report not found.";
            return;
        }
        litReportName.Text = HttpUtility.HtmlEncode(reportName);
        string connString = ConfigurationManager.ConnectionStrings["System.Data.SqlClient"].ConnectionString;
        // Keeps everything before the last "initial catalog=" and points the connection at the
        // grievance database. Any settings after the catalog are dropped. The match is
        // case-sensitive; if it is absent, LastIndexOf gives -1 and Substring throws.
        connString = connString.Substring(0, connString.LastIndexOf("initial catalog=")) + "initial catalog=" + ConfigurationManager.AppSettings["GrievanceAddressalDataBase"];
        // Page 1 with a page size of int.MaxValue returns every matching request in one list.
        grdReport.DataSource = new DeducteeFacade().GetGrievance(1, int.MaxValue,
            Filter("Name"), Filter("Pan"), Filter("ReferenceNo"), Common.ConvertToInt(Filter("selType")), Filter("branchCode"),
            Common.ConvertToInt(Filter("Status")), Common.ConvertToInt(Filter("formID")), Common.ConvertToInt(Filter("Finyear")), false, connString)
            .Select(grievance => new
            {
                ReferenceNo = grievance.GrievanceID,
                CorrectionType = grievance.GrievanceName,
                grievance.CustomerName,
                grievance.PAN,
                grievance.CustomerID,
                FormID = grievance.FormID,
                grievance.Quarter,
                DeductionSlNo = grievance.DeductionSlNO,
                Status = StatusNames[grievance.Status],
                grievance.BranchCode,
                grievance.Finyear
            }).ToList();
        grdReport.DataBind();
    }

    private string Filter(string name)
    {
        // A missing filter, or one that decrypts to null, becomes "", which is passed on as "no
        // filter".
        return Decrypt_Query_String_Others(Request.QueryString[name], false) ?? "";
    }
}
