using System.Collections.Generic;
using System.Web;
using Jalsano.Security;

namespace Jalsano.Framework
{
    /// <summary>
    /// What the application keeps for the signed-in user, held in the session.
    /// </summary>
    public class SessionHelper
    {
        private const string SessionKey = "SessionHelper";

        public static SessionHelper Current
        {
            get
            {
                SessionHelper current = (SessionHelper)HttpContext.Current.Session[SessionKey];
                if (current == null)
                {
                    current = new SessionHelper();
                    HttpContext.Current.Session[SessionKey] = current;
                }
                return current;
            }
        }

        public AuthenticationService AuthenticationService { get; set; }
        public string FinYear { get; set; }
        public string FinancialYear { get; set; }
        public int SelectedBranchID { get; set; }
        public List<AutoCompleteParameter> AutoCompleteParameterList { get; } = new List<AutoCompleteParameter>();
    }
}
