<%@ Page Title="Correction Request" Language="C#" MasterPageFile="~/Site.master" AutoEventWireup="true" CodeFile="GrievanceAddressal.aspx.cs" Inherits="GrievanceAddressal_GrievanceAddressal" %>
<%@ MasterType VirtualPath="~/Site.master" %>
<asp:Content ID="MainContent" ContentPlaceHolderID="MainContent" runat="server">
    <asp:HiddenField ID="hdnGrievanceID" runat="server" Value="-1" />
    <asp:HiddenField ID="hdnCorrtype" runat="server" />
    <asp:HiddenField ID="hdnFinyear" runat="server" />
    <asp:HiddenField ID="hdnEditStatus" runat="server" />
    <asp:HiddenField ID="hdnUserName" runat="server" />
    <asp:HiddenField ID="hdnUploadFilePath" runat="server" />
    <asp:HiddenField ID="hdnFileGreaterThan1MB" runat="server" Value="0" />
    <asp:HiddenField ID="hdnLoginBranch" runat="server" />
    <asp:HiddenField ID="hdnIsSearchActive" runat="server" />
    <asp:HiddenField ID="hdnRecordCount" runat="server" Value="0" />
    <asp:HiddenField ID="hdnSearch" runat="server" />
    <asp:HiddenField ID="selectedPageSize" runat="server" Value="10" />
    <asp:HiddenField ID="selectedPageIndex" runat="server" Value="1" />

    <fieldset>
        <legend>Request</legend>
        <p>
            <span class="field">Form</span>
            <asp:DropDownList ID="ddlGrievanceForm" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlGrievanceForm_SelectedIndexChanged">
                <asp:ListItem Value="-1" Text="Select" />
                <asp:ListItem Value="1" Text="Form24Q" />
                <asp:ListItem Value="2" Text="Form26Q" />
                <asp:ListItem Value="3" Text="Form27Q" />
            </asp:DropDownList>
            <span class="field">Correction Type</span>
            <asp:DropDownList ID="ddlSelectionType" runat="server" onchange="EnableDisableControls();" OnSelectedIndexChanged="ddlSelectionType_SelectedIndexChanged" />
        </p>
        <p>
            <span class="field">Financial Year</span>
            <asp:DropDownList ID="ddlFinYear" runat="server">
                <asp:ListItem Value="-1" Text="Select" />
                    <asp:ListItem Value="2018" Text="2018-19" />
                    <asp:ListItem Value="2019" Text="2019-20" />
                    <asp:ListItem Value="2020" Text="2020-21" />
                    <asp:ListItem Value="2021" Text="2021-22" />
                    <asp:ListItem Value="2022" Text="2022-23" />
                    <asp:ListItem Value="2023" Text="2023-24" />
                    <asp:ListItem Value="2024" Text="2024-25" />
                    <asp:ListItem Value="2025" Text="2025-26" />
                    <asp:ListItem Value="2026" Text="2026-27" />
                    <asp:ListItem Value="2027" Text="2027-28" />
                    <asp:ListItem Value="2028" Text="2028-29" />
                    <asp:ListItem Value="2029" Text="2029-30" />
                    <asp:ListItem Value="2030" Text="2030-31" />
                    <asp:ListItem Value="2031" Text="2031-32" />
                    <asp:ListItem Value="2032" Text="2032-33" />
                    <asp:ListItem Value="2033" Text="2033-34" />
                    <asp:ListItem Value="2034" Text="2034-35" />
                    <asp:ListItem Value="2035" Text="2035-36" />
            </asp:DropDownList>
            <span class="field">Serial No</span>
            <asp:TextBox ID="txtSerialNo" runat="server" ReadOnly="true" />
        </p>
        <p>
            <span class="field">Customer ID</span>
            <asp:TextBox ID="txtCustomerID" runat="server" MaxLength="20" />
            <span class="field">Customer Name</span>
            <asp:TextBox ID="txtCustomerName" runat="server" MaxLength="100" />
            <ajaxToolkit:AutoCompleteExtender ID="autoCompleteExtender" runat="server" TargetControlID="txtCustomerName"
                ServicePath="~/AutoComplete.asmx" ServiceMethod="GetAllEmployeeBranch" />
        </p>
        <p>
            <span class="field">PAN to Update</span>
            <asp:TextBox ID="txtPANtoUpdate" runat="server" MaxLength="10" />
            <span class="field">Deduction Sl. No</span>
            <asp:TextBox ID="txtDeductionSlNo" runat="server" MaxLength="20" />
        </p>
        <p>
            <span class="field">Quarter</span>
            <asp:DropDownList ID="ddlQuarter" runat="server">
                <asp:ListItem Value="-1" Text="Select" />
                <asp:ListItem Value="1" Text="Q1" />
                <asp:ListItem Value="2" Text="Q2" />
                <asp:ListItem Value="3" Text="Q3" />
                <asp:ListItem Value="4" Text="Q4" />
            </asp:DropDownList>
            <span class="field">Status</span>
            <asp:DropDownList ID="ddlStatus" runat="server" OnSelectedIndexChanged="ddlStatus_SelectedIndexChanged" />
        </p>
        <p>
            <span class="field">Description</span>
            <asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" Rows="4" Columns="60" />
        </p>
        <p>
            <span class="field">Attachment (.zip, 1 MB)</span>
            <asp:FileUpload ID="fupZipFile" runat="server" accept=".zip" />
        </p>
        <p>
            <asp:Label ID="lblCBSUpdate" runat="server" CssClass="field" Text="Whether Change made in CBS ?" />
            <asp:DropDownList ID="ddlCBSUpdate" runat="server">
                <asp:ListItem Value="-1" Text="Select" />
                <asp:ListItem Value="True" Text="Yes" />
                <asp:ListItem Value="False" Text="No" />
            </asp:DropDownList>
            <asp:Label ID="lblCBSTranID" runat="server" CssClass="field" Text="CBS Transaction ID" />
            <asp:TextBox ID="txtCBSTranID" runat="server" MaxLength="50" />
        </p>
        <p>
            <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
            <asp:Button ID="btnNew" runat="server" Text="New" OnClick="btnNew_Click" />
            <asp:Button ID="btnRefresh" runat="server" Text="Refresh" Visible="false" OnClick="btnRefresh_Click" />
            <asp:Button ID="btnOpenSearch" runat="server" Text="Search" UseSubmitBehavior="false" OnClientClick="return false;" />
        </p>
    </fieldset>

    <asp:Panel ID="NavSubPanel" runat="server">
        <asp:Repeater ID="rptrDetails" runat="server" OnItemCommand="rptrDetails_ItemCommand" OnItemDataBound="rptrDetails_ItemDataBound">
            <HeaderTemplate>
                <table class="grid" id="tblHistory">
                    <tr><th>Status</th><th>Description</th><th>Date</th><th>User</th><th>File</th></tr>
            </HeaderTemplate>
            <ItemTemplate>
                <tr>
                    <td><%# Eval("Status") %></td>
                    <td><%# Eval("Description") %></td>
                    <td><%# Eval("DesDateTime", "{0:dd-MM-yyyy HH:mm}") %></td>
                    <td><%# Eval("UserName") %></td>
                    <td><asp:LinkButton ID="lnkDownloadZipFile" runat="server" Text="Download" CommandName="Download" CommandArgument='<%# Eval("ZipPath") %>' /></td>
                </tr>
            </ItemTemplate>
            <FooterTemplate></table></FooterTemplate>
        </asp:Repeater>
    </asp:Panel>

    <fieldset>
        <legend>Search</legend>
        <p>
            <span class="field">Customer Name</span>
            <asp:TextBox ID="txtSearchName" runat="server" />
            <span class="field">PAN</span>
            <asp:TextBox ID="txtSearchPAN" runat="server" />
        </p>
        <p>
            <span class="field">Reference No</span>
            <asp:TextBox ID="txtSearchReferenceNo" runat="server" />
            <span class="field">Branch Code</span>
            <asp:TextBox ID="txtSearchBranchCode" runat="server" />
        </p>
        <p>
            <span class="field">Correction Type</span>
            <asp:DropDownList ID="ddlSearchDropDownList" runat="server" />
            <span class="field">Status</span>
            <asp:DropDownList ID="ddlSearchStatusList" runat="server" />
        </p>
        <p>
            <span class="field">Form</span>
            <asp:DropDownList ID="ddlSearchForm" runat="server">
                <asp:ListItem Value="-1" Text="Select" />
                <asp:ListItem Value="1" Text="Form24Q" />
                <asp:ListItem Value="2" Text="Form26Q" />
                <asp:ListItem Value="3" Text="Form27Q" />
            </asp:DropDownList>
            <span class="field">Financial Year</span>
            <asp:DropDownList ID="ddlSearchFinYear" runat="server">
                <asp:ListItem Value="-1" Text="Select" />
                    <asp:ListItem Value="2018" Text="2018-19" />
                    <asp:ListItem Value="2019" Text="2019-20" />
                    <asp:ListItem Value="2020" Text="2020-21" />
                    <asp:ListItem Value="2021" Text="2021-22" />
                    <asp:ListItem Value="2022" Text="2022-23" />
                    <asp:ListItem Value="2023" Text="2023-24" />
                    <asp:ListItem Value="2024" Text="2024-25" />
                    <asp:ListItem Value="2025" Text="2025-26" />
                    <asp:ListItem Value="2026" Text="2026-27" />
                    <asp:ListItem Value="2027" Text="2027-28" />
                    <asp:ListItem Value="2028" Text="2028-29" />
                    <asp:ListItem Value="2029" Text="2029-30" />
                    <asp:ListItem Value="2030" Text="2030-31" />
                    <asp:ListItem Value="2031" Text="2031-32" />
                    <asp:ListItem Value="2032" Text="2032-33" />
                    <asp:ListItem Value="2033" Text="2033-34" />
                    <asp:ListItem Value="2034" Text="2034-35" />
                    <asp:ListItem Value="2035" Text="2035-36" />
            </asp:DropDownList>
        </p>
        <p>
            <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
            <asp:Button ID="btnShowAll" runat="server" Text="Show All" OnClick="btnShowAll_Click" />
            <asp:Button ID="btnShowNotClosed" runat="server" Text="Show Not Closed" OnClick="btnShowNotClosed_Click" />
            <asp:Button ID="btnGenerateReport" runat="server" Text="Generate Report" OnClick="btnGenerateReport_Click" />
            <asp:Button ID="btnClose" runat="server" Text="Close" OnClick="btnClose_Click" />
        </p>
    </fieldset>

    <asp:Panel ID="navPanel" runat="server" Visible="false" ScrollBars="Auto">
        <asp:Repeater ID="rptGrievance" runat="server" OnItemCommand="rptGrievance_ItemCommand" OnItemDataBound="rptGrievance_ItemDataBound">
            <HeaderTemplate>
                <table class="grid" id="tblGrievance">
                    <tr><th>Sl No</th><th>Reference No</th><th>Correction Type</th><th>Customer Name</th><th>PAN</th><th>Customer ID</th><th>Form</th>
                        <th>Quarter</th><th>Deduction Sl No</th><th>Status</th><th>Description</th><th>Branch Code</th><th>Fin Year</th><th></th></tr>
            </HeaderTemplate>
            <ItemTemplate>
                <tr>
                    <td><%# Eval("RowNum") %><asp:HiddenField ID="hdnRowNum" runat="server" Value='<%# Eval("RowNum") %>' /></td>
                    <td><asp:LinkButton ID="lnkLoadData" runat="server" Text='<%# Eval("GrievanceID") %>' CommandName="LoadData" CommandArgument='<%# Eval("GrievanceID") %>' /></td>
                    <td><%# Eval("CorrType") %></td>
                    <td><%# HttpUtility.HtmlEncode(Eval("CustomerName")) %></td>
                    <td><%# Eval("PAN") %></td>
                    <td><%# HttpUtility.HtmlEncode(Eval("CustomerID")) %></td>
                    <td><%# Eval("FormName") %></td>
                    <td><%# Eval("Quarter") %></td>
                    <td><%# HttpUtility.HtmlEncode(Eval("DedSlNo")) %></td>
                    <td><%# Eval("StatusType") %></td>
                    <td><%# HttpUtility.HtmlEncode(Eval("Description")) %></td>
                    <td><%# Eval("BranchCode") %></td>
                    <td><%# Eval("Finyear") %></td>
                    <td><asp:LinkButton ID="hlnkDelete" runat="server" Text="Delete" CommandName="DeleteData" CommandArgument='<%# Eval("GrievanceID") %>' /></td>
                </tr>
            </ItemTemplate>
            <FooterTemplate></table></FooterTemplate>
        </asp:Repeater>
    </asp:Panel>
    <table id="tblPagination" runat="server" style="display:none">
        <tr>
            <td>
                <asp:Button ID="btnFirst" runat="server" Text="&lt;&lt;" OnClick="btnFirst_Click" />
                <asp:Button ID="btnPrevious" runat="server" Text="&lt;" OnClick="btnPrevious_Click" />
                <asp:Button ID="btnNext" runat="server" Text="&gt;" OnClick="btnNext_Click" />
                <asp:Button ID="btnLast" runat="server" Text="&gt;&gt;" OnClick="btnLast_Click" />
                Page <asp:TextBox ID="txtGoToPage" runat="server" Columns="3" AutoPostBack="true" OnTextChanged="txtGoToPage_TextChanged" />
                Rows <asp:DropDownList ID="cmbGoTo" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbGoTo_SelectedIndexChanged">
                    <asp:ListItem Value="10" />
                    <asp:ListItem Value="20" />
                    <asp:ListItem Value="50" />
                    <asp:ListItem Value="100" />
                </asp:DropDownList>
                <asp:Label ID="lblGridStatus" runat="server" />
            </td>
        </tr>
    </table>

    <script type="text/javascript">
        var requestFields = ['<%= txtCustomerID.ClientID %>', '<%= txtCustomerName.ClientID %>', '<%= txtPANtoUpdate.ClientID %>',
            '<%= txtDeductionSlNo.ClientID %>', '<%= txtDescription.ClientID %>', '<%= txtCBSTranID.ClientID %>'];
        function byId(id) { return document.getElementById(id); }
        // The request fields and Save wait until a correction type is chosen (read-only, never disabled: the server reads them).
        function SetRequestFields(wait) {
            for (var i = 0; i < requestFields.length; i++) { var f = byId(requestFields[i]); if (f) f.readOnly = wait; }
            var save = byId('<%= btnSave.ClientID %>');
            if (save) save.style.visibility = wait ? 'hidden' : '';
        }
        function EnableDisableControls() {
            var type = byId('<%= ddlSelectionType.ClientID %>');
            if (type && type.value != '-1' && type.value != '') { EnableDisableObjects(); return; }
            SetRequestFields(true);
        }
        function EnableDisableObjects() {
            SetRequestFields(false);
            var type = byId('<%= ddlSelectionType.ClientID %>'), quarter = byId('<%= ddlQuarter.ClientID %>');
            if (!quarter) return;
            var noQuarter = type && type.value == '1';
            if (noQuarter) quarter.value = '-1';
            quarter.style.visibility = noQuarter ? 'hidden' : '';
        }
        function EnableDisableSubGrid() {
            var panel = byId('<%= NavSubPanel.ClientID %>'), id = byId('<%= hdnGrievanceID.ClientID %>');
            if (panel) panel.style.display = (id && parseInt(id.value, 10) > 0) ? '' : 'none';
        }
        function ConfirmRefresh() {
            var refresh = byId('<%= btnRefresh.ClientID %>');
            if (refresh && confirm('Refresh the list of requests?')) refresh.click();
        }
        function ClearAllControls() {
            for (var i = 0; i < requestFields.length; i++) { var f = byId(requestFields[i]); if (f) f.value = ''; }
        }
        function OnDelete(message) { return confirm(message); }
    </script>
</asp:Content>
