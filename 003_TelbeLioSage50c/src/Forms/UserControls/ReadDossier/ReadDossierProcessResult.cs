/*
 * Lists the outcome of creating clients and documents from a dossier in a grid, and lets the user
 * print the receipts of the rows that succeeded. The caller sets SmartApp, can fill DetailsInfo,
 * and then calls Initialize, which stores the created documents and the provider, builds the rows
 * in LoadData and sets up the columns for that provider in InitColumns. PrintDocument reads the
 * rows back from the grid's data source and sends each receipt to the printer through the
 * application's print settings. InitColumns and PrintDocument both use SmartApp, so it must be set
 * before Initialize runs.
 */
#region Using directives

using C1.Win.FlexGrid;
using NLog;
using S50cPrint22;
using S50cSys22;
using S50cUtil22;
using SmartFramework.Core.Extensions;
using SmartFramework.Core.Helpers;
using SmartFramework.Core.Interfaces;
using SmartFramework.Core.Localization;
using SmartFramework.Sage50c.Helpers;
using SmartFramework.Sage50c.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using VBA;
using TelbeLio.Enums;
using TelbeLio.Sage50c.Helpers;
using TelbeLio.Models;
using TelbeLio.Models.Grid;

#endregion

namespace TelbeLio.Sage50c.Forms.UserControls.ReadDossier
{
	/// <summary>
	/// Shows the result of processing the dossier.
	/// </summary>
	public class ReadDossierProcessResult : UserControl
	{
		#region Private variables
		ISmartApp _sageApp;
		private Panel panelTop;
		private Panel panel_C1general;
		private C1FlexGrid gridMapping;
		private IContainer components;
		private Label label3;

		private PayProvider _provider;
		public List<DocumentsCreated> DocmentsCreated = new List<DocumentsCreated>();
		/// <summary>
		/// Pool of detail rows that LoadData matches by Id; each matching entry gets its Receipt
		/// and Document updated and is added to the row.
		/// </summary>
		public List<GridObjDetail> DetailsInfo = new List<GridObjDetail>();
		#endregion

		#region Constructor
		private GlobalSettings _GlobalSettings = new GlobalSettingsClass();


		public ReadDossierProcessResult()
		{
			InitializeComponent();
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Stays null until LoadData binds a list. If PrintDocument runs before that, the Where
		/// call throws, and its catch shows the error.
		/// </summary>
		public List<ShowResultGridObj> DataGridShowResultData => (List<ShowResultGridObj>)gridMapping.DataSource;

		/// <summary>
		/// Object for working with the Sage50c Application
		/// </summary>
		public ISmartApp SmartApp
		{
			get { return _sageApp; }
			set { _sageApp = value; }
		}

		public PayProvider Provider
		{
			get { return _provider; }
			set { _provider = value; }
		}


		#endregion

		#region Initialize
		/// <summary>
		/// Initialize the Grid for Add or Edit Detail
		/// </summary>
		public void Initialize(List<DocumentsCreated> _DocmentsCreated = null, PayProvider provider = PayProvider.MBWay)
		{
			// Can be null; LoadData then binds an empty list.
			DocmentsCreated = _DocmentsCreated;
			Provider = provider;

			// Rows are bound before InitColumns so that the columns it hides and configures
			// already exist.
			LoadData();
			InitColumns();
		}
		#endregion

		#region Load Datagrid
		/// <summary>
		/// Load data 
		/// </summary>
		public void LoadData()
		{
			// The grid is unbound first, so it stays empty if building the new list throws.
			gridMapping.DataSource = null;
			List<ShowResultGridObj> listaMapping = new List<ShowResultGridObj>();

		

			if (DocmentsCreated != null)
			{
				if (DocmentsCreated.Count > 0)
				{
					// Null entries are skipped.
					DocmentsCreated.Where(x => x != null).ToList().ForEach(documentsCreated => {
						//Preenhco o documento
						ShowResultGridObj data = new ShowResultGridObj()
						{
							ClientID = documentsCreated.ClientID,
							Client = documentsCreated.Client,
							Success = documentsCreated.Success,
							Receipt = documentsCreated.Receipt,
							Document = documentsCreated.Document,
							Value = documentsCreated.Value,
							StatusMessage = documentsCreated.StatusMessage
						};

						// A partir do documento criado preencho os detalhes
						documentsCreated.Documents.ToList().ForEach(detail => { 
							// A detail with no matching Id in DetailsInfo is left out of the row.
							// If two entries share an Id, the first one is used.
							var detailsDocument = DetailsInfo.FirstOrDefault(x=>x.Id== detail.Id);
							if(detailsDocument!=null)
                            {
								detailsDocument.Receipt = detail.Receipt;
								detailsDocument.Document = detail.Document;
								data.Documents.Add(detailsDocument);
							}
						});

						// Two matched details "A" and "B" give "A, B"; with no match the result is
						// an empty string.
						data.DocumentsList = string.Join($", ", data.Documents.Select(x => x.Document).ToArray());

						//Se o documento não estiver preenchido vamos buscar o primeiro
						if (string.IsNullOrEmpty(data.Document) )
						{
							// Only falls back when there is exactly one detail; with several,
							// Document stays empty.
							if (documentsCreated.Documents.Count == 1)
								data.Document = documentsCreated.Documents[0].Document;
						}

						//Configura os status da mensagem
						if(string.IsNullOrEmpty(data.StatusMessage))
						{
							// Order of choice: the existing message, then the receipt, then a
							// fixed success or error text.
							data.StatusMessage = !string.IsNullOrEmpty(documentsCreated.Receipt) ? documentsCreated.Receipt : (documentsCreated.Success ? "cliente criado com sucesso" : "erro ao criar cliente");
						}

						listaMapping.Add(data);
						
					});	
				}

			}
			
			gridMapping.DataSource = listaMapping;
		}
		#endregion

		#region Init columns

		/// <summary>
		/// Define Cols of Grid 
		/// </summary>
		private void InitColumns()
		{
			new PayHelper(SmartApp).SetDataGridBaseSettings(gridMapping, false, false, false, false, false);

			//Esconder colunas que não são necessárias
			foreach (Column column in gridMapping.Cols)
			{
				// Every column except index 0 is hidden. The switch below then sets up the columns
				// to show.
				if (column.Index != 0)
					column.Visible = false;
			}

			//Caregar colunas que estão de acordo com o provider
			switch (Provider)
			{
				// AutopayDebts also shows the list of documents and the value; every other
				// provider shows only the client and the message.
				case PayProvider.AutopayDebts:


					gridMapping.ConfigureColumn("clientid", 0, SmartFramework.Core.Localization.Global.LabelClientID, all: true, align: TextAlignEnum.RightCenter);
					gridMapping.ConfigureColumn("client", 1, SmartFramework.Core.Localization.Global.LabelName, all: true);
					gridMapping.ConfigureColumn("documentslist", 2, SmartFramework.Core.Localization.Global.LabelDocument, all: true);
					// For example, 1234.5 is shown as 1,234.50, with separators that follow the
					// current culture.
					gridMapping.ConfigureColumn("value", 3, SmartFramework.Core.Localization.Global.LabelDocumentValue, all: true, align: TextAlignEnum.RightCenter, format: "#,##0.00");
					gridMapping.ConfigureColumn("statusmessage", 4, TelbeLio.Localization.Global.LabelMessage, all: true);

					break;

				default:
					gridMapping.ConfigureColumn("clientid", 0, SmartFramework.Core.Localization.Global.LabelClientID, all: true, align: TextAlignEnum.RightCenter);
					gridMapping.ConfigureColumn("client", 1, SmartFramework.Core.Localization.Global.LabelName, all: true);
					gridMapping.ConfigureColumn("statusmessage", 2, TelbeLio.Localization.Global.LabelMessage, all: true);
					break;
			}

			gridMapping.ExtendLastCol = true;

			gridMapping.ApplyHeaderWordWrap();


		}
		#endregion

		#region Methods - Print Document

		public void PrintDocument()
		{
			try
			{
				DocumentID docID = new DocumentID();
				// Rebuilt only if the field was cleared.
				_GlobalSettings = _GlobalSettings ?? new GlobalSettingsClass();
				_GlobalSettings.LoadPrintListLabel();

				// Only rows with Success set are printed, each by its Receipt text.
				var dataWithSuccess = DataGridShowResultData.Where(x => x.Success).ToList();

				
				PrintSettingsClass printSetting = new PrintSettingsClass
				{
					AskForPrinter = true,
					UseIssuingOutput = false,
					PrintAction = PrintActionEnum.saPrint
				};
				// Passed by ref below, so whatever each call leaves in it carries over to the next
				// receipt.
				PrintSettings _printSettings = printSetting;
				if (dataWithSuccess.Count > 0)
				{
					foreach (ShowResultGridObj row in dataWithSuccess)
					{
						var receipt = row.Receipt;
						//Processo documento
						docID = new DocumentsHelper(SmartApp).FromString(receipt);

						// The document type is looked up by docID.Doc from the workstation's
						// document list.
						clsLArrayObject _printSettingsList = _GlobalSettings.PrintingManager.GetTransactionPrintSettings(SmartApp.Engine.SystemSettings.WorkstationInfo.Document[docID.Doc], docID.Serie, ref _printSettings, SelectLayoutTypeEnum.saLTList);

						System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

						// A receipt with no print layout is skipped without any message.
						if (_printSettingsList.getCount() > 0)
						{

							var settingToUse = (PrintSettings)_printSettingsList.get_item(0);
							// Only the first setting decides the action: 1 when it prints,
							// otherwise 2. The document number is converted to double.
							var _resp = new SmartAPIPrinter(SmartApp).TransactionItemPDF(docID.Serie, docID.Doc, Convert.ToDouble(docID.Number), settingToUse.PrintAction == PrintActionEnum.saPrint ? 1 : 2, _printSettingsList);
						
							string message = string.Empty;

							if (_resp.Status == HttpStatusCode.OK)
							{
								
								message = Global.InfoReceiptPrinted;
					

							}
							else
							{

								message = $"{Global.ErrorPrintingReceipt}: {receipt}!";
								
								SmartApp.Logger.Error($"{message} serie:{docID.Serie}  doc:{docID.Number}");//Guarda o erro na aplicação


							}

							// One message box is shown for each receipt sent, whether it printed
							// or failed.
							VbMsgBoxResult _result = SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(message, VbMsgBoxStyle.vbOKOnly,
								Global.LblAppName);
						}
					}


				}
				else
				{
					// Shown when no row succeeded, so nothing was printed.
					VbMsgBoxResult _result = SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorNoReceiptsToPrint, VbMsgBoxStyle.vbOKOnly,
						Global.LblAppName);
				}

			


				//A seguir a impressão, retiro a flag
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}
			catch (Exception ex)
			{
				// Any exception ends the whole loop, leaving the remaining receipts unprinted, and
				// resets the cursor.
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				VbMsgBoxResult _result = SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(ex.Message, VbMsgBoxStyle.vbOKOnly,
					Global.LblAppName);
			}
		}

		#endregion

		#region Dispose
		/// <summary>
		/// Dispose objects AFTER draggin a UserControl object to a Form 
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Releases the designer's components only on an explicit dispose.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Designer Generated Code
		/// <summary>
		/// Designer Code
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(ReadDossierProcessResult));
			this.panelTop = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.panel_C1general = new System.Windows.Forms.Panel();
			this.gridMapping = new C1.Win.FlexGrid.C1FlexGrid();
			this.panelTop.SuspendLayout();
			this.panel_C1general.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridMapping)).BeginInit();
			this.SuspendLayout();
			// 
			// panelTop
			// 
			this.panelTop.Controls.Add(this.label3);
			this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(660, 24);
			this.panelTop.TabIndex = 1;

			// 
			// panel_C1general
			// 
			this.panel_C1general.Controls.Add(this.gridMapping);
			this.panel_C1general.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel_C1general.Location = new System.Drawing.Point(0, 24);
			this.panel_C1general.Name = "panel_C1general";
			this.panel_C1general.Size = new System.Drawing.Size(660, 489);
			this.panel_C1general.TabIndex = 2;
			// 
			// gridMapping
			// 
			this.gridMapping.BackColor = System.Drawing.Color.White;
			this.gridMapping.ColumnInfo = "10,1,0,0,0,105,Columns:";
			this.gridMapping.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridMapping.Location = new System.Drawing.Point(0, 0);
			this.gridMapping.Name = "gridMapping";



			this.gridMapping.Size = new System.Drawing.Size(660, 489);
			this.gridMapping.StyleInfo = resources.GetString("gridMapping.StyleInfo");
			this.gridMapping.TabIndex = 1;

			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.label3.Location = new System.Drawing.Point(3, 5);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(198, 15);
			this.label3.TabIndex = 2;
			this.label3.Text = "RelatÃ³rio da obtenção dos Clientes";
			// 
			// ReadDossierProcessResult
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panel_C1general);
			this.Controls.Add(this.panelTop);
			this.Name = "ReadDossierProcessResult";
			this.Size = new System.Drawing.Size(660, 513);
			this.panelTop.ResumeLayout(false);
			this.panelTop.PerformLayout();
			this.panel_C1general.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridMapping)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
