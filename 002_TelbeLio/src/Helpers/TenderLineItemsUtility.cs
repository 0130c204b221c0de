using S50cBO22;

namespace TelbeLio.Helpers
{
    public static class TenderLineItemsUtility
    {
        public static ItemTransaction Clean(ItemTransaction transaction)
        {
            transaction.TenderLineItem = new TenderLineItemListClass();
            return transaction;
        }
    }
}
