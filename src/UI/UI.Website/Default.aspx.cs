using System;
using Jalsano.Framework;
using Jalsano.Security;

public partial class _Default : BasePage
{
    #region "btnSignIn_Click"
    /// <summary>
    /// Signs the user in, fills the session and opens the Correction Request page.
    /// </summary>
    protected void btnSignIn_Click(object sender, EventArgs e)
    {
        AuthenticationService authenticationService = new AuthenticationService();
        if (!authenticationService.SignIn(txtUserName.Text.Trim()))
        {
            lblMessage.Text = "Unknown user name.";
            return;
        }
        // The financial year runs from April to March.
        int finYear = DateTime.Today.Month >= 4 ? DateTime.Today.Year : DateTime.Today.Year - 1;
        SessionHelper.Current.AuthenticationService = authenticationService;
        SessionHelper.Current.SelectedBranchID = authenticationService.AuthenticatedUser.BranchID;
        SessionHelper.Current.FinYear = finYear.ToString();
        SessionHelper.Current.FinancialYear = finYear + "-" + ((finYear + 1) % 100).ToString("00");
        Session["SelectTheme"] = "Standard.css";
        Response.Redirect("~/GrievanceAddressal/GrievanceAddressal.aspx");
    }
    #endregion
}
