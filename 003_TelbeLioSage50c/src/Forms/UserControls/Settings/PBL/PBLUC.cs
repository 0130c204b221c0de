/*
 * Shows the stored PBL settings in this control and turns the user's edits back into a new
 * PBLSettingsModel. When the control loads, the load routine fills in any missing parts of
 * App.Settings.PBL, copies its values into the controls and the email settings control, and builds
 * the provider sub-control inside pnlProvider. Save reads the controls back into a model, keeps
 * stored values for fields this screen does not edit, takes the provider section from the
 * sub-control, and replaces the shared App.PBL object. SmartApp must be set before the Load event
 * fires, and Save relies on that load having run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SmartFramework.Core.Extensions;
using SmartFramework.Core.Interfaces;
using SmartFramework.Sage50c;
using SmartFramework.Sage50c.Extensions;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Enums;
using TelbeLio.Helpers;
using TelbeLio.Interfaces;
using TelbeLio.Models;
using TelbeLio.Localization;
using TelbeLio.Sage50c.Forms.UserControls.Settings.DD;
using TelbeLio.Sage50c.Helpers;
using SmartFramework.Sage50c.EF;
using System.Diagnostics;
using S50cBO22;
using TelbeLio.Providers.PBL;
using DDHelper = TelbeLio.Helpers.DDHelper;

namespace TelbeLio.Sage50c.Forms.UserControls.Settings.PBL
{
    public partial class PBLUC : UserControl, IUC<PBLSettingsModel>
    {
        /// <summary>
        /// Holds the provider sub-control that LoadControl creates. It stays null until then, so
        /// Save and the single-configuration handler check it before using it.
        /// </summary>
        private UserControl provider = null;

        public PBLUC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set by the host before the control loads; loading, the extra-field query and Save all
        /// use it.
        /// </summary>
        private SmartFramework.Sage50c.Interfaces.ISmartApp _smartApp = null;
        public SmartFramework.Sage50c.Interfaces.ISmartApp SmartApp { get => _smartApp; set { _smartApp = value; } }

        /// <summary>
        /// Builds a new model rather than changing App.Settings.PBL in place; the caller decides
        /// what to do with the result.
        /// </summary>
        public PBLSettingsModel Save()
        {
       
            // LimitReferenceDate uses "30" when the box is empty. Otherwise it parses with the
            // invariant culture, matching the single '.' the key filter allows, and rounds to the
            // nearest even integer, e.g. "12.5" gives 12 and "13.5" gives 14. Text the parse
            // rejects throws FormatException out of Save. The offset unit is cast from the combo
            // position, so the three items must stay in the same order as the DateOffsetUnit
            // values. SingleUseLink, SelectedMethod and Lang are not edited here and are carried
            // over from the stored settings, with literal fallbacks.
            PBLSettingsModel model = new PBLSettingsModel()
            {
                Provider = PayProvider.Ifthenpay.GetDescription(),
                RefEFID = cbPBLRefExtraField.SelectedValue != null ? cbPBLRefExtraField.SelectedValue.ToString() : string.Empty,
                SingleConfiguration = ckbSingleConfig.Checked,
                TypeValidityATMReference = rbDynamic.Checked ? TypeValidityATMReference.Dynamic : TypeValidityATMReference.Definite,
                LimitReferenceDate = Convert.ToInt32(decimal.Parse(string.IsNullOrEmpty(txtDynamic.Text) ? "30" : txtDynamic.Text, CultureInfo.InvariantCulture)),
                Documents = this.documentsUC.Documents,

                Ifthenpay = App.Settings.PBL?.Ifthenpay ?? new PBLIfthenpaySettingsModel(),

                GroupDocumentsByClient = checkBoxGroupDocumentsByClient.Checked,
                RandomRefs = this.rbPBLRefRandom.Checked,
                DueDateFilterStartOffsetValue = (int)numPBLDueDateOffset.Value,
                DueDateFilterStartOffsetUnit = (DateOffsetUnit)cbPBLDueDateOffsetUnit.SelectedIndex,

                SingleUseLink = App.Settings.PBL?.SingleUseLink ?? true,
                SelectedMethod = App.Settings.PBL?.SelectedMethod ?? "2318",
                Lang = App.Settings.PBL?.Lang ?? "Português",
            };

            // With the email section enabled, every email field comes from the email control. An
            // empty template or query falls back to the bundled resource text.
            if(emailSettings.EmailSettingsEnabled)
            {
                model.EmailSendEmail = emailSettings.SendEmail;
                model.EmailCCEmail = emailSettings.SendEmailCopy ? emailSettings.SendEmailCopyEmails : string.Empty;
                model.EmailSubject = !string.IsNullOrEmpty(emailSettings.SendEmailSubject) ? emailSettings.SendEmailSubject : string.Empty;
                model.EmailHtmlTemplate = string.IsNullOrEmpty(emailSettings.EmailTemplate) ? Sage50c.Properties.Resources.emailPBLPayment : emailSettings.EmailTemplate;
                model.EmailTemplateQuery = string.IsNullOrEmpty(emailSettings.EmailTemplateQuery) ? TelbeLio.Properties.Resources.emailDDQuery : emailSettings.EmailTemplateQuery;
                model.DataGridViewConfigurationColumns = emailSettings.DataGridViewConfigurationColumns; //configurações das colunas da data gridview com os clientes
                model.MappingFields = emailSettings.MappingFields; //De Para dos campos do documento fiscal
                model.EmailSendEmailClientDiscounts = emailSettings.SendEmailClientDiscounts;
                model.SystemUserGUID = emailSettings.SystemUserGUID;

                model.RowBackColor = emailSettings.RowBackColor;
                model.AlternateRowBackColor = emailSettings.AlternateRowBackColor;
                model.HeaderRowBackColor = emailSettings.HeaderRowBackColor;
                model.TableBorderColor = emailSettings.TableBorderColor;
                model.BorderWidth = emailSettings.BorderWidth;
                model.BorderStyle = emailSettings.BorderStyle;
                model.AttachTableAsPdf = emailSettings.AttachTableAsPdf;
                model.PdfLayoutID = emailSettings.PdfLayoutID;
                model.EmailForceTls12 = emailSettings.ForceTls12;
            }
            else
            {
                // When the section is disabled, the stored values are kept unchanged. This branch
                // dereferences App.Settings.PBL directly, which the load routine has made
                // non-null. The template query is still taken from the control, or from its
                // resource default.
                model.EmailSendEmail     = App.Settings.PBL.EmailSendEmail;
                model.EmailCCEmail       = App.Settings.PBL.EmailCCEmail;
                model.EmailSubject       = App.Settings.PBL.EmailSubject;
                model.EmailHtmlTemplate  = App.Settings.PBL.EmailHtmlTemplate;
                model.EmailTemplateQuery = string.IsNullOrEmpty(emailSettings.EmailTemplateQuery) ? TelbeLio.Properties.Resources.emailDDQuery : emailSettings.EmailTemplateQuery;
                model.DataGridViewConfigurationColumns = App.Settings.PBL.DataGridViewConfigurationColumns; //configurações das colunas da data gridview com os clientes
                model.MappingFields = App.Settings.PBL.MappingFields; //De Para dos campos do documento fiscal
                model.EmailSendEmailClientDiscounts = App.Settings.PBL.EmailSendEmailClientDiscounts;

                model.RowBackColor = App.Settings.PBL.RowBackColor;
                model.AlternateRowBackColor = App.Settings.PBL.AlternateRowBackColor;
                model.HeaderRowBackColor = App.Settings.PBL.HeaderRowBackColor;
                model.TableBorderColor = App.Settings.PBL.TableBorderColor;
                model.BorderWidth = App.Settings.PBL.BorderWidth;
                model.BorderStyle = App.Settings.PBL.BorderStyle;
                model.AttachTableAsPdf = App.Settings.PBL.AttachTableAsPdf;
                model.PdfLayoutID = App.Settings.PBL.PdfLayoutID;
                model.EmailForceTls12 = App.Settings.PBL.EmailForceTls12;
            }

            // Replaces the shared PBLIfthenpay instance on each save, using the same method
            // literal as the SelectedMethod fallback above.
            App.PBL = new PBLIfthenpay(this.SmartApp, "2318");

            // If the sub-control was never built, for example at design time or after a load
            // failure, the provider section stays as copied from the stored settings or as a new
            // empty model.
            if (provider != null)
            {
                // This relies on the sub-control built in LoadControl implementing IUC of the
                // Ifthenpay model.
                model.Ifthenpay = ((IUC<PBLIfthenpaySettingsModel>) provider).Save();
            }
            return model;
        }

        /// <summary>
        /// Accepts every input; the only checks are the key filter and the parse in Save.
        /// </summary>
        public bool Verify()
        {
            return true;
        }

        private void SettingsEventosFiscaisUC_Load()
        {
            try
            {
                // Skips all loading in the designer, where SmartApp and App settings are not
                // available.
                if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
                {
                    // These three checks fill the settings chain down to the grid list, so the
                    // rest of the load and Save can dereference it without further null checks.
                    if (App.Settings.PBL == null)
                    {
                        App.Settings.PBL = new PBLSettingsModel(); 
                    }

                    if(App.Settings.PBL.Ifthenpay == null)
                    {
                        App.Settings.PBL.Ifthenpay = new PBLIfthenpaySettingsModel();
                    }

                    if(App.Settings.PBL.Ifthenpay.Grid == null)
                    {
                        App.Settings.PBL.Ifthenpay.Grid = new List<PBLIfthenpayGridModel>();
                    }

                    // The version shown is taken from the assembly that contains DDUC.
                    lblPBL.Text = string.Format(Global.ProviderCredentialsSettings, PayProvider.Ifthenpay.GetDescription(),
                        typeof(DD.DDUC).Assembly.GetName().Version);

                    this.documentsUC.SmartApp = this.SmartApp;

                    emailSettings.SmartApp = this.SmartApp;
                    emailSettings.ReportModule = ReportModule.PayByLink;
                    // The email control gets its SmartApp and report module before LoadControl.
                    // Its individual values are filled further down.
                    emailSettings.LoadControl();

                    // This must be set before LoadControl, which passes its inverse to the
                    // provider constructor. The CheckedChanged handler fired by this assignment
                    // finds provider still null on first load and does nothing.
                    this.ckbSingleConfig.Checked = App.Settings.PBL.SingleConfiguration;

                    this.cbTypePayment.DisplayMember = "Description";
                    this.cbTypePayment.ValueMember = "Value";
                    // Binds a one-item list and then disables the combo, so the provider cannot be
                    // changed from this screen.
                    this.cbTypePayment.DataSource = new[]
                    {
                        new { Description = PayProvider.Ifthenpay.GetDescription(), Value = PayProvider.Ifthenpay.GetDescription() }
                    };
                    this.cbTypePayment.SelectedIndex = 0;
                    this.cbTypePayment.Enabled = false;

                    // The stored RefEFID is the ID string that Save writes from SelectedValue, so
                    // the two round-trip.
                    this.LoadExtraField(cbPBLRefExtraField, App.Settings.PBL.RefEFID);


                    this.txtDynamic.Text = App.Settings.PBL.LimitReferenceDate.ToString();

                    // Visible
                    LoadControl();

                    // The documents control gets the source and destination document lists plus
                    // the stored document settings for this provider.
                    this.documentsUC.LoadData(PayProvider.Ifthenpay, new DDHelper(this.SmartApp).GetListSourceDocuments(1, false), new DDHelper(this.SmartApp).GetListDestinationDocuments(App.ListDDTransDocType, App.ListDDTransactionNatureID), App.Settings.PBL.Documents);

                    this.checkBoxGroupDocumentsByClient.Checked = App.Settings.PBL.GroupDocumentsByClient;

                    // Both radios are set explicitly because the stored flag may be false while
                    // the designer default is Random.
                    this.rbPBLRefRandom.Checked = App.Settings.PBL.RandomRefs;
                    this.rbPBLRefSequential.Checked = !App.Settings.PBL.RandomRefs;

                    // The numeric control accepts -9999 to 9999. A stored value outside that
                    // range, or a unit index past the three items, throws and lands in the catch
                    // below.
                    this.numPBLDueDateOffset.Value = (decimal)App.Settings.PBL.DueDateFilterStartOffsetValue;
                    this.cbPBLDueDateOffsetUnit.SelectedIndex = (int)App.Settings.PBL.DueDateFilterStartOffsetUnit;

                    this.emailSettings.SendEmail = App.Settings.PBL.EmailSendEmail;
                    // The copy option is considered on exactly when a CC address list was stored.
                    // An empty subject falls back to the localized PBL subject.
                    this.emailSettings.SendEmailCopy = !string.IsNullOrEmpty(App.Settings.PBL.EmailCCEmail);
                    this.emailSettings.SendEmailCopyEmails = App.Settings.PBL.EmailCCEmail;
                    this.emailSettings.SendEmailSubject = !string.IsNullOrEmpty(App.Settings.PBL.EmailSubject) ?
                        App.Settings.PBL.EmailSubject : Global.EmailSubjectPBL;
                    this.emailSettings.EmailTemplate = string.IsNullOrEmpty(App.Settings.PBL.EmailHtmlTemplate) ?
                        Sage50c.Properties.Resources.emailPBLPayment : App.Settings.PBL.EmailHtmlTemplate;
                    this.emailSettings.EmailTemplateDefault = Sage50c.Properties.Resources.emailPBLPayment;
                    this.emailSettings.EmailTemplateQueryDefault = TelbeLio.Properties.Resources.emailDDQuery;
                    this.emailSettings.EmailTemplateQuery = App.Settings.PBL.EmailTemplateQuery;
                    // Mapping fields always start from the application defaults, not the stored
                    // ones; Save then writes whatever the control holds.
                    this.emailSettings.MappingFields = App.DefaultMappingFields; //Valores de De Para para emails
                    this.emailSettings.DataGridViewConfigurationColumns = App.Settings.PBL.DataGridViewConfigurationColumns;
                    // If no user GUID was stored, the current engine user is used.
                    this.emailSettings.SystemUserGUID = string.IsNullOrEmpty(App.Settings.PBL.SystemUserGUID) ? this.SmartApp.Engine.SystemSettings.User.SystemUserGUID : App.Settings.PBL.SystemUserGUID;
                    this.emailSettings.SendEmailClientDiscounts = App.Settings.PBL.EmailSendEmailClientDiscounts;
                    this.emailSettings.RowBackColor = App.Settings.PBL.RowBackColor;
                    this.emailSettings.AlternateRowBackColor = App.Settings.PBL.AlternateRowBackColor;
                    this.emailSettings.HeaderRowBackColor = App.Settings.PBL.HeaderRowBackColor;
                    this.emailSettings.TableBorderColor = App.Settings.PBL.TableBorderColor;
                    this.emailSettings.BorderWidth = App.Settings.PBL.BorderWidth;
                    this.emailSettings.BorderStyle = App.Settings.PBL.BorderStyle;
                    this.emailSettings.AttachTableAsPdf = App.Settings.PBL.AttachTableAsPdf;
                    this.emailSettings.PdfLayoutID = App.Settings.PBL.PdfLayoutID;
                    this.emailSettings.ForceTls12 = App.Settings.PBL.EmailForceTls12;

                    // Any other value leaves the designer default, with Definite checked and the
                    // text box hidden. Checking Definite unchecks rbDynamic in the same panel, and
                    // that change hides the text box through the handler.
                    switch (App.Settings.PBL.TypeValidityATMReference)
                    {
                        case TypeValidityATMReference.Definite:
                            this.rbDefinite.Checked = true;
                            break;
                        case TypeValidityATMReference.Dynamic:
                            this.rbDynamic.Checked = true;
                            // The direct call shows the text box even when rbDynamic was already
                            // checked and no CheckedChanged event fired.
                            PBLRefType_CheckedChanged(this.rbDynamic, null);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The full detail, including the inner message and stack trace, goes only to the
                // log; the user sees a generic error. Controls filled before the failure keep
                // their values.
                var errorMsg = "PBLUC.Load: " + ex.Message +
                    "\n\nInnerException: " + ((ex.InnerException != null) ? ex.InnerException.Message : string.Empty) +
                    "\n\nStackTrace: " + ex.StackTrace +
                    "\n\nUm ecrã de ajuda dá instruções para enviar a mensagem de erro.";
                this.SmartApp.Logger.Error(errorMsg);

                var errorMessage = MessageBox.Show(SmartFramework.Core.Localization.Global.ErrorGeneric);
            }
        }

        /// <summary>
        /// Rebuilds the provider sub-control from the stored grid. Its workstation option starts as
        /// the inverse of the single-configuration box.
        /// </summary>
        private void LoadControl()
        {
            // Clearing first leaves only the newly built provider in the panel.
            pnlProvider.Controls.Clear();

            provider = new PBLIfthenpayUC(SmartApp, App.Settings.PBL.Ifthenpay.Grid, !ckbSingleConfig.Checked);
            provider.Dock = DockStyle.Fill;

            pnlProvider.Dock = DockStyle.Fill;
            pnlProvider.Controls.Add(provider);

            // Applies the current checkbox state to the new sub-control right away, without
            // waiting for a CheckedChanged event.
            ckbSingleConfig_CheckedChanged(null, null);
        }

        private void cbTypePayment_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void ckbSingleConfig_CheckedChanged(object sender, EventArgs e)
        {
            // Hides the workstation part of the provider control while a single configuration is
            // selected. This relies on the provider implementing IMBUC.
            if (provider != null)
            {
                ((IMBUC)provider).WorkstationVisible(!ckbSingleConfig.Checked);
            }
        }

        /// <summary>
        /// Control keys such as backspace always pass. Other keys must be a digit or '.'.
        /// </summary>
        private void _Number_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar))
            {
                if (!Char.IsDigit(e.KeyChar) && e.KeyChar != '.')
                {
                    e.Handled = true;
                }
            }

            // Allows only one decimal point, e.g. with "12.5" in the box a second '.' is
            // swallowed.
            if (e.KeyChar == '.')
            {
                if ((sender as TextBox).Text.IndexOf('.') > -1)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Binds the combo to the extra-field list sorted by ID, then chooses what to select. A
        /// numeric stored selection wins. Otherwise the helper's ensured ID is used if it is
        /// positive, and failing that an entry described "pbl_ref" with any casing.
        /// </summary>
        private void LoadExtraField(ComboBox cb, string selection)
        {
            var userFields = (from c in SmartApp.DTO.Query<ConfExtraField>("ConfExtraField", null, 30).Cast<ConfExtraField>()

                              select new
                              {
                                  Description = c.Description,
                                  ExtraFieldID = c.ExtraFieldID
                              }).OrderBy(k => k.ExtraFieldID).ToList();

            cb.DisplayMember = "Description";
            cb.ValueMember = "ExtraFieldID";
            cb.DataSource = userFields;

            long? selectedExtraField = null;

            // Selected extra field
            if (!string.IsNullOrEmpty(selection))
            {
                long selectionNumber;

                // Non-numeric text, such as "abc", is treated like no selection and goes to the
                // fallbacks.
                if(long.TryParse(selection, out selectionNumber))
                {
                    selectedExtraField = selectionNumber;
                }
            }

            if (selectedExtraField == null)
            {
                int refExtraFieldID = new PBLHelper(this.SmartApp).EnsureRefExtraFieldId();

                if(refExtraFieldID > 0)
                {
                    selectedExtraField = refExtraFieldID;

                    // After the helper call, the list is queried again and rebound, so the
                    // selection is made against a freshly read set of fields.
                    var userFields2 = (from c in SmartApp.DTO.Query<ConfExtraField>("ConfExtraField", null, 30).Cast<ConfExtraField>()

                                      select new
                                      {
                                          Description = c.Description,
                                          ExtraFieldID = c.ExtraFieldID
                                      }).OrderBy(k => k.ExtraFieldID).ToList();

                    cb.DataSource = userFields2;
                }
                else
                {
                    var defaultUserField = userFields.FirstOrDefault(c => String.Equals(c.Description, "pbl_ref", StringComparison.OrdinalIgnoreCase));

                    if (defaultUserField != null)
                    {
                        selectedExtraField = defaultUserField.ExtraFieldID;
                    }
                }
            }

            if (selectedExtraField != null)
            {
                // The cast to long matches the ExtraFieldID values bound as ValueMember.
                cb.SelectedValue = (long)selectedExtraField;
            }
        }

        /// <summary>
        /// Wired to the control's Load event in the designer code.
        /// </summary>
        private void PBLUC_Load(object sender, EventArgs e)
        {
            SettingsEventosFiscaisUC_Load();
        }

        /// <summary>
        /// Wired only to rbDynamic, so the text box is shown exactly while dynamic validity is
        /// selected.
        /// </summary>
        private void PBLRefType_CheckedChanged(object sender, EventArgs e)
        {
            var rb = (RadioButton)sender;

            this.txtDynamic.Visible = rb.Checked;
        }

        private void documentsUC_Load(object sender, EventArgs e)
        {

        }
    }
}
