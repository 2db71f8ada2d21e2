using System;
using MySqlConnector;

namespace Jalsano.TDS.BusinessLayer.Facade
{
    public class UserFacade
    {
        #region "GetDataBaseExist"
        /// <summary>
        /// True only when the server answers and holds the named database.
        /// </summary>
        public bool GetDataBaseExist(string connectionString, string dbName)
        {
            try
            {
                using (MySqlConnection con = new MySqlConnection(connectionString))
                using (MySqlCommand cmd = new MySqlCommand("SELECT COUNT(*) FROM information_schema.SCHEMATA WHERE SCHEMA_NAME = @dbName", con))
                {
                    cmd.Parameters.AddWithValue("@dbName", dbName);
                    con.Open();
                    return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
    }
}
