// Stands in for the Sage 50c currency of a document (S50cBO22.Currency)
namespace S50cBO22
{
    public class Currency
    {
        public string CurrencyID { get; set; } = "EUR";
    }
}
