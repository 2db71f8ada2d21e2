<%@ WebService Language="C#" Class="AutoComplete" %>
using System.Web.Script.Services;
using System.Web.Services;
using Jalsano.Framework;
using Jalsano.TDS.BusinessLayer.Facade;

/// <summary>
/// Customer names for the auto-complete of the Correction Request page, from the signed-in user's branch.
/// </summary>
[WebService(Namespace = "http://jalsano.tds/")]
[ScriptService]
public class AutoComplete : WebService
{
    #region "GetAllEmployeeBranch"
    [WebMethod(EnableSession = true)]
    public string[] GetAllEmployeeBranch(string prefixText, int count)
    {
        return new DeducteeFacade().GetDeducteeNames(SessionHelper.Current.SelectedBranchID, prefixText, count, true).ToArray();
    }
    #endregion

    #region "GetAllNonEmployeeBranch"
    [WebMethod(EnableSession = true)]
    public string[] GetAllNonEmployeeBranch(string prefixText, int count)
    {
        return new DeducteeFacade().GetDeducteeNames(SessionHelper.Current.SelectedBranchID, prefixText, count, false).ToArray();
    }
    #endregion
}
