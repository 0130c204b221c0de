// Stands in for the Sage 50c session settings (S50cSys22.SystemSettings): workstation, user, company, till session, licence
namespace S50cSys22
{
    public interface _SystemSettings
    {
        WorkstationInfo WorkstationInfo { get; }

        object User { get; }

        object Company { get; }

        TillSession TillSession { get; }

        object License { get; }
    }

    public class SystemSettings : _SystemSettings
    {
        private object _license;

        public WorkstationInfo WorkstationInfo { get; set; } = new WorkstationInfo();

        public User User { get; set; } = new User();

        public CompanyType Company { get; set; } = new CompanyType();

        public TillSession TillSession { get; set; } = new TillSession();

        public object License
        {
            get => _license ?? (_license = LicenseData.Read());
            set => _license = value;
        }

        object _SystemSettings.User
        {
            get
            {
                return User;
            }
        }

        object _SystemSettings.Company
        {
            get
            {
                return Company;
            }
        }
    }
}
