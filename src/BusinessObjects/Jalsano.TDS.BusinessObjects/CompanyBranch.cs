namespace Jalsano.TDS.BusinessObjects
{
    public class CompanyBranch
    {
        public int BranchID { get; set; }
        public string Code { get; set; }
    }
}
