// Stands in for the VBA runtime's constants (VBA.Constants)
namespace VBA
{
    public static class Constants
    {
        public const VbMsgBoxStyle vbYesNo = VbMsgBoxStyle.vbYesNo;
        public const VbMsgBoxStyle vbExclamation = VbMsgBoxStyle.vbExclamation;
    }
}
