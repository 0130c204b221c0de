// Stands in for the VBA runtime's message-box results (VBA.VbMsgBoxResult)
namespace VBA
{
    public enum VbMsgBoxResult
    {
        vbOK = 1,
        vbCancel = 2,
        vbYes = 6,
        vbNo = 7
    }
}
