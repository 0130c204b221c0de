// Stands in for the Sage 50c extender contract a plug-in implements (S50cBL22.ISageExtender / _ISageExtender)
namespace S50cBL22
{
    public interface _ISageExtender
    {
        string Initialize(string applicationKey);

        void SetExtenderEventHandler(string entityId, ExtenderEvents e);

        object SetExtenderSystemEventHandler(ExtenderSystemEvents e);
    }

    public interface ISageExtender : _ISageExtender
    {
    }
}
