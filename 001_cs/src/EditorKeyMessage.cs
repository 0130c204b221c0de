using System.Windows.Forms;

internal static class EditorKeyMessage
{
    internal static void ProcessKeyMessage(this Control editor, int msg, char keyChar)
    {
        if (char.IsControl(keyChar))
        {
            return;
        }
        var textBox = editor as TextBoxBase;
        var comboBox = editor as ComboBox;
        if (textBox != null)
        {
            textBox.SelectedText = keyChar.ToString();
        }
        else if (comboBox != null && comboBox.DropDownStyle != ComboBoxStyle.DropDownList)
        {
            comboBox.SelectedText = keyChar.ToString();
        }
        else
        {
            editor.Text += keyChar;
        }
    }
}
