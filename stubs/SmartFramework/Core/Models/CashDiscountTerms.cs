// Stands in for the maker's SmartFramework (SmartFramework.Core.Models.CashDiscountTerms, the prompt-payment discounts of Sage).
namespace SmartFramework.Core.Models
{
    public class CashDiscountTerms
    {
        public double CashDiscountTermsID { get; set; }

        public string CashDiscountTermID { get; set; }

        public string Description { get; set; }

        public int DiscountPeriod1 { get; set; }

        public double DiscountPercent { get; set; }

        public int DiscountPeriod2 { get; set; }

        public double DiscountPercent1 { get; set; }
    }
}
