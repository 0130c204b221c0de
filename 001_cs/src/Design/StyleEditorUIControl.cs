/*
 * Hosts a tabbed WinForms editor that shows a CellStyle and writes each user change straight back
 * into it, redrawing a preview after most of them. Assigning NewStyle clones the given style, and
 * InitControls then copies its font, colors, alignment, borders, margins and layouts into the
 * controls. While that runs, the _initializing flag makes the change handlers ignore the events
 * those assignments raise. Afterwards each handler reads its control and compares the result with
 * the current style value; only on a difference does it store the value and call RefreshPreview,
 * which picks the preview text and repaints the label through CellStyle.Render. The caller reads
 * the edited copy back through NewStyle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.FlexGrid.Localization;

namespace C1.Win.FlexGrid.Design
{
    /// <summary>
    /// Beyond its child controls, the only state is the edited style and the initializing flag.
    /// Callers get the result only through NewStyle.
    /// </summary>
    internal class StyleEditorUIControl : UserControl
    {
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage _pgText;
        private System.Windows.Forms.TabPage _pgAlignment;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label _labelPreview;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label2;
        private System.ComponentModel.IContainer components;
        private FontComboBox cmbFontName;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cmbFontSize;
        private System.Windows.Forms.CheckBox btnBold;
        private System.Windows.Forms.CheckBox btnItalic;
        private System.Windows.Forms.CheckBox btnUnderline;
        private C1.Design.ColorPickerControl pickerForeColor;
        private System.Windows.Forms.CheckBox chkWordWrap;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cmbTextTrimming;
        private System.Windows.Forms.ComboBox cmbTextEffect;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.RadioButton btnImgRightBottom;
        private System.Windows.Forms.RadioButton btnImgRightCenter;
        private System.Windows.Forms.RadioButton btnImgRightTop;
        private System.Windows.Forms.RadioButton btnImgCenterBottom;
        private System.Windows.Forms.RadioButton btnImgLeftBottom;
        private System.Windows.Forms.RadioButton btnImgLeftCenter;
        private System.Windows.Forms.RadioButton btnImgCenterTop;
        private System.Windows.Forms.RadioButton btnImgCenterCenter;
        private System.Windows.Forms.RadioButton btnImgLeftTop;
        private System.Windows.Forms.RadioButton btnImgStretch;
        private System.Windows.Forms.RadioButton btnImgScale;
        private System.Windows.Forms.RadioButton btnImgTile;
        private System.Windows.Forms.RadioButton btnImgHide;
        private System.Windows.Forms.TabPage _pgBorders;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label24;
        private C1.Design.ColorPickerControl pickerBorderColor;
        private System.Windows.Forms.NumericUpDown nMarginBottom;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.NumericUpDown nMarginRight;
        private System.Windows.Forms.ComboBox cmbBorderStyle;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.NumericUpDown nMarginTop;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.NumericUpDown nMarginLeft;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.NumericUpDown nBorderWidth;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox cmbBorderDirection;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.RadioButton btnTextAlignBottom;
        private System.Windows.Forms.RadioButton btnTextAlignMiddle;
        private System.Windows.Forms.RadioButton btnTextAlignTop;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox cmbTextDirection;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.CheckBox chkShowImage;
        private System.Windows.Forms.ComboBox cmbDisplay;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.NumericUpDown nImageSpacing;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TabPage _pgBackground;
        private C1.Design.ColorPickerControl pickerBackColor;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtMask;
        private System.Windows.Forms.TextBox txtFormat;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button btnBackImageClear;
        private System.Windows.Forms.Button btnBackImageSelect;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.RadioButton btnImageTileStretch;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton btnTextAlignLeft;
        private System.Windows.Forms.RadioButton btnTextAlignGeneral;
        private System.Windows.Forms.RadioButton btnTextAlignCenter;
        private System.Windows.Forms.RadioButton btnTextAlignRight;
        private System.Windows.Forms.Button btnPickMask;
        private System.Windows.Forms.Button btnPickFormat;
        private System.Windows.Forms.RadioButton btnBkImgScale;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.RadioButton btnBkImgStretch;
        private System.Windows.Forms.RadioButton btnBkImgTileStretch;
        private System.Windows.Forms.RadioButton btnBkImgTile;
        private System.Windows.Forms.RadioButton btnBkImgHide;
        private System.Windows.Forms.PictureBox _imgPreview;

        /// <summary>
        /// The working style the handlers write into. It is a clone when set through NewStyle, but
        /// the style passed to the second constructor is stored as given. It stays null until one
        /// of those supplies it, and every handler except the preview paint assumes it is non-null.
        /// </summary>
        private CellStyle _style;
        /// <summary>
        /// True only while InitControls copies the style into the controls. Setting SelectedIndex,
        /// Value or Text there raises change events, and handlers that test this flag return at
        /// once so the load is not written back into the style.
        /// </summary>
        private bool _initializing;

        /// <summary>
        /// Builds the controls, then applies localized texts. The tooltip calls run after
        /// localization and overwrite the English tooltips that InitializeComponent gave the
        /// alignment buttons. No style is loaded here, so the controls show designer defaults until
        /// NewStyle is set.
        /// </summary>
        public StyleEditorUIControl()
        {
            InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.FlexGrid.Localization.DesignStrings), this, typeof(StyleEditorUIControl));

            this.toolTip1.SetToolTip(this.btnTextAlignTop, DesignStrings.StyleEditorUIControl.TtTextAlignTop);
            this.toolTip1.SetToolTip(this.btnTextAlignBottom, DesignStrings.StyleEditorUIControl.TtTextAlignBottom);
            this.toolTip1.SetToolTip(this.btnTextAlignMiddle, DesignStrings.StyleEditorUIControl.TtTextAlignMiddle);
            this.toolTip1.SetToolTip(this.btnTextAlignLeft, DesignStrings.StyleEditorUIControl.TtTextAlignLeft);
            this.toolTip1.SetToolTip(this.btnTextAlignGeneral, DesignStrings.StyleEditorUIControl.TtTextAlignGeneral);
            this.toolTip1.SetToolTip(this.btnTextAlignCenter, DesignStrings.StyleEditorUIControl.TtTextAlignCenter);
            this.toolTip1.SetToolTip(this.btnTextAlignRight, DesignStrings.StyleEditorUIControl.TtTextAlignRight);
            this.toolTip1.SetToolTip(this.btnImgLeftTop, DesignStrings.StyleEditorUIControl.TtImgLeftTop);
            this.toolTip1.SetToolTip(this.btnImgCenterTop, DesignStrings.StyleEditorUIControl.TtImgCenterTop);
            this.toolTip1.SetToolTip(this.btnImgRightTop, DesignStrings.StyleEditorUIControl.TtImgRightTop);
            this.toolTip1.SetToolTip(this.btnImgLeftCenter, DesignStrings.StyleEditorUIControl.TtImgLeftCenter);
            this.toolTip1.SetToolTip(this.btnImgCenterCenter, DesignStrings.StyleEditorUIControl.TtImgCenterCenter);
            this.toolTip1.SetToolTip(this.btnImgRightCenter, DesignStrings.StyleEditorUIControl.TtImgRightCenter);
            this.toolTip1.SetToolTip(this.btnImgLeftBottom, DesignStrings.StyleEditorUIControl.TtImgLeftBottom);
            this.toolTip1.SetToolTip(this.btnImgCenterBottom, DesignStrings.StyleEditorUIControl.TtImgCenterBottom);
            this.toolTip1.SetToolTip(this.btnImgRightBottom, DesignStrings.StyleEditorUIControl.TtImgRightBottom);
        }


        /// <summary>
        /// Keeps the given reference itself, without cloning it and without calling InitControls.
        /// Changes made through the controls therefore go directly into the caller's object.
        /// </summary>
        public StyleEditorUIControl(CellStyle style) 
            : this()
        {
            _style = style;
        }

        /// <summary>
        /// The getter returns the working copy with every edit applied so far. The setter drops the
        /// old copy, clones the new value so the caller's style is untouched, and reloads every
        /// tab. Assigning null leaves _style null, and InitControls then returns without touching
        /// the controls.
        /// </summary>
        public CellStyle NewStyle
        {
            get { return _style; }
            set
            {
                _style = null;
                if (value != null)
                {  _style = value.Clone(); }
                InitControls();
            }
        }

        /// <summary>
        /// The designer container owns the tooltip and is disposed here; the base UserControl
        /// disposal releases the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer-built layout: a tab control docked at the top with Text, Alignment, Background
        /// and Borders pages, and a Preview group filling the rest. The image alignment and
        /// background layout radio buttons keep an integer in Tag, which their Click handlers parse
        /// into ImageAlignEnum. The preview label's Tag holds the preview text, and the hidden
        /// picture box supplies only its Image, to the preview paint.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StyleEditorUIControl));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this._pgText = new System.Windows.Forms.TabPage();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtFormat = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.txtMask = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cmbTextEffect = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cmbTextTrimming = new System.Windows.Forms.ComboBox();
            this.chkWordWrap = new System.Windows.Forms.CheckBox();
            this.btnPickFormat = new System.Windows.Forms.Button();
            this.btnPickMask = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbFontName = new FontComboBox();
            this.btnBold = new System.Windows.Forms.CheckBox();
            this.btnItalic = new System.Windows.Forms.CheckBox();
            this.btnUnderline = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cmbFontSize = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pickerForeColor = new C1.Design.ColorPickerControl();
            this.label14 = new System.Windows.Forms.Label();
            this.cmbTextDirection = new System.Windows.Forms.ComboBox();
            this._pgAlignment = new System.Windows.Forms.TabPage();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.nImageSpacing = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.cmbDisplay = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnTextAlignTop = new System.Windows.Forms.RadioButton();
            this.btnTextAlignBottom = new System.Windows.Forms.RadioButton();
            this.btnTextAlignMiddle = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnTextAlignLeft = new System.Windows.Forms.RadioButton();
            this.btnTextAlignGeneral = new System.Windows.Forms.RadioButton();
            this.btnTextAlignCenter = new System.Windows.Forms.RadioButton();
            this.btnTextAlignRight = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.btnImgLeftBottom = new System.Windows.Forms.RadioButton();
            this.btnImgCenterBottom = new System.Windows.Forms.RadioButton();
            this.btnImgRightBottom = new System.Windows.Forms.RadioButton();
            this.label15 = new System.Windows.Forms.Label();
            this.btnImgRightCenter = new System.Windows.Forms.RadioButton();
            this.btnImgRightTop = new System.Windows.Forms.RadioButton();
            this.btnImgLeftCenter = new System.Windows.Forms.RadioButton();
            this.btnImgCenterTop = new System.Windows.Forms.RadioButton();
            this.btnImgCenterCenter = new System.Windows.Forms.RadioButton();
            this.btnImgLeftTop = new System.Windows.Forms.RadioButton();
            this.btnImgScale = new System.Windows.Forms.RadioButton();
            this.btnImgStretch = new System.Windows.Forms.RadioButton();
            this.btnImageTileStretch = new System.Windows.Forms.RadioButton();
            this.btnImgTile = new System.Windows.Forms.RadioButton();
            this.btnImgHide = new System.Windows.Forms.RadioButton();
            this.chkShowImage = new System.Windows.Forms.CheckBox();
            this._pgBackground = new System.Windows.Forms.TabPage();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.pickerBackColor = new C1.Design.ColorPickerControl();
            this.label11 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btnBkImgScale = new System.Windows.Forms.RadioButton();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.btnBkImgStretch = new System.Windows.Forms.RadioButton();
            this.btnBkImgTileStretch = new System.Windows.Forms.RadioButton();
            this.btnBkImgTile = new System.Windows.Forms.RadioButton();
            this.btnBkImgHide = new System.Windows.Forms.RadioButton();
            this.btnBackImageClear = new System.Windows.Forms.Button();
            this.btnBackImageSelect = new System.Windows.Forms.Button();
            this._pgBorders = new System.Windows.Forms.TabPage();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.label27 = new System.Windows.Forms.Label();
            this.nMarginLeft = new System.Windows.Forms.NumericUpDown();
            this.label26 = new System.Windows.Forms.Label();
            this.nMarginTop = new System.Windows.Forms.NumericUpDown();
            this.label25 = new System.Windows.Forms.Label();
            this.nMarginRight = new System.Windows.Forms.NumericUpDown();
            this.label24 = new System.Windows.Forms.Label();
            this.nMarginBottom = new System.Windows.Forms.NumericUpDown();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label23 = new System.Windows.Forms.Label();
            this.cmbBorderStyle = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.nBorderWidth = new System.Windows.Forms.NumericUpDown();
            this.label22 = new System.Windows.Forms.Label();
            this.pickerBorderColor = new C1.Design.ColorPickerControl();
            this.label10 = new System.Windows.Forms.Label();
            this.cmbBorderDirection = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._labelPreview = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this._imgPreview = new System.Windows.Forms.PictureBox();
            this.tabControl1.SuspendLayout();
            this._pgText.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this._pgAlignment.SuspendLayout();
            this.groupBox9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nImageSpacing)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this._pgBackground.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this._pgBorders.SuspendLayout();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nMarginLeft)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nMarginTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nMarginRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nMarginBottom)).BeginInit();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nBorderWidth)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._imgPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this._pgText);
            this.tabControl1.Controls.Add(this._pgAlignment);
            this.tabControl1.Controls.Add(this._pgBackground);
            this.tabControl1.Controls.Add(this._pgBorders);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabControl1.Location = new System.Drawing.Point(8, 8);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(389, 329);
            this.tabControl1.TabIndex = 0;
            // 
            // _pgText
            // 
            this._pgText.BackColor = System.Drawing.SystemColors.Control;
            this._pgText.Controls.Add(this.groupBox7);
            this._pgText.Controls.Add(this.groupBox2);
            this._pgText.Location = new System.Drawing.Point(4, 22);
            this._pgText.Name = "_pgText";
            this._pgText.Size = new System.Drawing.Size(381, 303);
            this._pgText.TabIndex = 0;
            this._pgText.Text = "Text";
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.label16);
            this.groupBox7.Controls.Add(this.txtFormat);
            this.groupBox7.Controls.Add(this.label17);
            this.groupBox7.Controls.Add(this.txtMask);
            this.groupBox7.Controls.Add(this.label7);
            this.groupBox7.Controls.Add(this.cmbTextEffect);
            this.groupBox7.Controls.Add(this.label8);
            this.groupBox7.Controls.Add(this.cmbTextTrimming);
            this.groupBox7.Controls.Add(this.chkWordWrap);
            this.groupBox7.Controls.Add(this.btnPickFormat);
            this.groupBox7.Controls.Add(this.btnPickMask);
            this.groupBox7.Location = new System.Drawing.Point(10, 153);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(360, 147);
            this.groupBox7.TabIndex = 1;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Formatting";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(8, 22);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(39, 13);
            this.label16.TabIndex = 0;
            this.label16.Text = "&Format";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFormat
            // 
            this.txtFormat.Location = new System.Drawing.Point(87, 19);
            this.txtFormat.Name = "txtFormat";
            this.txtFormat.Size = new System.Drawing.Size(159, 20);
            this.txtFormat.TabIndex = 1;
            this.txtFormat.TextChanged += new System.EventHandler(this.txtFormat_TextChanged);
            this.txtFormat.Leave += new System.EventHandler(this.txtFormat_TextChanged);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(8, 49);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(60, 13);
            this.label17.TabIndex = 3;
            this.label17.Text = "&Input Mask";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMask
            // 
            this.txtMask.Location = new System.Drawing.Point(87, 46);
            this.txtMask.Name = "txtMask";
            this.txtMask.Size = new System.Drawing.Size(159, 20);
            this.txtMask.TabIndex = 4;
            this.txtMask.TextChanged += new System.EventHandler(this.txtMask_TextChanged);
            this.txtMask.Leave += new System.EventHandler(this.txtMask_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 76);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(35, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "&Effect";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbTextEffect
            // 
            this.cmbTextEffect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTextEffect.FormattingEnabled = true;
            this.cmbTextEffect.Location = new System.Drawing.Point(87, 73);
            this.cmbTextEffect.Name = "cmbTextEffect";
            this.cmbTextEffect.Size = new System.Drawing.Size(159, 21);
            this.cmbTextEffect.TabIndex = 7;
            this.cmbTextEffect.SelectedIndexChanged += new System.EventHandler(this.cmbTextEffect_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(8, 103);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(49, 13);
            this.label8.TabIndex = 8;
            this.label8.Text = "&Trimming";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbTextTrimming
            // 
            this.cmbTextTrimming.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTextTrimming.FormattingEnabled = true;
            this.cmbTextTrimming.Location = new System.Drawing.Point(87, 100);
            this.cmbTextTrimming.Name = "cmbTextTrimming";
            this.cmbTextTrimming.Size = new System.Drawing.Size(159, 21);
            this.cmbTextTrimming.TabIndex = 9;
            this.cmbTextTrimming.SelectedIndexChanged += new System.EventHandler(this.cmbTextTrimming_SelectedIndexChanged);
            // 
            // chkWordWrap
            // 
            this.chkWordWrap.AutoSize = true;
            this.chkWordWrap.BackColor = System.Drawing.SystemColors.Control;
            this.chkWordWrap.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkWordWrap.Location = new System.Drawing.Point(87, 127);
            this.chkWordWrap.Name = "chkWordWrap";
            this.chkWordWrap.Size = new System.Drawing.Size(87, 18);
            this.chkWordWrap.TabIndex = 10;
            this.chkWordWrap.Text = "&Word Wrap";
            this.chkWordWrap.UseVisualStyleBackColor = false;
            this.chkWordWrap.CheckedChanged += new System.EventHandler(this.chkWordWrap_CheckedChanged);
            // 
            // btnPickFormat
            // 
            this.btnPickFormat.Location = new System.Drawing.Point(252, 16);
            this.btnPickFormat.Name = "btnPickFormat";
            this.btnPickFormat.Size = new System.Drawing.Size(27, 24);
            this.btnPickFormat.TabIndex = 2;
            this.btnPickFormat.Text = "...";
            this.btnPickFormat.UseVisualStyleBackColor = true;
            this.btnPickFormat.Click += new System.EventHandler(this.btnPickFormat_Click);
            // 
            // btnPickMask
            // 
            this.btnPickMask.Location = new System.Drawing.Point(252, 43);
            this.btnPickMask.Name = "btnPickMask";
            this.btnPickMask.Size = new System.Drawing.Size(27, 24);
            this.btnPickMask.TabIndex = 5;
            this.btnPickMask.Text = "...";
            this.btnPickMask.UseVisualStyleBackColor = true;
            this.btnPickMask.Click += new System.EventHandler(this.btnPickMask_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.cmbFontName);
            this.groupBox2.Controls.Add(this.btnBold);
            this.groupBox2.Controls.Add(this.btnItalic);
            this.groupBox2.Controls.Add(this.btnUnderline);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.cmbFontSize);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.pickerForeColor);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.cmbTextDirection);
            this.groupBox2.Location = new System.Drawing.Point(10, 15);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(360, 132);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Font";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "&Name";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbFontName
            // 
            this.cmbFontName.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cmbFontName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFontName.IntegralHeight = false;
            this.cmbFontName.Location = new System.Drawing.Point(87, 17);
            this.cmbFontName.MaxDropDownItems = 20;
            this.cmbFontName.Name = "cmbFontName";
            this.cmbFontName.Size = new System.Drawing.Size(159, 21);
            this.cmbFontName.TabIndex = 1;
            this.cmbFontName.SelectedIndexChanged += new System.EventHandler(this.cmbFontName_SelectedIndexChanged);
            // 
            // btnBold
            // 
            this.btnBold.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnBold.Image = ((System.Drawing.Image)(resources.GetObject("btnBold.Image")));
            this.btnBold.Location = new System.Drawing.Point(252, 15);
            this.btnBold.Name = "btnBold";
            this.btnBold.Size = new System.Drawing.Size(27, 24);
            this.btnBold.TabIndex = 2;
            this.btnBold.TabStop = false;
            this.btnBold.UseVisualStyleBackColor = true;
            this.btnBold.Click += new System.EventHandler(this.fontStyleButton_Click);
            // 
            // btnItalic
            // 
            this.btnItalic.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnItalic.Image = ((System.Drawing.Image)(resources.GetObject("btnItalic.Image")));
            this.btnItalic.Location = new System.Drawing.Point(280, 15);
            this.btnItalic.Name = "btnItalic";
            this.btnItalic.Size = new System.Drawing.Size(27, 24);
            this.btnItalic.TabIndex = 3;
            this.btnItalic.TabStop = false;
            this.btnItalic.UseVisualStyleBackColor = true;
            this.btnItalic.Click += new System.EventHandler(this.fontStyleButton_Click);
            // 
            // btnUnderline
            // 
            this.btnUnderline.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnUnderline.Image = ((System.Drawing.Image)(resources.GetObject("btnUnderline.Image")));
            this.btnUnderline.Location = new System.Drawing.Point(308, 15);
            this.btnUnderline.Name = "btnUnderline";
            this.btnUnderline.Size = new System.Drawing.Size(27, 24);
            this.btnUnderline.TabIndex = 4;
            this.btnUnderline.TabStop = false;
            this.btnUnderline.UseVisualStyleBackColor = true;
            this.btnUnderline.Click += new System.EventHandler(this.fontStyleButton_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 47);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(27, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "&Size";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbFontSize
            // 
            this.cmbFontSize.FormattingEnabled = true;
            this.cmbFontSize.Items.AddRange(new object[] {
            "8",
            "9",
            "10",
            "11",
            "12",
            "14",
            "16",
            "18",
            "20",
            "22",
            "24",
            "26",
            "28",
            "36",
            "48",
            "72"});
            this.cmbFontSize.Location = new System.Drawing.Point(87, 44);
            this.cmbFontSize.Name = "cmbFontSize";
            this.cmbFontSize.Size = new System.Drawing.Size(159, 21);
            this.cmbFontSize.TabIndex = 6;
            this.cmbFontSize.SelectedIndexChanged += new System.EventHandler(this.cmbFontSize_Leave);
            this.cmbFontSize.Leave += new System.EventHandler(this.cmbFontSize_Leave);
            this.cmbFontSize.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbFontSize_KeyPress);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 74);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(31, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "&Color";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pickerForeColor
            // 
            this.pickerForeColor.Color = System.Drawing.Color.Transparent;
            this.pickerForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.pickerForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pickerForeColor.FormattingEnabled = true;
            this.pickerForeColor.Items.AddRange(new object[] {
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            ""});
            this.pickerForeColor.Location = new System.Drawing.Point(87, 71);
            this.pickerForeColor.Name = "pickerForeColor";
            this.pickerForeColor.Size = new System.Drawing.Size(159, 21);
            this.pickerForeColor.TabIndex = 8;
            this.pickerForeColor.DropDownClosed += new System.EventHandler(this.pickerForeColor_DropDownClosed);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(8, 101);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(49, 13);
            this.label14.TabIndex = 9;
            this.label14.Text = "&Direction";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbTextDirection
            // 
            this.cmbTextDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTextDirection.FormattingEnabled = true;
            this.cmbTextDirection.Location = new System.Drawing.Point(87, 98);
            this.cmbTextDirection.Name = "cmbTextDirection";
            this.cmbTextDirection.Size = new System.Drawing.Size(159, 21);
            this.cmbTextDirection.TabIndex = 10;
            this.cmbTextDirection.SelectedIndexChanged += new System.EventHandler(this.cmbTextDirection_SelectedIndexChanged);
            // 
            // _pgAlignment
            // 
            this._pgAlignment.BackColor = System.Drawing.SystemColors.Control;
            this._pgAlignment.Controls.Add(this.groupBox9);
            this._pgAlignment.Controls.Add(this.groupBox3);
            this._pgAlignment.Controls.Add(this.groupBox8);
            this._pgAlignment.Location = new System.Drawing.Point(4, 22);
            this._pgAlignment.Name = "_pgAlignment";
            this._pgAlignment.Size = new System.Drawing.Size(381, 303);
            this._pgAlignment.TabIndex = 2;
            this._pgAlignment.Text = "Alignment";
            this._pgAlignment.Visible = false;
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.nImageSpacing);
            this.groupBox9.Controls.Add(this.label13);
            this.groupBox9.Controls.Add(this.cmbDisplay);
            this.groupBox9.Controls.Add(this.label12);
            this.groupBox9.Location = new System.Drawing.Point(10, 229);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(360, 60);
            this.groupBox9.TabIndex = 2;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Display";
            // 
            // nImageSpacing
            // 
            this.nImageSpacing.Location = new System.Drawing.Point(128, 27);
            this.nImageSpacing.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nImageSpacing.Name = "nImageSpacing";
            this.nImageSpacing.Size = new System.Drawing.Size(42, 20);
            this.nImageSpacing.TabIndex = 2;
            this.nImageSpacing.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nImageSpacing.ValueChanged += new System.EventHandler(this.nImageSpacing_ValueChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(193, 29);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(41, 13);
            this.label13.TabIndex = 3;
            this.label13.Text = "&Display";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbDisplay
            // 
            this.cmbDisplay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDisplay.FormattingEnabled = true;
            this.cmbDisplay.Location = new System.Drawing.Point(272, 26);
            this.cmbDisplay.Name = "cmbDisplay";
            this.cmbDisplay.Size = new System.Drawing.Size(80, 21);
            this.cmbDisplay.TabIndex = 0;
            this.cmbDisplay.SelectedIndexChanged += new System.EventHandler(this.cmbDisplay_SelectedIndexChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(6, 29);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(104, 13);
            this.label12.TabIndex = 1;
            this.label12.Text = "Text/Image S&pacing";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.panel2);
            this.groupBox3.Controls.Add(this.panel1);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Location = new System.Drawing.Point(10, 15);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(360, 70);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Text Alignment";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnTextAlignTop);
            this.panel2.Controls.Add(this.btnTextAlignBottom);
            this.panel2.Controls.Add(this.btnTextAlignMiddle);
            this.panel2.Location = new System.Drawing.Point(259, 24);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(95, 40);
            this.panel2.TabIndex = 3;
            // 
            // btnTextAlignTop
            // 
            this.btnTextAlignTop.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnTextAlignTop.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignTop.Image")));
            this.btnTextAlignTop.Location = new System.Drawing.Point(3, 3);
            this.btnTextAlignTop.Name = "btnTextAlignTop";
            this.btnTextAlignTop.Size = new System.Drawing.Size(27, 27);
            this.btnTextAlignTop.TabIndex = 0;
            this.btnTextAlignTop.TabStop = true;
            this.btnTextAlignTop.Tag = "0";
            this.toolTip1.SetToolTip(this.btnTextAlignTop, "Align Top");
            this.btnTextAlignTop.UseVisualStyleBackColor = true;
            this.btnTextAlignTop.Click += new System.EventHandler(this.textAlignButton_Click);
            // 
            // btnTextAlignBottom
            // 
            this.btnTextAlignBottom.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnTextAlignBottom.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignBottom.Image")));
            this.btnTextAlignBottom.Location = new System.Drawing.Point(57, 3);
            this.btnTextAlignBottom.Name = "btnTextAlignBottom";
            this.btnTextAlignBottom.Size = new System.Drawing.Size(27, 27);
            this.btnTextAlignBottom.TabIndex = 2;
            this.btnTextAlignBottom.Tag = "2";
            this.toolTip1.SetToolTip(this.btnTextAlignBottom, "Align Bottom");
            this.btnTextAlignBottom.UseVisualStyleBackColor = true;
            this.btnTextAlignBottom.Click += new System.EventHandler(this.textAlignButton_Click);
            // 
            // btnTextAlignMiddle
            // 
            this.btnTextAlignMiddle.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnTextAlignMiddle.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignMiddle.Image")));
            this.btnTextAlignMiddle.Location = new System.Drawing.Point(30, 3);
            this.btnTextAlignMiddle.Name = "btnTextAlignMiddle";
            this.btnTextAlignMiddle.Size = new System.Drawing.Size(27, 27);
            this.btnTextAlignMiddle.TabIndex = 1;
            this.btnTextAlignMiddle.Tag = "1";
            this.toolTip1.SetToolTip(this.btnTextAlignMiddle, "Align Middle");
            this.btnTextAlignMiddle.UseVisualStyleBackColor = true;
            this.btnTextAlignMiddle.Click += new System.EventHandler(this.textAlignButton_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnTextAlignLeft);
            this.panel1.Controls.Add(this.btnTextAlignGeneral);
            this.panel1.Controls.Add(this.btnTextAlignCenter);
            this.panel1.Controls.Add(this.btnTextAlignRight);
            this.panel1.Location = new System.Drawing.Point(74, 24);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(114, 40);
            this.panel1.TabIndex = 1;
            // 
            // btnTextAlignLeft
            // 
            this.btnTextAlignLeft.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnTextAlignLeft.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignLeft.Image")));
            this.btnTextAlignLeft.Location = new System.Drawing.Point(0, 2);
            this.btnTextAlignLeft.Name = "btnTextAlignLeft";
            this.btnTextAlignLeft.Size = new System.Drawing.Size(27, 27);
            this.btnTextAlignLeft.TabIndex = 0;
            this.btnTextAlignLeft.TabStop = true;
            this.btnTextAlignLeft.Tag = "1";
            this.toolTip1.SetToolTip(this.btnTextAlignLeft, "Align Left");
            this.btnTextAlignLeft.UseVisualStyleBackColor = true;
            this.btnTextAlignLeft.Click += new System.EventHandler(this.textAlignButton_Click);
            // 
            // btnTextAlignGeneral
            // 
            this.btnTextAlignGeneral.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnTextAlignGeneral.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignGeneral.Image")));
            this.btnTextAlignGeneral.Location = new System.Drawing.Point(81, 2);
            this.btnTextAlignGeneral.Name = "btnTextAlignGeneral";
            this.btnTextAlignGeneral.Size = new System.Drawing.Size(27, 27);
            this.btnTextAlignGeneral.TabIndex = 3;
            this.btnTextAlignGeneral.Tag = "0";
            this.toolTip1.SetToolTip(this.btnTextAlignGeneral, "Align General");
            this.btnTextAlignGeneral.UseVisualStyleBackColor = true;
            this.btnTextAlignGeneral.Click += new System.EventHandler(this.textAlignButton_Click);
            // 
            // btnTextAlignCenter
            // 
            this.btnTextAlignCenter.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnTextAlignCenter.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignCenter.Image")));
            this.btnTextAlignCenter.Location = new System.Drawing.Point(27, 2);
            this.btnTextAlignCenter.Name = "btnTextAlignCenter";
            this.btnTextAlignCenter.Size = new System.Drawing.Size(27, 27);
            this.btnTextAlignCenter.TabIndex = 1;
            this.btnTextAlignCenter.Tag = "2";
            this.toolTip1.SetToolTip(this.btnTextAlignCenter, "Align Center");
            this.btnTextAlignCenter.UseVisualStyleBackColor = true;
            this.btnTextAlignCenter.Click += new System.EventHandler(this.textAlignButton_Click);
            // 
            // btnTextAlignRight
            // 
            this.btnTextAlignRight.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnTextAlignRight.Image = ((System.Drawing.Image)(resources.GetObject("btnTextAlignRight.Image")));
            this.btnTextAlignRight.Location = new System.Drawing.Point(54, 2);
            this.btnTextAlignRight.Name = "btnTextAlignRight";
            this.btnTextAlignRight.Size = new System.Drawing.Size(27, 27);
            this.btnTextAlignRight.TabIndex = 2;
            this.btnTextAlignRight.Tag = "3";
            this.toolTip1.SetToolTip(this.btnTextAlignRight, "Align Right");
            this.btnTextAlignRight.UseVisualStyleBackColor = true;
            this.btnTextAlignRight.Click += new System.EventHandler(this.textAlignButton_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(194, 33);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(42, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "&Vertical";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 33);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(54, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "&Horizontal";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.btnImgLeftBottom);
            this.groupBox8.Controls.Add(this.btnImgCenterBottom);
            this.groupBox8.Controls.Add(this.btnImgRightBottom);
            this.groupBox8.Controls.Add(this.label15);
            this.groupBox8.Controls.Add(this.btnImgRightCenter);
            this.groupBox8.Controls.Add(this.btnImgRightTop);
            this.groupBox8.Controls.Add(this.btnImgLeftCenter);
            this.groupBox8.Controls.Add(this.btnImgCenterTop);
            this.groupBox8.Controls.Add(this.btnImgCenterCenter);
            this.groupBox8.Controls.Add(this.btnImgLeftTop);
            this.groupBox8.Controls.Add(this.btnImgScale);
            this.groupBox8.Controls.Add(this.btnImgStretch);
            this.groupBox8.Controls.Add(this.btnImageTileStretch);
            this.groupBox8.Controls.Add(this.btnImgTile);
            this.groupBox8.Controls.Add(this.btnImgHide);
            this.groupBox8.Controls.Add(this.chkShowImage);
            this.groupBox8.Location = new System.Drawing.Point(10, 91);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(360, 132);
            this.groupBox8.TabIndex = 1;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "Image Alignment";
            // 
            // btnImgLeftBottom
            // 
            this.btnImgLeftBottom.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgLeftBottom.Location = new System.Drawing.Point(54, 74);
            this.btnImgLeftBottom.Name = "btnImgLeftBottom";
            this.btnImgLeftBottom.Size = new System.Drawing.Size(27, 24);
            this.btnImgLeftBottom.TabIndex = 8;
            this.btnImgLeftBottom.Tag = "2";
            this.toolTip1.SetToolTip(this.btnImgLeftBottom, "Left Bottom");
            this.btnImgLeftBottom.UseVisualStyleBackColor = true;
            this.btnImgLeftBottom.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgCenterBottom
            // 
            this.btnImgCenterBottom.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgCenterBottom.Location = new System.Drawing.Point(81, 74);
            this.btnImgCenterBottom.Name = "btnImgCenterBottom";
            this.btnImgCenterBottom.Size = new System.Drawing.Size(27, 24);
            this.btnImgCenterBottom.TabIndex = 19;
            this.btnImgCenterBottom.Tag = "5";
            this.toolTip1.SetToolTip(this.btnImgCenterBottom, "Center Bottom");
            this.btnImgCenterBottom.UseVisualStyleBackColor = true;
            this.btnImgCenterBottom.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgRightBottom
            // 
            this.btnImgRightBottom.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgRightBottom.Location = new System.Drawing.Point(108, 74);
            this.btnImgRightBottom.Name = "btnImgRightBottom";
            this.btnImgRightBottom.Size = new System.Drawing.Size(27, 24);
            this.btnImgRightBottom.TabIndex = 9;
            this.btnImgRightBottom.Tag = "8";
            this.toolTip1.SetToolTip(this.btnImgRightBottom, "Right Bottom");
            this.btnImgRightBottom.UseVisualStyleBackColor = true;
            this.btnImgRightBottom.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(3, 32);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(24, 13);
            this.label15.TabIndex = 0;
            this.label15.Text = "&Clip";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnImgRightCenter
            // 
            this.btnImgRightCenter.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgRightCenter.Location = new System.Drawing.Point(108, 50);
            this.btnImgRightCenter.Name = "btnImgRightCenter";
            this.btnImgRightCenter.Size = new System.Drawing.Size(27, 24);
            this.btnImgRightCenter.TabIndex = 6;
            this.btnImgRightCenter.Tag = "7";
            this.toolTip1.SetToolTip(this.btnImgRightCenter, "Right Middle");
            this.btnImgRightCenter.UseVisualStyleBackColor = true;
            this.btnImgRightCenter.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgRightTop
            // 
            this.btnImgRightTop.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgRightTop.Location = new System.Drawing.Point(108, 26);
            this.btnImgRightTop.Name = "btnImgRightTop";
            this.btnImgRightTop.Size = new System.Drawing.Size(27, 24);
            this.btnImgRightTop.TabIndex = 3;
            this.btnImgRightTop.Tag = "6";
            this.toolTip1.SetToolTip(this.btnImgRightTop, "Right Top");
            this.btnImgRightTop.UseVisualStyleBackColor = true;
            this.btnImgRightTop.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgLeftCenter
            // 
            this.btnImgLeftCenter.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgLeftCenter.Location = new System.Drawing.Point(54, 50);
            this.btnImgLeftCenter.Name = "btnImgLeftCenter";
            this.btnImgLeftCenter.Size = new System.Drawing.Size(27, 24);
            this.btnImgLeftCenter.TabIndex = 5;
            this.btnImgLeftCenter.Tag = "1";
            this.toolTip1.SetToolTip(this.btnImgLeftCenter, "Left Middle");
            this.btnImgLeftCenter.UseVisualStyleBackColor = true;
            this.btnImgLeftCenter.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgCenterTop
            // 
            this.btnImgCenterTop.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgCenterTop.Location = new System.Drawing.Point(81, 26);
            this.btnImgCenterTop.Name = "btnImgCenterTop";
            this.btnImgCenterTop.Size = new System.Drawing.Size(27, 24);
            this.btnImgCenterTop.TabIndex = 2;
            this.btnImgCenterTop.Tag = "3";
            this.toolTip1.SetToolTip(this.btnImgCenterTop, "Center Top");
            this.btnImgCenterTop.UseVisualStyleBackColor = true;
            this.btnImgCenterTop.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgCenterCenter
            // 
            this.btnImgCenterCenter.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgCenterCenter.Location = new System.Drawing.Point(81, 50);
            this.btnImgCenterCenter.Name = "btnImgCenterCenter";
            this.btnImgCenterCenter.Size = new System.Drawing.Size(27, 24);
            this.btnImgCenterCenter.TabIndex = 16;
            this.btnImgCenterCenter.Tag = "4";
            this.toolTip1.SetToolTip(this.btnImgCenterCenter, "Center Middle");
            this.btnImgCenterCenter.UseVisualStyleBackColor = true;
            this.btnImgCenterCenter.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgLeftTop
            // 
            this.btnImgLeftTop.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgLeftTop.Location = new System.Drawing.Point(54, 26);
            this.btnImgLeftTop.Name = "btnImgLeftTop";
            this.btnImgLeftTop.Size = new System.Drawing.Size(27, 24);
            this.btnImgLeftTop.TabIndex = 1;
            this.btnImgLeftTop.TabStop = true;
            this.btnImgLeftTop.Tag = "0";
            this.toolTip1.SetToolTip(this.btnImgLeftTop, "Left Top");
            this.btnImgLeftTop.UseVisualStyleBackColor = true;
            this.btnImgLeftTop.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgScale
            // 
            this.btnImgScale.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgScale.Location = new System.Drawing.Point(149, 26);
            this.btnImgScale.Name = "btnImgScale";
            this.btnImgScale.Size = new System.Drawing.Size(101, 24);
            this.btnImgScale.TabIndex = 10;
            this.btnImgScale.TabStop = true;
            this.btnImgScale.Tag = "9";
            this.btnImgScale.Text = "&Scale";
            this.btnImgScale.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImgScale.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgStretch
            // 
            this.btnImgStretch.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgStretch.Location = new System.Drawing.Point(149, 50);
            this.btnImgStretch.Name = "btnImgStretch";
            this.btnImgStretch.Size = new System.Drawing.Size(101, 24);
            this.btnImgStretch.TabIndex = 12;
            this.btnImgStretch.Tag = "10";
            this.btnImgStretch.Text = "Stretc&h";
            this.btnImgStretch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImgStretch.UseVisualStyleBackColor = true;
            this.btnImgStretch.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImageTileStretch
            // 
            this.btnImageTileStretch.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImageTileStretch.Location = new System.Drawing.Point(251, 50);
            this.btnImageTileStretch.Name = "btnImageTileStretch";
            this.btnImageTileStretch.Size = new System.Drawing.Size(101, 24);
            this.btnImageTileStretch.TabIndex = 13;
            this.btnImageTileStretch.Tag = "13";
            this.btnImageTileStretch.Text = "Til&eStretch";
            this.btnImageTileStretch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImageTileStretch.UseVisualStyleBackColor = true;
            this.btnImageTileStretch.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgTile
            // 
            this.btnImgTile.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgTile.Location = new System.Drawing.Point(251, 26);
            this.btnImgTile.Name = "btnImgTile";
            this.btnImgTile.Size = new System.Drawing.Size(101, 24);
            this.btnImgTile.TabIndex = 11;
            this.btnImgTile.Tag = "11";
            this.btnImgTile.Text = "&Tile";
            this.btnImgTile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImgTile.UseVisualStyleBackColor = true;
            this.btnImgTile.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // btnImgHide
            // 
            this.btnImgHide.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnImgHide.Location = new System.Drawing.Point(149, 74);
            this.btnImgHide.Name = "btnImgHide";
            this.btnImgHide.Size = new System.Drawing.Size(203, 24);
            this.btnImgHide.TabIndex = 14;
            this.btnImgHide.Tag = "12";
            this.btnImgHide.Text = "H&ide";
            this.btnImgHide.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnImgHide.UseVisualStyleBackColor = true;
            this.btnImgHide.Click += new System.EventHandler(this.imgAlignButton_Click);
            // 
            // chkShowImage
            // 
            this.chkShowImage.AutoSize = true;
            this.chkShowImage.Location = new System.Drawing.Point(6, 104);
            this.chkShowImage.Name = "chkShowImage";
            this.chkShowImage.Size = new System.Drawing.Size(123, 17);
            this.chkShowImage.TabIndex = 15;
            this.chkShowImage.Text = "Show Sample &Image";
            this.chkShowImage.UseVisualStyleBackColor = true;
            this.chkShowImage.CheckedChanged += new System.EventHandler(this.chkShowImage_CheckedChanged);
            // 
            // _pgBackground
            // 
            this._pgBackground.BackColor = System.Drawing.SystemColors.Control;
            this._pgBackground.Controls.Add(this.groupBox10);
            this._pgBackground.Controls.Add(this.groupBox4);
            this._pgBackground.Location = new System.Drawing.Point(4, 22);
            this._pgBackground.Name = "_pgBackground";
            this._pgBackground.Size = new System.Drawing.Size(381, 303);
            this._pgBackground.TabIndex = 4;
            this._pgBackground.Text = "Background";
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.pickerBackColor);
            this.groupBox10.Controls.Add(this.label11);
            this.groupBox10.Location = new System.Drawing.Point(10, 15);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(361, 83);
            this.groupBox10.TabIndex = 0;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "Background Color";
            // 
            // pickerBackColor
            // 
            this.pickerBackColor.Color = System.Drawing.Color.Transparent;
            this.pickerBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.pickerBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pickerBackColor.FormattingEnabled = true;
            this.pickerBackColor.Items.AddRange(new object[] {
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            ""});
            this.pickerBackColor.Location = new System.Drawing.Point(87, 37);
            this.pickerBackColor.Name = "pickerBackColor";
            this.pickerBackColor.Size = new System.Drawing.Size(159, 21);
            this.pickerBackColor.TabIndex = 1;
            this.pickerBackColor.DropDownClosed += new System.EventHandler(this.pickerBackColor_DropDownClosed);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(15, 40);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(31, 13);
            this.label11.TabIndex = 0;
            this.label11.Text = "&Color";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnBkImgScale);
            this.groupBox4.Controls.Add(this.label19);
            this.groupBox4.Controls.Add(this.label18);
            this.groupBox4.Controls.Add(this.btnBkImgStretch);
            this.groupBox4.Controls.Add(this.btnBkImgTileStretch);
            this.groupBox4.Controls.Add(this.btnBkImgTile);
            this.groupBox4.Controls.Add(this.btnBkImgHide);
            this.groupBox4.Controls.Add(this.btnBackImageClear);
            this.groupBox4.Controls.Add(this.btnBackImageSelect);
            this.groupBox4.Location = new System.Drawing.Point(10, 104);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(360, 164);
            this.groupBox4.TabIndex = 1;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Background Image";
            // 
            // btnBkImgScale
            // 
            this.btnBkImgScale.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnBkImgScale.Location = new System.Drawing.Point(83, 72);
            this.btnBkImgScale.Name = "btnBkImgScale";
            this.btnBkImgScale.Size = new System.Drawing.Size(125, 24);
            this.btnBkImgScale.TabIndex = 4;
            this.btnBkImgScale.TabStop = true;
            this.btnBkImgScale.Tag = "9";
            this.btnBkImgScale.Text = "&Scale";
            this.btnBkImgScale.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnBkImgScale.Click += new System.EventHandler(this.btnBkImgLayout_Click);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(15, 78);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(39, 13);
            this.label19.TabIndex = 3;
            this.label19.Text = "Layout";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(15, 37);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(36, 13);
            this.label18.TabIndex = 0;
            this.label18.Text = "Image";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnBkImgStretch
            // 
            this.btnBkImgStretch.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnBkImgStretch.Location = new System.Drawing.Point(83, 96);
            this.btnBkImgStretch.Name = "btnBkImgStretch";
            this.btnBkImgStretch.Size = new System.Drawing.Size(125, 24);
            this.btnBkImgStretch.TabIndex = 6;
            this.btnBkImgStretch.Tag = "10";
            this.btnBkImgStretch.Text = "Stretc&h";
            this.btnBkImgStretch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnBkImgStretch.UseVisualStyleBackColor = true;
            this.btnBkImgStretch.Click += new System.EventHandler(this.btnBkImgLayout_Click);
            // 
            // btnBkImgTileStretch
            // 
            this.btnBkImgTileStretch.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnBkImgTileStretch.Location = new System.Drawing.Point(211, 96);
            this.btnBkImgTileStretch.Name = "btnBkImgTileStretch";
            this.btnBkImgTileStretch.Size = new System.Drawing.Size(125, 24);
            this.btnBkImgTileStretch.TabIndex = 7;
            this.btnBkImgTileStretch.Tag = "13";
            this.btnBkImgTileStretch.Text = "Til&eStretch";
            this.btnBkImgTileStretch.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnBkImgTileStretch.UseVisualStyleBackColor = true;
            this.btnBkImgTileStretch.Click += new System.EventHandler(this.btnBkImgLayout_Click);
            // 
            // btnBkImgTile
            // 
            this.btnBkImgTile.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnBkImgTile.Location = new System.Drawing.Point(211, 72);
            this.btnBkImgTile.Name = "btnBkImgTile";
            this.btnBkImgTile.Size = new System.Drawing.Size(125, 24);
            this.btnBkImgTile.TabIndex = 5;
            this.btnBkImgTile.Tag = "11";
            this.btnBkImgTile.Text = "&Tile";
            this.btnBkImgTile.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnBkImgTile.UseVisualStyleBackColor = true;
            this.btnBkImgTile.Click += new System.EventHandler(this.btnBkImgLayout_Click);
            // 
            // btnBkImgHide
            // 
            this.btnBkImgHide.Appearance = System.Windows.Forms.Appearance.Button;
            this.btnBkImgHide.Location = new System.Drawing.Point(83, 120);
            this.btnBkImgHide.Name = "btnBkImgHide";
            this.btnBkImgHide.Size = new System.Drawing.Size(253, 24);
            this.btnBkImgHide.TabIndex = 8;
            this.btnBkImgHide.Tag = "12";
            this.btnBkImgHide.Text = "H&ide";
            this.btnBkImgHide.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnBkImgHide.UseVisualStyleBackColor = true;
            this.btnBkImgHide.Click += new System.EventHandler(this.btnBkImgLayout_Click);
            // 
            // btnBackImageClear
            // 
            this.btnBackImageClear.Location = new System.Drawing.Point(211, 31);
            this.btnBackImageClear.Name = "btnBackImageClear";
            this.btnBackImageClear.Size = new System.Drawing.Size(125, 24);
            this.btnBackImageClear.TabIndex = 2;
            this.btnBackImageClear.Text = "&Clear";
            this.btnBackImageClear.UseVisualStyleBackColor = true;
            this.btnBackImageClear.Click += new System.EventHandler(this.btnBackImageClear_Click);
            // 
            // btnBackImageSelect
            // 
            this.btnBackImageSelect.Location = new System.Drawing.Point(83, 31);
            this.btnBackImageSelect.Name = "btnBackImageSelect";
            this.btnBackImageSelect.Size = new System.Drawing.Size(125, 24);
            this.btnBackImageSelect.TabIndex = 1;
            this.btnBackImageSelect.Text = "Sele&ct...";
            this.btnBackImageSelect.UseVisualStyleBackColor = true;
            this.btnBackImageSelect.Click += new System.EventHandler(this.btnBackImageSelect_Click);
            // 
            // _pgBorders
            // 
            this._pgBorders.BackColor = System.Drawing.SystemColors.Control;
            this._pgBorders.Controls.Add(this.groupBox6);
            this._pgBorders.Controls.Add(this.groupBox5);
            this._pgBorders.Location = new System.Drawing.Point(4, 22);
            this._pgBorders.Name = "_pgBorders";
            this._pgBorders.Padding = new System.Windows.Forms.Padding(3);
            this._pgBorders.Size = new System.Drawing.Size(381, 303);
            this._pgBorders.TabIndex = 3;
            this._pgBorders.Text = "Borders";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.label27);
            this.groupBox6.Controls.Add(this.nMarginLeft);
            this.groupBox6.Controls.Add(this.label26);
            this.groupBox6.Controls.Add(this.nMarginTop);
            this.groupBox6.Controls.Add(this.label25);
            this.groupBox6.Controls.Add(this.nMarginRight);
            this.groupBox6.Controls.Add(this.label24);
            this.groupBox6.Controls.Add(this.nMarginBottom);
            this.groupBox6.Location = new System.Drawing.Point(10, 97);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(360, 130);
            this.groupBox6.TabIndex = 0;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Margins";
            this.groupBox6.UseCompatibleTextRendering = true;
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(7, 21);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(25, 13);
            this.label27.TabIndex = 0;
            this.label27.Text = "&Left";
            this.label27.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nMarginLeft
            // 
            this.nMarginLeft.Location = new System.Drawing.Point(64, 19);
            this.nMarginLeft.Name = "nMarginLeft";
            this.nMarginLeft.Size = new System.Drawing.Size(66, 20);
            this.nMarginLeft.TabIndex = 1;
            this.nMarginLeft.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nMarginLeft.ValueChanged += new System.EventHandler(this.marginValue_Changed);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(7, 47);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(26, 13);
            this.label26.TabIndex = 2;
            this.label26.Text = "&Top";
            this.label26.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nMarginTop
            // 
            this.nMarginTop.Location = new System.Drawing.Point(64, 45);
            this.nMarginTop.Name = "nMarginTop";
            this.nMarginTop.Size = new System.Drawing.Size(66, 20);
            this.nMarginTop.TabIndex = 3;
            this.nMarginTop.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nMarginTop.ValueChanged += new System.EventHandler(this.marginValue_Changed);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(6, 73);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(32, 13);
            this.label25.TabIndex = 4;
            this.label25.Text = "&Right";
            this.label25.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nMarginRight
            // 
            this.nMarginRight.Location = new System.Drawing.Point(64, 71);
            this.nMarginRight.Name = "nMarginRight";
            this.nMarginRight.Size = new System.Drawing.Size(66, 20);
            this.nMarginRight.TabIndex = 5;
            this.nMarginRight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nMarginRight.ValueChanged += new System.EventHandler(this.marginValue_Changed);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(6, 99);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(40, 13);
            this.label24.TabIndex = 6;
            this.label24.Text = "&Bottom";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nMarginBottom
            // 
            this.nMarginBottom.Location = new System.Drawing.Point(64, 97);
            this.nMarginBottom.Name = "nMarginBottom";
            this.nMarginBottom.Size = new System.Drawing.Size(66, 20);
            this.nMarginBottom.TabIndex = 7;
            this.nMarginBottom.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nMarginBottom.ValueChanged += new System.EventHandler(this.marginValue_Changed);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label23);
            this.groupBox5.Controls.Add(this.cmbBorderStyle);
            this.groupBox5.Controls.Add(this.label9);
            this.groupBox5.Controls.Add(this.nBorderWidth);
            this.groupBox5.Controls.Add(this.label22);
            this.groupBox5.Controls.Add(this.pickerBorderColor);
            this.groupBox5.Controls.Add(this.label10);
            this.groupBox5.Controls.Add(this.cmbBorderDirection);
            this.groupBox5.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox5.Location = new System.Drawing.Point(10, 15);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(360, 76);
            this.groupBox5.TabIndex = 0;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Borders";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(6, 22);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(30, 13);
            this.label23.TabIndex = 0;
            this.label23.Text = "&Style";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbBorderStyle
            // 
            this.cmbBorderStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBorderStyle.Location = new System.Drawing.Point(64, 19);
            this.cmbBorderStyle.Name = "cmbBorderStyle";
            this.cmbBorderStyle.Size = new System.Drawing.Size(66, 21);
            this.cmbBorderStyle.TabIndex = 1;
            this.cmbBorderStyle.SelectedIndexChanged += new System.EventHandler(this.cmbBorderStyle_SelectedIndexChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 49);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(35, 13);
            this.label9.TabIndex = 4;
            this.label9.Text = "&Width";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nBorderWidth
            // 
            this.nBorderWidth.Location = new System.Drawing.Point(64, 46);
            this.nBorderWidth.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nBorderWidth.Name = "nBorderWidth";
            this.nBorderWidth.Size = new System.Drawing.Size(66, 20);
            this.nBorderWidth.TabIndex = 5;
            this.nBorderWidth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nBorderWidth.ValueChanged += new System.EventHandler(this.nBorderWidth_ValueChanged);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(154, 22);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(31, 13);
            this.label22.TabIndex = 2;
            this.label22.Text = "&Color";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pickerBorderColor
            // 
            this.pickerBorderColor.Color = System.Drawing.Color.Transparent;
            this.pickerBorderColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.pickerBorderColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pickerBorderColor.FormattingEnabled = true;
            this.pickerBorderColor.Items.AddRange(new object[] {
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            ""});
            this.pickerBorderColor.Location = new System.Drawing.Point(234, 19);
            this.pickerBorderColor.Name = "pickerBorderColor";
            this.pickerBorderColor.Size = new System.Drawing.Size(120, 21);
            this.pickerBorderColor.TabIndex = 3;
            this.pickerBorderColor.DropDownClosed += new System.EventHandler(this.pickerBorderColor_DropDownClosed);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(154, 49);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(49, 13);
            this.label10.TabIndex = 6;
            this.label10.Text = "&Direction";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cmbBorderDirection
            // 
            this.cmbBorderDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBorderDirection.Location = new System.Drawing.Point(234, 46);
            this.cmbBorderDirection.Name = "cmbBorderDirection";
            this.cmbBorderDirection.Size = new System.Drawing.Size(120, 21);
            this.cmbBorderDirection.TabIndex = 7;
            this.cmbBorderDirection.SelectedIndexChanged += new System.EventHandler(this.cmbBorderDirection_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox1.Controls.Add(this._imgPreview);
            this.groupBox1.Controls.Add(this._labelPreview);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(8, 337);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(12);
            this.groupBox1.Size = new System.Drawing.Size(389, 75);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Preview";
            // 
            // _labelPreview
            // 
            this._labelPreview.BackColor = System.Drawing.SystemColors.Control;
            this._labelPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelPreview.Location = new System.Drawing.Point(12, 25);
            this._labelPreview.Name = "_labelPreview";
            this._labelPreview.Size = new System.Drawing.Size(365, 38);
            this._labelPreview.TabIndex = 1;
            this._labelPreview.Tag = "Preview Text";
            this._labelPreview.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._labelPreview.Paint += new System.Windows.Forms.PaintEventHandler(this._labelPreview_Paint);
            // 
            // _imgPreview
            // 
            this._imgPreview.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this._imgPreview.Location = new System.Drawing.Point(332, 20);
            this._imgPreview.Name = "pictureBox1";
            this._imgPreview.Size = new System.Drawing.Size(42, 40);
            this._imgPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this._imgPreview.TabIndex = 6;
            this._imgPreview.TabStop = false;
            this._imgPreview.Visible = false;
            // 
            // StyleEditorUIControl
            // 
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.tabControl1);
            this.Name = "StyleEditorUIControl";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.Size = new System.Drawing.Size(405, 420);
            this.tabControl1.ResumeLayout(false);
            this._pgText.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this._pgAlignment.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nImageSpacing)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this._pgBackground.ResumeLayout(false);
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this._pgBorders.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nMarginLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nMarginTop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nMarginRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nMarginBottom)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nBorderWidth)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._imgPreview)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Loads the whole style into the controls in one pass. The flag is raised first because
        /// every Init step assigns control values that fire change events. The preview is refreshed
        /// once at the end, before the flag drops. With no style, nothing happens.
        /// </summary>
        private void InitControls()
        {
            if (_style == null)
                return;
            
            _initializing = true;
            
            InitTextTab();
            InitAlignmentTab();
            InitBackgroundTab();
            InitBordersTab();

            RefreshPreview();
            _initializing = false;
        }

        /// <summary>
        /// Fills the Text page. The font list is rebuilt only when DesignMode is false, and it
        /// holds just the installed families that support the Regular style.
        /// </summary>
        private void InitTextTab()
        {
            if (!DesignMode)
            {
                cmbFontName.Items.Clear();
                foreach (System.Drawing.FontFamily ff in System.Drawing.FontFamily.Families)
                {
                    if (ff.IsStyleAvailable(System.Drawing.FontStyle.Regular))
                        cmbFontName.Items.Add(ff.Name);
                }
            }
            cmbFontName.SelectedItem = _style.Font.Name;
            cmbFontSize.Text = _style.Font.Size.ToString();
            btnBold.Checked = _style.Font.Bold;
            btnItalic.Checked = _style.Font.Italic;
            btnUnderline.Checked = _style.Font.Underline;

            pickerForeColor.Color = _style.ForeColor;

            // Each enum combo is filled with Enum.GetNames, which orders names by value, and is
            // selected by casting the style value to int. That index only matches when the enum's
            // values run 0, 1, 2 and so on with no gaps.
            cmbTextDirection.Items.Clear();
            cmbTextDirection.Items.AddRange(System.Enum.GetNames(typeof(TextDirectionEnum)));
            cmbTextDirection.SelectedIndex = (int)_style.TextDirection;

            txtFormat.Text = _style.Format;
            txtMask.Text = _style.EditMask;

            cmbTextEffect.Items.Clear();
            cmbTextEffect.Items.AddRange(System.Enum.GetNames(typeof(TextEffectEnum)));
            cmbTextEffect.SelectedIndex = (int)_style.TextEffect;

            cmbTextTrimming.Items.Clear();
            cmbTextTrimming.Items.AddRange(System.Enum.GetNames(typeof(System.Drawing.StringTrimming)));
            // StringTrimming's values run 0 to 5 without gaps, so the cast holds. For example,
            // Word (2) selects the third name.
            cmbTextTrimming.SelectedIndex = (int)_style.Trimming;
            chkWordWrap.Checked = _style.WordWrap;
        }

        /// <summary>
        /// The helper reduces the style to a horizontal index (0 General, 1 Left, 2 Center, 3
        /// Right) and a vertical index (0 Top, 1 Middle, 2 Bottom). textAlignButton_Click builds
        /// the same numbering and passes it back to CellAlignmentHelper.GetTextAlignment.
        /// </summary>
        private void InitAlignmentTab()
        {
            int ha = CellAlignmentHelper.GetHorizontalAlignIndex(_style);
            int va = CellAlignmentHelper.GetVerticalAlignIndex(_style);

            btnTextAlignGeneral.Checked = ha == 0;
            btnTextAlignLeft.Checked = ha == 1;
            btnTextAlignCenter.Checked = ha == 2;
            btnTextAlignRight.Checked = ha == 3;

            btnTextAlignTop.Checked = va == 0;
            btnTextAlignMiddle.Checked = va == 1;
            btnTextAlignBottom.Checked = va == 2;

            // One of these fourteen buttons ends up checked when ImageAlign equals its member; any
            // other value leaves all of them unchecked.
            ImageAlignEnum align = _style.ImageAlign;
            btnImgLeftTop.Checked = align == ImageAlignEnum.LeftTop;
            btnImgLeftCenter.Checked = align == ImageAlignEnum.LeftCenter;
            btnImgLeftBottom.Checked = align == ImageAlignEnum.LeftBottom;
            btnImgCenterTop.Checked = align == ImageAlignEnum.CenterTop;
            btnImgCenterCenter.Checked = align == ImageAlignEnum.CenterCenter;
            btnImgCenterBottom.Checked = align == ImageAlignEnum.CenterBottom;
            btnImgRightTop.Checked = align == ImageAlignEnum.RightTop;
            btnImgRightCenter.Checked = align == ImageAlignEnum.RightCenter;
            btnImgRightBottom.Checked = align == ImageAlignEnum.RightBottom;

            btnImgScale.Checked = align == ImageAlignEnum.Scale;
            btnImgStretch.Checked = align == ImageAlignEnum.Stretch;
            btnImgTile.Checked = align == ImageAlignEnum.Tile;
            btnImgHide.Checked = align == ImageAlignEnum.Hide;
            btnImageTileStretch.Checked = align == ImageAlignEnum.TileStretch;
        }

        /// <summary>
        /// A BackgroundImageLayout other than Scale, Stretch, Tile, Hide or TileStretch leaves all
        /// five layout buttons unchecked.
        /// </summary>
        private void InitBackgroundTab()
        {
            pickerBackColor.Color = _style.BackColor;
            ImageAlignEnum align = _style.BackgroundImageLayout;
            btnBkImgScale.Checked = align == ImageAlignEnum.Scale;
            btnBkImgStretch.Checked = align == ImageAlignEnum.Stretch;
            btnBkImgTile.Checked = align == ImageAlignEnum.Tile;
            btnBkImgHide.Checked = align == ImageAlignEnum.Hide;
            btnBkImgTileStretch.Checked = align == ImageAlignEnum.TileStretch;
        }

        /// <summary>
        /// Besides the Borders page, this also loads the image spacing and display controls on the
        /// Alignment page. NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum
        /// and Maximum. So border width must lie in 0 to 10, each margin in 0 to 100 (the control
        /// defaults) and image spacing in 0 to 500.
        /// </summary>
        private void InitBordersTab()
        {
            cmbBorderStyle.Items.Clear();
            cmbBorderStyle.Items.AddRange(System.Enum.GetNames(typeof(BorderStyleEnum)));
            // This uses the same index cast as the Text page, so border style, border direction
            // and display need values 0 to n-1.
            cmbBorderStyle.SelectedIndex = (int)_style.Border.Style;

            pickerBorderColor.Color = _style.Border.Color;
            nBorderWidth.Value = (decimal)_style.Border.Width;

            cmbBorderDirection.Items.Clear();
            cmbBorderDirection.Items.AddRange(System.Enum.GetNames(typeof(BorderDirEnum)));
            cmbBorderDirection.SelectedIndex = (int)_style.Border.Direction;

            nMarginLeft.Value = (decimal)_style.Margins.Left;
            nMarginRight.Value = (decimal)_style.Margins.Right;
            nMarginTop.Value = (decimal)_style.Margins.Top;
            nMarginBottom.Value = (decimal)_style.Margins.Bottom;

            nImageSpacing.Value = (decimal)_style.ImageSpacing;

            cmbDisplay.Items.Clear();
            cmbDisplay.Items.AddRange(System.Enum.GetNames(typeof(DisplayEnum)));
            cmbDisplay.SelectedIndex = (int)_style.Display;
        }
      
        /// <summary>
        /// Draws the preview through CellStyle.Render into the label's client area, using the text
        /// RefreshPreview stored in Tag. The hidden picture box's image is passed only while Show
        /// Sample Image is checked, otherwise null.
        /// </summary>
        private void _labelPreview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (_style != null)
            {
                Image img = (chkShowImage.Checked) ? _imgPreview.Image : null;
                _style.Render(e.Graphics, _labelPreview.ClientRectangle, (string)_labelPreview.Tag,
                    img, DrawColorMode.Color);
            }
        }
        
        /// <summary>
        /// Wired to both SelectedIndexChanged and Leave, so picking a list item or tabbing away
        /// after typing commits the size.
        /// </summary>
        private void cmbFontSize_Leave(object sender, System.EventArgs e)
        {
            ChangeFontSize();
        }

        /// <summary>
        /// Enter (char 13) commits a typed size without leaving the box.
        /// </summary>
        private void cmbFontSize_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)13)
                ChangeFontSize();
        }

        /// <summary>
        /// Two fonts count as equal when Font.Equals says so, or when they share one FontFamily
        /// instance (the object casts force a reference comparison), the same style and the same
        /// size. The font handlers use this to skip storing a font that would change nothing.
        /// </summary>
        private bool FontEquals(Font font1, Font font2)
        {
            if (font1.Equals(font2))
                return true;
            return ((object)font1.FontFamily == (object)font2.FontFamily
                && font1.Style == font2.Style
                && font1.Size == font2.Size);
        }

        private void ChangeFontSize()
        {
            if (_initializing)
                return;
            float size = _style.Font.Size;
            try
            {
                size = (float)Convert.ToDouble(cmbFontSize.Text);
                FontFamily ff = _style.Font.FontFamily;
                FontStyle style = _style.Font.Style;
                Font newfont = new Font(ff, size, style);
                if (FontEquals(newfont, _style.Font))
                    return;
                _style.Font = newfont;
                RefreshPreview();
            }
            catch
            {
                cmbFontSize.Text = size.ToString();
            }
        }

        /// <summary>
        /// Builds a font from the selected family name, keeping the current size and style.
        /// </summary>
        private void cmbFontName_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
                return;
            float size = _style.Font.Size;
            FontStyle style = _style.Font.Style;
            Font newfont = new Font(cmbFontName.SelectedItem.ToString(), size, style);
            if (FontEquals(newfont, _style.Font))
                return;
            _style.Font = newfont;
            RefreshPreview();
        }

        /// <summary>
        /// Rebuilds the style flags from all three toggle buttons, not only the clicked one, so
        /// Bold and Underline checked gives Bold | Underline. Checked already reflects the click
        /// when Click fires. The Font(Font, FontStyle) constructor keeps the current family and
        /// size, and setting Checked in InitTextTab does not raise Click.
        /// </summary>
        private void fontStyleButton_Click(object sender, System.EventArgs e)
        {
            FontStyle newStyle = FontStyle.Regular;
            newStyle |= btnBold.Checked ? FontStyle.Bold : FontStyle.Regular;
            newStyle |= btnItalic.Checked ? FontStyle.Italic : FontStyle.Regular;
            newStyle |= btnUnderline.Checked ? FontStyle.Underline : FontStyle.Regular;
            Font newfont = new Font(_style.Font, newStyle);
            if (FontEquals(newfont, _style.Font))
                return;
            _style.Font = newfont;
            RefreshPreview();
        }

        /// <summary>
        /// Chooses the preview text. With a non-empty Format it formats the fixed sample
        /// 123456.79f, so a Format of "0" shows "123457". With no Format it uses the localized
        /// preview value. If the format string makes ToString throw, the previous text stays.
        /// Refresh repaints at once through _labelPreview_Paint. This needs _style to be non-null.
        /// </summary>
        private void RefreshPreview()
        {
            if (_style.Format != null && _style.Format.Length > 0)
            {
                try
                {
                        float val = 123456.79f;
                        _labelPreview.Tag = val.ToString(_style.Format);
                }
                catch { }
            }
            else
                _labelPreview.Tag = DesignStrings.PreviewValue;
            _labelPreview.Refresh();
        }

        /// <summary>
        /// Compares first, so closing the drop-down without picking a new color leaves the style
        /// and the preview untouched.
        /// </summary>
        private void pickerForeColor_DropDownClosed(object sender, System.EventArgs e)
        {
            if (_style.ForeColor == pickerForeColor.Color)
                return;
            _style.ForeColor = pickerForeColor.Color;
            RefreshPreview();
        }

        private void cmbTextEffect_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
                return;
            // SelectedIndex is cast straight to the enum, relying on the name order InitTextTab
            // loaded.
            TextEffectEnum newval = (TextEffectEnum)cmbTextEffect.SelectedIndex;
            if (_style.TextEffect == newval)
                return;
            _style.TextEffect = newval;
            RefreshPreview();
        }

        private void cmbTextTrimming_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
                return;
            System.Drawing.StringTrimming newval = (System.Drawing.StringTrimming)cmbTextTrimming.SelectedIndex;
            if (_style.Trimming == newval)
                return;
            _style.Trimming = newval;
            RefreshPreview();
        }

        private void cmbTextDirection_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
                return;
            TextDirectionEnum newval = (TextDirectionEnum)cmbTextDirection.SelectedIndex;
            if (_style.TextDirection == newval)
                return;
            _style.TextDirection = newval;
            RefreshPreview();
        }

        #region Alignment tab
        /// <summary>
        /// Reads the checked state of both button groups and turns it into the indexes
        /// InitAlignmentTab uses; a group with nothing checked counts as 0. For example, Center
        /// with Bottom gives ha 2 and va 2, and CellAlignmentHelper combines them into one
        /// TextAlignEnum. Setting Checked in InitAlignmentTab does not raise Click, so no flag
        /// check is needed.
        /// </summary>
        private void textAlignButton_Click(object sender, System.EventArgs e)
        {
            int ha = btnTextAlignGeneral.Checked ? 0
                : btnTextAlignLeft.Checked ? 1
                : btnTextAlignCenter.Checked ? 2
                : btnTextAlignRight.Checked ? 3 : 0;
            int va = btnTextAlignTop.Checked ? 0
                : btnTextAlignMiddle.Checked ? 1
                : btnTextAlignBottom.Checked ? 2 : 0;
            TextAlignEnum align = CellAlignmentHelper.GetTextAlignment(ha, va);
            if (_style.TextAlign == align)
                return;
            _style.TextAlign = align;
            RefreshPreview();
        }

        private void imgAlignButton_Click(object sender, System.EventArgs e)
        {
            // The clicked button's Tag is the ImageAlignEnum value, so each Tag in
            // InitializeComponent must match the member its button stands for; Center Bottom's "5"
            // becomes (ImageAlignEnum)5.
            string s = (sender as Control).Tag as string;
            try
            {
                ImageAlignEnum align = (ImageAlignEnum)int.Parse(s);
                if (_style.ImageAlign != align)
                {
                    _style.ImageAlign = align;
                    RefreshPreview();
                }
            }
            catch { }
        }

        private void cmbBorderStyle_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
                return;
            BorderStyleEnum newval = (BorderStyleEnum)cmbBorderStyle.SelectedIndex;
            if (_style.Border.Style == newval)
                return;
            _style.Border.Style = newval;
            RefreshPreview();
        }

        private void pickerBorderColor_DropDownClosed(object sender, System.EventArgs e)
        {
            Color newval = pickerBorderColor.Color;
            if (_style.Border.Color == newval)
                return;
            _style.Border.Color = newval;
            RefreshPreview();
        }

        private void nBorderWidth_ValueChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
                return;
            // The decimal Value is cast to int before the compare and the store, dropping any
            // fraction.
            if (_style.Border.Width == (int)nBorderWidth.Value)
                return;
            _style.Border.Width = (int)nBorderWidth.Value;
            RefreshPreview();
        }

        private void cmbBorderDirection_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
                return;
            BorderDirEnum newval = (BorderDirEnum)cmbBorderDirection.SelectedIndex;
            if (_style.Border.Direction == newval)
                return;
            _style.Border.Direction = newval;
            RefreshPreview();
        }

        /// <summary>
        /// One handler serves all four margin boxes. It rebuilds a whole Margins in the
        /// constructor's (left, right, top, bottom) order, so changing only Top to 2 with the other
        /// boxes at 0 yields Margins(0, 0, 2, 0).
        /// </summary>
        private void marginValue_Changed(object sender, System.EventArgs e)
        {
            if (_initializing)
                return;
            Margins newval = new Margins((int)nMarginLeft.Value, (int)nMarginRight.Value,
                (int)nMarginTop.Value, (int)nMarginBottom.Value);
            if (_style.Margins.Equals(newval))
                return;
            _style.Margins = newval;
            RefreshPreview();
        }
        #endregion

        #region Background tab
        private void pickerBackColor_DropDownClosed(object sender, System.EventArgs e)
        {
            Color newval = pickerBackColor.Color;
            if (_style.BackColor == newval)
                return;
            _style.BackColor = newval;
            RefreshPreview();
        }
        #endregion

        #region Miscellaneous tab
        /// <summary>
        /// Lives on the Alignment page's Display group, although it is grouped here; it truncates
        /// Value to int the same way as the border width.
        /// </summary>
        private void nImageSpacing_ValueChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
                return;
            if (_style.ImageSpacing == (int)nImageSpacing.Value)
                return;
            _style.ImageSpacing = (int)nImageSpacing.Value;
            RefreshPreview();
        }

        private void cmbDisplay_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
                return;
            DisplayEnum newval = (DisplayEnum)cmbDisplay.SelectedIndex;
            if (_style.Display == newval)
                return;
            _style.Display = newval;
            RefreshPreview();
        }    
        #endregion
        #endregion

        /// <summary>
        /// Only the preview changes. The checkbox decides whether the sample image is passed to
        /// Render and is not part of the style.
        /// </summary>
        private void chkShowImage_CheckedChanged(object sender, System.EventArgs e)
        {
            RefreshPreview();
        }

        private void chkWordWrap_CheckedChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
                return;
            if (_style.WordWrap == chkWordWrap.Checked)
                return;
            _style.WordWrap = chkWordWrap.Checked;
            RefreshPreview();
        }

        /// <summary>
        /// Wired to TextChanged and Leave, so each keystroke updates Format and the preview. The
        /// equality test makes the Leave call do nothing when the text is unchanged.
        /// </summary>
        private void txtFormat_TextChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
                return;
            if (_style.Format == txtFormat.Text)
                return;
            _style.Format = txtFormat.Text;
            RefreshPreview();
        }

        private void btnPickFormat_Click(object sender, System.EventArgs e)
        {
            using (C1.Design.C1FormatStringPickerForm dlg = new C1.Design.C1FormatStringPickerForm())
            {
                dlg.FormatString = _style.Format;
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                        // The inner assignment to txtFormat.Text runs first. When the text
                        // actually changes, it raises TextChanged, whose handler already stores
                        // the string and refreshes; the outer assignment then stores the same
                        // string again.
                        _style.Format = txtFormat.Text = dlg.FormatString;
                        RefreshPreview();
                }
            }
        }

        /// <summary>
        /// Stores the mask without refreshing, since RefreshPreview builds the preview text from
        /// Format alone.
        /// </summary>
        private void txtMask_TextChanged(object sender, System.EventArgs e)
        {
            if (_initializing)
                return;
            if (_style.EditMask == txtMask.Text)
                return;
            _style.EditMask = txtMask.Text;
        }

        private void btnPickMask_Click(object sender, System.EventArgs e)
        {
            using (C1.Design.C1InputMaskPickerForm dlg = new C1.Design.C1InputMaskPickerForm())
            {
                dlg.UpdateWithLiteralsPromptVisible = false;
                dlg.EditMask = _style.EditMask;
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // As with the format picker, setting txtMask.Text first raises TextChanged
                    // when the text changes, and that handler stores the mask before the outer
                    // assignment repeats it.
                    _style.EditMask = txtMask.Text = dlg.EditMask;
                    RefreshPreview();
                }
            }
        }

        private void btnBkImgLayout_Click(object sender, System.EventArgs e)
        {
            // Tags 9 to 13 here are parsed exactly as in imgAlignButton_Click, and the layout goes
            // to BackgroundImageLayout instead.
            string s = (sender as Control).Tag as string;
            try
            {
                ImageAlignEnum align = (ImageAlignEnum)int.Parse(s);
                if (_style.BackgroundImageLayout != align)
                {
                    _style.BackgroundImageLayout = align;
                    RefreshPreview();
                }
            }
            catch {}
        }

        /// <summary>
        /// Loads the chosen file with Image.FromFile. A file that cannot be loaded as an image
        /// throws before the style is touched, and its message is shown. A layout of Hide is moved
        /// to TileStretch, with that button checked, so the new image appears and the buttons match
        /// the style.
        /// </summary>
        private void btnBackImageSelect_Click(object sender, System.EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "All Image Files|*.bmp;*.png;*.gif;*.jpg;*.dib;*.wmf;*.emf" +
                    "|Bitmaps (*.bmp;*.dib)|*.bmp;*.dib" +
                    "|Web Images (*.gif;*.jpg;*.png)|*.gif;*.jpg;*.png" +
                    "|Metafiles (*.wmf;*.emf)|*.wmf;*.emf" + "|All Files (*.*)|*.*";
                dlg.FileName = "*.bmp;*.dib;*.gif;*.jpg;*.wmf;*.emf;*.png";
                dlg.FilterIndex = 0;
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        _style.BackgroundImage = Image.FromFile(dlg.FileName);
                        if (_style.BackgroundImageLayout == ImageAlignEnum.Hide)
                        {
                            _style.BackgroundImageLayout = ImageAlignEnum.TileStretch;
                            btnBkImgTileStretch.Checked = true;
                        }
                        RefreshPreview();
                    }
                    catch (System.Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// The reverse of the Select path: the image is removed and the layout forced to Hide, with
        /// its button checked so the page matches the style.
        /// </summary>
        private void btnBackImageClear_Click(object sender, System.EventArgs e)
        {
            _style.BackgroundImage = null;
            _style.BackgroundImageLayout = ImageAlignEnum.Hide;
            btnBkImgHide.Checked = true;
            RefreshPreview();
        }
    }
}
