// Stands in for the Sage 50c core global settings (S50cCore22._GlobalSettings): the front-office message box
using System;
using System.Windows.Forms;
using VBA;

namespace S50cCore22
{
    public interface _GlobalSettings
    {
        VbMsgBoxResult MsgBoxFrontOffice(string Msg, VbMsgBoxStyle Buttons = VbMsgBoxStyle.vbOKOnly, string MsgTitle = "");
    }

    public class CoreGlobalSettings : _GlobalSettings
    {
        public static Func<string, VbMsgBoxStyle, string, VbMsgBoxResult> Presenter { get; set; } = ShowMessageBox;

        public VbMsgBoxResult MsgBoxFrontOffice(string Msg, VbMsgBoxStyle Buttons = VbMsgBoxStyle.vbOKOnly, string MsgTitle = "")
        {
            return Presenter(Msg, Buttons, MsgTitle);
        }

        private static VbMsgBoxResult ShowMessageBox(string message, VbMsgBoxStyle style, string title)
        {
            MessageBoxButtons buttons;
            switch ((int)style & 7)
            {
                case 1:
                    buttons = MessageBoxButtons.OKCancel;
                    break;
                case 3:
                    buttons = MessageBoxButtons.YesNoCancel;
                    break;
                case 4:
                    buttons = MessageBoxButtons.YesNo;
                    break;
                default:
                    buttons = MessageBoxButtons.OK;
                    break;
            }
            MessageBoxIcon icon;
            switch ((int)style & 0x70)
            {
                case 16:
                    icon = MessageBoxIcon.Error;
                    break;
                case 32:
                    icon = MessageBoxIcon.Question;
                    break;
                case 48:
                    icon = MessageBoxIcon.Warning;
                    break;
                case 64:
                    icon = MessageBoxIcon.Information;
                    break;
                default:
                    icon = MessageBoxIcon.None;
                    break;
            }
            switch (MessageBox.Show(message, title, buttons, icon))
            {
                case DialogResult.Yes:
                    return VbMsgBoxResult.vbYes;
                case DialogResult.No:
                    return VbMsgBoxResult.vbNo;
                case DialogResult.Cancel:
                    return VbMsgBoxResult.vbCancel;
                default:
                    return VbMsgBoxResult.vbOK;
            }
        }
    }
}
