/*
 * Shows a dialog that lists payment receipt details for the header ids given to the constructor
 * and lets the user tick the ones to reactivate. On Load, LoadData queries the details through the
 * app's DTO layer, turns each one into an unchecked row of an in-memory DataTable and binds it to
 * the grid, and ConfigureGrid then styles the bound columns. The select-all box and the grid's
 * check column both write the IsChecked field, which SelectedDocumentIDs reads back. Confirming
 * needs at least one ticked row, and the user must answer Yes for DialogResult to be OK when the
 * form closes.
 */
using C1.Win.FlexGrid;
using SmartFramework.Core.Extensions;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Sage50c.Helpers;
using TelbeLio.Localization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TelbeLio.Sage50c.Forms.Extra
{
    /// <summary>
    /// Formulário de seleção de documentos fiscais para a reativação do dossiê avançada,
    /// este formulário será apresentado ao usuário para que ele possa selecionar os documentos
    /// que serão reativados.
    /// </summary>
    public class FormReactivateDossieDetails : Form
    {
        /// <summary>
        /// Application services used for the detail query and the message boxes; it stays null when
        /// the form is built through the parameterless constructor.
        /// </summary>
        private ISmartApp _smartApp;
        /// <summary>
        /// Header ids sent to the detail query in LoadData; btnConfirm_Click later replaces the
        /// list with the AccountId values of the checked rows.
        /// </summary>
        private List<int> _headersIds;

        /// <summary>
        /// Construtor vazio da classe <see cref="FormReactivateDossieDetails"/>
        /// Este construtor é necessário para que o visual studio exiba o formulário em modo de design.
        /// </summary>
        public FormReactivateDossieDetails()
        {
            // Builds the controls and wires the Load, Click and CheckedChanged handlers, so both
            // constructors get them.
            InitializeComponent();
        }

        /// <summary>
        /// Construtor da classe <see cref="FormReactivateDossieDetails"/>
        /// </summary>
        /// <param name="smartApp"></param>
        /// <param name="headersIds"></param>
        public FormReactivateDossieDetails(ISmartApp smartApp, List<int> headersIds) : this()
        {
            // InitializeComponent has already run through this(); these fields are first read when
            // Load fires, so they must be set before the form is shown.
            _smartApp = smartApp;
            _headersIds = headersIds;
        }

        /// <summary>
        /// Propriedade que retorna se a operação foi realizada com sucesso ou não
        /// </summary>
        public bool Success { get; set; } = false;

        /// <summary>
        /// Recupera a lista de IDs dos documentos selecionados
        /// </summary>
        public List<long> SelectedDocumentIDs
        {
            get
            {
                // Keeps only rows whose IsChecked is true and returns their THB_ID, which LoadData
                // fills with the detail Id; with rows (true, 12), (false, 15), (true, 20) the
                // result is [12, 20].
                return (GetDataTable().Rows.Cast<DataRow>()
                    .Where(row => Convert.ToBoolean(row["IsChecked"]))
                    .Select(row => Convert.ToInt64(row["THB_ID"]))).ToList();
            }
        }

        /// <summary>
        /// Retorna o <see cref="DataTable"/> que está atribuido ao grid
        /// </summary>
        /// <returns></returns>
        private DataTable GetDataTable()
        {
            // The as cast gives null when no DataTable is bound, as before Load has run.
            return (grdPaymentDetails.DataSource as DataTable);
        }

        /// <summary>
        /// Carrega os dados na tabela recebendo a lista de documentos 
        /// </summary>
        private void LoadData()
        {
            // Each query row becomes an unchecked DTO, and the origin and destination texts are
            // joined from several columns: DOC_Type "FT", DOC_SubType "A" and DOC_REF 123 give "FT
            // - A: 123".
            List<PaymentDetailDto> rows = _smartApp.DTO.Query<dynamic>(SQLs.GetPaymentReceiptsDetailByHeaderId,
                new
                {
                    HeaderIDs = _headersIds
                }).Select(row => new PaymentDetailDto
                {
                    IsChecked = false,
                    CustomerId = (long)row.AccountId,
                    OrganizationName = (string)row.OrganizationName,
                    DetailId = (int)row.Id,
                    DocumentOrigin = (string)row.DOC_Type + " - " + (string)row.DOC_SubType + ": " + Convert.ToString((object)row.DOC_REF),
                    DocumentDestination = (string)row.DocType + " - " + (string)row.THB_DocEntry + ": " + Convert.ToString((object)row.THB_FormNo)
                }).ToList();

            // Column order sets where each value goes in dt.Rows.Add below and matches the indexes
            // 0 to 5 used in ConfigureGrid.
            DataTable dt = new DataTable();

            DataColumn col1 = dt.Columns.Add("IsChecked", typeof(bool));
            DataColumn col2 = dt.Columns.Add("AccountId", typeof(long));
            DataColumn col3 = dt.Columns.Add("OrganizationName", typeof(string));
            DataColumn col4 = dt.Columns.Add("THB_ID", typeof(int));
            DataColumn col5 = dt.Columns.Add("DocumentOrigin", typeof(string));
            DataColumn col6 = dt.Columns.Add("DocumentDestination", typeof(string));

            foreach (PaymentDetailDto row in rows)
            {
                dt.Rows.Add(row.IsChecked, row.CustomerId, row.OrganizationName, row.DetailId, row.DocumentOrigin, row.DocumentDestination);
            }

            // Binding replaces any earlier table, and ConfigureGrid then addresses these column
            // names.
            grdPaymentDetails.DataSource = dt;
        }

        /// <summary>
        /// Configura a aparência do grid
        /// </summary>
        private void ConfigureGrid()
        {
            FlexGridHelper.ApplyBaseStyle(grdPaymentDetails);

            // The check column comes first with an empty header and a narrow fixed width.
            FlexGridHelper.ConfigureColumn(
                grdPaymentDetails,
                "IsChecked",
                0,
                headerText: "",
                editable: true,
                width: 30,
                format: null,
                align: TextAlignEnum.CenterCenter,
                true);

            FlexGridHelper.ConfigureColumn(
                grdPaymentDetails,
                "AccountId",
                1,
                headerText: SmartFramework.Core.Localization.Global.LabelClientID,
                editable: true,
                width: null,
                format: null,
                align: TextAlignEnum.RightCenter);

            FlexGridHelper.ConfigureColumn(
                grdPaymentDetails,
                "OrganizationName",
                2,
                headerText: SmartFramework.Core.Localization.Global.LabelName,
                editable: true,
                width: null,
                format: null,
                align: null);

            // The Id column is the only one configured as not editable.
            FlexGridHelper.ConfigureColumn(
                grdPaymentDetails,
                "THB_ID",
                3,
                headerText: "Id",
                editable: false,
                width: null,
                format: null,
                align: null);

            FlexGridHelper.ConfigureColumn(
                grdPaymentDetails,
                "DocumentOrigin",
                4,
                headerText: "Origem",
                editable: true,
                width: null,
                format: null,
                align: null);

            FlexGridHelper.ConfigureColumn(
                grdPaymentDetails,
                "DocumentDestination",
                5,
                headerText: "Destino",
                editable: true,
                width: null,
                format: null,
                align: null);

            // Configuração Extra
            grdPaymentDetails.ExtendLastCol = true;

            // Qubra de linha do header
            FlexGridHelper.ApplyHeaderWordWrap(grdPaymentDetails);
        }

        /// <summary>
        /// Evento disparado ao clicar no botão VOLTAR
        /// </summary>
        /// <param name="sender">Objeto que disparou o evento</param>
        /// <param name="e">Argumentos do Evento</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Only closes; on a modal form a DialogResult that is still None becomes Cancel, while
            // a value set earlier by btnConfirm_Click is kept.
            Close();
        }

        /// <summary>
        /// Evento disparado ao clicar no botão CONTINUAR
        /// </summary>
        /// <param name="sender">Objeto que disparou o evento</param>
        /// <param name="e">Argumentos do Evento</param>
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            // Collects the AccountId of every checked row; below, only the count of this list is
            // used.
            _headersIds = GetDataTable().Rows.Cast<DataRow>()
                .Where(row => Convert.ToBoolean(row["IsChecked"]))
                .Select(row => Convert.ToInt32(row["AccountId"])).ToList();

            // With nothing ticked, a warning is shown and the return keeps the dialog open so the
            // user can select rows.
            if (_headersIds.Count == 0)
            {
                _smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(
                    Global.InfoToContinueSelectAtLeastOneDocument,
                    VBA.VbMsgBoxStyle.vbExclamation,
                    "SP-8007");
                return;
            }

            // Pergunta se deseja realmente continuar com a operação
            DialogResult = _smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(
                Global.InfoToContinueWarningDeleteDetails,
                VBA.VbMsgBoxStyle.vbYesNo,
                "SP-8007") == VBA.VbMsgBoxResult.vbYes ? DialogResult.OK : DialogResult.Cancel;
            // By this point DialogResult is OK for a Yes answer and Cancel for No, and closing
            // hands that value to the caller.
            btnCancel_Click(sender, e);
        }

        /// <summary>
        /// Evento disparado ao carregar o formulário
        /// </summary>
        /// <param name="sender">Objeto que disparou o evento</param>
        /// <param name="e">Argumentos do Evento</param>
        private void FormReactivateDossieDetails_Load(object sender, EventArgs e)
        {
            // Must come before ConfigureGrid, because the columns being configured exist only once
            // the table is bound.
            LoadData();
            ConfigureGrid();
        }

        private void chkAll_CheckedChanged(object sender, EventArgs e)
        {
            // The null check covers the case where no table is bound yet, so toggling the box then
            // does nothing.
            DataTable dt = GetDataTable();
            if (dt == null)
                return;

            foreach (DataRow row in dt.Rows)
            {
                // Overwrites every row, so ticks the user set one by one are lost when the box
                // changes state.
                row["IsChecked"] = chkAll.Checked;
            }

            // Repaints the grid so the changed values in the table show up.
            grdPaymentDetails.Refresh();
        }

        private IContainer components = null;
        private Button btnCancel;
        private Button btnConfirm;
        private Panel pnlButtons;
        private C1FlexGrid grdPaymentDetails;
        private Panel pnlTop;
        private CheckBox chkAll;

        /// <summary>
        /// Frees the designer component container when disposing, then lets the base Form release
        /// the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid is added before the two panels; WinForms docks controls in reverse z-order, so
        /// the top and bottom panels take their strips first and the Fill grid gets the space
        /// between them.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormReactivateDossieDetails));
            btnCancel = new Button();
            btnConfirm = new Button();
            pnlButtons = new Panel();
            grdPaymentDetails = new C1FlexGrid();
            pnlTop = new Panel();
            chkAll = new CheckBox();
            pnlButtons.SuspendLayout();
            ((ISupportInitialize)grdPaymentDetails).BeginInit();
            pnlTop.SuspendLayout();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.BackColor = SystemColors.Control;
            btnCancel.Font = new Font("Segoe UI", 9F);
            btnCancel.ForeColor = Color.Black;
            btnCancel.Location = new Point(10, 13);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(125, 30);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "VOLTAR";
            btnCancel.UseVisualStyleBackColor = false;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // btnConfirm
            // 
            btnConfirm.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            btnConfirm.BackColor = Color.FromArgb(41, 85, 172);
            btnConfirm.FlatStyle = FlatStyle.Flat;
            btnConfirm.Font = new Font("Segoe UI", 9F);
            btnConfirm.ForeColor = Color.White;
            btnConfirm.Location = new Point(185, 13);
            btnConfirm.Name = "btnConfirm";
            btnConfirm.Size = new Size(256, 30);
            btnConfirm.TabIndex = 3;
            btnConfirm.Text = "CONTINUAR";
            btnConfirm.UseVisualStyleBackColor = false;
            btnConfirm.Click += new EventHandler(btnConfirm_Click);
            // 
            // pnlButtons
            // 
            pnlButtons.Controls.Add(btnConfirm);
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Location = new Point(0, 234);
            pnlButtons.Margin = new Padding(2);
            pnlButtons.Name = "pnlButtons";
            pnlButtons.Size = new Size(451, 54);
            pnlButtons.TabIndex = 5;
            // 
            // grdPaymentDetails
            // 
            grdPaymentDetails.BackColor = Color.White;
            grdPaymentDetails.ColumnInfo = "10,1,0,0,0,95,Columns:";
            grdPaymentDetails.Dock = DockStyle.Fill;
            grdPaymentDetails.Location = new Point(0, 42);
            grdPaymentDetails.Margin = new Padding(2);
            grdPaymentDetails.Name = "grdPaymentDetails";
            grdPaymentDetails.Size = new Size(451, 192);
            grdPaymentDetails.StyleInfo = resources.GetString("grdPaymentDetails.StyleInfo");
            grdPaymentDetails.TabIndex = 6;
            // 
            // pnlTop
            // 
            pnlTop.Controls.Add(chkAll);
            pnlTop.Dock = DockStyle.Top;
            pnlTop.Location = new Point(0, 0);
            pnlTop.Name = "pnlTop";
            pnlTop.Size = new Size(451, 42);
            pnlTop.TabIndex = 7;
            // 
            // chkAll
            // 
            chkAll.AutoSize = true;
            chkAll.CheckAlign = ContentAlignment.MiddleRight;
            chkAll.Location = new Point(10, 12);
            chkAll.Name = "chkAll";
            chkAll.Size = new Size(109, 17);
            chkAll.TabIndex = 72;
            chkAll.Text = "Selecionar todos";
            chkAll.UseVisualStyleBackColor = true;
            chkAll.CheckedChanged += new EventHandler(chkAll_CheckedChanged);
            // 
            // FormReactivateDossieDetails
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(451, 288);
            Controls.Add(grdPaymentDetails);
            Controls.Add(pnlTop);
            Controls.Add(pnlButtons);
            Margin = new Padding(2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormReactivateDossieDetails";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Reativação do dossiê - detalhes";
            Load += new EventHandler(FormReactivateDossieDetails_Load);
            pnlButtons.ResumeLayout(false);
            ((ISupportInitialize)grdPaymentDetails).EndInit();
            pnlTop.ResumeLayout(false);
            pnlTop.PerformLayout();
            ResumeLayout(false);
        }
    }
}
