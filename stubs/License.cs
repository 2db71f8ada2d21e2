// Stand-in for the application's licence (Jalsano.WebLicense and Jalsano.ApplicationHelper).
// It holds no licence: every access control of every financial year answers false, and nothing can set it.
namespace Jalsano.WebLicense
{
    public enum Access
    {
        CorrReqAcrossIndia
    }

    public class License
    {
        public FeatureList Features { get; } = new FeatureList();
    }

    public class FeatureList
    {
        public Feature this[string financialYear]
        {
            get { return new Feature(); }
        }
    }

    public class Feature
    {
        public AccessControlList AccessControls { get; } = new AccessControlList();
    }

    public class AccessControlList
    {
        public bool this[Access access]
        {
            get { return false; }
        }
    }
}

namespace Jalsano
{
    public class ApplicationHelper
    {
        private static readonly ApplicationHelper current = new ApplicationHelper();

        public static ApplicationHelper Current
        {
            get { return current; }
        }

        public Jalsano.WebLicense.License License { get; } = new Jalsano.WebLicense.License();
    }
}
