/*
 * Lets a user pick a SEPA direct-debit XML file and turns it into a stored direct-debit header
 * with one detail row per chosen pending document. ParseAndDisplayFile reads and deserializes the
 * file and rejects it if a header already holds its MsgId. It also sums instructed amounts per
 * customer ID taken from each transaction's EndToEndId. LoadGridFromParsedCustomers loads those
 * customers' pending documents and pre-checks, per customer, a subset matching the XML amount to
 * the cent, chosen by SelectDetailsForAmount. Confirming shows a summary and, on yes,
 * InsertDDHeaderFromXml writes the header, the XML and the details.
 */
using App.Documents;
using S50cCore22;
using SmartFramework.Core.Extensions;
using SmartFramework.Core.Utilities;
using TelbeLio.Enums;
using TelbeLio.Helpers;
using TelbeLio.Models;
using TelbeLio.Models.DirectDebitTransaction;
using TelbeLio.Models.Grid;
using TelbeLio.Sage50c.Forms.UserControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SmartFramework.Sage50c.Interfaces;

namespace TelbeLio.Sage50c.Forms.Extra
{
    public class FormImportDDDossier : Form
    {
        private readonly ISmartApp _smartApp;

        /// <summary>
        /// Set together with the next two fields, only after a file passes every check in
        /// ParseAndDisplayFile; while it is null, BtnConfirmar_Click does nothing.
        /// </summary>
        private Document _parsedDocument;
        private string _parsedXmlContent;
        private string _parsedFilePath;

        private IContainer components;
        private Panel panelTop;
        private Button btnProcurar;
        private Label lblFicheiro;
        private Label lblResumo;
        private Label lblInfo;
        private Panel panelBottom;
        private Button btnConfirmar;
        private Button btnCancelar;
        private NewDossierGrid dossierGridPendentes;

        /// <summary>
        /// Maps each customer ID parsed from a transaction's EndToEndId to the sum of its
        /// instructed amounts, so repeated IDs add up: transactions of 10.00 and 5.50 for customer
        /// 42 give 42 → 15.50.
        /// </summary>
        private Dictionary<int, decimal> _detectedCustomers = new Dictionary<int, decimal>();

        public FormImportDDDossier()
        {
            InitializeComponent();
        }

        public FormImportDDDossier(ISmartApp smartApp) : this()
        {
            _smartApp = smartApp;
        }

        /// <summary>
        /// The grid is wired here because InitializeComponent leaves SmartApp null and the match
        /// action hidden; confirm stays disabled until a file loads or documents are added by hand.
        /// </summary>
        private void FormImportDDDossier_Load(object sender, EventArgs e)
        {
            dossierGridPendentes.SmartApp = _smartApp;
            dossierGridPendentes.Provider = PayProvider.Sage50c;
            dossierGridPendentes.GridType = GridType.Pending;
            dossierGridPendentes.ShowMatchAction = true;
            dossierGridPendentes.MatchActionRequested += DossierGridPendentes_MatchActionRequested;
            btnConfirmar.Enabled = false;
        }

        /// <summary>
        /// Opens document selection for the clicked row's customer; only an OK result adds the
        /// chosen documents, refreshes the grid and enables confirm.
        /// </summary>
        private void DossierGridPendentes_MatchActionRequested(object sender, GridObjDetail e)
        {
            using (var form = new FormSelectSageDocuments(_smartApp, (long)e.CustomerID))
            {
                if (form.ShowDialog() != DialogResult.OK) return;
                dossierGridPendentes.AddManualDocuments(form.SelectedDocuments);
                dossierGridPendentes.RefreshGrid();
                btnConfirmar.Enabled = true;
            }
        }

        private void BtnProcurar_Click(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog())
            {
                dlg.Filter = "XML SEPA (*.xml)|*.xml";
                if (dlg.ShowDialog() != DialogResult.OK) return;
                ParseAndDisplayFile(dlg.FileName);
            }
        }

        private void BtnConfirmar_Click(object sender, EventArgs e)
        {
            if (_parsedDocument == null) return;

            // Documents the grid will process, grouped by customer; no group with any document
            // aborts with a warning before anything is written.
            var manualDocuments = dossierGridPendentes.GetDocumentToProcess();

            if (manualDocuments == null || manualDocuments.Sum(x => x.Documents.Count) == 0)
            {
                _smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(
                    "Não existem documentos disponíveis para este ficheiro XML.",
                    VBA.VbMsgBoxStyle.vbExclamation, "Smart PayShare");
                return;
            }

            var pmtInf = _parsedDocument.CstmrDrctDbtInitn.PmtInf.First();
            // Pending total of the documents taken from the grid, shown in the summary next to
            // parsedTotal, the sum of the XML amounts, so the user can compare them.
            decimal xmlTotal = (decimal)manualDocuments.Sum(x => x.Documents.Sum(d => d.DocumentPendingAmmount));
            decimal parsedTotal = _detectedCustomers.Values.Sum();

            // Clientes sem match na grelha
            var unmatched = _detectedCustomers.Keys
                .Where(id => !manualDocuments.Any(x => (int)x.CustomerID == id && x.Documents.Count > 0))
                .ToList();
            // A detected customer counts as unassociated when no grid group with its ID has at
            // least one document; the line is left out of the summary when every customer matched.
            string unmatchedInfo = unmatched.Count == 0
                ? string.Empty
                : $"   • Clientes por associar: {unmatched.Count}\r\n";

            string msg = "Ficheiro:\r\n" + Path.GetFileName(_parsedFilePath) + "\r\n\r\n" +
                         $"Data de Cobrança: {pmtInf.ReqdColltnDt}\r\n" +
                         $"Clientes detetados: {_detectedCustomers.Count} (no XML)\r\n" +
                         $"Total detetado no XML: {parsedTotal:C2}\r\n" +
                         $"Total dos documentos na grelha: {xmlTotal:C2}\r\n" +
                         unmatchedInfo;

            // Nothing is written unless the user answers yes.
            if (_smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(msg, VBA.VbMsgBoxStyle.vbYesNo, "Smart PayShare") != VBA.VbMsgBoxResult.vbYes)
                return;

            // On failure the error is logged and shown and the form stays open with its parsed
            // state, so the user can confirm again.
            try
            {
                int id = InsertDDHeaderFromXml(_parsedDocument, _parsedXmlContent, manualDocuments);
                _smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(
                    $"Importação concluída com sucesso!\r\nID de importação: {id}",
                    VBA.VbMsgBoxStyle.vbInformation, "Smart PayShare");
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                _smartApp.LogController.RegisterError(ex);
                _smartApp.Logger.Error(ex);
                _smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice("Erro na importação: " + ex.Message, VBA.VbMsgBoxStyle.vbExclamation, "Smart PayShare");
            }
        }

        private void BtnCancelar_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Every failed check shows a message and returns before the parsed document, content and
        /// path are replaced, so a rejected file does not become the one confirm acts on.
        /// </summary>
        private void ParseAndDisplayFile(string filePath)
        {
            string xmlContent;
            try
            {
                xmlContent = File.ReadAllText(filePath);
            }
            catch (Exception ex)
            {
                _smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice("Erro ao ler o ficheiro:\r\n" + ex.Message, VBA.VbMsgBoxStyle.vbExclamation, "Smart PayShare");
                return;
            }

            // Only the first PmtInf block is used, here and later in confirm and insert; the file
            // must have a group header and at least one transaction in that block.
            Document parsedDocument = XMLStringSerializer.XmlDeserializeFromString<Document>(xmlContent);
            var pmtInf = parsedDocument?.CstmrDrctDbtInitn?.PmtInf?.FirstOrDefault();

            if (parsedDocument?.CstmrDrctDbtInitn?.GrpHdr == null ||
                pmtInf?.DrctDbtTxInf == null ||
                pmtInf.DrctDbtTxInf.Count == 0)
            {
                _smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice("O ficheiro XML não é válido ou não contém documentos SEPA.", VBA.VbMsgBoxStyle.vbExclamation, "Smart PayShare");
                return;
            }

            string msgId = parsedDocument.CstmrDrctDbtInitn.GrpHdr.MsgId;

            // An empty MsgId skips the duplicate check; any positive ID means a header already
            // holds this message.
            int? existingId = !string.IsNullOrEmpty(msgId)
                ? new SQL(_smartApp).GetHeaderIDByMessageId(msgId)
                : null;

            if (existingId.HasValue && existingId.Value > 0)
            {
                _smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice($"Este ficheiro já foi importado (ID {existingId.Value}, mensagem {msgId}).", VBA.VbMsgBoxStyle.vbExclamation, "Smart PayShare");
                return;
            }

            // Rebuilt for each file that passes the duplicate check; transactions whose EndToEndId
            // is missing or not an integer are skipped, and a missing amount counts as 0.
            _detectedCustomers = new Dictionary<int, decimal>();

            foreach (var tx in pmtInf.DrctDbtTxInf)
            {
                if (int.TryParse(tx.PmtId?.EndToEndId, out int sageClientId))
                {
                    decimal amount = tx.InstdAmt?.Value ?? 0m;
                    _detectedCustomers[sageClientId] = _detectedCustomers.TryGetValue(sageClientId, out decimal existing) ? existing + amount : amount;
                }
            }

            if (_detectedCustomers.Count == 0)
            {
                _smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice("Não foi possível identificar nenhum cliente válido no ficheiro XML.", VBA.VbMsgBoxStyle.vbExclamation, "Smart PayShare");
                return;
            }

            // Stored only now that the file has a header, transactions, no earlier import and at
            // least one customer.
            _parsedDocument = parsedDocument;
            _parsedXmlContent = xmlContent;
            _parsedFilePath = filePath;

            lblFicheiro.Text = filePath;
            lblResumo.Text = $"Ref: {msgId}   |   Cobrança: {pmtInf.ReqdColltnDt}   |   Clientes: {_detectedCustomers.Count}";

            LoadGridFromParsedCustomers();
        }

        /// <summary>
        /// Carrega na grelha os documentos dos clientes detetados no ficheiro e seleciona,
        /// por cliente, os documentos cujo total corresponde ao valor do XML.
        /// </summary>
        private void LoadGridFromParsedCustomers()
        {
            // The grid is asked for pending documents of the detected customers only.
            var filter = new NewDossierFilterModel
            {
                Customer = _detectedCustomers.Keys.ToList()
            };

            dossierGridPendentes.GetData(
                filter,
                new List<GridObj>(),
                PayProvider.Sage50c,
                processing: true,
                newDossie: true
            );

            var details = dossierGridPendentes.DataSource ?? new List<GridObjDetail>();

            foreach (var customerId in _detectedCustomers.Keys)
            {
                // Each customer's rows are matched separately against that customer's XML total.
                var customerDetails = details.Where(x => (int)x.CustomerID == customerId).ToList();
                var selectedCustomerDetails = SelectDetailsForAmount(
                    customerDetails,
                    _detectedCustomers[customerId]);

                // When no exact subset exists the customer's rows stay unchecked, leaving the
                // match to the user through the match action.
                selectedCustomerDetails?.ForEach(d => d.Check = true);
            }

            dossierGridPendentes.RefreshGrid();
            btnConfirmar.Enabled = true;
        }

        /// <summary>
        /// Escolhe os documentos do cliente cujo valor pendente soma exatamente o total do XML (em cêntimos).
        /// Devolve null quando não existe combinação exata ou quando o volume excede os limites de pesquisa.
        /// </summary>
        private static List<GridObjDetail> SelectDetailsForAmount(
            List<GridObjDetail> details,
            decimal amount)
        {
            if (details == null || details.Count == 0)
                return null;

            // Works in whole cents so sums compare exactly; 12.345 rounds away from zero to 1235,
            // and a zero or negative target selects nothing.
            long targetCents = (long)Math.Round(amount * 100m, MidpointRounding.AwayFromZero);
            if (targetCents <= 0)
                return null;

            // Documents with zero or negative pending cents can never help reach the target and
            // are dropped.
            var candidates = details
                .Select(d => new
                {
                    Item = d,
                    Cents = (long)Math.Round((decimal)d.DocumentPendingAmmount * 100m, MidpointRounding.AwayFromZero)
                })
                .Where(x => x.Cents > 0)
                .ToList();

            // If all remaining documents together equal the target, all are taken without
            // searching.
            long totalCents = candidates.Sum(x => x.Cents);
            if (totalCents == targetCents)
                return candidates.Select(x => x.Item).ToList();

            // The search is skipped above 25 candidates or a target of 5,000,000 cents, and when
            // the target exceeds the sum of every candidate, since no subset can reach it.
            if (candidates.Count > 25 || targetCents > 5000000 || targetCents > totalCents)
                return null;

            // reachableSums[i] holds every sum up to the target that some subset of the first i
            // candidates reaches; reachableSums[0] is {0}.
            var reachableSums = new List<HashSet<long>> { new HashSet<long> { 0 } };

            foreach (var candidate in candidates)
            {
                var previous = reachableSums[reachableSums.Count - 1];
                // Copying the previous set keeps the sums that leave this candidate out; sums
                // above the target are never added, which keeps the sets small.
                var next = new HashSet<long>(previous);
                foreach (long sum in previous)
                {
                    long newSum = sum + candidate.Cents;
                    if (newSum <= targetCents)
                        next.Add(newSum);
                }
                reachableSums.Add(next);
            }

            if (!reachableSums[candidates.Count].Contains(targetCents))
                return null;

            var selected = new List<GridObjDetail>();
            long remaining = targetCents;
            // Walks back from the last candidate: if remaining is not reachable without candidate
            // i, that candidate must be taken. With cents 300, 500, 200 and target 700, 700 is not
            // in set 2 {0,300,500}, so take 200; 500 is not in set 1 {0,300}, so take 500; 0 is in
            // set 0, so 300 is skipped.
            for (int i = candidates.Count; i >= 1; i--)
            {
                if (!reachableSums[i - 1].Contains(remaining))
                {
                    selected.Add(candidates[i - 1].Item);
                    remaining -= candidates[i - 1].Cents;
                }
            }

            return selected;
        }

        /// <summary>
        /// Header amounts come from the grid documents, not the XML; the header reference falls
        /// back to the file name without extension when PmtInfId is empty.
        /// </summary>
        private int InsertDDHeaderFromXml(Document doc, string xmlContent, List<GridObj> allGrids)
        {
            var pmtInf = doc.CstmrDrctDbtInitn.PmtInf.First();

            double totalAmount = allGrids.Sum(x => x.Documents.Sum(d => d.DocumentPendingAmmount));
            double totalDiscount = allGrids.Sum(x => x.Documents.Sum(d => d.DocumentPendingAmmountWithDiscount));

            SQL sql = new SQL(_smartApp);

            int headerId = sql.InsertDDHeader(
                pmtInf.ReqdColltnDt,
                totalAmount,
                string.Empty,
                string.Empty,
                string.IsNullOrEmpty(pmtInf.PmtInfId) ? Path.GetFileNameWithoutExtension(_parsedFilePath) : pmtInf.PmtInfId,
                PayProvider.Sage50c,
                (byte)1,
                totalAmount,
                totalDiscount);

            // The XML is saved both encrypted with CryptoUtility and as read, together with the
            // MsgId that ParseAndDisplayFile checks for duplicates.
            sql.UpdateDDHeaderXML(headerId, SmartFramework.Core.Utilities.CryptoUtility.Encrypt(xmlContent, SmartFramework.Core.Utilities.CryptoUtility.GenericKey), xmlContent, doc.CstmrDrctDbtInitn.GrpHdr.MsgId);

            // If any detail insert throws, the header created above is deleted and the exception
            // rethrown to BtnConfirmar_Click.
            try
            {
                foreach (var grid in allGrids)
                {
                    foreach (var doc2 in grid.Documents)
                    {
                        int detailId = sql.InsertDDDetail(
                            headerId,
                            doc2.Document,
                            doc2.DocumentPendingAmmount,
                            Convert.ToInt64(grid.CustomerID),
                            doc2.TransSerial,
                            doc2.TransDocument,
                            doc2.TransDocNumber ?? 0,
                            doc2.CashDiscountTermID,
                            doc2.DiscountDaysPastDue,
                            doc2.DiscountPercent,
                            doc2.DiscountAmount,
                            doc2.DocumentPendingAmmount,
                            doc2.DocumentPendingAmmountWithDiscount);

                        // Each grid document keeps the ID of the detail row created for it.
                        doc2.Id = detailId;
                    }
                }
            }
            catch
            {
                sql.DeleteDDHeader(headerId);
                throw;
            }

            return headerId;
        }

        /// <summary>
        /// Disposes the designer container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the grid fills the space between the top panel with the file button and
        /// labels and the bottom panel with confirm and cancel; control names and texts come from
        /// StringResources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormImportDDDossier));
            panelTop = new Panel();
            lblInfo = new Label();
            lblResumo = new Label();
            lblFicheiro = new Label();
            btnProcurar = new Button();
            panelBottom = new Panel();
            btnConfirmar = new Button();
            btnCancelar = new Button();
            dossierGridPendentes = new NewDossierGrid();
            panelTop.SuspendLayout();
            panelBottom.SuspendLayout();
            SuspendLayout();
            // 
            // panelTop
            // 
            panelTop.Controls.Add(lblInfo);
            panelTop.Controls.Add(lblResumo);
            panelTop.Controls.Add(lblFicheiro);
            panelTop.Controls.Add(btnProcurar);
            panelTop.Dock = DockStyle.Top;
            panelTop.Location = new Point(0, 0);
            panelTop.Margin = new Padding(4, 4, 4, 4);
            panelTop.Name = StringResources.ReadString(49484);
            panelTop.Padding = new Padding(16, 15, 16, 10);
            panelTop.Size = new Size(1333, 209);
            panelTop.TabIndex = 0;
            // 
            // lblInfo
            // 
            lblInfo.AutoSize = true;
            lblInfo.ForeColor = Color.DimGray;
            lblInfo.Location = new Point(20, 103);
            lblInfo.Margin = new Padding(4, 0, 4, 0);
            lblInfo.MaximumSize = new Size(1280, 0);
            lblInfo.Name = StringResources.ReadString(49501);
            lblInfo.Size = new Size(1267, 85);
            lblInfo.TabIndex = 3;
            lblInfo.Text = resources.GetString(StringResources.ReadString(49544));
            // 
            // lblResumo
            // 
            lblResumo.AutoSize = true;
            lblResumo.Location = new Point(20, 76);
            lblResumo.Margin = new Padding(4, 0, 4, 0);
            lblResumo.Name = StringResources.ReadString(49597);
            lblResumo.Size = new Size(0, 17);
            lblResumo.TabIndex = 2;
            // 
            // lblFicheiro
            // 
            lblFicheiro.AutoSize = true;
            lblFicheiro.Location = new Point(211, 31);
            lblFicheiro.Margin = new Padding(4, 0, 4, 0);
            lblFicheiro.Name = StringResources.ReadString(49622);
            lblFicheiro.Size = new Size(191, 17);
            lblFicheiro.TabIndex = 1;
            lblFicheiro.Text = StringResources.ReadString(49653);
            // 
            // btnProcurar
            // 
            btnProcurar.BackColor = Color.FromArgb(41, 85, 172);
            btnProcurar.FlatStyle = FlatStyle.Flat;
            btnProcurar.ForeColor = Color.White;
            btnProcurar.Location = new Point(20, 15);
            btnProcurar.Margin = new Padding(4, 4, 4, 4);
            btnProcurar.Name = StringResources.ReadString(49708);
            btnProcurar.Size = new Size(183, 48);
            btnProcurar.TabIndex = 0;
            btnProcurar.Text = StringResources.ReadString(49735);
            btnProcurar.UseVisualStyleBackColor = false;
            btnProcurar.Click += BtnProcurar_Click;
            // 
            // panelBottom
            // 
            panelBottom.Controls.Add(btnConfirmar);
            panelBottom.Controls.Add(btnCancelar);
            panelBottom.Dock = DockStyle.Bottom;
            panelBottom.Location = new Point(0, 775);
            panelBottom.Margin = new Padding(4, 4, 4, 4);
            panelBottom.Name = StringResources.ReadString(49770);
            panelBottom.Size = new Size(1333, 74);
            panelBottom.TabIndex = 2;
            // 
            // btnConfirmar
            // 
            btnConfirmar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnConfirmar.BackColor = Color.FromArgb(41, 85, 172);
            btnConfirmar.FlatStyle = FlatStyle.Flat;
            btnConfirmar.ForeColor = Color.White;
            btnConfirmar.Location = new Point(1083, 16);
            btnConfirmar.Margin = new Padding(4, 4, 4, 4);
            btnConfirmar.Name = StringResources.ReadString(49793);
            btnConfirmar.Size = new Size(231, 43);
            btnConfirmar.TabIndex = 1;
            btnConfirmar.Text = StringResources.ReadString(49812);
            btnConfirmar.UseVisualStyleBackColor = false;
            btnConfirmar.Click += BtnConfirmar_Click;
            // 
            // btnCancelar
            // 
            btnCancelar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCancelar.Location = new Point(841, 16);
            btnCancelar.Margin = new Padding(4, 4, 4, 4);
            btnCancelar.Name = StringResources.ReadString(49843);
            btnCancelar.Size = new Size(183, 43);
            btnCancelar.TabIndex = 0;
            btnCancelar.Text = StringResources.ReadString(15842);
            btnCancelar.UseVisualStyleBackColor = true;
            btnCancelar.Click += BtnCancelar_Click;
            // 
            // dossierGridPendentes
            // 
            dossierGridPendentes.Dock = DockStyle.Fill;
            dossierGridPendentes.GridType = GridType.Pending;
            dossierGridPendentes.Location = new Point(0, 209);
            dossierGridPendentes.Margin = new Padding(5, 5, 5, 5);
            dossierGridPendentes.Name = StringResources.ReadString(49862);
            dossierGridPendentes.Provider = default(PayProvider);
            dossierGridPendentes.ShowMatchAction = false;
            dossierGridPendentes.Size = new Size(1333, 566);
            dossierGridPendentes.SmartApp = null;
            dossierGridPendentes.TabIndex = 1;
            // 
            // FormImportDDDossier
            // 
            AutoScaleDimensions = new SizeF(8f, 16f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1333, 849);
            Controls.Add(dossierGridPendentes);
            Controls.Add(panelBottom);
            Controls.Add(panelTop);
            Margin = new Padding(4, 4, 4, 4);
            MinimizeBox = false;
            MinimumSize = new Size(927, 481);
            Name = StringResources.ReadString(49893);
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = StringResources.ReadString(49932);
            Load += FormImportDDDossier_Load;
            panelTop.ResumeLayout(false);
            panelTop.PerformLayout();
            panelBottom.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
