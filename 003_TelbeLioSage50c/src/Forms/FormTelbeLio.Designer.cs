using App.Documents;

namespace TelbeLio.Sage50c.Forms
{
    partial class FormTelbeLio
    {
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTelbeLio));
            PresentationControls.CheckBoxProperties checkBoxProperties1 = new PresentationControls.CheckBoxProperties();
            PresentationControls.CheckBoxProperties checkBoxProperties2 = new PresentationControls.CheckBoxProperties();
            PresentationControls.CheckBoxProperties checkBoxProperties3 = new PresentationControls.CheckBoxProperties();
            this.gb_Pesquisa = new System.Windows.Forms.GroupBox();
            this.lbl_Desig = new System.Windows.Forms.Label();
            this.tb_Desig = new System.Windows.Forms.TextBox();
            this.cb_Utilizador = new PresentationControls.CheckBoxComboBox();
            this.lbl_Utilizador = new System.Windows.Forms.Label();
            this.cb_PostodeTrabalho = new PresentationControls.CheckBoxComboBox();
            this.lbl_PostodeTrabalho = new System.Windows.Forms.Label();
            this.lbl_DtFim = new System.Windows.Forms.Label();
            this.dtp_DtFim = new System.Windows.Forms.DateTimePicker();
            this.lbl_DtIni = new System.Windows.Forms.Label();
            this.dtp_DtIni = new System.Windows.Forms.DateTimePicker();
            this.cb_Situacao = new PresentationControls.CheckBoxComboBox();
            this.bt_Pesquisar = new System.Windows.Forms.Button();
            this.lbl_Situacao = new System.Windows.Forms.Label();
            this.dataGrid = new C1.Win.FlexGrid.C1FlexGrid();
            this.pnl_Main = new System.Windows.Forms.Panel();
            this.pnl_Buttons = new System.Windows.Forms.Panel();
            this.cmd_ViewPartiesAuthorization = new System.Windows.Forms.Button();
            this.cmd_FixEmptyReferences = new System.Windows.Forms.Button();
            this.btnGenerateTestErrorReturnFile = new System.Windows.Forms.Button();
            this.btn_ResendDossierEmail = new System.Windows.Forms.Button();
            this.btn_MenuDossieDetail = new System.Windows.Forms.Button();
            this.btn_New = new System.Windows.Forms.Button();
            this.cmd_DelHeaderWithoutDetails = new System.Windows.Forms.Button();
            this.btnGenerateTestReturnFile = new System.Windows.Forms.Button();
            this.btn_Download = new System.Windows.Forms.Button();
            this.btn_Delete = new System.Windows.Forms.Button();
            this.cmd_Process = new System.Windows.Forms.Button();
            this.btnMBFixEmptyRefs = new System.Windows.Forms.Button();
            this.cmd_ImportDDDossier = new System.Windows.Forms.Button();
            this.gb_Pesquisa.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.pnl_Main.SuspendLayout();
            this.pnl_Buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_Pesquisa
            // 
            this.gb_Pesquisa.Controls.Add(this.lbl_Desig);
            this.gb_Pesquisa.Controls.Add(this.tb_Desig);
            this.gb_Pesquisa.Controls.Add(this.cb_Utilizador);
            this.gb_Pesquisa.Controls.Add(this.lbl_Utilizador);
            this.gb_Pesquisa.Controls.Add(this.cb_PostodeTrabalho);
            this.gb_Pesquisa.Controls.Add(this.lbl_PostodeTrabalho);
            this.gb_Pesquisa.Controls.Add(this.lbl_DtFim);
            this.gb_Pesquisa.Controls.Add(this.dtp_DtFim);
            this.gb_Pesquisa.Controls.Add(this.lbl_DtIni);
            this.gb_Pesquisa.Controls.Add(this.dtp_DtIni);
            this.gb_Pesquisa.Controls.Add(this.cb_Situacao);
            this.gb_Pesquisa.Controls.Add(this.bt_Pesquisar);
            this.gb_Pesquisa.Controls.Add(this.lbl_Situacao);
            this.gb_Pesquisa.Dock = System.Windows.Forms.DockStyle.Top;
            this.gb_Pesquisa.Location = new System.Drawing.Point(0, 0);
            this.gb_Pesquisa.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.gb_Pesquisa.Name = StringResources.ReadString(22387);
            this.gb_Pesquisa.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.gb_Pesquisa.Size = new System.Drawing.Size(862, 177);
            this.gb_Pesquisa.TabIndex = 106;
            this.gb_Pesquisa.TabStop = false;
            this.gb_Pesquisa.Text = StringResources.ReadString(22406);
            // 
            // lbl_Desig
            // 
            this.lbl_Desig.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.lbl_Desig.Location = new System.Drawing.Point(380, 85);
            this.lbl_Desig.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl_Desig.Name = StringResources.ReadString(16174);
            this.lbl_Desig.Size = new System.Drawing.Size(167, 27);
            this.lbl_Desig.TabIndex = 129;
            this.lbl_Desig.Text = StringResources.ReadString(22419);
            this.lbl_Desig.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tb_Desig
            // 
            this.tb_Desig.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tb_Desig.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.tb_Desig.Location = new System.Drawing.Point(555, 85);
            this.tb_Desig.Margin = new System.Windows.Forms.Padding(4);
            this.tb_Desig.MaxLength = 200;
            this.tb_Desig.Name = StringResources.ReadString(22438);
            this.tb_Desig.Size = new System.Drawing.Size(290, 27);
            this.tb_Desig.TabIndex = 128;
            // 
            // cb_Utilizador
            // 
            checkBoxProperties1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cb_Utilizador.CheckBoxProperties = checkBoxProperties1;
            this.cb_Utilizador.DisplayMemberSingleItem = "";
            this.cb_Utilizador.FormattingEnabled = true;
            this.cb_Utilizador.Location = new System.Drawing.Point(191, 89);
            this.cb_Utilizador.Margin = new System.Windows.Forms.Padding(4);
            this.cb_Utilizador.Name = StringResources.ReadString(22459);
            this.cb_Utilizador.Size = new System.Drawing.Size(180, 24);
            this.cb_Utilizador.TabIndex = 4;
            // 
            // lbl_Utilizador
            // 
            this.lbl_Utilizador.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.lbl_Utilizador.Location = new System.Drawing.Point(16, 89);
            this.lbl_Utilizador.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl_Utilizador.Name = StringResources.ReadString(16417);
            this.lbl_Utilizador.Size = new System.Drawing.Size(88, 27);
            this.lbl_Utilizador.TabIndex = 74;
            this.lbl_Utilizador.Text = StringResources.ReadString(22482);
            this.lbl_Utilizador.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cb_PostodeTrabalho
            // 
            checkBoxProperties2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cb_PostodeTrabalho.CheckBoxProperties = checkBoxProperties2;
            this.cb_PostodeTrabalho.DisplayMemberSingleItem = "";
            this.cb_PostodeTrabalho.FormattingEnabled = true;
            this.cb_PostodeTrabalho.Location = new System.Drawing.Point(191, 52);
            this.cb_PostodeTrabalho.Margin = new System.Windows.Forms.Padding(4);
            this.cb_PostodeTrabalho.Name = StringResources.ReadString(22503);
            this.cb_PostodeTrabalho.Size = new System.Drawing.Size(180, 24);
            this.cb_PostodeTrabalho.TabIndex = 2;
            // 
            // lbl_PostodeTrabalho
            // 
            this.lbl_PostodeTrabalho.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.lbl_PostodeTrabalho.Location = new System.Drawing.Point(16, 49);
            this.lbl_PostodeTrabalho.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl_PostodeTrabalho.Name = StringResources.ReadString(13941);
            this.lbl_PostodeTrabalho.Size = new System.Drawing.Size(88, 27);
            this.lbl_PostodeTrabalho.TabIndex = 72;
            this.lbl_PostodeTrabalho.Text = StringResources.ReadString(22534);
            this.lbl_PostodeTrabalho.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbl_DtFim
            // 
            this.lbl_DtFim.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.lbl_DtFim.Location = new System.Drawing.Point(380, 18);
            this.lbl_DtFim.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl_DtFim.Name = StringResources.ReadString(16554);
            this.lbl_DtFim.Size = new System.Drawing.Size(167, 27);
            this.lbl_DtFim.TabIndex = 70;
            this.lbl_DtFim.Text = StringResources.ReadString(22545);
            this.lbl_DtFim.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dtp_DtFim
            // 
            this.dtp_DtFim.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dtp_DtFim.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.dtp_DtFim.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtp_DtFim.Location = new System.Drawing.Point(555, 16);
            this.dtp_DtFim.Margin = new System.Windows.Forms.Padding(4);
            this.dtp_DtFim.Name = StringResources.ReadString(22574);
            this.dtp_DtFim.Size = new System.Drawing.Size(290, 27);
            this.dtp_DtFim.TabIndex = 1;
            // 
            // lbl_DtIni
            // 
            this.lbl_DtIni.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.lbl_DtIni.Location = new System.Drawing.Point(16, 18);
            this.lbl_DtIni.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl_DtIni.Name = StringResources.ReadString(13467);
            this.lbl_DtIni.Size = new System.Drawing.Size(167, 27);
            this.lbl_DtIni.TabIndex = 66;
            this.lbl_DtIni.Text = StringResources.ReadString(22625);
            this.lbl_DtIni.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dtp_DtIni
            // 
            this.dtp_DtIni.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.dtp_DtIni.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtp_DtIni.Location = new System.Drawing.Point(191, 18);
            this.dtp_DtIni.Margin = new System.Windows.Forms.Padding(4);
            this.dtp_DtIni.Name = StringResources.ReadString(22660);
            this.dtp_DtIni.Size = new System.Drawing.Size(180, 27);
            this.dtp_DtIni.TabIndex = 0;
            // 
            // cb_Situacao
            // 
            this.cb_Situacao.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            checkBoxProperties3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cb_Situacao.CheckBoxProperties = checkBoxProperties3;
            this.cb_Situacao.DisplayMemberSingleItem = "";
            this.cb_Situacao.FormattingEnabled = true;
            this.cb_Situacao.Location = new System.Drawing.Point(555, 52);
            this.cb_Situacao.Margin = new System.Windows.Forms.Padding(4);
            this.cb_Situacao.Name = StringResources.ReadString(22715);
            this.cb_Situacao.Size = new System.Drawing.Size(290, 24);
            this.cb_Situacao.TabIndex = 3;
            // 
            // bt_Pesquisar
            // 
            this.bt_Pesquisar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bt_Pesquisar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(85)))), ((int)(((byte)(172)))));
            this.bt_Pesquisar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bt_Pesquisar.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.bt_Pesquisar.ForeColor = System.Drawing.Color.White;
            this.bt_Pesquisar.Location = new System.Drawing.Point(678, 121);
            this.bt_Pesquisar.Margin = new System.Windows.Forms.Padding(4);
            this.bt_Pesquisar.Name = StringResources.ReadString(22742);
            this.bt_Pesquisar.Size = new System.Drawing.Size(167, 37);
            this.bt_Pesquisar.TabIndex = 5;
            this.bt_Pesquisar.Text = StringResources.ReadString(22757);
            this.bt_Pesquisar.UseVisualStyleBackColor = false;
            this.bt_Pesquisar.Click += new System.EventHandler(this.BtPesquisar_Click);
            // 
            // lbl_Situacao
            // 
            this.lbl_Situacao.Font = new System.Drawing.Font(StringResources.ReadString(13373), 9F);
            this.lbl_Situacao.Location = new System.Drawing.Point(380, 49);
            this.lbl_Situacao.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl_Situacao.Name = StringResources.ReadString(22776);
            this.lbl_Situacao.Size = new System.Drawing.Size(167, 27);
            this.lbl_Situacao.TabIndex = 63;
            this.lbl_Situacao.Text = StringResources.ReadString(22815);
            this.lbl_Situacao.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dataGrid
            // 
            this.dataGrid.BackColor = System.Drawing.Color.White;
            this.dataGrid.ColumnInfo = StringResources.ReadString(15411);
            this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid.Location = new System.Drawing.Point(0, 177);
            this.dataGrid.Margin = new System.Windows.Forms.Padding(4);
            this.dataGrid.Name = StringResources.ReadString(15456);
            this.dataGrid.Size = new System.Drawing.Size(862, 621);
            this.dataGrid.StyleInfo = resources.GetString(StringResources.ReadString(15483));
            this.dataGrid.TabIndex = 0;
            this.dataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cmd_Delete);
            // 
            // pnl_Main
            // 
            this.pnl_Main.Controls.Add(this.dataGrid);
            this.pnl_Main.Controls.Add(this.gb_Pesquisa);
            this.pnl_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_Main.Location = new System.Drawing.Point(0, 0);
            this.pnl_Main.Margin = new System.Windows.Forms.Padding(4);
            this.pnl_Main.Name = StringResources.ReadString(13652);
            this.pnl_Main.Size = new System.Drawing.Size(862, 798);
            this.pnl_Main.TabIndex = 107;
            // 
            // pnl_Buttons
            // 
            this.pnl_Buttons.Controls.Add(this.cmd_ImportDDDossier);
            this.pnl_Buttons.Controls.Add(this.btnMBFixEmptyRefs);
            this.pnl_Buttons.Controls.Add(this.cmd_ViewPartiesAuthorization);
            this.pnl_Buttons.Controls.Add(this.cmd_FixEmptyReferences);
            this.pnl_Buttons.Controls.Add(this.btnGenerateTestErrorReturnFile);
            this.pnl_Buttons.Controls.Add(this.btn_ResendDossierEmail);
            this.pnl_Buttons.Controls.Add(this.btn_MenuDossieDetail);
            this.pnl_Buttons.Controls.Add(this.btn_New);
            this.pnl_Buttons.Controls.Add(this.cmd_DelHeaderWithoutDetails);
            this.pnl_Buttons.Controls.Add(this.btnGenerateTestReturnFile);
            this.pnl_Buttons.Controls.Add(this.btn_Download);
            this.pnl_Buttons.Controls.Add(this.btn_Delete);
            this.pnl_Buttons.Controls.Add(this.cmd_Process);
            this.pnl_Buttons.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnl_Buttons.Location = new System.Drawing.Point(862, 0);
            this.pnl_Buttons.Margin = new System.Windows.Forms.Padding(4);
            this.pnl_Buttons.Name = StringResources.ReadString(22828);
            this.pnl_Buttons.Size = new System.Drawing.Size(185, 798);
            this.pnl_Buttons.TabIndex = 107;
            // 
            // cmd_ViewPartiesAuthorization
            // 
            this.cmd_ViewPartiesAuthorization.Location = new System.Drawing.Point(13, 558);
            this.cmd_ViewPartiesAuthorization.Margin = new System.Windows.Forms.Padding(4);
            this.cmd_ViewPartiesAuthorization.Name = StringResources.ReadString(22853);
            this.cmd_ViewPartiesAuthorization.Size = new System.Drawing.Size(137, 54);
            this.cmd_ViewPartiesAuthorization.TabIndex = 12;
            this.cmd_ViewPartiesAuthorization.Text = StringResources.ReadString(15585);
            this.cmd_ViewPartiesAuthorization.UseVisualStyleBackColor = true;
            this.cmd_ViewPartiesAuthorization.Click += new System.EventHandler(this.cmd_ViewPartiesAuthorization_Click);
            // 
            // cmd_FixEmptyReferences
            // 
            this.cmd_FixEmptyReferences.Location = new System.Drawing.Point(13, 331);
            this.cmd_FixEmptyReferences.Margin = new System.Windows.Forms.Padding(4);
            this.cmd_FixEmptyReferences.Name = StringResources.ReadString(22868);
            this.cmd_FixEmptyReferences.Size = new System.Drawing.Size(137, 65);
            this.cmd_FixEmptyReferences.TabIndex = 11;
            this.cmd_FixEmptyReferences.Text = StringResources.ReadString(22917);
            this.cmd_FixEmptyReferences.UseVisualStyleBackColor = true;
            this.cmd_FixEmptyReferences.Click += new System.EventHandler(this.cmd_FixEmptyReferences_Click);
            // 
            // btnGenerateTestErrorReturnFile
            // 
            this.btnGenerateTestErrorReturnFile.Location = new System.Drawing.Point(13, 466);
            this.btnGenerateTestErrorReturnFile.Margin = new System.Windows.Forms.Padding(4);
            this.btnGenerateTestErrorReturnFile.Name = StringResources.ReadString(22988);
            this.btnGenerateTestErrorReturnFile.Size = new System.Drawing.Size(137, 84);
            this.btnGenerateTestErrorReturnFile.TabIndex = 10;
            this.btnGenerateTestErrorReturnFile.Tag = StringResources.ReadString(23049);
            this.btnGenerateTestErrorReturnFile.Text = StringResources.ReadString(23058);
            this.btnGenerateTestErrorReturnFile.UseVisualStyleBackColor = true;
            this.btnGenerateTestErrorReturnFile.Click += new System.EventHandler(this.btn_GenerateTestReturnFile);
            // 
            // btn_ResendDossierEmail
            // 
            this.btn_ResendDossierEmail.Location = new System.Drawing.Point(13, 278);
            this.btn_ResendDossierEmail.Margin = new System.Windows.Forms.Padding(4);
            this.btn_ResendDossierEmail.Name = StringResources.ReadString(23135);
            this.btn_ResendDossierEmail.Size = new System.Drawing.Size(137, 46);
            this.btn_ResendDossierEmail.TabIndex = 9;
            this.btn_ResendDossierEmail.Text = StringResources.ReadString(23184);
            this.btn_ResendDossierEmail.UseVisualStyleBackColor = true;
            this.btn_ResendDossierEmail.Click += new System.EventHandler(this.btn_ResendDossierEmail_Click);
            // 
            // btn_MenuDossieDetail
            // 
            this.btn_MenuDossieDetail.Location = new System.Drawing.Point(13, 164);
            this.btn_MenuDossieDetail.Margin = new System.Windows.Forms.Padding(4);
            this.btn_MenuDossieDetail.Name = StringResources.ReadString(23229);
            this.btn_MenuDossieDetail.Size = new System.Drawing.Size(137, 54);
            this.btn_MenuDossieDetail.TabIndex = 8;
            this.btn_MenuDossieDetail.Text = StringResources.ReadString(14134);
            this.btn_MenuDossieDetail.UseVisualStyleBackColor = true;
            this.btn_MenuDossieDetail.Click += new System.EventHandler(this.btn_menuDossieDetail_Click);
            // 
            // btn_New
            // 
            this.btn_New.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(85)))), ((int)(((byte)(172)))));
            this.btn_New.ForeColor = System.Drawing.Color.White;
            this.btn_New.Location = new System.Drawing.Point(13, 12);
            this.btn_New.Margin = new System.Windows.Forms.Padding(4);
            this.btn_New.Name = StringResources.ReadString(23270);
            this.btn_New.Size = new System.Drawing.Size(137, 49);
            this.btn_New.TabIndex = 7;
            this.btn_New.Text = StringResources.ReadString(23291);
            this.btn_New.UseVisualStyleBackColor = false;
            this.btn_New.Click += new System.EventHandler(this.btn_New_Click);
            // 
            // cmd_DelHeaderWithoutDetails
            // 
            this.cmd_DelHeaderWithoutDetails.Location = new System.Drawing.Point(13, 620);
            this.cmd_DelHeaderWithoutDetails.Margin = new System.Windows.Forms.Padding(4);
            this.cmd_DelHeaderWithoutDetails.Name = StringResources.ReadString(23300);
            this.cmd_DelHeaderWithoutDetails.Size = new System.Drawing.Size(137, 54);
            this.cmd_DelHeaderWithoutDetails.TabIndex = 5;
            this.cmd_DelHeaderWithoutDetails.Text = StringResources.ReadString(23367);
            this.cmd_DelHeaderWithoutDetails.UseVisualStyleBackColor = true;
            this.cmd_DelHeaderWithoutDetails.Click += new System.EventHandler(this.cmd_DelHeaderWithoutDetails_Click);
            // 
            // btnGenerateTestReturnFile
            // 
            this.btnGenerateTestReturnFile.Location = new System.Drawing.Point(13, 404);
            this.btnGenerateTestReturnFile.Margin = new System.Windows.Forms.Padding(4);
            this.btnGenerateTestReturnFile.Name = StringResources.ReadString(23424);
            this.btnGenerateTestReturnFile.Size = new System.Drawing.Size(137, 55);
            this.btnGenerateTestReturnFile.TabIndex = 4;
            this.btnGenerateTestReturnFile.Text = StringResources.ReadString(23475);
            this.btnGenerateTestReturnFile.UseVisualStyleBackColor = true;
            this.btnGenerateTestReturnFile.Click += new System.EventHandler(this.btn_GenerateTestReturnFile);
            // 
            // btn_Download
            // 
            this.btn_Download.Location = new System.Drawing.Point(13, 225);
            this.btn_Download.Margin = new System.Windows.Forms.Padding(4);
            this.btn_Download.Name = StringResources.ReadString(23532);
            this.btn_Download.Size = new System.Drawing.Size(137, 46);
            this.btn_Download.TabIndex = 3;
            this.btn_Download.Text = StringResources.ReadString(23575);
            this.btn_Download.UseVisualStyleBackColor = true;
            this.btn_Download.Visible = false;
            this.btn_Download.Click += new System.EventHandler(this.btn_Download_Click);
            // 
            // btn_Delete
            // 
            this.btn_Delete.Location = new System.Drawing.Point(13, 117);
            this.btn_Delete.Margin = new System.Windows.Forms.Padding(4);
            this.btn_Delete.Name = StringResources.ReadString(23612);
            this.btn_Delete.Size = new System.Drawing.Size(137, 39);
            this.btn_Delete.TabIndex = 2;
            this.btn_Delete.Text = StringResources.ReadString(23651);
            this.btn_Delete.UseVisualStyleBackColor = true;
            this.btn_Delete.Click += new System.EventHandler(this.btn_Delete_Click);
            // 
            // cmd_Process
            // 
            this.cmd_Process.Location = new System.Drawing.Point(13, 70);
            this.cmd_Process.Margin = new System.Windows.Forms.Padding(4);
            this.cmd_Process.Name = StringResources.ReadString(23680);
            this.cmd_Process.Size = new System.Drawing.Size(137, 39);
            this.cmd_Process.TabIndex = 1;
            this.cmd_Process.Text = StringResources.ReadString(23709);
            this.cmd_Process.UseVisualStyleBackColor = true;
            this.cmd_Process.Click += new System.EventHandler(this.btn_Read_Click);
            // 
            // btnMBFixEmptyRefs
            // 
            this.btnMBFixEmptyRefs.Location = new System.Drawing.Point(13, 682);
            this.btnMBFixEmptyRefs.Margin = new System.Windows.Forms.Padding(4);
            this.btnMBFixEmptyRefs.Name = StringResources.ReadString(23728);
            this.btnMBFixEmptyRefs.Size = new System.Drawing.Size(137, 54);
            this.btnMBFixEmptyRefs.TabIndex = 13;
            this.btnMBFixEmptyRefs.Text = StringResources.ReadString(23777);
            this.btnMBFixEmptyRefs.UseVisualStyleBackColor = true;
            this.btnMBFixEmptyRefs.Click += new System.EventHandler(this.btnMBFixEmptyRefs_Click);
            // 
            // cmd_ImportDDDossier
            // 
            this.cmd_ImportDDDossier.Location = new System.Drawing.Point(13, 744);
            this.cmd_ImportDDDossier.Margin = new System.Windows.Forms.Padding(4);
            this.cmd_ImportDDDossier.Name = StringResources.ReadString(23834);
            this.cmd_ImportDDDossier.Size = new System.Drawing.Size(137, 46);
            this.cmd_ImportDDDossier.TabIndex = 14;
            this.cmd_ImportDDDossier.Text = StringResources.ReadString(23867);
            this.cmd_ImportDDDossier.UseVisualStyleBackColor = true;
            this.cmd_ImportDDDossier.Click += new System.EventHandler(this.cmd_ImportDDDossier_Click);
            // 
            // FormTelbeLio
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1047, 798);
            this.ControlBox = false;
            this.Controls.Add(this.pnl_Main);
            this.Controls.Add(this.pnl_Buttons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringResources.ReadString(23910);
            this.Text = StringResources.ReadString(23910);
            this.gb_Pesquisa.ResumeLayout(false);
            this.gb_Pesquisa.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.pnl_Main.ResumeLayout(false);
            this.pnl_Buttons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button bt_Pesquisar;
        private System.Windows.Forms.Label lbl_Situacao;
        private System.Windows.Forms.GroupBox gb_Pesquisa;
        private PresentationControls.CheckBoxComboBox cb_Situacao;
        private System.Windows.Forms.Label lbl_DtIni;
        private System.Windows.Forms.DateTimePicker dtp_DtIni;
        private System.Windows.Forms.Label lbl_DtFim;
        private System.Windows.Forms.DateTimePicker dtp_DtFim;
        private PresentationControls.CheckBoxComboBox cb_PostodeTrabalho;
        private System.Windows.Forms.Label lbl_PostodeTrabalho;
        private PresentationControls.CheckBoxComboBox cb_Utilizador;
        private System.Windows.Forms.Label lbl_Utilizador;
        private C1.Win.FlexGrid.C1FlexGrid dataGrid;
        private System.Windows.Forms.Label lbl_Desig;
        private System.Windows.Forms.TextBox tb_Desig;
        private System.Windows.Forms.Panel pnl_Main;
        private System.Windows.Forms.Panel pnl_Buttons;
        private System.Windows.Forms.Button btn_New;
        private System.Windows.Forms.Button cmd_DelHeaderWithoutDetails;
        private System.Windows.Forms.Button btnGenerateTestReturnFile;
        private System.Windows.Forms.Button btn_Download;
        private System.Windows.Forms.Button btn_Delete;
        private System.Windows.Forms.Button cmd_Process;
        private System.Windows.Forms.Button btn_MenuDossieDetail;
        private System.Windows.Forms.Button btn_ResendDossierEmail;
        private System.Windows.Forms.Button btnGenerateTestErrorReturnFile;
        private System.Windows.Forms.Button cmd_FixEmptyReferences;
        private System.Windows.Forms.Button cmd_ViewPartiesAuthorization;
        private System.Windows.Forms.Button btnMBFixEmptyRefs;
        private System.Windows.Forms.Button cmd_ImportDDDossier;
    }
}
