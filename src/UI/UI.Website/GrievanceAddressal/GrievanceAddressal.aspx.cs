/*
 * Runs the correction request page, where users raise requests against a form, correction type,
 * financial year and customer. Users move each request through numbered statuses, attach a zip
 * file, and search, page through, open, delete and report on requests. On the first load,
 * Page_Load builds status lists that depend on the user's role and may prefill the form from
 * encrypted query parameters. Every data handler first calls CheckDBConnection, which fills
 * newConstring, the connection string passed to each facade call. SaveDetails checks the chosen
 * status against the previous status that rptGrievance_ItemCommand stored in hdnEditStatus, then
 * FileUpload stores the attachment. Paging state lives in hidden fields, so each paging handler
 * recomputes the page and reloads through LoadGrievanceDetails and UpdateStatus.
 */
using System;
using System.Collections.Generic;
using Jalsano.Framework;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using Jalsano.TDS.BusinessLayer.Facade;
using Jalsano.TDS.BusinessObjects;
using System.IO;
using Jalsano.WebLicense;

public partial class GrievanceAddressal_GrievanceAddressal : BasePage
{

    #region Properties list

    #region Property "formType"

    /// <summary>
    /// Text of the selected item in ddlGrievanceForm. It is set and switched on in
    /// ddlGrievanceForm_SelectedIndexChanged and starts empty on every request.
    /// </summary>
    public string formType = string.Empty;

    #endregion



    #region Property "_quarter"

    Quarter _quarter;

    #endregion

    #region Property "_formType"

    /// <summary>
    /// Form enum matching the chosen form name, set in ddlGrievanceForm_SelectedIndexChanged. It
    /// stays Form24Q until that handler sets another value.
    /// </summary>
    private FormType _formType = FormType.Form24Q;

    #endregion

    #region "State flags"

    private bool hasError;
    /// <summary>
    /// Set only by Fromded. It is not kept in ViewState, so it is true only during the request in
    /// which Fromded found the Gar parameter.
    /// </summary>
    private bool fromDed;
    /// <summary>
    /// Kept in ViewState so that the "not closed" filter chosen by btnShowNotClosed_Click still
    /// applies on later paging postbacks. A missing entry reads as false. Search, Show All and
    /// Refresh set it back to false.
    /// </summary>
    private bool fromShwNotClosed
    {
        get { return ViewState["fromShwNotClosed"] != null && (bool)ViewState["fromShwNotClosed"]; }
        set { ViewState["fromShwNotClosed"] = value; }
    }
    private static int finYear;
    private static bool IsBranchZORO;
    /// <summary>
    /// Set in GetBranchCodes only when the licence feature is on and IsBranchZORO is true, and then
    /// used to fetch the list of branch codes.
    /// </summary>
    public int branchID;

    #endregion

    #region "newConstring"
    /// <summary>
    /// Connection string for the correction request database, built by CheckDBConnection. Page
    /// fields start empty on every request, so each handler must call CheckDBConnection before it
    /// passes this to a facade.
    /// </summary>
    public string newConstring = string.Empty;
    #endregion

    #region "BranchCodes"
    /// <summary>
    /// Comma-separated branch codes the user may search, rebuilt by GetBranchCodes on every request
    /// and always ending with LoginBranchCode. The search handlers narrow it to one code, or to
    /// "-1" when the typed code is not in the list.
    /// </summary>
    public string branchCodes = "";

    #endregion

    #region "UploadedFile"
    /// <summary>
    /// Absolute path under which FileUpload saves the posted zip file.
    /// </summary>
    public string UploadedFile = "";
    #endregion

    #region "BranchFolder"

    /// <summary>
    /// Folder path that FileUpload builds and creates one level at a time, ending in a folder named
    /// for the current day.
    /// </summary>
    public string BranchFolder = "";
    #endregion

    #region "LoginBranchCode"

    /// <summary>
    /// Code of the branch selected in the session, read by GetBranchCodes on every request.
    /// </summary>
    public string LoginBranchCode = "";

    #endregion


    #region "queryString"
    /// <summary>
    /// Query string that btnGenerateReport_Click builds up as encrypted name=value pairs for the
    /// report viewer.
    /// </summary>
    private string queryString = string.Empty;
    #endregion

    #endregion

    #region "NewDBMsg"

    /// <summary>
    /// Alert text shown whenever CheckDBConnection fails. The doubled backslash leaves a backslash
    /// and an n in the string, the same escaping the other alert texts in this class use.
    /// </summary>
    public string NewDBMsg = "Data storage not configured.\\nContact administrator.";

    #endregion

    #region "Cryptography"

    // Create instance of Random Key Generator
    SecureRandom r = new SecureRandom();

    // Create instance of Key
    string Key = "";

    #endregion

    #region "Properties"
    private static bool check = false;
    private static bool Corr = false;
    private static int totalRowCount = 0;
    #endregion

    #region "adminRovalue"
    /// <summary>
    /// When this is "1", the ApprovedbyRO (8) and RejectedbyRO (9) statuses, their extra status
    /// rules and the CBS fields are switched on. It is empty on every request until it is read from
    /// the CorrBranchAdminRo app setting, which is why Page_Load, SaveDetails and
    /// rptGrievance_ItemCommand each read that setting.
    /// </summary>
    private string adminRovalue = "";
    #endregion

    #region Page Events
   

    /// <summary>
    /// Runs on every request. It adds the theme stylesheet, sets the header, rebuilds branchCodes
    /// and hides btnNew for super admins. Only on the first load does it apply query-string prefill
    /// and build the role-dependent status lists.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //To include CSS stylesheet for theme changing
        Literal lt = new Literal
        {
            Text =
                    "<link href=\"" + this.Page.ResolveUrl("~/App_Themes/Standard/" + this.Session["SelectTheme"].ToString()) +
                    "\"  \r\n            type=\"text/css\" rel=\"stylesheet\" />"
        };

        this.Page.Header.Controls.Add(lt);

        Master.PanelHeader = "Correction Request";

        // Must run on postbacks too, because branchCodes and LoginBranchCode are plain fields that
        // the search, paging and report handlers read on the same request.
        GetBranchCodes();


        if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin)
        {
            this.btnNew.Visible = false;
        }
        else
            this.btnNew.Visible = true;

       
        if (!Page.IsPostBack)
        {
            this.txtSerialNo.Text = string.Empty;
            // The correction types are bound here, before Fromded, so both lists hold their items
            // when Fromded selects a passed type.
            GetCorrType();
            Fromded();
            // Initial financial year taken from the session.
            finYear = Convert.ToInt32(SessionHelper.Current.FinYear);
            // The session year must exist in ddlFinYear. FindByValue returns null otherwise, and
            // reading Value then throws.
            ddlFinYear.SelectedValue = ddlFinYear.Items.FindByValue(Convert.ToInt32(SessionHelper.Current.FinYear).ToString()).Value;
            // Registers the client script that matches the mode. A normal load enables entry; a
            // prefilled load, with the fields locked by Fromded, uses EnableDisableObjects.
            if (!fromDed)
            {
                fromDed = false;
                ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableControls", "EnableDisableControls();", true);
                ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableSubGrid", "EnableDisableSubGrid();", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableObjects", "EnableDisableObjects();", true);
            }
            // Clears the request ID and serial number so that the first save creates a new
            // request.
            this.ClearFields();
            this.btnOpenSearch.Style.Add("display", "none");

            if (ConfigurationManager.AppSettings["CorrBranchAdminRo"] != null)
            {
                adminRovalue = ConfigurationManager.AppSettings["CorrBranchAdminRo"];
            }
            // Each role gets its own status list. Super admins get InProgress (2),
            // MoreDetailsNeeded (3) and Resolved (5). Branch admins get New (1), then ApprovedbyRO
            // (8) and RejectedbyRO (9) when adminRovalue is "1", then AdditionalDetailsGiven (4),
            // Reopen (6) and Closed (7). Everyone else gets New, AdditionalDetailsGiven, Reopen
            // and Closed. rptGrievance_ItemCommand relies on these sets when it chooses which
            // stored status it can select.
            if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin == true)
            {
                ddlStatus.Items.Clear();
                ddlStatus.Items.Insert(0, new ListItem("Select", "-1"));
                ddlStatus.Items.Insert(1, new ListItem("Inprogress", "2"));
                ddlStatus.Items.Insert(2, new ListItem("MoreDetailsNeeded", "3"));
                ddlStatus.Items.Insert(3, new ListItem("Resolved", "5"));
            }
            else if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsBranchAdmin == true)
            {
                ddlStatus.Items.Clear();
                ddlStatus.Items.Insert(0, new ListItem("Select", "-1"));
                ddlStatus.Items.Insert(1, new ListItem("New", "1"));
                if (adminRovalue == "1")
                {
                    ddlStatus.Items.Insert(2, new ListItem("ApprovedbyRO", "8"));
                    ddlStatus.Items.Insert(3, new ListItem("RejectedbyRO", "9"));
                    ddlStatus.Items.Insert(4, new ListItem("AdditionalDetailsGiven", "4"));
                    ddlStatus.Items.Insert(5, new ListItem("Reopen", "6"));
                    ddlStatus.Items.Insert(6, new ListItem("Closed", "7"));
                }
                else
                {
                    ddlStatus.Items.Insert(2, new ListItem("AdditionalDetailsGiven", "4"));
                    ddlStatus.Items.Insert(3, new ListItem("Reopen", "6"));
                    ddlStatus.Items.Insert(4, new ListItem("Closed", "7"));
                }
                // A request prefilled by Fromded starts as New (1).
                if (fromDed)
                {
                    ddlStatus.SelectedValue = "1";
                }
            }
            else
            {
                ddlStatus.Items.Clear();
                ddlStatus.Items.Insert(0, new ListItem("Select", "-1"));
                ddlStatus.Items.Insert(1, new ListItem("New", "1"));
                ddlStatus.Items.Insert(2, new ListItem("AdditionalDetailsGiven", "4"));
                ddlStatus.Items.Insert(3, new ListItem("Reopen", "6"));
                ddlStatus.Items.Insert(4, new ListItem("Closed", "7"));
                if (fromDed)
                {
                    ddlStatus.SelectedValue = "1";
                }
            }

            // The search filter lists every status. RO mode adds codes 8 and 9 and also shows the
            // CBS update and transaction ID fields that SaveDetails validates.
            if (adminRovalue == "1")
            {
                ddlSearchStatusList.Items.Clear();
                ddlSearchStatusList.Items.Insert(0, new ListItem("Select", "-1"));
                ddlSearchStatusList.Items.Insert(1, new ListItem("New", "1"));
                ddlSearchStatusList.Items.Insert(2, new ListItem("ApprovedbyRO", "8"));
                ddlSearchStatusList.Items.Insert(3, new ListItem("RejectedbyRO", "9"));
                ddlSearchStatusList.Items.Insert(4, new ListItem("Inprogress", "2"));
                ddlSearchStatusList.Items.Insert(5, new ListItem("MoreDetailsNeeded", "3"));
                ddlSearchStatusList.Items.Insert(6, new ListItem("AdditionalDetailsGiven", "4"));
                ddlSearchStatusList.Items.Insert(7, new ListItem("Resolved", "5"));
                ddlSearchStatusList.Items.Insert(8, new ListItem("Reopen", "6"));
                ddlSearchStatusList.Items.Insert(9, new ListItem("Closed", "7"));
                lblCBSUpdate.Visible = true;
                ddlCBSUpdate.Visible = true;
                lblCBSTranID.Visible = true;
                txtCBSTranID.Visible = true;
            }
            else
            {
                ddlSearchStatusList.Items.Clear();
                ddlSearchStatusList.Items.Insert(0, new ListItem("Select", "-1"));
                ddlSearchStatusList.Items.Insert(1, new ListItem("New", "1"));
                ddlSearchStatusList.Items.Insert(2, new ListItem("Inprogress", "2"));
                ddlSearchStatusList.Items.Insert(3, new ListItem("MoreDetailsNeeded", "3"));
                ddlSearchStatusList.Items.Insert(4, new ListItem("AdditionalDetailsGiven", "4"));
                ddlSearchStatusList.Items.Insert(5, new ListItem("Resolved", "5"));
                ddlSearchStatusList.Items.Insert(6, new ListItem("Reopen", "6"));
                ddlSearchStatusList.Items.Insert(7, new ListItem("Closed", "7"));
                lblCBSUpdate.Visible = false;
                ddlCBSUpdate.Visible = false;
                lblCBSTranID.Visible = false;
                txtCBSTranID.Visible = false;
            }
        }
        else
        {
            // On postbacks the form and type lists are re-enabled. The handlers that run later
            // disable them again when a loaded request is on screen.
            ddlGrievanceForm.Enabled = true;
            ddlSelectionType.Enabled = true;
        }
    }
   
    #endregion

    #region "Fromded"
    /// <summary>
    /// When the Gar query parameter decrypts to a non-null value, this copies the other encrypted
    /// parameters into the entry fields and locks the form, type and year lists. Every parameter is
    /// optional and is applied only when its decrypted value is not null.
    /// </summary>
    protected void Fromded()
    {
        if (Decrypt_Query_String_Others(Request.QueryString["Gar"], false) != null)
        {
           fromDed = true;
            String formNo = Decrypt_Query_String_Others(Request.QueryString["formID"], false);
            String corrType = Decrypt_Query_String_Others(Request.QueryString["grievanceAddressal"], false);
            String custId = Decrypt_Query_String_Others(Request.QueryString["custID"], false);
            String custName = Decrypt_Query_String_Others(Request.QueryString["custName"], false);
            String panNo = Decrypt_Query_String_Others(Request.QueryString["pan"], false);
            String deductionSlNo = Decrypt_Query_String_Others(Request.QueryString["dedSlno"], false);
            String quaterNo = Decrypt_Query_String_Others(Request.QueryString["quarter"], false);
            // Maps the passed form names to list values: Form24 to 1, Form26 to 2 and Form27 to 3.
            // Any other name leaves the list unchanged.
            if (formNo != null)
            {
                switch (formNo)
                {
                    case "Form24":
                        ddlGrievanceForm.SelectedValue = "1";
                        break;
                    case "Form26":
                        ddlGrievanceForm.SelectedValue = "2";
                        break;
                    case "Form27":
                        ddlGrievanceForm.SelectedValue = "3";
                        break;
                }
            }
            if (corrType != null)
            {
                // The types are rebound here so that the passed type value exists in
                // ddlSelectionType before it is selected.
                GetCorrType();
                ddlSelectionType.SelectedValue = corrType;
                ddlFinYear.SelectedValue = ddlFinYear.Items.FindByValue(Convert.ToInt32(SessionHelper.Current.FinYear).ToString()).Value;
                // The type and year are also kept in hidden fields. SaveDetails reads them back
                // when the locked lists report -1.
                hdnCorrtype.Value = corrType;
                hdnFinyear.Value = ddlFinYear.SelectedValue;
            }

            if (custId != null)
            {
                txtCustomerID.Text = custId;
            }
            if (custName != null)
            {
                txtCustomerName.Text = custName;
            }

            if (panNo != null)
            {
                txtPANtoUpdate.Text = panNo;
            }

            if (deductionSlNo != null)
            {
                txtDeductionSlNo.Text = deductionSlNo;
            }

            // The quarter is taken from the parameters only when the correction type is not "1".
            // Quarter1 to Quarter4 map to values 1 to 4.
            if (corrType != "1" && quaterNo != null)
            {
                switch (quaterNo)
                {
                    case "Quarter1":
                        ddlQuarter.SelectedValue = "1";
                        break;
                    case "Quarter2":
                        ddlQuarter.SelectedValue = "2";
                        break;
                    case "Quarter3":
                        ddlQuarter.SelectedValue = "3";
                        break;
                    case "Quarter4":
                        ddlQuarter.SelectedValue = "4";
                        break;
                }
            }
            ddlGrievanceForm.Enabled = false;
            ddlSelectionType.Enabled = false;
            ddlFinYear.Enabled = false;

        }
    }
    #endregion

    #region "Page's controls Events"

    /// <summary>
    /// Save button. It reads the session's branch code, checks the database and calls SaveDetails,
    /// then restores the form state. On success SaveDetails resets ddlSelectionType to -1, so the
    /// else branch unlocks the form. After a failed check the type stays selected and the form
    /// stays locked.
    /// </summary>
    protected void btnSave_Click(object sender, EventArgs e)
    {
        rptrDetails.Visible = false;
        int finYear = Convert.ToInt32(SessionHelper.Current.FinYear);
        string branchCode = new CompanyFacade().GetCompanyBranch(SessionHelper.Current.SelectedBranchID).Code;
        // The database check must come before SaveDetails, because it fills newConstring, which
        // the save passes to the facade.
        if (!CheckDBConnection())
        {
            ShowAlertMessage(NewDBMsg);
            return;
        }

        SaveDetails(finYear, branchCode);
        if (ddlSelectionType.SelectedValue != "-1")
        {
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableObjects", "EnableDisableObjects();", true);
            if (!fromDed)
            {
                // A non-empty serial number means an existing request was loaded, so its form and
                // type cannot be changed.
                if (txtSerialNo.Text != "")
                {
                    ddlGrievanceForm.Enabled = false;
                    ddlSelectionType.Enabled = false;
                }
                   
            }
            // The history grid is shown again only when a request with a known previous status was
            // being edited.
            if (hdnEditStatus.Value!="")
            {
                rptrDetails.Visible = true;
            }
        }
        else
        {
            ddlGrievanceForm.SelectedValue = "-1";
            ddlFinYear.Enabled = true;
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableControls", "EnableDisableControls();", true);
        }

    }


    protected void ddlStatus_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Rebuilds the correction-type list and the autocomplete source for the chosen form. It reads
    /// the item text, so the case labels must match the list text exactly.
    /// </summary>
    protected void ddlGrievanceForm_SelectedIndexChanged(object sender, EventArgs e)
    {
        ListItem itemToRemove = new ListItem();
        formType = Convert.ToString(ddlGrievanceForm.SelectedItem);
        if (!btnSave.Enabled)
        {
            btnSave.Enabled = true;
        }
        if (formType != null)
        {
            switch (formType)
            {
                // Form24Q rebinds the full type list. This brings back types 5, 6 and 7 if another
                // form removed them earlier. Employee branch lookup is used for autocomplete.
                case "Form24Q":
                    _formType = Jalsano.Framework.FormType.Form24Q;
                    this.GetCorrType();
                    ddlSelectionType.SelectedIndex = 0;
                    rptrDetails.Visible = false;
                    autoCompleteExtender.ServiceMethod = "GetAllEmployeeBranch";
                    // For friendly display name
                    SessionHelper.Current.AutoCompleteParameterList.Add(new AutoCompleteParameter { DisplayName = AutoCompleteParameterEnum.FormType, Value = "1" });
                    break;
                case "Form26Q":
                    _formType = Jalsano.Framework.FormType.Form26Q;
                    rptrDetails.Visible = false;
                    // Form26Q removes type values 5, 6 and 7 from the current list without
                    // rebinding it, so those types are not offered for this form.
                    itemToRemove = ddlSelectionType.Items.FindByValue("5");
                    ddlSelectionType.Items.Remove(itemToRemove);
                    
                    itemToRemove = ddlSelectionType.Items.FindByValue("6");
                    ddlSelectionType.Items.Remove(itemToRemove);

                    itemToRemove = ddlSelectionType.Items.FindByValue("7");
                    ddlSelectionType.Items.Remove(itemToRemove);
                    ddlSelectionType.SelectedIndex = 0;
                    autoCompleteExtender.ServiceMethod = "GetAllNonEmployeeBranch";
                    // For friendly display name
                    SessionHelper.Current.AutoCompleteParameterList.Add(new AutoCompleteParameter { DisplayName = AutoCompleteParameterEnum.FormType, Value = "2" });
                    break;
                case "Form27Q":
                    _formType = Jalsano.Framework.FormType.Form27Q;
                    rptrDetails.Visible = false;
                    itemToRemove = ddlSelectionType.Items.FindByValue("5");
                    ddlSelectionType.Items.Remove(itemToRemove);
                    
                    itemToRemove = ddlSelectionType.Items.FindByValue("6");
                    ddlSelectionType.Items.Remove(itemToRemove);

                    itemToRemove = ddlSelectionType.Items.FindByValue("7");
                    ddlSelectionType.Items.Remove(itemToRemove);
                    ddlSelectionType.SelectedIndex = 0;
                    autoCompleteExtender.ServiceMethod = "GetAllNonEmployeeBranch";
                    // For friendly display name
                    SessionHelper.Current.AutoCompleteParameterList.Add(new AutoCompleteParameter { DisplayName = AutoCompleteParameterEnum.FormType, Value = "2" });
                    break;
                // Form27E leaves the type list and its selection as they are, and only switches
                // the form enum and the autocomplete source.
                case "Form27E":
                    rptrDetails.Visible = false;
                    _formType = Jalsano.Framework.FormType.Form27E;
                    autoCompleteExtender.ServiceMethod = "GetAllNonEmployeeBranch";
                    // For friendly display name
                    SessionHelper.Current.AutoCompleteParameterList.Add(new AutoCompleteParameter { DisplayName = AutoCompleteParameterEnum.FormType, Value = "2" });
                    break;
                default:
                    ddlSelectionType.SelectedIndex = 0;
                    break;
            }
        }
        // The client script depends on whether a type is still selected. The Form24Q, Form26Q and
        // Form27Q cases reset the selection to index 0, the "Select" (-1) item.
        if (ddlSelectionType.SelectedValue != "-1")
        {
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableObjects", "EnableDisableObjects();", true);
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableSubGrid", "EnableDisableSubGrid();", true);
        }
        else
        {
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableControls", "EnableDisableControls();", true);
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableSubGrid", "EnableDisableSubGrid();", true);
        }
    }

    #endregion

    #region "CheckDBConnection"
    /// <summary>
    /// Reads web.config through a mapped configuration, takes the "System.Data.SqlClient"
    /// connection string and swaps its catalog for the GrievanceAddressalDataBase setting, storing
    /// the result in newConstring. It returns true only when the facade reports that the database
    /// exists. Any exception returns false.
    /// </summary>
    private bool CheckDBConnection()
    {
        ExeConfigurationFileMap map = new ExeConfigurationFileMap();
        try
        {
            string sAppPath = Server.MapPath("~");
            map.ExeConfigFilename = Path.Combine(sAppPath, "web.config");

            System.Configuration.Configuration config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);

            string connString = config.ConnectionStrings.ConnectionStrings["System.Data.SqlClient"].ConnectionString;
            string dbName = string.Empty;
            SqlConnectionStringBuilder scsb = new SqlConnectionStringBuilder(connString);
            if (ConfigurationManager.AppSettings["GrievanceAddressalDataBase"] != null)
            {
                dbName = ConfigurationManager.AppSettings["GrievanceAddressalDataBase"];
                if (dbName != "")
                {
                    newConstring = connString;
                    int getIndexPos;
                    // Everything from the last lowercase "initial catalog=" onward is replaced.
                    // For example, "data source=S;initial catalog=Main" with the setting "Grv"
                    // becomes "data source=S;initial catalog=Grv". If that exact lowercase text is
                    // absent, LastIndexOf gives -1, Substring throws and the catch returns false.
                    getIndexPos = newConstring.LastIndexOf("initial catalog=");
                    newConstring = newConstring.Substring(0, (getIndexPos));
                    newConstring = newConstring + "initial catalog=" + dbName;
                }
            }
            UserFacade user = new UserFacade();
            // When the setting is missing or empty, newConstring and dbName stay empty and the
            // facade is asked about them as they are.
            bool exists = user.GetDataBaseExist(newConstring, dbName);
            if (!exists)
            {
                return false;
            }
        }
        catch
        {
            return false;
        }
        return true;
    }
    #endregion

    #region "SaveDetails"
    /// <summary>
    /// Save details
    /// </summary>
    private Boolean SaveDetails(int finyear, string branchCode)
    {
        if (ConfigurationManager.AppSettings["CorrBranchAdminRo"] != null)
        {
            adminRovalue = ConfigurationManager.AppSettings["CorrBranchAdminRo"];
        }
        GrievanceAddressal grad = new GrievanceAddressal();
       
        // The value is -1 after ClearFields or btnNew, and the loaded request's ID after a grid
        // row is opened.
        grad.GrievanceID = Common.ConvertToInt(hdnGrievanceID.Value);
        // Locked or reset lists can report -1. The year and type then come from the hidden fields
        // set by Fromded or by a loaded row, and are put back into the lists. An empty hidden
        // field makes Convert.ToInt32 throw.
        if (ddlFinYear.SelectedValue != "-1")
        {
            grad.Finyear = Convert.ToInt32(ddlFinYear.SelectedValue);
        }
        else
        {
            grad.Finyear =Convert.ToInt32(hdnFinyear.Value);
            ddlFinYear.SelectedValue = hdnFinyear.Value;
        }
        grad.FormID = Convert.ToInt32(ddlGrievanceForm.SelectedValue);
        if (ddlSelectionType.SelectedValue !="-1")
        {
            grad.CorrectionTypeID = Convert.ToInt32(ddlSelectionType.SelectedValue);
        }
        else
        {
            grad.CorrectionTypeID = Convert.ToInt32(hdnCorrtype.Value);
            ddlSelectionType.SelectedValue = hdnCorrtype.Value;
        }

        if (txtCustomerID.Text != "")
        {
            grad.CustomerID = txtCustomerID.Text.Trim();
        }
        else
        {
            grad.CustomerID = "";
        }
        if (txtCustomerName.Text != "")
        {
            string customerName = string.Empty;
            customerName = txtCustomerName.Text.Trim();
            // Cuts the name at its last "(" after trimming. For example, "Name (123)" becomes
            // "Name " with the space before the bracket kept.
            if (customerName.Contains("("))
            {
                int countIndex = customerName.LastIndexOf("(");
                customerName = customerName.Substring(0, countIndex);
            }
            grad.CustomerName = customerName;
        }
        else
        {
            grad.CustomerName = "";
        }
        if (txtPANtoUpdate.Text != "")
        {
            grad.PAN = txtPANtoUpdate.Text.Trim();
        }
        else
        {
            grad.PAN = "";
        }
        // Status, description and quarter are set only when the user gave them. Otherwise the
        // object keeps its default values.
        if (ddlStatus.SelectedValue != "-1")
        {
            grad.Status = Convert.ToInt32(ddlStatus.SelectedValue);
        }
        if (txtDescription.Text != "")
        {
            grad.Description = txtDescription.Text.Trim();
        }

        if (ddlQuarter.SelectedValue != "-1")
        {
            grad.Quarter = Convert.ToInt32(ddlQuarter.SelectedValue);
        }
        // CBS rules apply only in RO mode. A transaction ID with "No" (False) or no choice (-1) is
        // rejected. "Yes" (True) with an empty ID is rejected. "Yes" with ID "T1" saves CBSUpdate
        // true and "T1". With no choice, CBSUpdate is saved as null.
        if (adminRovalue == "1")
        {
            if (ddlCBSUpdate.SelectedValue == "False" || ddlCBSUpdate.SelectedValue == "-1")
            {
                if (txtCBSTranID.Text != "")
                {
                    ShowAlertMessage("Select Yes option for Whether Change made in CBS ? .");
                    return false;

                }
            }
            if (ddlCBSUpdate.SelectedValue == "True")
            {
                if (txtCBSTranID.Text == "")
                {
                    ShowAlertMessage("Specify Transaction ID.");
                    return false;
                }
            }
            if (ddlCBSUpdate.SelectedValue != "-1")
            {
                grad.CBSUpdate = Convert.ToBoolean(ddlCBSUpdate.SelectedValue);
                grad.CBSTranID = txtCBSTranID.Text.Trim();
            }
            else
            {
                grad.CBSUpdate = null;
                grad.CBSTranID = txtCBSTranID.Text.Trim();
            }
        }
        else
        {
            grad.CBSUpdate = null;
            grad.CBSTranID = null;
        }
        if (txtDeductionSlNo.Text != "")
        {
            grad.DeductionSlNO = txtDeductionSlNo.Text.Trim();
        }
        else
        {
            grad.DeductionSlNO = "";
        }
        grad.BranchCode = branchCode;
        grad.UserName = SessionHelper.Current.AuthenticationService.AuthenticatedUser.UserName;
        // Super admin rules. Codes: 1 New, 2 InProgress, 3 MoreDetailsNeeded, 4
        // AdditionalDetailsGiven, 5 Resolved, 6 Reopen, 7 Closed, 8 ApprovedbyRO, 9 RejectedbyRO.
        // hdnEditStatus holds the request's latest stored status. Nothing is checked when no
        // status is chosen.
        if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin == true)
        {
            if (ddlStatus.SelectedValue != "-1")
            {
                if (adminRovalue == "1")
                {
                    // In RO mode, InProgress needs a previous status other than 1, 4, 6 and 8 to
                    // be caught here. The next check also blocks InProgress after 4 or 6.
                    if (hdnEditStatus.Value != "1" && hdnEditStatus.Value != "4" && hdnEditStatus.Value != "6" && hdnEditStatus.Value != "8" && ddlStatus.SelectedValue == "2")
                    {
                        ShowAlertMessage("Status \"InProgress\" can be applied." +
                            "\\nonly if the previous Status is \"ApprovedbyRO\".");
                        return false;
                    }
                    if (hdnEditStatus.Value == "4" || hdnEditStatus.Value == "6")
                    {
                        if (ddlStatus.SelectedValue == "2")
                        {
                            ShowAlertMessage("Status \"InProgress\" can be applied." +
                                "\\nonly if the previous Status is \"ApprovedbyRO\".");
                            return false;
                        }
                    }
                    // MoreDetailsNeeded is blocked after RejectedbyRO, AdditionalDetailsGiven or
                    // Reopen.
                    if (hdnEditStatus.Value == "9" || hdnEditStatus.Value == "4" || hdnEditStatus.Value == "6")
                    {
                        if (ddlStatus.SelectedValue == "3")
                        {
                            ShowAlertMessage("Status \"MoreDetailsNeeded\" can be applied." +
                                "\\nonly if the previous Status is \"ApprovedbyRO\" or \"InProgress\".");
                            return false;
                        }
                    }
                    // Straight after New, a super admin in RO mode can set neither InProgress nor
                    // MoreDetailsNeeded. For example, previous "1" with chosen "2" stops here, but
                    // previous "8" with chosen "2" passes.
                    if (hdnEditStatus.Value == "1")
                    {
                        if (ddlStatus.SelectedValue == "2" || ddlStatus.SelectedValue == "3")
                        {
                            ShowAlertMessage("Status \"InProgress\" or \"MoreDetailsNeeded\" can be applied." +
                                "\\nonly if the previous Status is \"ApprovedbyRO\".");
                            return false;
                        }
                    }
                }
                // An empty previous status means no stored request was loaded, and then only New
                // (1) is accepted.
                if (hdnEditStatus.Value == "" && ddlStatus.SelectedValue != "1")
                {
                    ShowAlertMessage("Status can be applied." +
                        "\\nonly if the previous Status is \"New\".");
                    return false;
                }
                // Resolved (5) needs InProgress (2) as the previous status. For example, previous
                // "3" with chosen "5" is rejected.
                if (hdnEditStatus.Value != "2" && ddlStatus.SelectedValue == "5")
                {
                        ShowAlertMessage("Status \"Resolved\" can be applied." +
                            "\\nonly if the previous Status is \"InProgress\".");
                        return false;
                }
                if (hdnEditStatus.Value == "5" && ddlStatus.SelectedValue == "3")
                {
                    ShowAlertMessage("Status \"MoreDetailsNeeded\" can be applied." +
                        "\\nonly if the previous Status is \"New\" or \"Inprogress\".\\n\"Reopen\" or \"AdditionalDetailsGiven\".");
                    return false;
                }

                // Without RO mode, InProgress follows only New, AdditionalDetailsGiven or Reopen.
                if (adminRovalue != "1")
                {
                    if (hdnEditStatus.Value != "1" && hdnEditStatus.Value != "4" && hdnEditStatus.Value != "6" && ddlStatus.SelectedValue == "2" )
                    {
                        ShowAlertMessage("Status \"InProgress\" can be applied." +
                            "\\nonly if the previous Status is \"New\" or \"Reopen\" or \"AdditionalDetailsGiven\".");
                        return false;
                    }
                }

            }
        }
        else if (ddlStatus.SelectedValue != "-1")
        {
            if (adminRovalue == "1")
            {
                // Checks that concern setting ApprovedbyRO, RejectedbyRO, Closed or
                // AdditionalDetailsGiven.
                if (ddlStatus.SelectedValue == "8" || ddlStatus.SelectedValue == "9" || ddlStatus.SelectedValue == "7" || ddlStatus.SelectedValue == "4")
                {
                    if (hdnEditStatus.Value == "8"  && ddlStatus.SelectedValue == "8")
                    {
                        ShowAlertMessage("Status \"ApprovedbyRO\" is already applied.");
                        return false;
                    }
                    if (hdnEditStatus.Value == "9" && ddlStatus.SelectedValue == "9")
                    {
                        ShowAlertMessage("Status \"RejectedbyRO\" is already applied.");
                        return false;
                    }
                    // ApprovedbyRO and RejectedbyRO cannot be set by the same user who made the
                    // latest history entry. hdnUserName holds that user, taken from the loaded
                    // request.
                    if (ddlStatus.SelectedValue == "8" || ddlStatus.SelectedValue == "9")
                    {
                        if (hdnUserName.Value == grad.UserName)
                        {

                            ShowAlertMessage("Status \"ApprovedbyRO\" or \"RejectedbyRO\" cannot be applied." +
                                "\\nRecommend to login with other Branch Admin.");
                            return false;
                        }
                    }

                    // Once approved, a request cannot be rejected, and once rejected it cannot be
                    // approved. After MoreDetailsNeeded, neither can be set.
                    if (hdnEditStatus.Value == "8" && ddlStatus.SelectedValue == "9")
                    {
                        ShowAlertMessage("Status \"RejectedbyRO\" cannot be applied." +
                            "\\nif the previous Status is \"ApprovedbyRO\".\\nRecommend to set as \"InProgress\" or \"MoreDetailsNeeded\".");
                        return false;
                    }
                    if (hdnEditStatus.Value == "9" && ddlStatus.SelectedValue == "8")
                    {
                        ShowAlertMessage("Status \"ApprovedbyRO\" cannot be applied." +
                            "\\nif the previous Status is \"RejectedbyRO\".\\nRecommend to set as \"AdditionalDetailsGiven\" or \"Closed\".");
                        return false;
                    }
                    if (hdnEditStatus.Value == "3" && ddlStatus.SelectedValue == "8")
                    {
                        ShowAlertMessage("Status \"ApprovedbyRO\" cannot be applied." +
                            "\\nif the previous Status is \"MoreDetailsNeeded\".\\nRecommend to set as \"AdditionalDetailsGiven\".");
                        return false;
                    }
                    if (hdnEditStatus.Value == "3" && ddlStatus.SelectedValue == "9")
                    {
                        ShowAlertMessage("Status \"RejectedbyRO\" cannot be applied." +
                            "\\nif the previous Status is \"MoreDetailsNeeded\".\\nRecommend to set as \"AdditionalDetailsGiven\".");
                        return false;
                    }
                    // After RejectedbyRO, Closed and AdditionalDetailsGiven also need a user other
                    // than the one who rejected.
                    if (hdnEditStatus.Value == "9" && ddlStatus.SelectedValue == "7")
                    {
                        if (hdnUserName.Value == grad.UserName)
                        {
                            ShowAlertMessage("Status \"Closed\" cannot be applied." +
                                "\\nRecommend to login with other Branch Admin.");
                            return false;
                        }
                       
                    }
                    if (hdnEditStatus.Value == "9" && ddlStatus.SelectedValue == "4")
                    {
                        if (hdnUserName.Value == grad.UserName)
                        {
                            ShowAlertMessage("Status \"AdditionalDetailsGiven\" cannot be applied." +
                                "\\nRecommend to login with other Branch Admin.");
                            return false;
                        }
                     
                    }
                }

                // As for super admins, a request with no stored status can only be set to New.
                if (hdnEditStatus.Value == "" && ddlStatus.SelectedValue != "1")
                {
                    ShowAlertMessage("Status can be applied." +
                        "\\nonly if the previous Status is \"New\".");
                    return false;
                }
                if(hdnEditStatus.Value == "5" && ddlStatus.SelectedValue == "8")
                {
                    ShowAlertMessage("Status \"ApprovedbyRO\" cannot be applied." +
                        "\\nRecommend to set as \"Closed\" or \"Reopen\".");
                        return false;
                }
                if (hdnEditStatus.Value == "5" && ddlStatus.SelectedValue == "9")
                {
                    ShowAlertMessage("Status \"RejectedbyRO\" cannot be applied." +
                        "\\nRecommend to set as \"Closed\" or \"Reopen\".");
                    return false;
                }
                if (hdnEditStatus.Value == "8" && ddlStatus.SelectedValue == "1")
                {
                    ShowAlertMessage("Status \"New\" cannnot be applied" +
                        "\\nif the previous Status is \"ApprovedbyRO\".");
                    return false;
                }
                if (hdnEditStatus.Value == "9" && ddlStatus.SelectedValue == "1")
                {
                    ShowAlertMessage("Status \"New\" cannnot be applied" +
                        "\\nif the previous Status is \"RejectedbyRO\".");
                    return false;
                }

                // In RO mode, Closed follows only Resolved or RejectedbyRO. AdditionalDetailsGiven
                // follows only InProgress, MoreDetailsNeeded, Reopen or RejectedbyRO.
                if (hdnEditStatus.Value !="5" && hdnEditStatus.Value != "9" && ddlStatus.SelectedValue == "7")
                {
                    ShowAlertMessage("Status \"Closed\" can be applied" +
                        "\\nonly if the previous Status is \"Resolved\" or \"RejectedbyRO\".");
                    return false;
                }

                if (hdnEditStatus.Value != "2" && hdnEditStatus.Value != "3" && hdnEditStatus.Value != "6" && hdnEditStatus.Value != "9" && ddlStatus.SelectedValue == "4")
                {
                    ShowAlertMessage("Status \"AdditionalDetailsGiven\" can be applied" +
                        "\\nonly if the previous Status is \"InProgress\" or \"MoreDetailsNeeded\" or \"Reopen\" or \"RejectedbyRO\". ");
                    return false;
                }

               
            }
            // For every non-super-admin user, New cannot be chosen again once the request has any
            // of the statuses 1, 5, 3, 2, 4 or 6.
            if (hdnEditStatus.Value == "1" && ddlStatus.SelectedValue == "1")
            {
                ShowAlertMessage("Status \"New\" cannot be applied." +
                    "\\nRecommend to set as  \"AdditionalDetailsGiven\".");
                return false;
            }
            if (hdnEditStatus.Value == "5" && ddlStatus.SelectedValue == "1")
            {
                ShowAlertMessage("Status \"New\" cannot be applied." +
                    "\\nRecommend to set as \"Closed\" or \"Reopen\".");
                return false;
            }
            if (hdnEditStatus.Value == "3" && ddlStatus.SelectedValue == "1")
            {
                ShowAlertMessage("Status \"New\" cannot be applied." +
               "\\nif the previous Status is \"MoreDetailsNeeded\".\\nRecommend to set as \"AdditionalDetailsGiven\".");
                return false;
            }
            if (hdnEditStatus.Value == "2" && ddlStatus.SelectedValue == "1")
            {
                ShowAlertMessage("Status \"New\" cannot be applied." +
               "\\nif the previous Status is \"InProgress\".\\nRecommend to set as \"AdditionalDetailsGiven\".");
                return false;
            }
            if (hdnEditStatus.Value == "4" && ddlStatus.SelectedValue == "1")
            {
                ShowAlertMessage("Status \"New\" cannot be applied." +
               "\\nif the previous Status is \"AdditionalDetailsGiven\".");
                return false;
            }

            // Reopen needs Resolved as the previous status. For example, previous "7" with chosen
            // "6" is rejected.
            if (hdnEditStatus.Value != "5" && ddlStatus.SelectedValue == "6")
            {
                ShowAlertMessage("Status \"Reopen\" can be applied" +
                    "\\nonly if the previous Status is \"Resolved\".");
                return false;
            }

            if (hdnEditStatus.Value == "6" && ddlStatus.SelectedValue == "1")
            {
                ShowAlertMessage("Status \"New\" cannnot be applied" +
                    "\\nif the previous Status is \"Reopen\".");
                return false;
            }

            if (hdnEditStatus.Value == "6" && ddlStatus.SelectedValue == "4")
            {
                ShowAlertMessage("Status \"AdditionalDetailsGiven\" can be applied" +
                       "\\nonly if the previous Status is  \"InProgress\" or \"MoreDetailsNeeded\".");
                return false;
            }

            // Reopen and Closed cannot be set twice in a row.
            if (hdnEditStatus.Value == "6" && ddlStatus.SelectedValue == "6")
            {
                ShowAlertMessage("Status \"Reopen\" is already applied.");
                return false;
            }
            if (hdnEditStatus.Value == "7" && ddlStatus.SelectedValue == "7")
            {
                ShowAlertMessage("Status \"Closed\" is already applied.");
                return false;
            }

            // Without RO mode, Closed follows only Resolved. AdditionalDetailsGiven follows only
            // InProgress, MoreDetailsNeeded or Reopen.
            if (adminRovalue != "1")
            { 
                if (hdnEditStatus.Value != "5" && ddlStatus.SelectedValue == "7")
                {
                    ShowAlertMessage("Status \"Closed\" can be applied" +
                        "\\nonly if the previous Status is \"Resolved\".");
                    return false;
                }

                if (hdnEditStatus.Value != "2" && hdnEditStatus.Value != "3" && hdnEditStatus.Value != "6" && ddlStatus.SelectedValue == "4")
                {
                    ShowAlertMessage("Status \"AdditionalDetailsGiven\" can be applied" +
                        "\\nonly if the previous Status is \"InProgress\" or \"MoreDetailsNeeded\" or \"Reopen\". ");
                    return false;
                }
            }
        }
        // The attachment is stored only after every status rule has passed. hdnUploadFilePath then
        // holds its path relative to UserFiles, or is empty when no file was posted.
        FileUpload();
        grad.CorrFileReff = hdnUploadFilePath.Value;
        
        int result = 0;
        // FileUpload sets this flag and shows the alert for files over 1 MB, and the save stops
        // here.
        if(hdnFileGreaterThan1MB.Value=="1")
        {
            return false;
        }
       
        // The facade's result decides the outcome. Zero or more counts as success, which resets
        // the type, clears the hidden type and year and the ID, and asks the client to refresh.
        result = new DeductorFacade().SaveGrievanceAddresal(grad,newConstring);
        if (result >= 0)
        {
            ddlSelectionType.SelectedValue = "-1";
            ShowAlertMessage("Correction Request is submitted.");
            hdnCorrtype.Value = "";
            hdnFinyear.Value = "";
            btnRefresh.Visible = true;
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "ConfirmRefresh", "ConfirmRefresh();", true);
            ClearFields();
        }
        else
        {
            ShowAlertMessage("Correction Request could not be submitted.\\nTry after sometime.");
            return false;
        }
        return true;
    }
    #endregion
   
    #region "btnSearch_Click"
    /// <summary>
    /// Runs a filtered search from page 1 with 10 rows. It narrows branchCodes to the typed branch
    /// code when that code is in the allowed list.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // For example, with branchCodes "101,102,100" and login branch 100, typing 102 searches
        // only "102". Typing 999 gives "-1", and typing 100 gives "100".
        if (txtSearchBranchCode.Text != "" && txtSearchBranchCode.Text != LoginBranchCode)
        {
            if (branchCodes.Split(',').Contains(txtSearchBranchCode.Text))
            {
                branchCodes = txtSearchBranchCode.Text;
            }
            else
            {
                branchCodes = "-1";
            }
        }
        else if(txtSearchBranchCode.Text != "" && txtSearchBranchCode.Text == LoginBranchCode)
        {
            branchCodes = LoginBranchCode;
        }
        // The connection check comes after the branch narrowing, which needs no database, and
        // before the load, which uses newConstring.
        if (!CheckDBConnection())
        {
            ShowAlertMessage(NewDBMsg);
            return;
        }

        // Marks the search as active so that LoadGrievanceDetails sends the name and PAN filters
        // on this and later paging requests. The paging fields are reset to page 1 with 10 rows.
        hdnIsSearchActive.Value = "1";
        fromShwNotClosed = false;
        selectedPageSize.Value = "10"; /* Setting default page size */
        selectedPageIndex.Value = "1"; /* Resetting To First Page */

        int pagesize = 10;
        int pageindex = 1;

        // The selected correction type, as a number, used as the type filter.
        int SearchValue = Common.ConvertToInt(ddlSearchDropDownList.SelectedValue);
        
        int recordCount = LoadGrievanceDetails(pageindex, pagesize,  SearchValue);
        /* Initial Grid Display Settings and Operations */
       UpdateStatus(pageindex, recordCount, pagesize);
        txtSearchName.Focus();
        // If a request is loaded in the form, it stays locked while the grid changes.
        if (ddlSelectionType.SelectedValue != "-1")
        {
            if (txtSerialNo.Text != "")
            {
                ddlGrievanceForm.Enabled = false;
                ddlSelectionType.Enabled = false;
            }
            
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableObjects", "EnableDisableObjects();", true);
        }
        else
        {
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableControls", "EnableDisableControls();", true);
        }
    }
    #endregion

    #region "btnShowAll_Click"
    /// <summary>
    /// Clears every search filter and the not-closed flag, then loads page 1 with 10 rows. The type
    /// filter is the -1 just set.
    /// </summary>
    protected void btnShowAll_Click(object sender, EventArgs e)
    {
        fromShwNotClosed = false;
        selectedPageSize.Value = "10"; /* Setting default page size */
        selectedPageIndex.Value = "1"; /* Resetting To First Page */
        txtSearchName.Text = string.Empty;
        txtSearchPAN.Text = string.Empty;
        txtSearchReferenceNo.Text = string.Empty;
        ddlSearchDropDownList.SelectedValue = "-1";
        int SelectValue = Convert.ToInt32(ddlSearchDropDownList.SelectedValue);
        txtSearchBranchCode.Text = string.Empty;
        ddlSearchStatusList.SelectedValue = "-1";
        ddlSearchForm.SelectedValue = "-1";
        ddlSearchFinYear.SelectedValue= "-1";
        if (!CheckDBConnection())
        {
            ShowAlertMessage(NewDBMsg);
            return;
        }

        int pagesize = 10;
        int pageindex = 1;


        int recordCount = LoadGrievanceDetails(pageindex, pagesize, SelectValue);

        /* Initial Grid Display Settings and Operations */
        txtSearchBranchCode.Text = string.Empty;
        UpdateStatus(pageindex, recordCount, pagesize);
        txtSearchName.Focus();
        if (ddlSelectionType.SelectedValue != "-1")
        {
            if (txtSerialNo.Text != "")
            {
                ddlGrievanceForm.Enabled = false;
                ddlSelectionType.Enabled = false;
            }
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableObjects", "EnableDisableObjects();", true);
        }
        else
        {
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableControls", "EnableDisableControls();", true);
        }
    }
    #endregion

    #region "LoadGrievanceDetails"
    /// <summary>
    /// Loads all the Grievance Addresal Details Based on branch code and number of rows per displayed page
    /// </summary>
    private int LoadGrievanceDetails(int pageIndex, int pageSize,  int SearchValue)
    {
        int totrowCount = 0;
        /* The branch code of the search applies to its later pages too */
        if (txtSearchBranchCode.Text != "")
        {
            branchCodes = branchCodes.Split(',').Contains(txtSearchBranchCode.Text) ? txtSearchBranchCode.Text : "-1";
        }

        // The name and PAN filters apply only while hdnIsSearchActive is "1". The reference
        // number, type, branch list, status, form, year and not-closed flag are always passed.
        // Quotes in the name are doubled first.
        List<GrievanceAddressal> gAddressals = new DeducteeFacade().GetGrievance(
           pageIndex,
           pageSize,
           hdnIsSearchActive.Value == "1" ? RemoveSpecialCharater(txtSearchName.Text.Trim()) : string.Empty,
           hdnIsSearchActive.Value == "1" ? txtSearchPAN.Text.Trim() : string.Empty, txtSearchReferenceNo.Text.Trim(), SearchValue, branchCodes, Convert.ToInt32(ddlSearchStatusList.SelectedValue),Convert.ToInt32(ddlSearchForm.SelectedValue),Convert.ToInt32(ddlSearchFinYear.SelectedValue), fromShwNotClosed, newConstring);

        // Every row carries the same total in RecordCount, so the first row supplies it. It is
        // kept in hdnRecordCount for the Next, Last and Go To handlers. With no rows, the total
        // stays 0 and the hidden field keeps its old value.
        if (gAddressals.Count > 0)
        {
            totrowCount = gAddressals[0].RecordCount;
            hdnRecordCount.Value = totrowCount.ToString();
        }

            // Turns the form and status codes into names for display through GetFormName and
            // GetStatusName.
            var records = gAddressals
           .Select(grievance => new
           {
               RowNum = grievance.RowNum,
               GrievanceID = grievance.GrievanceID,
               CorrType = grievance.GrievanceName,
               CustomerName= grievance.CustomerName,
               PAN = grievance.PAN,
               CustomerID = grievance.CustomerID,
               FormName = GetFormName(grievance.FormID.ToString()),
               Quarter = grievance.Quarter,
               DedSlNo = grievance.DeductionSlNO,
               StatusType = GetStatusName(grievance.Status.ToString()),
               Description = grievance.Description,
               BranchCode= grievance.BranchCode,
               Finyear= grievance.Finyear
           });
        /* Display Data to the User */
        var recordList = records.ToList().OrderByDescending(item => item.RowNum);
        rptGrievance.DataSource = recordList;
        rptGrievance.DataBind();
        // With fewer than 5 rows, the grid panel is set to a fixed height of 250.
        if (gAddressals.Count < 5)
        {
            navPanel.Height = 250;
        }
        /* Enable Visiblity of Pagination Controls */
        if (recordList.Count() > 0)
        {
            navPanel.Visible = true;

            tblPagination.Style.Add("display","");
        }
        return totrowCount;
    }
    #endregion


    #region "UpdateStatus"

    /// <summary>
    /// Common method used for setting the statusbar in the pagination area.
    /// </summary>
    private void UpdateStatus(int currentPageIndex, int totalRowCount, int pageSize)
    {
        // First row number shown on the page. For page 3 with 10 rows per page, this is 21.
        int fromRec = (((currentPageIndex - 1) * pageSize) + 1);

        // Last row number shown, capped at the total. With 25 rows, page 3 shows rows 21 to 25,
        // not 21 to 30.
        int toRec = (((fromRec + pageSize) - 1) > totalRowCount) ? totalRowCount : ((fromRec + pageSize) - 1);

        // Rounds total divided by page size upward. For 25 rows and size 10: (25 - 5) / 10 = 2,
        // plus 1 for the remainder, gives 3 pages. For 20 rows it gives 2 pages.
        int pageCount = (totalRowCount - (totalRowCount % pageSize)) / pageSize + ((totalRowCount % pageSize) > 0 ? 1 : 0);

        // With no rows, every navigation control is disabled and the label reads zeros.
        if (totalRowCount > 0)
        {
            cmbGoTo.Enabled = true;
            txtGoToPage.Enabled = true;
            // Text = Showing 1 - Items_Per_Page of totalRowCount [Page 1 of totalPages]
            lblGridStatus.Text = string.Format("Showing {0}-{1} of {2} [Page {3} of {4}]", fromRec, toRec, totalRowCount, currentPageIndex, pageCount);
        }
        else
        {
            lblGridStatus.Text = "Showing 0-0 of 0 [Page 0 of 0]";
            btnFirst.Enabled = false;
            btnPrevious.Enabled = false;
            btnNext.Enabled = false;
            btnLast.Enabled = false;
            cmbGoTo.Enabled = false;
            txtGoToPage.Enabled = false;
            txtGoToPage.Text = "0";
            return;
        }

        // First and Previous are off on page 1. Next and Last are off on the last page. For 8 rows
        // in total, page 1 is also the last page, so all four are off.
        if (currentPageIndex == 1)
        {
            btnFirst.Enabled = false;
            btnPrevious.Enabled = false;

            if (currentPageIndex == pageCount)
            {
                btnNext.Enabled = false;
                btnLast.Enabled = false;
            }
            else
            {
                btnNext.Enabled = true;
                btnLast.Enabled = true;
            }
        }
        else
        {
            btnFirst.Enabled = true;
            btnPrevious.Enabled = true;

            if (currentPageIndex == pageCount)
            {
                btnNext.Enabled = false;
                btnLast.Enabled = false;
            }
            else
            {
                btnNext.Enabled = true;
                btnLast.Enabled = true;
            }
        }
        /* For Setting It with Current Value in Special Cases */
        cmbGoTo.Text = pageSize.ToString();
        txtGoToPage.Text = currentPageIndex.ToString();
    }
    #endregion

    #region "btnClose_Click"
    /// <summary>
    /// Only resets the hdnSearch hidden flag to "0".
    /// </summary>
    protected void btnClose_Click(object sender, EventArgs e)
    {
        hdnSearch.Value = "0";
    }
    #endregion

    #region "Pagination"

    #region "btnFirst_Click"
    /// <summary>
    /// Loads page 1 and keeps the page size already chosen in selectedPageSize.
    /// </summary>
    protected void btnFirst_Click(object sender, EventArgs e)
    {

        if (!CheckDBConnection())
        {
            ShowAlertMessage(NewDBMsg);
            return;
        }

        /* Not to Refresh Page Size */
        int pageSize = Convert.ToInt32(selectedPageSize.Value);
        int SearchValue = Common.ConvertToInt(ddlSearchDropDownList.SelectedValue);
        selectedPageIndex.Value = "1"; /* First Page */
        int Count = LoadGrievanceDetails(1, pageSize, SearchValue);
        UpdateStatus(1, Count, pageSize);
        if (ddlSelectionType.SelectedValue != "-1")
        {
            if (txtSerialNo.Text != "")
            {
                ddlGrievanceForm.Enabled = false;
                ddlSelectionType.Enabled = false;
            }

            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableObjects", "EnableDisableObjects();", true);
        }
        else
        {
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableControls", "EnableDisableControls();", true);
        }
    }
    #endregion

    #region "btnPrevious_Click"
    /// <summary>
    /// Goes back one page. On page 1 it returns without reloading, so the grid is not rebound.
    /// </summary>
    protected void btnPrevious_Click(object sender, EventArgs e)
    {
        if (!CheckDBConnection())
        {
            ShowAlertMessage(NewDBMsg);
            return;
        }

        /* Not to Refresh Page Size */
        int pageSize = Convert.ToInt32(selectedPageSize.Value);
        int SearchValue = Common.ConvertToInt(ddlSearchDropDownList.SelectedValue);

        /* Checking if Previous is existing */
        int selectedPageIndexValue = Convert.ToInt32(selectedPageIndex.Value) - 1;
        if (selectedPageIndexValue <= 0)
            return;
        selectedPageIndex.Value = selectedPageIndexValue.ToString();
        int Count = LoadGrievanceDetails(selectedPageIndexValue, pageSize, SearchValue);
        UpdateStatus(selectedPageIndexValue, Count, pageSize);
        if (ddlSelectionType.SelectedValue != "-1")
        {
            if (txtSerialNo.Text != "")
            {
                ddlGrievanceForm.Enabled = false;
                ddlSelectionType.Enabled = false;
            }

            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableObjects", "EnableDisableObjects();", true);
        }
        else
        {
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableControls", "EnableDisableControls();", true);
        }
    }
    #endregion
    #region "btnNext_Click"
    /// <summary>
    /// Goes forward one page. It uses the total kept in hdnRecordCount from the last load to find
    /// the page count.
    /// </summary>
    protected void btnNext_Click(object sender, EventArgs e)
    {
        if (!CheckDBConnection())
        {
            ShowAlertMessage(NewDBMsg);
            return;
        }

        /* Not to Refresh Page Size */
        int pageSize = Convert.ToInt32(selectedPageSize.Value);
        int SearchValue = Common.ConvertToInt(ddlSearchDropDownList.SelectedValue);

        int totalCount = Common.ConvertToInt(hdnRecordCount.Value);
        int pageCount = (totalCount - (totalCount % pageSize)) / pageSize + ((totalCount % pageSize) > 0 ? 1 : 0);

        /* Checking if Next is existing */
        int selectedPageIndexValue = Convert.ToInt32(selectedPageIndex.Value) + 1;
        if (pageCount < selectedPageIndexValue)
            return;

        selectedPageIndex.Value = selectedPageIndexValue.ToString();
        int Count = LoadGrievanceDetails(selectedPageIndexValue, pageSize, SearchValue);
        UpdateStatus(selectedPageIndexValue, Count, pageSize);
        if (ddlSelectionType.SelectedValue != "-1")
        {
            if (txtSerialNo.Text != "")
            {
                ddlGrievanceForm.Enabled = false;
                ddlSelectionType.Enabled = false;
            }
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableObjects", "EnableDisableObjects();", true);
        }
        else
        {
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableControls", "EnableDisableControls();", true);
        }
    }
    #endregion


    #region "btnLast_Click"
    /// <summary>
    /// Jumps to the last page worked out from hdnRecordCount. The status bar is built from that
    /// stored total and not from the count this load returns.
    /// </summary>
    protected void btnLast_Click(object sender, EventArgs e)
    {
        if (!CheckDBConnection())
        {
            ShowAlertMessage(NewDBMsg);
            return;
        }

        //Not to Refresh Page Size
        int pageSize = Convert.ToInt32(selectedPageSize.Value);
        int SearchValue = Common.ConvertToInt(ddlSearchDropDownList.SelectedValue);

        int totalCount = Common.ConvertToInt(hdnRecordCount.Value);
        int pageCount = (totalCount - (totalCount % pageSize)) / pageSize + ((totalCount % pageSize) > 0 ? 1 : 0);

        selectedPageIndex.Value = pageCount.ToString();
        LoadGrievanceDetails(pageCount, pageSize, SearchValue);
        UpdateStatus(pageCount, totalCount, pageSize);
        if (ddlSelectionType.SelectedValue != "-1")
        {
            if (txtSerialNo.Text != "")
            {
                ddlGrievanceForm.Enabled = false;
                ddlSelectionType.Enabled = false;
            }
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableObjects", "EnableDisableObjects();", true);
        }
        else
        {
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableControls", "EnableDisableControls();", true);
        }
    }
    #endregion


    #region "txtGoToPage_TextChanged"
    /// <summary>
    /// Goes to the page number typed in the box. Non-numeric input or input below 1 puts the
    /// current page number back and does nothing more.
    /// </summary>
    protected void txtGoToPage_TextChanged(object sender, EventArgs e)
    {
        if (!CheckDBConnection())
        {
            ShowAlertMessage(NewDBMsg);
            return;
        }

        //Not to Refresh Page Size
        int pageSize = Convert.ToInt32(selectedPageSize.Value);

        int gotoPageIndex;
        if (!int.TryParse(txtGoToPage.Text, out gotoPageIndex))
        {
            txtGoToPage.Text = selectedPageIndex.Value;
            return;
        }
        else if (gotoPageIndex < 1)
        {
            txtGoToPage.Text = selectedPageIndex.Value;
            return;
        }

        int SearchValue = Common.ConvertToInt(ddlSearchDropDownList.SelectedValue);

        int totalCount = Common.ConvertToInt(hdnRecordCount.Value);
        int pageCount = (totalCount - (totalCount % pageSize)) / pageSize + ((totalCount % pageSize) > 0 ? 1 : 0);
        int current;
        // Numbers past the end are capped. Typing 7 with 3 pages loads page 3.
        if (gotoPageIndex > pageCount)
        {
            gotoPageIndex = pageCount;
            current = pageCount;
        }
        else
        {
            current = gotoPageIndex;
        }

        selectedPageIndex.Value = current.ToString();
        int Count = LoadGrievanceDetails(current, pageSize, SearchValue);
        UpdateStatus(current, Count, pageSize);
        if (ddlSelectionType.SelectedValue != "-1")
        {
            if (txtSerialNo.Text != "")
            {
                ddlGrievanceForm.Enabled = false;
                ddlSelectionType.Enabled = false;
            }
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableObjects", "EnableDisableObjects();", true);
        }
        else
        {
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableControls", "EnableDisableControls();", true);
        }

    }


    #endregion
    #region "cmbGoTo_SelectedIndexChanged"
    /// <summary>
    /// Changes the page size to the value in cmbGoTo and keeps the current page number when it
    /// still exists, otherwise it moves to the new last page.
    /// </summary>
    protected void cmbGoTo_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (!CheckDBConnection())
        {
            ShowAlertMessage(NewDBMsg);
            return;
        }

        int gotoPageIndex = 0;
        // If the page box does not hold a number, the handler returns before the new size is
        // stored.
        if (!int.TryParse(txtGoToPage.Text, out gotoPageIndex))
        {
            return;
        }

        selectedPageSize.Value = cmbGoTo.Text;
        int pageSize = Convert.ToInt32(selectedPageSize.Value);
        int SearchValue = Common.ConvertToInt(ddlSearchDropDownList.SelectedValue);

        int totalCount = Common.ConvertToInt(hdnRecordCount.Value);
        // For example, on page 3 of 25 rows, switching to 25 rows per page gives 1 page, so page 1
        // is loaded.
        int pageCount = (totalCount - (totalCount % pageSize)) / pageSize + ((totalCount % pageSize) > 0 ? 1 : 0);
        int current;
        if (gotoPageIndex > pageCount)
        {
            current = gotoPageIndex = pageCount;
        }
        else
        {
            current = gotoPageIndex;
        }

        selectedPageIndex.Value = current.ToString();
        int Count = LoadGrievanceDetails(current, pageSize, SearchValue);
        // The branch filter text is cleared after the load, so later requests search all allowed
        // branches.
        txtSearchBranchCode.Text = "";
        txtGoToPage.Text = current.ToString();

        UpdateStatus(current, Count, pageSize);
        if (ddlSelectionType.SelectedValue != "-1")
        {
            if (txtSerialNo.Text != "")
            {
                ddlGrievanceForm.Enabled = false;
                ddlSelectionType.Enabled = false;
            }
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableObjects", "EnableDisableObjects();", true);
        }
        else
        {
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableControls", "EnableDisableControls();", true);
        }

    }


    #endregion
    #endregion

    #region "rptGrievance_ItemCommand"
    /// <summary>
    /// Handles the grid row commands. The command argument is the request ID and must parse to a
    /// number above 0. LoadData opens the request for editing. DeleteData removes a request that is
    /// still New, together with its attached files.
    /// </summary>
    protected void rptGrievance_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        
        // The save button and the previous status and user are reset first, so that nothing from
        // an earlier request remains if the load stops early.
        btnSave.Enabled = true;
        hdnEditStatus.Value = "";
        hdnUserName.Value = "";
        adminRovalue = ConfigurationManager.AppSettings["CorrBranchAdminRo"];
        if (e.CommandArgument.ToString() != string.Empty && Common.ConvertToInt(e.CommandArgument.ToString()) > 0)
        {
            if (e.CommandName == "LoadData")
            {
                HiddenField hdnRowNum = (HiddenField)e.Item.FindControl("hdnRowNum");
                string rowNum = hdnRowNum.Value;
                if (!CheckDBConnection())
                {
                    ShowAlertMessage(NewDBMsg);
                    return;
                }
                GrievanceAddressal getResult = new DeducteeFacade().GetGrievanceDetail( Common.ConvertToInt(e.CommandArgument.ToString()), newConstring);
                if (getResult != null)
                {
                    // The stored form, type and year are selected and then locked. The stored
                    // values must exist in their lists, otherwise FindByValue returns null and
                    // reading Value throws.
                    this.ddlGrievanceForm.SelectedValue = ddlGrievanceForm.Items.FindByValue(getResult.FormID.ToString()).Value;
                    this.ddlGrievanceForm.Enabled = false;
                    // ddlGrievanceForm_SelectedIndexChanged may have removed types 5, 6 and 7, so
                    // a stored type missing from the list is added back before it is selected.
                    if (ddlSelectionType.Items.FindByText(getResult.GrievanceName) == null)
                    {
                        /* A Form24Q only type, while the list holds the types of another form */
                        ddlSelectionType.Items.Add(new ListItem(getResult.GrievanceName, getResult.CorrectionTypeID.ToString()));
                    }
                    ddlSelectionType.SelectedValue = ddlSelectionType.Items.FindByText(getResult.GrievanceName).Value;
                    ddlSelectionType.Enabled = false;

                    ddlFinYear.SelectedValue = ddlFinYear.Items.FindByValue(getResult.Finyear.ToString()).Value;
                    ddlFinYear.Enabled = false;
                    // The type, ID and year are copied to hidden fields, which SaveDetails falls
                    // back on.
                    hdnCorrtype.Value = ddlSelectionType.SelectedValue;
                    hdnGrievanceID.Value = e.CommandArgument.ToString();
                    
                    hdnFinyear.Value = ddlFinYear.SelectedValue;
                    txtCustomerID.Text = getResult.CustomerID;
                    txtCustomerName.Text = getResult.CustomerName;
                    txtPANtoUpdate.Text = getResult.PAN;
                    txtDeductionSlNo.Text = getResult.DeductionSlNO;
                    // The row's display number goes into the serial box. The other handlers treat
                    // a non-empty serial as "request loaded" and keep the form locked.
                    txtSerialNo.Text = rowNum;
                    if (txtDescription.Text != "")
                    {
                        txtDescription.Text = "";
                    }
                   
                    // A stored quarter of 0 means no quarter was saved, and the list is left
                    // alone.
                    if (getResult.Quarter != 0)
                    {
                        ddlQuarter.SelectedValue = ddlQuarter.Items.FindByValue(getResult.Quarter.ToString()).Value;
                    }
                   
                    if (getResult.CBSUpdate == true)
                    {
                        ddlCBSUpdate.SelectedValue = ddlCBSUpdate.Items.FindByValue(getResult.CBSUpdate.ToString()).Value;
                    }
                    else ddlCBSUpdate.SelectedValue = ddlCBSUpdate.Items.FindByValue(getResult.CBSUpdate.ToString()).Value;
                    txtCBSTranID.Text = getResult.CBSTranID;
                    // Fetches the request's history entries. Each row shows its status name, its
                    // description with line breaks, and a download path that is kept only when the
                    // file exists.
                    List<GrievanceAddressal> getDescription = new DeducteeFacade().GetDesDateTime(Convert.ToInt32(hdnGrievanceID.Value), newConstring);
                    var records = getDescription
                  .Select(grievance => new
                  {

                      GrievanceDesID = grievance.GrievanceDesID,
                      Status = GetStatusName(grievance.Status.ToString()),
                      Description = ShowLineBreaks(grievance.Description),
                      DesDateTime = grievance.DesDateTime,
                      ZipPath = ValidateUrl(grievance.CorrFileReff),
                      UserName= grievance.UserName

                  });
                    var listDescriptionStat = records.ToList().OrderBy(item => item.GrievanceDesID);
                    var recordStats = getDescription
                  .Select(grievanceStat => new
                  {

                      GrievanceDesID = grievanceStat.GrievanceDesID,
                      status= grievanceStat.Status,
                      userName = grievanceStat.UserName

                  });
                    // The entry with the highest GrievanceDesID is the latest. Its status and user
                    // become the previous state that SaveDetails checks against.
                    var listStat = recordStats.ToList().OrderByDescending(item => item.GrievanceDesID).FirstOrDefault();
                    hdnUserName.Value = listStat.userName;
                    // A status missing from this role's list built in Page_Load is kept only in
                    // hdnEditStatus and the list shows "Select". For super admins those statuses
                    // are 1, 4, 6, 7, 8 and 9. For example, a latest status of 2 is shown
                    // selected, while 7 leaves "Select".
                    if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin == true)
                    {
                        if (listStat.status == 1 || listStat.status == 4 || listStat.status == 6 || listStat.status == 7 || listStat.status == 8 || listStat.status == 9)
                        {
                            hdnEditStatus.Value = listStat.status.ToString();
                            ddlStatus.SelectedValue = "-1";
                        }
                        else
                        {
                            ddlStatus.SelectedValue = listStat.status.ToString();
                            hdnEditStatus.Value = ddlStatus.SelectedValue;
                        }
                    }
                    else if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsBranchAdmin == true)
                    {
                        if (listStat.status == 2 || listStat.status == 3 || listStat.status == 5)
                        {
                            hdnEditStatus.Value = listStat.status.ToString();
                            ddlStatus.SelectedValue = "-1";
                        }
                        else
                        {
                            ddlStatus.SelectedValue = listStat.status.ToString();
                            hdnEditStatus.Value = ddlStatus.SelectedValue;
                        }
                    }
                    else
                    {
                        // For other users, 2, 3, 5, 8 and 9 are not in their list.
                        if (listStat.status == 2 || listStat.status == 3 || listStat.status == 5 || listStat.status == 8 || listStat.status == 9)
                        {
                            hdnEditStatus.Value = listStat.status.ToString();
                            ddlStatus.SelectedValue = "-1";
                        }
                        else
                        {
                            ddlStatus.SelectedValue = listStat.status.ToString();
                            hdnEditStatus.Value = ddlStatus.SelectedValue;
                        }
                    }
                    // A Closed request cannot be saved again.
                    if(listStat.status == 7)
                    {
                        btnSave.Enabled = false;
                    }
                    if (listDescriptionStat.Count() > 0)
                    {
                        rptrDetails.Visible = true;
                        NavSubPanel.Visible = true;
                        rptrDetails.DataSource = listDescriptionStat;
                        rptrDetails.DataBind();
                    }
                }
                // A missing request means it was removed since the grid was loaded, so the user is
                // asked to refresh.
                if (getResult == null)
                {
                    ShowAlertMessage("Correction Request already deleted.\\nClick Show All to refresh details.");
                    ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "ConfirmRefresh", "ConfirmRefresh();", true);
                }
                else
                {
                    if (ddlSelectionType.SelectedValue != "-1")
                    {
                        if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin == true)
                        {
                            this.btnNew.Visible = false;
                        }
                        else
                            this.btnNew.Visible = true;
                        ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableObjects", "EnableDisableObjects();", true);
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableControls", "EnableDisableControls();", true);
                    }
                }
            }
           
                
            if (e.CommandName == "DeleteData")
            {
                if (!CheckDBConnection())
                {
                    ShowAlertMessage(NewDBMsg);
                    return;
                }
                /* For Showing Deduction Details */
                List<GrievanceAddressal> getDescription = new DeducteeFacade().GetDesDateTime(Convert.ToInt32(e.CommandArgument.ToString()), newConstring);
                var records = getDescription
             .Select(grievance => new
             {

                 GrievanceDesID = grievance.GrievanceDesID,
                 Status = GetStatusName(grievance.Status.ToString()),
                 Description = grievance.Description,
                 DesDateTime = grievance.DesDateTime,
                 ZipPath = grievance.CorrFileReff

             });
                var listDescription = records.ToList().OrderBy(item => item.GrievanceDesID);
                var recordStats = getDescription
              .Select(grievanceStat => new
              {

                  GrievanceDesID = grievanceStat.GrievanceDesID,
                  status = grievanceStat.Status

              });
                var listStat = recordStats.ToList().OrderByDescending(item => item.GrievanceDesID).FirstOrDefault();
                if (ddlSelectionType.SelectedValue != "-1")
                {
                    ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableObjects", "EnableDisableObjects();", true);
                    ddlGrievanceForm.Enabled = false;
                    ddlSelectionType.Enabled = false;

                }
                else
                {
                    ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableControls", "EnableDisableControls();", true);
                }
                // No history entries is taken to mean the request is already gone.
                if (listStat == null)
                {
                    ShowAlertMessage("Correction Request already deleted.\\nClick Show All to refresh details.");
                    ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "ConfirmRefresh", "ConfirmRefresh();", true);
                }
                else if (listStat.status != 1)
                {
                    ShowAlertMessage("Deletion is allowed only for Request with \"New\" Status.");
                    return;
                }
                else 
                {
                    if(listStat.status == 1)
                    {
                        // Each attached file that still exists under UserFiles is removed before
                        // the database rows are deleted.
                        foreach (var grievanceFile in listDescription)
                        {
                            if (grievanceFile.ZipPath != "")
                            {
                                string sAppPath = Server.MapPath("~");
                                string appPath = "";

                                appPath = sAppPath + "\\UserFiles";

                                if (System.IO.File.Exists(appPath + "\\" + grievanceFile.ZipPath))
                                {
                                    System.IO.File.Delete(appPath + "\\" + grievanceFile.ZipPath);
                                }

                            }
                        }
                    }
                    DeleteData(Common.ConvertToInt(e.CommandArgument.ToString()));
                }
            }
        }
    }
    #endregion

    #region "ItemDataBound"
    /// <summary>
    /// Repeater item databound
    /// </summary>
    protected void rptGrievance_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {

            if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsBranchAdmin)
            {
                LinkButton hlnkDelete = (LinkButton)e.Item.FindControl("hlnkDelete");
                hlnkDelete.Attributes.Add("onclick", "return OnDelete('Are you sure you want to Delete Record ?')");

            }
            else
            {
                if (!SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin)
                {
                    LinkButton hlnkDelete = (LinkButton)e.Item.FindControl("hlnkDelete");
                    hlnkDelete.Attributes.Add("onclick", "return OnDelete('Are you sure you want to Delete Record ?')");

                }
                else
                {
                    if (Decrypt_Query_String_Master(Request.QueryString["ID"]) == "2")
                    {
                        LinkButton hlnkDelete = (LinkButton)e.Item.FindControl("hlnkDelete");
                        hlnkDelete.Attributes.Add("onclick", "return OnDelete('Are you sure you want to Delete Record ?')");
                    }
                }
            }

            if (SessionHelper.Current.AuthenticationService.AuthenticatedUser.IsSuperAdmin == true)
            {
                LinkButton hlnkDelete = (LinkButton)e.Item.FindControl("hlnkDelete");
                hlnkDelete.Enabled = false;
            }
            else
            {
                LinkButton hlnkDelete = (LinkButton)e.Item.FindControl("hlnkDelete");
                if (hlnkDelete.Enabled == true && Decrypt_Query_String_Master(Request.QueryString["ID"]) == "1")
                {
                    hlnkDelete.Enabled = true;
                }
            }

        }
    }
    #endregion

    #region "DeleteData"
    /// <summary>
    /// Deletes the request through the facade. A result of zero or more clears the form and asks
    /// the client to refresh the grid.
    /// </summary>
    private void DeleteData(int grievanceID)
    {
        int intresult = 0;
        intresult = new DeducteeFacade().DeleteGrievanceDetail(grievanceID, newConstring);
        if (intresult >= 0)
        {
            ShowAlertMessage("Request deleted successfully.");
            ClearFields();
            btnRefresh.Visible = true;
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "ConfirmRefresh", "ConfirmRefresh();", true);
        }
        else
            ShowAlertMessage("Request deletion failed.");
    }

    #region "RemoveSpecialCharater"
    /// <summary>
    /// Trims the name and doubles each single quote. For example, "a'b" becomes "a''b". Names
    /// without a quote only lose their surrounding spaces.
    /// </summary>
    private string RemoveSpecialCharater(string name)
    {
        string sNewName = name.Trim();
        if (name.Trim().IndexOf("'") > -1)
        {
            sNewName = name.Trim().Replace("'", "''");
        };
        return sNewName;
    }
    #endregion

    #endregion
    #region "btnRefresh_Click"
    /// <summary>
    /// Reloads page 1 after a save or delete. It keeps the type filter but clears the name, PAN,
    /// reference and branch filters and the not-closed flag, then resets the form and type lists to
    /// "Select".
    /// </summary>
    protected void btnRefresh_Click(object sender, EventArgs e)
    {
        if (!CheckDBConnection())
        {
            ShowAlertMessage(NewDBMsg);
            return;
        }
        rptrDetails.Visible = false;
        btnRefresh.Visible = false;
        fromShwNotClosed = false;
        selectedPageSize.Value = "10"; /* Setting default page size */
        selectedPageIndex.Value = "1"; /* Resetting To First Page */
        txtSearchName.Text = string.Empty;
        txtSearchPAN.Text = string.Empty;
        txtSearchReferenceNo.Text = string.Empty;
        int SelectValue = Common.ConvertToInt(ddlSearchDropDownList.SelectedValue);

        int pagesize = 10;
        int pageindex = 1;
        txtSearchBranchCode.Text = string.Empty;
         int recordCount = LoadGrievanceDetails(pageindex, pagesize, SelectValue);

        /* Initial Grid Display Settings and Operations */
        txtSearchBranchCode.Text = string.Empty;
        UpdateStatus(pageindex, recordCount, pagesize);
        txtSearchName.Focus();
        ddlGrievanceForm.SelectedValue = "-1";
        ddlSelectionType.SelectedValue = "-1";
        if (ddlSelectionType.SelectedValue != "-1")
        {
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableObjects", "EnableDisableObjects();", true);
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "ClearAllControls", "ClearAllControls();", true);
        }
        else
        {
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableControls", "EnableDisableControls();", true);
        }
    }
    #endregion

    #region "Clear Fields"
    /// <summary>
    /// Clear Fields
    /// </summary>
    private void ClearFields()
    {
        hdnGrievanceID.Value = "-1";
        txtSerialNo.Text = "";
    }
    #endregion
    #region "GetFormName"
    /// <summary>
    /// Maps the stored form IDs 1, 2 and 3 to Form24Q, Form26Q and Form27Q. Any other value gives
    /// an empty name.
    /// </summary>
    private string GetFormName(string formType)
    {
        string formName = "";
        switch (formType)
        {
            case "1":
                formName = "Form24Q";
                break;
            case "2":
                formName = "Form26Q";
                break;
            case "3":
                formName = "Form27Q";
                break;
        }
        return formName;
    }
    #endregion
    #region "GetStatusName"
    /// <summary>
    /// Maps the status codes 1 to 9 to the names used in every alert of SaveDetails. Unknown codes
    /// give an empty name.
    /// </summary>
    private string GetStatusName(string status)
    {
        string statusName = "";
        switch(status)
        {
            case "1":
                statusName = "New";
                break;
            case "2":
                statusName = "InProgress";
                break;
            case "3":
                statusName = "MoreDetailsNeeded";
                break;
            case "4":
                statusName = "AdditionalDetailsGiven";
                break;
            case "5":
                statusName = "Resolved";
                break;
            case "6":
                statusName = "Reopen";
                break;
            case "7":
                statusName = "Closed";
                break;
            case "8":
                statusName = "ApprovedbyRO";
                break;
            case "9":
                statusName = "RejectedbyRO";
                break;
        }
        return statusName;
    }
    #endregion  
    #region "GetCorrType"
    /// <summary>
    /// Loads the correction types from the correction database into both the entry list and the
    /// search filter list, each starting with "Select" (-1). If the database check fails, it alerts
    /// and leaves both lists as they are.
    /// </summary>
    private void GetCorrType()
    {
        if (!CheckDBConnection())
        {
            ShowAlertMessage(NewDBMsg);
            return;
        }
        var corrTypeIds = new DeducteeFacade().GetCorrType(newConstring)
                           .Select(item => new
                           {
                               CorrTypeID = item.CorrectionTypeID,
                               CorrTypeName = item.GrievanceName

                           });
        ddlSelectionType.DataSource = corrTypeIds;

        ddlSelectionType.DataValueField = "CorrTypeID";
        ddlSelectionType.DataTextField = "CorrTypeName";
        ddlSelectionType.DataBind();
        ddlSelectionType.Items.Insert(0, new ListItem("Select", "-1"));

        ddlSearchDropDownList.DataSource = corrTypeIds;
        ddlSearchDropDownList.DataValueField = "CorrTypeID";
        ddlSearchDropDownList.DataTextField = "CorrTypeName";
        ddlSearchDropDownList.DataBind();
        ddlSearchDropDownList.Items.Insert(0, new ListItem("Select", "-1"));
    }
    #endregion

    #region "ShowLineBreaks"
    /// <summary>
    /// ShowLineBreaks for Displaying description in View mode.
    /// </summary>
    public string ShowLineBreaks(object text)
    {
        text = text.ToString().Replace("\n", "</br>");
        text = text.ToString().Replace("\r", "");
        return text.ToString();
    }
    #endregion

    #region "ddlSelectionType_SelectedIndexChanged"
    protected void ddlSelectionType_SelectedIndexChanged(object sender, EventArgs e)
    {

    }
    #endregion


    /// <summary>
    /// Creates the folder only when it is missing.
    /// </summary>
    private void CreateFolder(string fielPath)
    {
        if (!Directory.Exists(fielPath))
        {
            Directory.CreateDirectory(fielPath);//to create new folder
        }

    }

    #region "FileUpload"
    /// <summary>
    /// Saves the posted zip under UserFiles\year\branch\CorrReq\day and records its path relative
    /// to UserFiles in hdnUploadFilePath. It sets hdnFileGreaterThan1MB to "1" and saves nothing
    /// for files over 1 MB. With no file, both hidden fields stay at their reset values.
    /// </summary>
    protected void FileUpload()
    {
        hdnUploadFilePath.Value = "";
        hdnFileGreaterThan1MB.Value = "0";
        double fileLenth;
        
        string sAppPath = Server.MapPath("~");
        int branchID = SessionHelper.Current.SelectedBranchID;
        int finyr = Common.ConvertToInt(SessionHelper.Current.FinYear);
        // The financial year folder name is the year, a hyphen, and the last two digits of the
        // following year.
        string finYear = Common.ConvertToString(finyr) + "-" + Common.ConvertToString(finyr+1).Substring(2);
        // Each level is created in turn, so the full path exists before SaveAs writes to it.
        BranchFolder = sAppPath + "\\UserFiles";
        CreateFolder(BranchFolder);
        BranchFolder = BranchFolder + "\\" + finYear;
        CreateFolder(BranchFolder);
        BranchFolder = BranchFolder + "\\" + branchID;
        CreateFolder(BranchFolder);
        BranchFolder = BranchFolder + "\\" + "CorrReq";
        CreateFolder(BranchFolder);
        BranchFolder = BranchFolder + "\\" + System.DateTime.Now.ToString("ddMMyyyy");
        CreateFolder(BranchFolder);

        fileLenth = fupZipFile.FileBytes.Length;
        // The size is converted to kilobytes. A file of 1,572,864 bytes is 1536 KB, which is above
        // 1024, so it is refused.
        fileLenth = fileLenth / 1024;
        if (fileLenth != 0)
        {
            if (fileLenth > 1024)
            {
                hdnFileGreaterThan1MB.Value = "1";
                ShowAlertMessage("File upload limited to \"1 MB\".");
                return;
            }
            // The stored name is the upload's name with ".zip" removed, then "-ddMMyy-HHmmss.zip",
            // so repeated uploads of the same name get distinct files. The same name follows the
            // relative folder path in hdnUploadFilePath.
            UploadedFile = BranchFolder + "\\" + this.fupZipFile.FileName.Replace(".zip", "") + "-" + DateTime.Now.ToString("ddMMyy") + "-" + DateTime.Now.ToString("HHmmss") + ".zip";
            hdnUploadFilePath.Value = finYear + "\\" + branchID + "\\CorrReq" + "\\" + System.DateTime.Now.ToString("ddMMyyyy") + "\\" + this.fupZipFile.FileName.Replace(".zip", "") + "-" + DateTime.Now.ToString("ddMMyy") + "-" + DateTime.Now.ToString("HHmmss") + ".zip";
            fupZipFile.SaveAs(UploadedFile);

        }
    }
    #endregion

    #region "ValidateUrl"
    /// <summary>
    /// Returns the relative path unchanged when the file exists under UserFiles, otherwise an empty
    /// string. rptrDetails_ItemDataBound hides the download link for empty paths.
    /// </summary>
    public string ValidateUrl(string filePath)
    {
        Key = r.GetRandomKey();
        string fileUrl = string.Empty;
        string sAppPath = Server.MapPath("~");
        string appPath = "";
       
        appPath = sAppPath + "\\UserFiles";
        appPath= appPath + "\\" + filePath;
        if (File.Exists(appPath))
        {
            fileUrl = filePath;
        }

        return fileUrl;
    }
    #endregion

    #region "rptrDetails_ItemCommand"
    /// <summary>
    /// Sends the attached zip named in the row's command argument as a download, when it exists
    /// under UserFiles.
    /// </summary>
    protected void rptrDetails_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        LinkButton lnkDownloadZipFile = (LinkButton)e.Item.FindControl("lnkDownloadZipFile");
        string zipFilePath = lnkDownloadZipFile.CommandArgument;
        if (e.CommandName == "Download")
        {
            String fileName;
            string sAppPath = Server.MapPath("~");
            string appPath = "";
            
            appPath = sAppPath + "\\UserFiles";
            fileName = zipFilePath;
            appPath = appPath + "\\" + fileName;
            

            string FilePath = appPath;
            // Keeps only the file name for the header. For example, "...\CorrReq\day\file-x.zip"
            // becomes "\file-x.zip"; LastIndexOf then finds the backslash at 0, and Substring(1)
            // gives "file-x.zip".
            int pos = FilePath.LastIndexOf("\\");

            FilePath = FilePath.Substring(pos, FilePath.Length - pos);

            int pos1 = FilePath.LastIndexOf("\\");
            FilePath = FilePath.Substring(pos1, FilePath.Length);

            FilePath = FilePath.Substring(1);
            System.IO.FileInfo file = new System.IO.FileInfo(appPath);
            if (file.Exists)
            {
                Response.ClearContent();
                Response.ContentType = "application/zip";
                Response.AddHeader("Content-Disposition", "attachment; filename=" + FilePath);
                Response.TransmitFile(appPath);
                // Response.End stops the page once the file has been sent, so nothing else is
                // written to the response.
                Response.End();
            }
        }
    }
    #endregion
    #region "rptrDetails_ItemDataBound"
    /// <summary>
    /// Hides the download link on history rows that have no file path.
    /// </summary>
    protected void rptrDetails_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            LinkButton lnkDownloadZipFile = (LinkButton)e.Item.FindControl("lnkDownloadZipFile");
            string zipFilePath = lnkDownloadZipFile.CommandArgument;
            if (zipFilePath == "")
            {
                lnkDownloadZipFile.Visible = false;
            }
        }
    }
    #endregion
    #region "btnNew_Click"
    /// <summary>
    /// Clears the entry form for a new request and unlocks the form, type and year lists. The year
    /// goes back to the session year and hdnEditStatus is set to "-1".
    /// </summary>
    protected void btnNew_Click(object sender, EventArgs e)
    {
        ddlGrievanceForm.SelectedValue = "-1";
        ddlSelectionType.SelectedValue = "-1";
        txtPANtoUpdate.Text = string.Empty;
        txtDeductionSlNo.Text = string.Empty;
        txtDescription.Text = string.Empty;
        txtCustomerName.Text = string.Empty;
        ddlStatus.SelectedValue = "-1";
        ddlQuarter.SelectedValue = "-1";
        ddlFinYear.SelectedValue = ddlFinYear.Items.FindByValue(Convert.ToInt32(SessionHelper.Current.FinYear).ToString()).Value;
        txtSerialNo.Text = "";
        hdnGrievanceID.Value = "-1";
        txtCustomerID.Text = "";
        hdnEditStatus.Value = "-1";
        rptGrievance.DataSource = null;
        ddlFinYear.Enabled = true;
        ddlSelectionType.Enabled = true;
        ddlGrievanceForm.Enabled = true;
        ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableControls", "EnableDisableControls();", true);
        ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableSubGrid", "EnableDisableSubGrid();", true);
    }
    #endregion
    #region "GetBranchCodes"
    /// <summary>
    /// Builds branchCodes as a comma-separated list that always ends with the login branch's code.
    /// When the licence grants CorrReqAcrossIndia for the session's financial year and IsBranchZORO
    /// is true, all codes from GetAllBranchCodes come first, each followed by a comma. For example,
    /// "101,102," plus "100" gives "101,102,100"; otherwise the list is just "100".
    /// </summary>
    protected void GetBranchCodes()
    {
        //To Get Whole Country Branch Code
        bool canshow = Convert.ToBoolean(Jalsano.ApplicationHelper.Current.License.Features[SessionHelper.Current.FinancialYear].AccessControls[Access.CorrReqAcrossIndia] == true ? 1 : 0);
        hdnLoginBranch.Value = Convert.ToString(SessionHelper.Current.SelectedBranchID);
       LoginBranchCode = new CompanyFacade().GetCompanyBranch(SessionHelper.Current.SelectedBranchID).Code;
         IsBranchZORO = new CompanyFacade().IsBranchZORO(Convert.ToInt32(SessionHelper.Current.SelectedBranchID));
        if (canshow)
        {
           if(IsBranchZORO == true)
            {
                branchID = SessionHelper.Current.SelectedBranchID;
                List<GrievanceAddressal> getBranchCodes = new CompanyFacade().GetAllBranchCodes(branchID);
                var branchCodeList = getBranchCodes
                    .Select(allBranchCode => new
                    {
                        BranchCode = allBranchCode.BranchCode
                    }).ToList();
                foreach (var branchCode in branchCodeList)
                {
                    branchCodes = branchCodes + branchCode.BranchCode + ",";
                }
            }
        }
        branchCodes = branchCodes + LoginBranchCode;
    }
    #endregion


    #region "btnShowNotClosed_Click"
    /// <summary>
    /// Like Show All, but sets the ViewState flag that LoadGrievanceDetails passes to the facade to
    /// restrict results. The flag stays set for later paging until another listing handler resets
    /// it.
    /// </summary>
    protected void btnShowNotClosed_Click(object sender, EventArgs e)
    {
        fromShwNotClosed = true;
        selectedPageSize.Value = "10"; /* Setting default page size */
        selectedPageIndex.Value = "1"; /* Resetting To First Page */
        txtSearchName.Text = string.Empty;
        txtSearchPAN.Text = string.Empty;
        txtSearchReferenceNo.Text = string.Empty;
        ddlSearchDropDownList.SelectedValue = "-1";
        int SelectValue = Convert.ToInt32(ddlSearchDropDownList.SelectedValue);
        txtSearchBranchCode.Text = string.Empty;
        ddlSearchStatusList.SelectedValue = "-1";
        ddlSearchForm.SelectedValue = "-1";
        ddlSearchFinYear.SelectedValue = "-1";
        if (!CheckDBConnection())
        {
            ShowAlertMessage(NewDBMsg);
            return;
        }

        int pagesize = 10;
        int pageindex = 1;


        int recordCount = LoadGrievanceDetails(pageindex, pagesize, SelectValue);

        /* Initial Grid Display Settings and Operations */
        txtSearchBranchCode.Text = string.Empty;
        UpdateStatus(pageindex, recordCount, pagesize);
        txtSearchName.Focus();
        if (ddlSelectionType.SelectedValue != "-1")
        {
            if (txtSerialNo.Text != "")
            {
                ddlGrievanceForm.Enabled = false;
                ddlSelectionType.Enabled = false;
            }
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableObjects", "EnableDisableObjects();", true);
        }
        else
        {
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableControls", "EnableDisableControls();", true);
        }
    }
    #endregion
    #region "btnGenerateReport_Click"
    /// <summary>
    /// Opens the report viewer in a new window with the current search filters. Each filter is
    /// encrypted with one random key created for this click.
    /// </summary>
    protected void btnGenerateReport_Click(object sender, EventArgs e)
    {
        SecureRandom r = new SecureRandom();
        string rndKey = r.GetRandomKey();
       
        queryString = queryString + "&Name=" + Encrypt_Query_String_Others(RemoveSpecialCharater(txtSearchName.Text.Trim()), rndKey, false);
        queryString = queryString + "&Pan=" + Encrypt_Query_String_Others(txtSearchPAN.Text.Trim(), rndKey, false);
        queryString = queryString + "&ReferenceNo=" + Encrypt_Query_String_Others(txtSearchReferenceNo.Text.Trim(), rndKey, false);
        // Applies the same branch narrowing as btnSearch_Click, so the report covers the same
        // branches as the grid.
        if (txtSearchBranchCode.Text != "" && txtSearchBranchCode.Text != LoginBranchCode)
        {
            if (branchCodes.Split(',').Contains(txtSearchBranchCode.Text))
            {
                branchCodes = txtSearchBranchCode.Text;
            }
            else
            {
                branchCodes = "-1";
            }
        }
        else if (txtSearchBranchCode.Text != "" && txtSearchBranchCode.Text == LoginBranchCode)
        {
            branchCodes = LoginBranchCode;
        }

        queryString = queryString + "&branchCode=" + Encrypt_Query_String_Others(branchCodes, rndKey, false);
        queryString = queryString + "&selType=" + Encrypt_Query_String_Others(ddlSearchDropDownList.SelectedValue, rndKey, false);
        queryString = queryString + "&formID=" + Encrypt_Query_String_Others(ddlSearchForm.SelectedValue, rndKey, false);
        queryString = queryString + "&Finyear=" + Encrypt_Query_String_Others(ddlSearchFinYear.SelectedValue, rndKey, false);
        queryString = queryString + "&Status=" + Encrypt_Query_String_Others(ddlSearchStatusList.SelectedValue, rndKey, false);
        // The report name is encrypted the same way and passed as rpt, followed by the filter
        // pairs built above.
        ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "OpenReport", "window.open('../ReportViewer/ReportViewer.aspx?rpt=" + Encrypt_Query_String_Others("Correction Request Deatils", rndKey, false) + queryString + "','Reports');", true);
        if (ddlSelectionType.SelectedValue != "-1")
        {
            if (txtSerialNo.Text != "")
            {
                ddlGrievanceForm.Enabled = false;
                ddlSelectionType.Enabled = false;
            }
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableObjects", "EnableDisableObjects();", true);
        }
        else
        {
            ScriptManager.RegisterStartupScript(this.Page, Page.GetType(), "EnableDisableControls", "EnableDisableControls();", true);
        }
    }
    #endregion
}
