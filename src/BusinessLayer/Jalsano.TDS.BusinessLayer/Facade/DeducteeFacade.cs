using System;
using System.Collections.Generic;
using Jalsano.TDS.BusinessObjects;
using MySqlConnector;

namespace Jalsano.TDS.BusinessLayer.Facade
{
    /// <summary>
    /// Correction requests and their history, read from the grievance database; deductees from the main one.
    /// </summary>
    public class DeducteeFacade
    {
        #region "GetCorrType"
        public List<GrievanceAddressal> GetCorrType(string connectionString)
        {
            List<GrievanceAddressal> corrTypes = new List<GrievanceAddressal>();
            using (MySqlConnection con = new MySqlConnection(connectionString))
            using (MySqlCommand cmd = new MySqlCommand("SELECT CorrectionTypeID, GrievanceName FROM CorrectionType ORDER BY CorrectionTypeID", con))
            {
                con.Open();
                using (MySqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        corrTypes.Add(new GrievanceAddressal { CorrectionTypeID = dr.GetInt32(0), GrievanceName = dr.GetString(1) });
                    }
                }
            }
            return corrTypes;
        }
        #endregion

        #region "GetGrievance"
        /// <summary>
        /// One page of the matching requests, newest first. The name comes with each quote doubled;
        /// -1 (or an empty text) matches any value, and the branch codes are comma separated.
        /// </summary>
        public List<GrievanceAddressal> GetGrievance(int pageIndex, int pageSize, string name, string pan, string referenceNo,
            int corrType, string branchCodes, int status, int formID, int finYear, bool notClosed, string connectionString)
        {
            List<GrievanceAddressal> grievances = new List<GrievanceAddressal>();
            if (pageIndex < 1)
            {
                return grievances;
            }
            string sql = "SELECT x.*, ROW_NUMBER() OVER (ORDER BY x.GrievanceID) AS RowNum, COUNT(*) OVER () AS RecordCount FROM (" +
                "SELECT g.GrievanceID, g.Finyear, g.FormID, g.CorrectionTypeID, ct.GrievanceName, g.CustomerID, g.CustomerName, g.PAN," +
                " g.DeductionSlNO, g.Quarter, g.BranchCode," +
                " (SELECT d.Status FROM GrievanceDescription d WHERE d.GrievanceID = g.GrievanceID ORDER BY d.GrievanceDesID DESC LIMIT 1) AS Status," +
                " (SELECT d.Description FROM GrievanceDescription d WHERE d.GrievanceID = g.GrievanceID ORDER BY d.GrievanceDesID LIMIT 1) AS Description" +
                " FROM Grievance g LEFT JOIN CorrectionType ct ON ct.CorrectionTypeID = g.CorrectionTypeID) x" +
                " WHERE INSTR(x.CustomerName, @name) > 0 AND (@pan = '' OR x.PAN = @pan)" +
                " AND (@referenceNo = '' OR CAST(x.GrievanceID AS CHAR) = @referenceNo)" +
                " AND (@corrType = -1 OR x.CorrectionTypeID = @corrType) AND FIND_IN_SET(x.BranchCode, @branchCodes) > 0" +
                " AND (@status = -1 OR x.Status = @status) AND (@formID = -1 OR x.FormID = @formID)" +
                " AND (@finYear = -1 OR x.Finyear = @finYear) AND (@notClosed = 0 OR x.Status <> 7)" +
                " ORDER BY x.GrievanceID DESC LIMIT @pageSize OFFSET @offset";
            using (MySqlConnection con = new MySqlConnection(connectionString))
            using (MySqlCommand cmd = new MySqlCommand(sql, con))
            {
                cmd.Parameters.AddWithValue("@name", (name ?? "").Replace("''", "'"));
                cmd.Parameters.AddWithValue("@pan", pan ?? "");
                cmd.Parameters.AddWithValue("@referenceNo", referenceNo ?? "");
                cmd.Parameters.AddWithValue("@corrType", corrType);
                cmd.Parameters.AddWithValue("@branchCodes", branchCodes ?? "");
                cmd.Parameters.AddWithValue("@status", status);
                cmd.Parameters.AddWithValue("@formID", formID);
                cmd.Parameters.AddWithValue("@finYear", finYear);
                cmd.Parameters.AddWithValue("@notClosed", notClosed);
                cmd.Parameters.AddWithValue("@pageSize", pageSize);
                cmd.Parameters.AddWithValue("@offset", (long)(pageIndex - 1) * pageSize);
                con.Open();
                using (MySqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        GrievanceAddressal grievance = ReadGrievance(dr);
                        grievance.Status = dr.IsDBNull(dr.GetOrdinal("Status")) ? 0 : Convert.ToInt32(dr["Status"]);
                        grievance.Description = Convert.ToString(dr["Description"]);
                        grievance.RowNum = Convert.ToInt32(dr["RowNum"]);
                        grievance.RecordCount = Convert.ToInt32(dr["RecordCount"]);
                        grievances.Add(grievance);
                    }
                }
            }
            return grievances;
        }
        #endregion

        #region "GetGrievanceDetail"
        /// <summary>
        /// The request's header with the name of its correction type; null when there is no such request.
        /// </summary>
        public GrievanceAddressal GetGrievanceDetail(int grievanceID, string connectionString)
        {
            using (MySqlConnection con = new MySqlConnection(connectionString))
            using (MySqlCommand cmd = new MySqlCommand("SELECT g.*, ct.GrievanceName FROM Grievance g" +
                " LEFT JOIN CorrectionType ct ON ct.CorrectionTypeID = g.CorrectionTypeID WHERE g.GrievanceID = @grievanceID", con))
            {
                cmd.Parameters.AddWithValue("@grievanceID", grievanceID);
                con.Open();
                using (MySqlDataReader dr = cmd.ExecuteReader())
                {
                    if (!dr.Read())
                    {
                        return null;
                    }
                    GrievanceAddressal grievance = ReadGrievance(dr);
                    grievance.CBSUpdate = !dr.IsDBNull(dr.GetOrdinal("CBSUpdate")) && Convert.ToBoolean(dr["CBSUpdate"]);
                    grievance.CBSTranID = Convert.ToString(dr["CBSTranID"]);
                    return grievance;
                }
            }
        }
        #endregion

        #region "GetDesDateTime"
        /// <summary>
        /// The request's history, oldest first.
        /// </summary>
        public List<GrievanceAddressal> GetDesDateTime(int grievanceID, string connectionString)
        {
            List<GrievanceAddressal> history = new List<GrievanceAddressal>();
            using (MySqlConnection con = new MySqlConnection(connectionString))
            using (MySqlCommand cmd = new MySqlCommand("SELECT GrievanceDesID, GrievanceID, Status, Description, CorrFileReff, UserName, DesDateTime" +
                " FROM GrievanceDescription WHERE GrievanceID = @grievanceID ORDER BY GrievanceDesID", con))
            {
                cmd.Parameters.AddWithValue("@grievanceID", grievanceID);
                con.Open();
                using (MySqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        history.Add(new GrievanceAddressal
                        {
                            GrievanceDesID = dr.GetInt32(0),
                            GrievanceID = dr.GetInt32(1),
                            Status = dr.GetInt32(2),
                            Description = Convert.ToString(dr["Description"]),
                            CorrFileReff = Convert.ToString(dr["CorrFileReff"]),
                            UserName = Convert.ToString(dr["UserName"]),
                            DesDateTime = dr.GetDateTime(6)
                        });
                    }
                }
            }
            return history;
        }
        #endregion

        #region "DeleteGrievanceDetail"
        /// <summary>
        /// Deletes the request and its history in one transaction; the rows deleted, or -1 when the database refuses (nothing is deleted then).
        /// </summary>
        public int DeleteGrievanceDetail(int grievanceID, string connectionString)
        {
            try
            {
                using (MySqlConnection con = new MySqlConnection(connectionString))
                using (MySqlCommand cmd = new MySqlCommand("DELETE FROM GrievanceDescription WHERE GrievanceID = @grievanceID;" +
                    " DELETE FROM Grievance WHERE GrievanceID = @grievanceID", con))
                {
                    cmd.Parameters.AddWithValue("@grievanceID", grievanceID);
                    con.Open();
                    using (MySqlTransaction tran = con.BeginTransaction())
                    {
                        cmd.Transaction = tran;
                        int deleted = cmd.ExecuteNonQuery();
                        tran.Commit();
                        return deleted;
                    }
                }
            }
            catch (MySqlException)
            {
                return -1;
            }
        }
        #endregion

        #region "GetDeducteeNames"
        /// <summary>
        /// "Name (CustomerID)" of the branch's employees, or of its other deductees, whose name starts with the prefix.
        /// </summary>
        public List<string> GetDeducteeNames(int branchID, string prefixText, int count, bool isEmployee)
        {
            List<string> names = new List<string>();
            using (MySqlConnection con = new MySqlConnection(CompanyFacade.MainConnectionString))
            using (MySqlCommand cmd = new MySqlCommand("SELECT Name, CustomerID FROM Deductee WHERE BranchID = @branchID" +
                " AND IsEmployee = @isEmployee AND LEFT(Name, CHAR_LENGTH(@prefixText)) = @prefixText ORDER BY Name LIMIT @count", con))
            {
                cmd.Parameters.AddWithValue("@branchID", branchID);
                cmd.Parameters.AddWithValue("@isEmployee", isEmployee);
                cmd.Parameters.AddWithValue("@prefixText", prefixText ?? "");
                cmd.Parameters.AddWithValue("@count", count);
                con.Open();
                using (MySqlDataReader dr = cmd.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        names.Add(dr.GetString(0) + " (" + dr.GetString(1) + ")");
                    }
                }
            }
            return names;
        }
        #endregion

        #region "ReadGrievance"
        private static GrievanceAddressal ReadGrievance(MySqlDataReader dr)
        {
            return new GrievanceAddressal
            {
                GrievanceID = Convert.ToInt32(dr["GrievanceID"]),
                Finyear = Convert.ToInt32(dr["Finyear"]),
                FormID = Convert.ToInt32(dr["FormID"]),
                CorrectionTypeID = Convert.ToInt32(dr["CorrectionTypeID"]),
                GrievanceName = Convert.ToString(dr["GrievanceName"]),
                CustomerID = Convert.ToString(dr["CustomerID"]),
                CustomerName = Convert.ToString(dr["CustomerName"]),
                PAN = Convert.ToString(dr["PAN"]),
                DeductionSlNO = Convert.ToString(dr["DeductionSlNO"]),
                Quarter = Convert.ToInt32(dr["Quarter"]),
                BranchCode = Convert.ToString(dr["BranchCode"])
            };
        }
        #endregion
    }
}
