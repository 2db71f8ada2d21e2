// Stand-in for the application's sign-in service: it signs in, with no password,
// a user found in the Users table of the main database and refuses an unknown name.
using System.Configuration;
using MySqlConnector;

namespace Jalsano.Security
{
    public class AuthenticatedUser
    {
        public string UserName { get; set; }
        public int BranchID { get; set; }
        public bool IsSuperAdmin { get; set; }
        public bool IsBranchAdmin { get; set; }
    }

    public class AuthenticationService
    {
        public AuthenticatedUser AuthenticatedUser { get; private set; }

        public bool SignIn(string userName)
        {
            string connString = ConfigurationManager.ConnectionStrings["System.Data.SqlClient"].ConnectionString;
            using (MySqlConnection con = new MySqlConnection(connString))
            using (MySqlCommand cmd = new MySqlCommand("SELECT UserName, BranchID, IsSuperAdmin, IsBranchAdmin FROM Users WHERE UserName = @name", con))
            {
                cmd.Parameters.AddWithValue("@name", userName ?? "");
                con.Open();
                using (MySqlDataReader dr = cmd.ExecuteReader())
                {
                    if (!dr.Read())
                    {
                        return false;
                    }
                    AuthenticatedUser = new AuthenticatedUser
                    {
                        UserName = dr.GetString(0),
                        BranchID = dr.GetInt32(1),
                        IsSuperAdmin = dr.GetBoolean(2),
                        IsBranchAdmin = dr.GetBoolean(3)
                    };
                }
            }
            return true;
        }
    }
}
