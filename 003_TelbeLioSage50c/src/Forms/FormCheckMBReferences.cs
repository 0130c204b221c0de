/*
 * A dialog that checks the payment status of references typed as comma-separated entity-amount
 * pairs, showing one result line per valid pair. The check button parses the input box, queries
 * App.MB for each pair and rewrites the results box; the close button closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SmartFramework.Sage50c.Interfaces;

namespace TelbeLio.Sage50c.Forms
{
    public class FormCheckMBReferences : Form
    {
        private IContainer components;
        private Panel panelTop;
        private TextBox textBoxReferences;
        private Label labelReferences;
        private Panel panelResults;
        private Button buttonCheck;
        private TextBox textBoxResults;
        private Panel panelBottom;
        private Button buttonClose;

        public FormCheckMBReferences()
        {
            InitializeComponent();
        }

        public FormCheckMBReferences(ISmartApp smartApp) : this()
        {
            SmartApp = smartApp;
        }

        private ISmartApp SmartApp { get; }

        private void ButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ButtonCheck_Click(object sender, EventArgs e)
        {
            var references = textBoxReferences.Text
                ?.Split(new char[] { ',' })
                ?.ToList();

            // Cleared first so each check shows only the results for the current input.
            textBoxResults.Text = string.Empty;

            references.ForEach(reference =>
            {
                var parts = reference.Split(new char[] { '-' });
                // Only pieces with exactly one hyphen are checked: "12345-10.50" gives entity
                // "12345" and amount "10.50", while "1-2-3" or a piece with no hyphen is skipped
                // silently.
                if (parts.Length == 2)
                {
                    var entity = parts[0].Trim();
                    var transactionAmountStr = parts[1].Trim();

                    if (!string.IsNullOrEmpty(entity))
                    {
                        if (!string.IsNullOrEmpty(transactionAmountStr))
                        {
                            // An amount that doesn't parse as a decimal is sent as 0, but the
                            // original text is still echoed in the result line.
                            var status = App.MB.RequestPaymentStatus
                                    (new TelbeLio.Models.MBReference { Reference = entity },
                                        decimal.TryParse(transactionAmountStr, out decimal result) ? result : 0);

                            textBoxResults.Text += $"{entity}, {transactionAmountStr}, {status}, {Environment.NewLine}";
                        }
                    }
                }
            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended during setup; panelResults is added before the top and bottom panels
        /// so it fills only the space they leave.
        /// </summary>
        private void InitializeComponent()
        {
            panelTop = new Panel();
            buttonCheck = new Button();
            textBoxReferences = new TextBox();
            labelReferences = new Label();
            panelResults = new Panel();
            textBoxResults = new TextBox();
            panelBottom = new Panel();
            buttonClose = new Button();
            panelTop.SuspendLayout();
            panelResults.SuspendLayout();
            panelBottom.SuspendLayout();
            SuspendLayout();

            panelTop.Controls.Add(buttonCheck);
            panelTop.Controls.Add(textBoxReferences);
            panelTop.Controls.Add(labelReferences);
            panelTop.Dock = DockStyle.Top;
            panelTop.Location = new Point(0, 0);
            panelTop.Name = global::App.Documents.StringResources.ReadString(13364);
            panelTop.Size = new Size(800, 163);
            panelTop.TabIndex = 0;

            buttonCheck.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonCheck.BackColor = Color.FromArgb(41, 85, 172);
            buttonCheck.Enabled = true;
            buttonCheck.FlatStyle = FlatStyle.Flat;
            buttonCheck.Font = new Font(global::App.Documents.StringResources.ReadString(13373), 9f);
            buttonCheck.ForeColor = Color.White;
            buttonCheck.Location = new Point(620, 113);
            buttonCheck.Margin = new Padding(4);
            buttonCheck.Name = global::App.Documents.StringResources.ReadString(13390);
            buttonCheck.Size = new Size(167, 37);
            buttonCheck.TabIndex = 3;
            buttonCheck.Text = global::App.Documents.StringResources.ReadString(13423);
            buttonCheck.UseVisualStyleBackColor = false;
            buttonCheck.Click += ButtonCheck_Click;

            textBoxReferences.Location = new Point(12, 45);
            textBoxReferences.Multiline = true;
            textBoxReferences.Name = global::App.Documents.StringResources.ReadString(13442);
            textBoxReferences.Size = new Size(776, 61);
            textBoxReferences.TabIndex = 1;
            textBoxReferences.ScrollBars = ScrollBars.Both;

            labelReferences.AutoSize = true;
            labelReferences.Location = new Point(12, 9);
            labelReferences.Name = global::App.Documents.StringResources.ReadString(13467);
            labelReferences.Size = new Size(572, 17);
            labelReferences.TabIndex = 0;
            labelReferences.Text = global::App.Documents.StringResources.ReadString(13480);

            panelResults.Controls.Add(textBoxResults);
            panelResults.Dock = DockStyle.Fill;
            panelResults.Location = new Point(0, 163);
            panelResults.Name = global::App.Documents.StringResources.ReadString(13652);
            panelResults.Size = new Size(800, 222);
            panelResults.TabIndex = 1;

            textBoxResults.Dock = DockStyle.Fill;
            textBoxResults.Location = new Point(0, 0);
            textBoxResults.Multiline = true;
            textBoxResults.Name = global::App.Documents.StringResources.ReadString(13663);
            textBoxResults.Size = new Size(800, 222);
            textBoxResults.TabIndex = 2;
            textBoxResults.ScrollBars = ScrollBars.Both;

            panelBottom.Controls.Add(buttonClose);
            panelBottom.Dock = DockStyle.Bottom;
            panelBottom.Location = new Point(0, 385);
            panelBottom.Margin = new Padding(4);
            panelBottom.Name = global::App.Documents.StringResources.ReadString(13700);
            panelBottom.Size = new Size(800, 65);
            panelBottom.TabIndex = 2;

            buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonClose.BackColor = SystemColors.Control;
            buttonClose.Font = new Font(global::App.Documents.StringResources.ReadString(13373), 9f);
            buttonClose.ForeColor = Color.Black;
            buttonClose.Location = new Point(621, 14);
            buttonClose.Margin = new Padding(4);
            buttonClose.Name = global::App.Documents.StringResources.ReadString(13723);
            buttonClose.Size = new Size(167, 37);
            buttonClose.TabIndex = 4;
            buttonClose.Text = global::App.Documents.StringResources.ReadString(13734);
            buttonClose.UseVisualStyleBackColor = false;
            buttonClose.Click += ButtonClose_Click;

            AutoScaleDimensions = new SizeF(8f, 16f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            Controls.Add(panelResults);
            Controls.Add(panelBottom);
            Controls.Add(panelTop);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = global::App.Documents.StringResources.ReadString(13743);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = global::App.Documents.StringResources.ReadString(13786);
            panelTop.ResumeLayout(false);
            panelTop.PerformLayout();
            panelResults.ResumeLayout(false);
            panelResults.PerformLayout();
            panelBottom.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
