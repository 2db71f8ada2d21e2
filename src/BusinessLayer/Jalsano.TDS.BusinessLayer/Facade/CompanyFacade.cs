using System;
using System.Collections.Generic;
using System.Configuration;
using Jalsano.TDS.BusinessObjects;
using MySqlConnector;

namespace Jalsano.TDS.BusinessLayer.Facade
{
    /// <summary>
    /// Branches of the company, read from the main database.
    /// </summary>
    public class CompanyFacade
    {
        #region "MainConnectionString"
        internal static string MainConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings["System.Data.SqlClient"].ConnectionString; }
        }
        #endregion

        #region "GetCompanyBranch"
        public CompanyBranch GetCompanyBranch(int branchID)
        {
            using (MySqlConnection con = new MySqlConnection(MainConnectionString))
            using (MySqlCommand cmd = new MySqlCommand("SELECT BranchID, Code FROM CompanyBranch WHERE BranchID = @branchID", con))
            {
                cmd.Parameters.AddWithValue("@branchID", branchID);
                con.Open();
                using (MySqlDataReader dr = cmd.ExecuteReader())
                {
                    if (!dr.Read())
                    {
                        return null;
                    }
                    return new CompanyBranch { BranchID = dr.GetInt32(0), Code = dr.GetString(1) };
                }
            }
        }
        #endregion

        #region "IsBranchZORO"
        public bool IsBranchZORO(int branchID)
        {
            using (MySqlConnection con = new MySqlConnection(MainConnectionString))
            using (MySqlCommand cmd = new MySqlCommand("SELECT IsZORO FROM CompanyBranch WHERE BranchID = @branchID", con))
            {
                cmd.Parameters.AddWithValue("@branchID", branchID);
                con.Open();
                return Convert.ToBoolean(cmd.ExecuteScalar() ?? false);
            }
        }
        #endregion

        #region "GetAllBranchCodes"
        /// <summary>
        /// The codes of the branches under a ZO/RO.
        /// </summary>
        public List<GrievanceAddressal> GetAllBranchCodes(int branchID)
        {
            List<GrievanceAddressal> branchCodes = new List<GrievanceAddressal>();
            using (MySqlConnection con = new MySqlConnection(MainConnectionString))
            using (MySqlCommand cmd = new MySqlCommand("SELECT Code FROM CompanyBranch WHERE ParentBranchID = @branchID ORDER BY BranchID", con))
            {
                cmd.Parameters.AddWithValue("@branchID", branchID);
                con.Open();
                using (MySqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        branchCodes.Add(new GrievanceAddressal { BranchCode = dr.GetString(0) });
                    }
                }
            }
            return branchCodes;
        }
        #endregion
    }
}
