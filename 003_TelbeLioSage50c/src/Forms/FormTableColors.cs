/*
 * A dialog for editing a table's row, alternate row, header and border colors, plus the border
 * width and style. The caller sets the public properties before showing it. OnLoad copies them
 * into swatch panels and controls. OnOk writes them back before closing with DialogResult.OK,
 * while OnCancel leaves them as they were. Each swatch Panel keeps its state in Tag: a non-null
 * Tag means BackColor holds a chosen color, and a null Tag means no color. Colors travel as hex
 * strings, read by ParseHex and written by GetHexFromColor.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using App.Documents;

namespace TelbeLio.Sage50c.Forms
{
    public class FormTableColors : Form
    {
        /// <summary>
        /// Each color property is a hex string, or null for no color, both on input and after OK.
        /// </summary>
        public string RowBackColor { get; set; }
        public string AlternateRowBackColor { get; set; }
        public string HeaderRowBackColor { get; set; }
        public string TableBorderColor { get; set; }
        /// <summary>
        /// Null on output whenever no border color is chosen; see ApplyBorderSettings.
        /// </summary>
        public int? BorderWidth { get; set; }
        public string BorderStyle { get; set; }
        private System.ComponentModel.IContainer components = null;
        private Label lblRow;
        private Panel panelRow;
        private Button btnRowChange;
        private Button btnRowNone;
        private Label lblAlt;
        private Panel panelAlt;
        private Button btnAltChange;
        private Button btnAltNone;
        private Label lblHeader;
        private Panel panelHeader;
        private Button btnHeaderChange;
        private Button btnHeaderNone;
        private Label lblBorder;
        private Panel panelBorder;
        private Button btnBorderChange;
        private Button btnBorderNone;
        private Label lblBorderWidth;
        private NumericUpDown numBorderWidth;
        private Label lblBorderStyle;
        private ComboBox cmbBorderStyle;
        private Button btnOk;
        private Button btnCancel;

        public FormTableColors()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SetPanelFromHex(panelRow, RowBackColor);
            SetPanelFromHex(panelAlt, AlternateRowBackColor);
            SetPanelFromHex(panelHeader, HeaderRowBackColor);
            SetPanelFromHex(panelBorder, TableBorderColor);
            // NumericUpDown throws if Value falls outside its 1–5 range, so the input is clamped
            // first; for example 8 becomes 5, and null becomes 1.
            numBorderWidth.Value = BorderWidth.HasValue ? Math.Max(1, Math.Min(5, BorderWidth.Value)) : 1;
            // A style that is not one of the three combo items leaves SelectedIndex at -1, so the
            // next check falls back to the first item.
            cmbBorderStyle.SelectedItem = BorderStyle ?? StringResources.ReadString(19369);
            if (cmbBorderStyle.SelectedIndex < 0)
                cmbBorderStyle.SelectedIndex = 0;
        }

        /// <summary>
        /// Width and style are kept only alongside a border color; with no border color, both
        /// become null.
        /// </summary>
        private void ApplyBorderSettings()
        {
            TableBorderColor = GetHexFromPanel(panelBorder);
            if (TableBorderColor != null)
            {
                BorderWidth = (int)numBorderWidth.Value;
                BorderStyle = cmbBorderStyle.SelectedItem?.ToString();
            }
            else
            {
                BorderWidth = null;
                BorderStyle = null;
            }
        }

        private void OnOk(object sender, EventArgs e)
        {
            RowBackColor = GetHexFromPanel(panelRow);
            AlternateRowBackColor = GetHexFromPanel(panelAlt);
            HeaderRowBackColor = GetHexFromPanel(panelHeader);
            ApplyBorderSettings();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void OnCancel(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OnRowChange(object sender, EventArgs e) => ChooseColor(panelRow);
        private void OnAltChange(object sender, EventArgs e) => ChooseColor(panelAlt);
        private void OnHeaderChange(object sender, EventArgs e) => ChooseColor(panelHeader);
        private void OnBorderChange(object sender, EventArgs e) => ChooseColor(panelBorder);
        private void OnRowNone(object sender, EventArgs e) => SetPanelNone(panelRow);
        private void OnAltNone(object sender, EventArgs e) => SetPanelNone(panelAlt);
        private void OnHeaderNone(object sender, EventArgs e) => SetPanelNone(panelHeader);
        private void OnBorderNone(object sender, EventArgs e) => SetPanelNone(panelBorder);

        private void SetPanelNone(Panel panel)
        {
            panel.BackColor = SystemColors.Control;
            panel.Tag = null;
        }

        /// <summary>
        /// The dialog starts from the swatch color only when one is set. Cancelling the dialog
        /// leaves the panel and its Tag unchanged.
        /// </summary>
        private void ChooseColor(Panel panel)
        {
            using (var dlg = new ColorDialog())
            {
                if (panel.Tag != null) dlg.Color = panel.BackColor;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    panel.BackColor = dlg.Color;
                    panel.Tag = true;
                }
            }
        }

        /// <summary>
        /// The Tag check comes before BackColor because a cleared panel still shows
        /// SystemColors.Control, which must not be saved as a color.
        /// </summary>
        private static string GetHexFromPanel(Panel panel)
        {
            if (panel.Tag == null) return null;
            return GetHexFromColor(panel.BackColor);
        }

        /// <summary>
        /// Accepts an optional leading '#' and surrounding spaces. Eight digits are read as ARGB,
        /// so "80336699" gives A=128, R=51, G=102, B=153. Six digits are read as RGB with alpha
        /// 255. Any other length, or a non-hex digit (byte.Parse throws and the catch swallows it),
        /// returns null.
        /// </summary>
        private static Color? ParseHex(string hex)
        {
            if (string.IsNullOrWhiteSpace(hex)) return null;
            string h = hex.Trim().TrimStart('#');
            try
            {
                if (h.Length == 8)
                    return Color.FromArgb(byte.Parse(h.Substring(0, 2), NumberStyles.HexNumber), byte.Parse(h.Substring(2, 2), NumberStyles.HexNumber), byte.Parse(h.Substring(4, 2), NumberStyles.HexNumber), byte.Parse(h.Substring(6, 2), NumberStyles.HexNumber));
                if (h.Length == 6)
                    return Color.FromArgb(byte.Parse(h.Substring(0, 2), NumberStyles.HexNumber), byte.Parse(h.Substring(2, 2), NumberStyles.HexNumber), byte.Parse(h.Substring(4, 2), NumberStyles.HexNumber));
            }
            catch { }
            return null;
        }

        private static string GetHexFromColor(Color c)
        {
            if (c.IsEmpty) return null;
            // Alpha comes first, matching the 8-digit ARGB order that ParseHex reads back. Each
            // channel uses the same format string from resources.
            return StringResources.ReadString(17375) + c.A.ToString(StringResources.ReadString(17378)) + c.R.ToString(StringResources.ReadString(17378)) + c.G.ToString(StringResources.ReadString(17378)) + c.B.ToString(StringResources.ReadString(17378));
        }

        /// <summary>
        /// Unparsable or empty input resets the swatch to the no-color state rather than failing.
        /// </summary>
        private static void SetPanelFromHex(Panel panel, string hex)
        {
            Color? c = ParseHex(hex);
            if (c.HasValue)
            {
                panel.BackColor = c.Value;
                panel.Tag = true;
            }
            else
            {
                panel.BackColor = SystemColors.Control;
                panel.Tag = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The numeric bounds set here (1 to 5) are the range OnLoad clamps to. The first combo
        /// item is the same resource that OnLoad uses as the default style.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblRow = new System.Windows.Forms.Label();
            this.panelRow = new System.Windows.Forms.Panel();
            this.btnRowChange = new System.Windows.Forms.Button();
            this.btnRowNone = new System.Windows.Forms.Button();
            this.lblAlt = new System.Windows.Forms.Label();
            this.panelAlt = new System.Windows.Forms.Panel();
            this.btnAltChange = new System.Windows.Forms.Button();
            this.btnAltNone = new System.Windows.Forms.Button();
            this.lblHeader = new System.Windows.Forms.Label();
            this.panelHeader = new System.Windows.Forms.Panel();
            this.btnHeaderChange = new System.Windows.Forms.Button();
            this.btnHeaderNone = new System.Windows.Forms.Button();
            this.lblBorder = new System.Windows.Forms.Label();
            this.panelBorder = new System.Windows.Forms.Panel();
            this.btnBorderChange = new System.Windows.Forms.Button();
            this.btnBorderNone = new System.Windows.Forms.Button();
            this.lblBorderWidth = new System.Windows.Forms.Label();
            this.numBorderWidth = new System.Windows.Forms.NumericUpDown();
            this.lblBorderStyle = new System.Windows.Forms.Label();
            this.cmbBorderStyle = new System.Windows.Forms.ComboBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numBorderWidth)).BeginInit();
            this.SuspendLayout();
            this.lblRow.Text = StringResources.ReadString(19380);
            this.lblRow.Location = new System.Drawing.Point(12, 18);
            this.lblRow.Size = new System.Drawing.Size(130, 22);
            this.lblRow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.panelRow.Location = new System.Drawing.Point(147, 18);
            this.panelRow.Size = new System.Drawing.Size(30, 22);
            this.panelRow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnRowChange.Text = StringResources.ReadString(19415);
            this.btnRowChange.Location = new System.Drawing.Point(183, 15);
            this.btnRowChange.Size = new System.Drawing.Size(82, 26);
            this.btnRowChange.Click += new System.EventHandler(this.OnRowChange);
            this.btnRowNone.Text = StringResources.ReadString(19434);
            this.btnRowNone.Location = new System.Drawing.Point(270, 15);
            this.btnRowNone.Size = new System.Drawing.Size(70, 26);
            this.btnRowNone.Click += new System.EventHandler(this.OnRowNone);
            this.lblAlt.Text = StringResources.ReadString(19447);
            this.lblAlt.Location = new System.Drawing.Point(12, 50);
            this.lblAlt.Size = new System.Drawing.Size(130, 22);
            this.lblAlt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.panelAlt.Location = new System.Drawing.Point(147, 50);
            this.panelAlt.Size = new System.Drawing.Size(30, 22);
            this.panelAlt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnAltChange.Text = StringResources.ReadString(19415);
            this.btnAltChange.Location = new System.Drawing.Point(183, 47);
            this.btnAltChange.Size = new System.Drawing.Size(82, 26);
            this.btnAltChange.Click += new System.EventHandler(this.OnAltChange);
            this.btnAltNone.Text = StringResources.ReadString(19434);
            this.btnAltNone.Location = new System.Drawing.Point(270, 47);
            this.btnAltNone.Size = new System.Drawing.Size(70, 26);
            this.btnAltNone.Click += new System.EventHandler(this.OnAltNone);
            this.lblHeader.Text = StringResources.ReadString(19480);
            this.lblHeader.Location = new System.Drawing.Point(12, 82);
            this.lblHeader.Size = new System.Drawing.Size(130, 22);
            this.lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.panelHeader.Location = new System.Drawing.Point(147, 82);
            this.panelHeader.Size = new System.Drawing.Size(30, 22);
            this.panelHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnHeaderChange.Text = StringResources.ReadString(19415);
            this.btnHeaderChange.Location = new System.Drawing.Point(183, 79);
            this.btnHeaderChange.Size = new System.Drawing.Size(82, 26);
            this.btnHeaderChange.Click += new System.EventHandler(this.OnHeaderChange);
            this.btnHeaderNone.Text = StringResources.ReadString(19434);
            this.btnHeaderNone.Location = new System.Drawing.Point(270, 79);
            this.btnHeaderNone.Size = new System.Drawing.Size(70, 26);
            this.btnHeaderNone.Click += new System.EventHandler(this.OnHeaderNone);
            this.lblBorder.Text = StringResources.ReadString(19519);
            this.lblBorder.Location = new System.Drawing.Point(12, 114);
            this.lblBorder.Size = new System.Drawing.Size(130, 22);
            this.lblBorder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.panelBorder.Location = new System.Drawing.Point(147, 114);
            this.panelBorder.Size = new System.Drawing.Size(30, 22);
            this.panelBorder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btnBorderChange.Text = StringResources.ReadString(19415);
            this.btnBorderChange.Location = new System.Drawing.Point(183, 111);
            this.btnBorderChange.Size = new System.Drawing.Size(82, 26);
            this.btnBorderChange.Click += new System.EventHandler(this.OnBorderChange);
            this.btnBorderNone.Text = StringResources.ReadString(19434);
            this.btnBorderNone.Location = new System.Drawing.Point(270, 111);
            this.btnBorderNone.Size = new System.Drawing.Size(70, 26);
            this.btnBorderNone.Click += new System.EventHandler(this.OnBorderNone);
            this.lblBorderWidth.Text = StringResources.ReadString(19546);
            this.lblBorderWidth.Location = new System.Drawing.Point(12, 152);
            this.lblBorderWidth.Size = new System.Drawing.Size(72, 22);
            this.lblBorderWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.numBorderWidth.Location = new System.Drawing.Point(88, 152);
            this.numBorderWidth.Size = new System.Drawing.Size(50, 22);
            this.numBorderWidth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numBorderWidth.Maximum = new decimal(new int[] { 5, 0, 0, 0 });
            this.numBorderWidth.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.lblBorderStyle.Text = StringResources.ReadString(19567);
            this.lblBorderStyle.Location = new System.Drawing.Point(148, 152);
            this.lblBorderStyle.Size = new System.Drawing.Size(44, 22);
            this.lblBorderStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmbBorderStyle.Location = new System.Drawing.Point(196, 151);
            this.cmbBorderStyle.Size = new System.Drawing.Size(144, 22);
            this.cmbBorderStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBorderStyle.Items.AddRange(new object[] { StringResources.ReadString(19369), StringResources.ReadString(19582), StringResources.ReadString(19595) });
            this.btnOk.Text = StringResources.ReadString(18305);
            this.btnOk.Location = new System.Drawing.Point(183, 196);
            this.btnOk.Size = new System.Drawing.Size(88, 30);
            this.btnOk.BackColor = System.Drawing.Color.FromArgb(41, 85, 172);
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.ForeColor = System.Drawing.Color.White;
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.OnOk);
            this.btnCancel.Text = StringResources.ReadString(15842);
            this.btnCancel.Location = new System.Drawing.Point(277, 196);
            this.btnCancel.Size = new System.Drawing.Size(88, 30);
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.OnCancel);
            this.Text = StringResources.ReadString(19608);
            this.ClientSize = new System.Drawing.Size(378, 242);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.AddRange(new System.Windows.Forms.Control[]
            {
                this.lblRow, this.panelRow, this.btnRowChange, this.btnRowNone,
                this.lblAlt, this.panelAlt, this.btnAltChange, this.btnAltNone,
                this.lblHeader, this.panelHeader, this.btnHeaderChange, this.btnHeaderNone,
                this.lblBorder, this.panelBorder, this.btnBorderChange, this.btnBorderNone,
                this.lblBorderWidth, this.numBorderWidth, this.lblBorderStyle, this.cmbBorderStyle,
                this.btnOk, this.btnCancel
            });
            ((System.ComponentModel.ISupportInitialize)(this.numBorderWidth)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
