using SmartFramework.Sage50c.Helpers;
using SmartFramework.Sage50c.Interfaces;

namespace TelbeLio.Helpers
{
    public static class SmartAppExtensions
    {
        public static BankHelper CreateBankHelper(this ISmartApp smartApp)
        {
            return new BankHelper(smartApp);
        }
    }
}
