namespace C1.Win.FlexGrid.Design
{
	partial class GridColumnEditorForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region ** Windows Form Designer generated code
        private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridColumnEditorForm));
			this.panel1 = new System.Windows.Forms.Panel();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this._statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this._ppg = new System.Windows.Forms.PropertyGrid();
			this._flex = new C1.Win.FlexGrid.C1FlexGrid();
			this.toolStripGeneral = new System.Windows.Forms.ToolStrip();
			this._btnHelp = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
			this._btnUndo = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this._btnAutoSize = new System.Windows.Forms.ToolStripButton();
			this._btnDataRefresh = new System.Windows.Forms.ToolStripButton();
			this.toolStripText = new System.Windows.Forms.ToolStrip();
			this._comboFontSize = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this._btnBold = new System.Windows.Forms.ToolStripButton();
			this._btnItalics = new System.Windows.Forms.ToolStripButton();
			this._btnUnderline = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this._btnAlignLeft = new System.Windows.Forms.ToolStripButton();
			this._btnAlignCenter = new System.Windows.Forms.ToolStripButton();
			this._btnAlignRight = new System.Windows.Forms.ToolStripButton();
			this._btnAlignGeneral = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this._btnAlignTop = new System.Windows.Forms.ToolStripButton();
			this._btnAlignMiddle = new System.Windows.Forms.ToolStripButton();
			this._btnAlignBottom = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this._btnBackColor = new System.Windows.Forms.ToolStripButton();
			this._btnForeColor = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this._btnToggleFixedScrollable = new System.Windows.Forms.ToolStripButton();
			this.btnHeader1 = new System.Windows.Forms.ToolStripButton();
			this.btnHeader2 = new System.Windows.Forms.ToolStripButton();
			this.toolStripCol = new System.Windows.Forms.ToolStrip();
			this.comboColumns = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this._btnInsertBefore = new System.Windows.Forms.ToolStripButton();
			this._btnInsertAfter = new System.Windows.Forms.ToolStripButton();
			this._btnDeleteColumn = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this._btnColSameSize = new System.Windows.Forms.ToolStripButton();
			this._btnColWider = new System.Windows.Forms.ToolStripButton();
			this._btnColNarrower = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this._btnVisToggle = new System.Windows.Forms.ToolStripButton();
			this._btnVisShowAll = new System.Windows.Forms.ToolStripButton();
			this._btnVisShowHidden = new System.Windows.Forms.ToolStripButton();
			this.panel1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._flex)).BeginInit();
			this.toolStripGeneral.SuspendLayout();
			this.toolStripText.SuspendLayout();
			this.toolStripCol.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.statusStrip1);
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Controls.Add(this.btnOK);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 394);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(712, 53);
			this.panel1.TabIndex = 6;
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._statusLabel});
			this.statusStrip1.Location = new System.Drawing.Point(0, 31);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(712, 22);
			this.statusStrip1.TabIndex = 2;
			// 
			// _statusLabel
			// 
			this._statusLabel.Name = "_statusLabel";
			this._statusLabel.Size = new System.Drawing.Size(697, 17);
			this._statusLabel.Spring = true;
			this._statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnCancel
			// 
			this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(625, 3);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(544, 3);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// toolStripContainer1
			// 
			// 
			// toolStripContainer1.ContentPanel
			// 
			this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
			this.toolStripContainer1.ContentPanel.Margin = new System.Windows.Forms.Padding(0);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(712, 344);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new System.Drawing.Size(712, 394);
			this.toolStripContainer1.TabIndex = 8;
			this.toolStripContainer1.Text = "toolStripContainer1";
			// 
			// toolStripContainer1.TopToolStripPanel
			// 
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripGeneral);
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripText);
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStripCol);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this._ppg);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this._flex);
			this.splitContainer1.Size = new System.Drawing.Size(712, 344);
			this.splitContainer1.SplitterDistance = 237;
			this.splitContainer1.TabIndex = 0;
			// 
			// _ppg
			// 
			this._ppg.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ppg.HelpVisible = false;
			this._ppg.LineColor = System.Drawing.SystemColors.ScrollBar;
			this._ppg.Location = new System.Drawing.Point(0, 0);
			this._ppg.Name = "_ppg";
			this._ppg.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this._ppg.Size = new System.Drawing.Size(237, 344);
			this._ppg.TabIndex = 6;
			this._ppg.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this._ppg_PropertyValueChanged);
			// 
			// _flex
			// 
			this._flex.AllowEditing = false;
			this._flex.BorderStyle = C1.Win.FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
			this._flex.ColumnInfo = "10,1,0,0,0,85,Columns:0{Width:42;}\t";
			this._flex.Dock = System.Windows.Forms.DockStyle.Fill;
			this._flex.DrawMode = C1.Win.FlexGrid.DrawModeEnum.OwnerDraw;
			this._flex.Location = new System.Drawing.Point(0, 0);
			this._flex.Name = "_flex";
			this._flex.Rows.Count = 2;
			this._flex.Rows.DefaultSize = 17;
			this._flex.Size = new System.Drawing.Size(471, 344);
			this._flex.TabIndex = 4;
			this._flex.Tree.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
			this._flex.BeforeMouseDown += new C1.Win.FlexGrid.BeforeMouseDownEventHandler(this._flex_BeforeMouseDown);
			this._flex.SelChange += new System.EventHandler(this._flex_SelChange);
			this._flex.OwnerDrawCell += new C1.Win.FlexGrid.OwnerDrawCellEventHandler(this._flex_OwnerDrawCell);
			this._flex.DoubleClick += new System.EventHandler(this._flex_DoubleClick);
			// 
			// toolStripGeneral
			// 
			this.toolStripGeneral.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStripGeneral.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._btnHelp,
            this.toolStripSeparator10,
            this._btnUndo,
            this.toolStripSeparator7,
            this._btnAutoSize,
            this._btnDataRefresh});
			this.toolStripGeneral.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.toolStripGeneral.Location = new System.Drawing.Point(3, 0);
			this.toolStripGeneral.Name = "toolStripGeneral";
			this.toolStripGeneral.Size = new System.Drawing.Size(116, 25);
			this.toolStripGeneral.TabIndex = 4;
			this.toolStripGeneral.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip_ItemClicked);
			// 
			// _btnHelp
			// 
			this._btnHelp.CheckOnClick = true;
			this._btnHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnHelp.Image = ((System.Drawing.Image)(resources.GetObject("_btnHelp.Image")));
			this._btnHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnHelp.Name = "_btnHelp";
			this._btnHelp.Size = new System.Drawing.Size(23, 22);
			this._btnHelp.ToolTipText = "Show property help";
			// 
			// toolStripSeparator10
			// 
			this.toolStripSeparator10.Name = "toolStripSeparator10";
			this.toolStripSeparator10.Size = new System.Drawing.Size(6, 25);
			// 
			// _btnUndo
			// 
			this._btnUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnUndo.Image = ((System.Drawing.Image)(resources.GetObject("_btnUndo.Image")));
			this._btnUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnUndo.Name = "_btnUndo";
			this._btnUndo.Size = new System.Drawing.Size(23, 22);
			this._btnUndo.ToolTipText = "Undo all changes";
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new System.Drawing.Size(6, 25);
			// 
			// _btnAutoSize
			// 
			this._btnAutoSize.CheckOnClick = true;
			this._btnAutoSize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnAutoSize.Image = ((System.Drawing.Image)(resources.GetObject("_btnAutoSize.Image")));
			this._btnAutoSize.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnAutoSize.Name = "_btnAutoSize";
			this._btnAutoSize.Size = new System.Drawing.Size(23, 22);
			this._btnAutoSize.ToolTipText = "Adjust column widths after loading data";
			// 
			// _btnDataRefresh
			// 
			this._btnDataRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnDataRefresh.Image = ((System.Drawing.Image)(resources.GetObject("_btnDataRefresh.Image")));
			this._btnDataRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnDataRefresh.Name = "_btnDataRefresh";
			this._btnDataRefresh.Size = new System.Drawing.Size(23, 22);
			this._btnDataRefresh.ToolTipText = "Reload all columns from data source";
			// 
			// toolStripText
			// 
			this.toolStripText.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStripText.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._comboFontSize,
            this.toolStripSeparator1,
            this._btnBold,
            this._btnItalics,
            this._btnUnderline,
            this.toolStripSeparator2,
            this._btnAlignLeft,
            this._btnAlignCenter,
            this._btnAlignRight,
            this._btnAlignGeneral,
            this.toolStripSeparator3,
            this._btnAlignTop,
            this._btnAlignMiddle,
            this._btnAlignBottom,
            this.toolStripSeparator8,
            this._btnBackColor,
            this._btnForeColor,
            this.toolStripSeparator9,
            this._btnToggleFixedScrollable,
            this.btnHeader1,
            this.btnHeader2});
			this.toolStripText.Location = new System.Drawing.Point(119, 0);
			this.toolStripText.Name = "toolStripText";
			this.toolStripText.Size = new System.Drawing.Size(393, 25);
			this.toolStripText.TabIndex = 3;
			this.toolStripText.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip_ItemClicked);
			// 
			// _comboFontSize
			// 
			this._comboFontSize.AutoSize = false;
			this._comboFontSize.Items.AddRange(new object[] {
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
			this._comboFontSize.Name = "_comboFontSize";
			this._comboFontSize.Size = new System.Drawing.Size(50, 23);
			this._comboFontSize.ToolTipText = "Font size";
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// _btnBold
			// 
			this._btnBold.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnBold.Image = ((System.Drawing.Image)(resources.GetObject("_btnBold.Image")));
			this._btnBold.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnBold.Name = "_btnBold";
			this._btnBold.Size = new System.Drawing.Size(23, 22);
			this._btnBold.ToolTipText = "Bold";
			// 
			// _btnItalics
			// 
			this._btnItalics.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnItalics.Image = ((System.Drawing.Image)(resources.GetObject("_btnItalics.Image")));
			this._btnItalics.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnItalics.Name = "_btnItalics";
			this._btnItalics.Size = new System.Drawing.Size(23, 22);
			this._btnItalics.ToolTipText = "Italic";
			// 
			// _btnUnderline
			// 
			this._btnUnderline.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnUnderline.Image = ((System.Drawing.Image)(resources.GetObject("_btnUnderline.Image")));
			this._btnUnderline.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnUnderline.Name = "_btnUnderline";
			this._btnUnderline.Size = new System.Drawing.Size(23, 22);
			this._btnUnderline.ToolTipText = "Underline";
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// _btnAlignLeft
			// 
			this._btnAlignLeft.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnAlignLeft.Image = ((System.Drawing.Image)(resources.GetObject("_btnAlignLeft.Image")));
			this._btnAlignLeft.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnAlignLeft.Name = "_btnAlignLeft";
			this._btnAlignLeft.Size = new System.Drawing.Size(23, 22);
			this._btnAlignLeft.ToolTipText = "Align left";
			// 
			// _btnAlignCenter
			// 
			this._btnAlignCenter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnAlignCenter.Image = ((System.Drawing.Image)(resources.GetObject("_btnAlignCenter.Image")));
			this._btnAlignCenter.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnAlignCenter.Name = "_btnAlignCenter";
			this._btnAlignCenter.Size = new System.Drawing.Size(23, 22);
			this._btnAlignCenter.ToolTipText = "Align center";
			// 
			// _btnAlignRight
			// 
			this._btnAlignRight.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnAlignRight.Image = ((System.Drawing.Image)(resources.GetObject("_btnAlignRight.Image")));
			this._btnAlignRight.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnAlignRight.Name = "_btnAlignRight";
			this._btnAlignRight.Size = new System.Drawing.Size(23, 22);
			this._btnAlignRight.ToolTipText = "Align right";
			// 
			// _btnAlignGeneral
			// 
			this._btnAlignGeneral.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnAlignGeneral.Image = ((System.Drawing.Image)(resources.GetObject("_btnAlignGeneral.Image")));
			this._btnAlignGeneral.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnAlignGeneral.Name = "_btnAlignGeneral";
			this._btnAlignGeneral.Size = new System.Drawing.Size(23, 22);
			this._btnAlignGeneral.ToolTipText = "Align general";
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
			// 
			// _btnAlignTop
			// 
			this._btnAlignTop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnAlignTop.Image = ((System.Drawing.Image)(resources.GetObject("_btnAlignTop.Image")));
			this._btnAlignTop.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnAlignTop.Name = "_btnAlignTop";
			this._btnAlignTop.Size = new System.Drawing.Size(23, 22);
			this._btnAlignTop.ToolTipText = "Align top";
			// 
			// _btnAlignMiddle
			// 
			this._btnAlignMiddle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnAlignMiddle.Image = ((System.Drawing.Image)(resources.GetObject("_btnAlignMiddle.Image")));
			this._btnAlignMiddle.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnAlignMiddle.Name = "_btnAlignMiddle";
			this._btnAlignMiddle.Size = new System.Drawing.Size(23, 22);
			this._btnAlignMiddle.ToolTipText = "Align middle";
			// 
			// _btnAlignBottom
			// 
			this._btnAlignBottom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnAlignBottom.Image = ((System.Drawing.Image)(resources.GetObject("_btnAlignBottom.Image")));
			this._btnAlignBottom.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnAlignBottom.Name = "_btnAlignBottom";
			this._btnAlignBottom.Size = new System.Drawing.Size(23, 22);
			this._btnAlignBottom.ToolTipText = "Align bottom";
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new System.Drawing.Size(6, 25);
			// 
			// _btnBackColor
			// 
			this._btnBackColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnBackColor.Image = ((System.Drawing.Image)(resources.GetObject("_btnBackColor.Image")));
			this._btnBackColor.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnBackColor.Name = "_btnBackColor";
			this._btnBackColor.Size = new System.Drawing.Size(23, 22);
			this._btnBackColor.ToolTipText = "Background color";
			// 
			// _btnForeColor
			// 
			this._btnForeColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnForeColor.Image = ((System.Drawing.Image)(resources.GetObject("_btnForeColor.Image")));
			this._btnForeColor.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnForeColor.Name = "_btnForeColor";
			this._btnForeColor.Size = new System.Drawing.Size(23, 22);
			this._btnForeColor.ToolTipText = "Foreground color";
			// 
			// toolStripSeparator9
			// 
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			this.toolStripSeparator9.Size = new System.Drawing.Size(6, 25);
			// 
			// _btnToggleFixedScrollable
			// 
			this._btnToggleFixedScrollable.CheckOnClick = true;
			this._btnToggleFixedScrollable.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnToggleFixedScrollable.Image = ((System.Drawing.Image)(resources.GetObject("_btnToggleFixedScrollable.Image")));
			this._btnToggleFixedScrollable.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnToggleFixedScrollable.Name = "_btnToggleFixedScrollable";
			this._btnToggleFixedScrollable.Size = new System.Drawing.Size(23, 22);
			this._btnToggleFixedScrollable.ToolTipText = "Apply to fixed rows";
			this._btnToggleFixedScrollable.CheckStateChanged += new System.EventHandler(this.btnHeader_CheckStateChanged);
			// 
			// btnHeader1
			// 
			this.btnHeader1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnHeader1.Image = ((System.Drawing.Image)(resources.GetObject("btnHeader1.Image")));
			this.btnHeader1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnHeader1.Name = "btnHeader1";
			this.btnHeader1.Size = new System.Drawing.Size(23, 24);
			this.btnHeader1.Visible = false;
			// 
			// btnHeader2
			// 
			this.btnHeader2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnHeader2.Image = ((System.Drawing.Image)(resources.GetObject("btnHeader2.Image")));
			this.btnHeader2.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnHeader2.Name = "btnHeader2";
			this.btnHeader2.Size = new System.Drawing.Size(23, 22);
			this.btnHeader2.Visible = false;
			// 
			// toolStripCol
			// 
			this.toolStripCol.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStripCol.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.comboColumns,
            this.toolStripSeparator4,
            this._btnInsertBefore,
            this._btnInsertAfter,
            this._btnDeleteColumn,
            this.toolStripSeparator5,
            this._btnColSameSize,
            this._btnColWider,
            this._btnColNarrower,
            this.toolStripSeparator6,
            this._btnVisToggle,
            this._btnVisShowAll,
            this._btnVisShowHidden});
			this.toolStripCol.Location = new System.Drawing.Point(3, 25);
			this.toolStripCol.Name = "toolStripCol";
			this.toolStripCol.Size = new System.Drawing.Size(360, 25);
			this.toolStripCol.TabIndex = 2;
			this.toolStripCol.Text = "toolStrip2";
			this.toolStripCol.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStrip_ItemClicked);
			// 
			// comboColumns
			// 
			this.comboColumns.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboColumns.Name = "comboColumns";
			this.comboColumns.Size = new System.Drawing.Size(121, 25);
			this.comboColumns.SelectedIndexChanged += new System.EventHandler(this.comboColumns_SelectedIndexChanged);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
			// 
			// _btnInsertBefore
			// 
			this._btnInsertBefore.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnInsertBefore.Image = ((System.Drawing.Image)(resources.GetObject("_btnInsertBefore.Image")));
			this._btnInsertBefore.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnInsertBefore.Name = "_btnInsertBefore";
			this._btnInsertBefore.Size = new System.Drawing.Size(23, 22);
			this._btnInsertBefore.ToolTipText = "Insert columns before selection";
			// 
			// _btnInsertAfter
			// 
			this._btnInsertAfter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnInsertAfter.Image = ((System.Drawing.Image)(resources.GetObject("_btnInsertAfter.Image")));
			this._btnInsertAfter.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnInsertAfter.Name = "_btnInsertAfter";
			this._btnInsertAfter.Size = new System.Drawing.Size(23, 22);
			this._btnInsertAfter.ToolTipText = "Insert columns after selection";
			// 
			// _btnDeleteColumn
			// 
			this._btnDeleteColumn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnDeleteColumn.Image = ((System.Drawing.Image)(resources.GetObject("_btnDeleteColumn.Image")));
			this._btnDeleteColumn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnDeleteColumn.Name = "_btnDeleteColumn";
			this._btnDeleteColumn.Size = new System.Drawing.Size(23, 22);
			this._btnDeleteColumn.ToolTipText = "Delete selected columns";
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
			// 
			// _btnColSameSize
			// 
			this._btnColSameSize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnColSameSize.Image = ((System.Drawing.Image)(resources.GetObject("_btnColSameSize.Image")));
			this._btnColSameSize.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnColSameSize.Name = "_btnColSameSize";
			this._btnColSameSize.Size = new System.Drawing.Size(23, 22);
			this._btnColSameSize.ToolTipText = "Make selected columns the same width";
			// 
			// _btnColWider
			// 
			this._btnColWider.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnColWider.Image = ((System.Drawing.Image)(resources.GetObject("_btnColWider.Image")));
			this._btnColWider.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnColWider.Name = "_btnColWider";
			this._btnColWider.Size = new System.Drawing.Size(23, 22);
			this._btnColWider.ToolTipText = "Make selected columns wider";
			// 
			// _btnColNarrower
			// 
			this._btnColNarrower.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnColNarrower.Image = ((System.Drawing.Image)(resources.GetObject("_btnColNarrower.Image")));
			this._btnColNarrower.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnColNarrower.Name = "_btnColNarrower";
			this._btnColNarrower.Size = new System.Drawing.Size(23, 22);
			this._btnColNarrower.ToolTipText = "Make selected columns narrower";
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
			// 
			// _btnVisToggle
			// 
			this._btnVisToggle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnVisToggle.Image = ((System.Drawing.Image)(resources.GetObject("_btnVisToggle.Image")));
			this._btnVisToggle.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnVisToggle.Name = "_btnVisToggle";
			this._btnVisToggle.Size = new System.Drawing.Size(23, 22);
			this._btnVisToggle.ToolTipText = "Toggle column visibility";
			// 
			// _btnVisShowAll
			// 
			this._btnVisShowAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnVisShowAll.Image = ((System.Drawing.Image)(resources.GetObject("_btnVisShowAll.Image")));
			this._btnVisShowAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnVisShowAll.Name = "_btnVisShowAll";
			this._btnVisShowAll.Size = new System.Drawing.Size(23, 22);
			this._btnVisShowAll.ToolTipText = "Unhide all columns";
			// 
			// _btnVisShowHidden
			// 
			this._btnVisShowHidden.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this._btnVisShowHidden.Image = ((System.Drawing.Image)(resources.GetObject("_btnVisShowHidden.Image")));
			this._btnVisShowHidden.ImageTransparentColor = System.Drawing.Color.Magenta;
			this._btnVisShowHidden.Name = "_btnVisShowHidden";
			this._btnVisShowHidden.Size = new System.Drawing.Size(23, 22);
			this._btnVisShowHidden.ToolTipText = "Show hidden columns";
			// 
			// GridColumnEditorForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(712, 447);
			this.Controls.Add(this.toolStripContainer1);
			this.Controls.Add(this.panel1);
			this.Name = "GridColumnEditorForm";
			this.ShowIcon = false;
			this.Text = "C1FlexGrid Column Editor";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.GridColumnEditorForm_Closing);
			this.Load += new System.EventHandler(this.GridColumnEditorForm_Load);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._flex)).EndInit();
			this.toolStripGeneral.ResumeLayout(false);
			this.toolStripGeneral.PerformLayout();
			this.toolStripText.ResumeLayout(false);
			this.toolStripText.PerformLayout();
			this.toolStripCol.ResumeLayout(false);
			this.toolStripCol.PerformLayout();
			this.ResumeLayout(false);

        }
		#endregion

	}
}
