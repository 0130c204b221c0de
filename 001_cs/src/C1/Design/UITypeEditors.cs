using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Design
{
    internal class C1FormatStringUITypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (C1FormatStringPickerForm form = new C1FormatStringPickerForm { FormatString = value as string })
            {
                return ShowDialog(provider, form) == DialogResult.OK ? form.FormatString : value;
            }
        }

        internal static DialogResult ShowDialog(IServiceProvider provider, Form form)
        {
            IWindowsFormsEditorService service = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            return service != null ? service.ShowDialog(form) : form.ShowDialog();
        }
    }
}

namespace C1.Win.FlexGrid
{
    internal class InputMaskNoPromptEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (C1.Design.C1InputMaskPickerForm form = new C1.Design.C1InputMaskPickerForm { EditMask = value as string, UpdateWithLiteralsPromptVisible = false })
            {
                return C1.Design.C1FormatStringUITypeEditor.ShowDialog(provider, form) == DialogResult.OK ? form.EditMask : value;
            }
        }
    }

    internal class ExpressionUITypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            string[] lines = C1.Win.FlexGrid.Design.ComboListUITypeEditor.EditLines("Expression", new[] { value as string ?? string.Empty }, provider);
            return lines == null ? value : string.Join(" ", lines).Trim();
        }
    }

    internal class ControlNameConverter : ReferenceConverter
    {
        public ControlNameConverter()
            : base(typeof(Control))
        {
        }

        protected override bool IsValueAllowed(ITypeDescriptorContext context, object value)
        {
            return value is Control && !(value is Form) && context?.Instance != value;
        }
    }
}

namespace C1.Win.FlexGrid.Design
{
    internal class ComboListUITypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            string[] lines = EditLines("Combo List", ((value as string) ?? string.Empty).Split('|'), provider);
            return lines == null ? value : string.Join("|", Array.FindAll(lines, line => line.Length > 0));
        }

        internal static string[] EditLines(string caption, string[] lines, IServiceProvider provider)
        {
            using (Form form = new Form { Text = caption, ClientSize = new System.Drawing.Size(300, 240), FormBorderStyle = FormBorderStyle.SizableToolWindow, StartPosition = FormStartPosition.CenterParent, ShowInTaskbar = false })
            {
                TextBox text = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, AcceptsReturn = true };
                text.Lines = lines;
                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                form.Controls.Add(text);
                form.Controls.Add(buttons);
                form.CancelButton = cancel;
                return C1.Design.C1FormatStringUITypeEditor.ShowDialog(provider, form) == DialogResult.OK ? text.Lines : null;
            }
        }
    }
}
