// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Controllers.Sage.SageControllers, the controllers an app reaches through ISmartApp).
using SmartFramework.Sage50c.Interfaces;

namespace SmartFramework.Sage50c.Controllers.Sage
{
    public class SageControllers
    {
        public SageControllers(ISmartApp smartApp)
        {
            CashDiscountTerms = new CashDiscountTermsController(smartApp);
            Query = new QueryController(smartApp);
        }

        public CashDiscountTermsController CashDiscountTerms { get; }

        public QueryController Query { get; }
    }
}
