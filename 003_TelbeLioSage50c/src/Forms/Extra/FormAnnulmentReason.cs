/*
 * Builds the annulment-reason dialog, with a multiline reason box, an info label, and Cancel and
 * OK buttons, and wires their key and click events to the dialog's handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using App.Documents;
namespace TelbeLio.Sage50c.Forms.Extra
{
    partial class FormAnnulmentReason
    {
        private IContainer components;
        private TextBox textBoxReason;
        private Label labelInfo;
        private Button buttonCancel;
        private Button buttonOk;
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Layout is suspended while the controls are set up and resumed once at the end, so the
        /// form lays out only after every control is added.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxReason = new TextBox();
            this.labelInfo = new Label();
            this.buttonCancel = new Button();
            this.buttonOk = new Button();
            base.SuspendLayout();
            this.textBoxReason.Location = new Point(9, 10);
            this.textBoxReason.Margin = new Padding(2, 2, 2, 2);
            this.textBoxReason.Multiline = true;
            this.textBoxReason.Name = StringResources.ReadString(0xce3e);
            this.textBoxReason.Size = new Size(300, 50);
            this.textBoxReason.TabIndex = 0;
            this.textBoxReason.KeyDown += new KeyEventHandler(this.TextBoxReason_KeyDown);
            this.labelInfo.Location = new Point(7, 62);
            this.labelInfo.Margin = new Padding(2, 0, 2, 0);
            this.labelInfo.Name = StringResources.ReadString(0x349b);
            this.labelInfo.Size = new Size(301, 0x13);
            this.labelInfo.TabIndex = 1;
            this.labelInfo.Text = StringResources.ReadString(0xce4f);
            this.labelInfo.TextAlign = ContentAlignment.MiddleCenter;
            this.buttonCancel.BackColor = SystemColors.Control;
            this.buttonCancel.Font = new Font(StringResources.ReadString(0x343d), 9f);
            this.buttonCancel.ForeColor = Color.Black;
            this.buttonCancel.Location = new Point(9, 0x54);
            this.buttonCancel.Name = StringResources.ReadString(0xcb0a);
            this.buttonCancel.Size = new Size(0x7d, 30);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = StringResources.ReadString(0x3de2);
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new EventHandler(this.ButtonCancel_Click);
            this.buttonOk.BackColor = Color.FromArgb(0x29, 0x55, 0xac);
            this.buttonOk.FlatStyle = FlatStyle.Flat;
            this.buttonOk.Font = new Font(StringResources.ReadString(0x343d), 9f);
            this.buttonOk.ForeColor = Color.White;
            this.buttonOk.Location = new Point(0xb6, 0x54);
            this.buttonOk.Name = StringResources.ReadString(0x58d6);
            this.buttonOk.Size = new Size(0x7d, 30);
            this.buttonOk.TabIndex = 3;
            this.buttonOk.Text = StringResources.ReadString(0xcb19);
            this.buttonOk.UseVisualStyleBackColor = false;
            this.buttonOk.Click += new EventHandler(this.ButtonOk_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(320, 0x7c);
            base.Controls.Add(this.buttonCancel);
            base.Controls.Add(this.buttonOk);
            base.Controls.Add(this.labelInfo);
            base.Controls.Add(this.textBoxReason);
            base.Margin = new Padding(2, 2, 2, 2);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            this.Name = StringResources.ReadString(0xce88);
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
