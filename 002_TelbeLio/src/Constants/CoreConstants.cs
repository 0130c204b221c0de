namespace TelbeLio.Constants
{
    public static class CoreConstants
    {
        public const string PROPERTY_EXTENDED_EVENT_RESULT_SUCCESS = "Success";
        public const string PROPERTY_DOCUMENT_ITEM_TRANSACTION = "ItemTransaction";
    }
}
