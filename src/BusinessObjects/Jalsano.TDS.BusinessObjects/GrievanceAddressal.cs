using System;

namespace Jalsano.TDS.BusinessObjects
{
    /// <summary>
    /// A correction request, one of its history rows, or a line of a list of them.
    /// </summary>
    public class GrievanceAddressal
    {
        public int GrievanceID { get; set; }
        public int GrievanceDesID { get; set; }
        public int RowNum { get; set; }
        public int RecordCount { get; set; }
        public int Finyear { get; set; }
        public int FormID { get; set; }
        public int Quarter { get; set; }
        public int Status { get; set; }
        public int CorrectionTypeID { get; set; }
        public string GrievanceName { get; set; }
        public string CustomerID { get; set; }
        public string CustomerName { get; set; }
        public string PAN { get; set; }
        public string DeductionSlNO { get; set; }
        public string Description { get; set; }
        public string CorrFileReff { get; set; }
        public string UserName { get; set; }
        public string BranchCode { get; set; }
        public string CBSTranID { get; set; }
        public bool? CBSUpdate { get; set; }
        public DateTime DesDateTime { get; set; }
    }
}
