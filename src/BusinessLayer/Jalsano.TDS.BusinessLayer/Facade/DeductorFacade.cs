using System;
using Jalsano.TDS.BusinessObjects;
using MySqlConnector;

namespace Jalsano.TDS.BusinessLayer.Facade
{
    public class DeductorFacade
    {
        #region "SaveGrievanceAddresal"
        /// <summary>
        /// Stores a new request (GrievanceID &lt;= 0) or updates an open one, and adds a history row.
        /// Status 0 means none chosen: New for a new request, the latest status otherwise.
        /// Returns the request's ID, or -1 when the database refuses it.
        /// </summary>
        public int SaveGrievanceAddresal(GrievanceAddressal grad, string connectionString)
        {
            try
            {
                using (MySqlConnection con = new MySqlConnection(connectionString))
                {
                    con.Open();
                    using (MySqlTransaction tran = con.BeginTransaction())
                    using (MySqlCommand cmd = new MySqlCommand("", con, tran))
                    {
                        cmd.Parameters.AddWithValue("@grievanceID", grad.GrievanceID);
                        cmd.Parameters.AddWithValue("@finyear", grad.Finyear);
                        cmd.Parameters.AddWithValue("@formID", grad.FormID);
                        cmd.Parameters.AddWithValue("@correctionTypeID", grad.CorrectionTypeID);
                        cmd.Parameters.AddWithValue("@customerID", grad.CustomerID ?? "");
                        cmd.Parameters.AddWithValue("@customerName", grad.CustomerName ?? "");
                        cmd.Parameters.AddWithValue("@pan", grad.PAN ?? "");
                        cmd.Parameters.AddWithValue("@deductionSlNO", grad.DeductionSlNO ?? "");
                        cmd.Parameters.AddWithValue("@quarter", grad.Quarter);
                        cmd.Parameters.AddWithValue("@branchCode", grad.BranchCode);
                        cmd.Parameters.AddWithValue("@cbsUpdate", grad.CBSUpdate);
                        cmd.Parameters.AddWithValue("@cbsTranID", grad.CBSTranID);
                        int status = grad.Status;
                        if (grad.GrievanceID <= 0)
                        {
                            cmd.CommandText = "INSERT INTO Grievance (Finyear, FormID, CorrectionTypeID, CustomerID, CustomerName, PAN, DeductionSlNO," +
                                " Quarter, BranchCode, CBSUpdate, CBSTranID) VALUES (@finyear, @formID, @correctionTypeID, @customerID, @customerName," +
                                " @pan, @deductionSlNO, @quarter, @branchCode, @cbsUpdate, @cbsTranID)";
                            cmd.ExecuteNonQuery();
                            grad.GrievanceID = (int)cmd.LastInsertedId;
                            cmd.Parameters["@grievanceID"].Value = grad.GrievanceID;
                            if (status == 0)
                            {
                                status = 1;
                            }
                        }
                        else
                        {
                            cmd.CommandText = "UPDATE Grievance SET CustomerID = @customerID, CustomerName = @customerName, PAN = @pan," +
                                " DeductionSlNO = @deductionSlNO, Quarter = @quarter, CBSUpdate = @cbsUpdate, CBSTranID = @cbsTranID" +
                                " WHERE GrievanceID = @grievanceID";
                            if (cmd.ExecuteNonQuery() == 0)
                            {
                                return -1;
                            }
                            if (status == 0)
                            {
                                cmd.CommandText = "SELECT Status FROM GrievanceDescription WHERE GrievanceID = @grievanceID ORDER BY GrievanceDesID DESC LIMIT 1";
                                status = Convert.ToInt32(cmd.ExecuteScalar() ?? 1);
                            }
                        }
                        cmd.Parameters.AddWithValue("@status", status);
                        cmd.Parameters.AddWithValue("@description", grad.Description ?? "");
                        cmd.Parameters.AddWithValue("@corrFileReff", grad.CorrFileReff ?? "");
                        cmd.Parameters.AddWithValue("@userName", grad.UserName);
                        cmd.CommandText = "INSERT INTO GrievanceDescription (GrievanceID, Status, Description, CorrFileReff, UserName, DesDateTime)" +
                            " VALUES (@grievanceID, @status, @description, @corrFileReff, @userName, NOW())";
                        cmd.ExecuteNonQuery();
                        tran.Commit();
                        return grad.GrievanceID;
                    }
                }
            }
            catch (MySqlException)
            {
                return -1;
            }
        }
        #endregion
    }
}
