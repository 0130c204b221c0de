/*
 * Edits the Multibanco payment settings: it fills its controls from App.Settings.MB when the
 * control loads and builds a new MBSettingsModel from them in Save. The Load event runs LoadData,
 * which needs SmartApp set beforehand, because it queries extra fields, documents and the current
 * user through it. The provider combo box drives CbProviders_SelectedIndexChanged, which puts a
 * provider-specific editor into pnlProvider and keeps it in _mBProviderUC. Save later casts that
 * same instance to the matching settings interface, so the editor on screen must belong to the
 * provider that is selected when Save runs. The single-configuration check box is applied to
 * whichever editor is shown.
 */
using SmartFramework.Core.Extensions;
using SmartFramework.Core.Interfaces;
using SmartFramework.Core.Localization;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Enums;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Enums;
using TelbeLio.Helpers;
using TelbeLio.Interfaces;
using TelbeLio.Models;
using TelbeLio.Providers.MB;
using TelbeLio.Sage50c.Forms.UserControls.Settings.DD;
using TelbeLio.Sage50c.Helpers;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DDHelper = TelbeLio.Helpers.DDHelper;

namespace TelbeLio.Sage50c.Forms.UserControls.Settings.MB
{
    public partial class MBUC : UserControl, IUC<MBSettingsModel>
    {
        /// <summary>
        /// Provider editor currently hosted in pnlProvider; replaced on every provider change and
        /// read back by Save and by the check box handler.
        /// </summary>
        private UserControl _mBProviderUC;
        private ISmartApp _smartApp;

        public MBUC()
        {
            // Only builds the layout; no settings are read until the Load event calls LoadData.
            InitializeComponent();
        }

        /// <summary>
        /// Must be assigned before the control loads, because LoadData and LoadMultibancoEF use it
        /// for database queries and logging, and Save passes it to the new provider object.
        /// </summary>
        public ISmartApp SmartApp { get => _smartApp; set => _smartApp = value; }

        public MBSettingsModel Save()
        {
            // LimitReferenceDate is parsed with the invariant culture and truncated to int, so
            // "30.7" is stored as 30; text that does not parse keeps the stored value. The unit is
            // cast straight from the combo index, mirroring LoadData, which sets the index from
            // the enum value.
            var settings = new MBSettingsModel
            {
                RefEFID = cbEF.SelectedValue != null ? cbEF.SelectedValue.ToString() : string.Empty,
                SingleConfiguration = chkUmWorkstationPorRIB.Checked,
                TypeValidityATMReference = rbReferenceDate.Checked
                    ? TypeValidityATMReference.DefaultEndYearDate
                    : TypeValidityATMReference.OnlyMaxDaysFromCreation,
                LimitReferenceDate = decimal.TryParse(txtLimiteReferencia.Text, NumberStyles.Number, CultureInfo.InvariantCulture, out var limitReferenceDate)
                    ? (int)limitReferenceDate
                    : App.Settings.MB.LimitReferenceDate,
                Documents = settingsDocumentsUC.Documents,
                Ifthenpay = App.Settings.MB.Ifthenpay,
                Easypay = App.Settings.MB.Easypay,
                GroupDocumentsByClient = chkGroupDocumentsByClient.Checked,
                RandomRefs = rbReferenciaAleatoria.Checked,
                DueDateFilterStartOffsetValue = (int)nudDueDateFilterStartOffsetValue.Value,
                DueDateFilterStartOffsetUnit = (DateOffsetUnit)cbDueDateFilterStartOffsetUnit.SelectedIndex
            };
            // When the e-mail editor is disabled, the stored e-mail values are carried over
            // unchanged instead of being read from its controls, so saving does not wipe them.
            if (emailSettings.EmailSettingsEnabled)
            {
                settings.EmailSendEmail = emailSettings.SendEmail;
                settings.EmailCCEmail = emailSettings.SendEmailCopy ? emailSettings.SendEmailCopyEmails : string.Empty;
                settings.EmailSubject = !string.IsNullOrEmpty(emailSettings.SendEmailSubject) ? emailSettings.SendEmailSubject : string.Empty;
                // An empty template falls back to the built-in Multibanco HTML resource, and an
                // empty query falls back to the built-in query resource.
                settings.EmailHtmlTemplate = string.IsNullOrEmpty(emailSettings.EmailTemplate) ? Properties.Resources.emailMBPayment : emailSettings.EmailTemplate;
                settings.EmailTemplateQuery = string.IsNullOrEmpty(emailSettings.EmailTemplateQuery) ? TelbeLio.Properties.Resources.emailDDQuery : emailSettings.EmailTemplateQuery;
                settings.DataGridViewConfigurationColumns = emailSettings.DataGridViewConfigurationColumns;
                settings.MappingFields = emailSettings.MappingFields;
                settings.EmailSendEmailClientDiscounts = emailSettings.SendEmailClientDiscounts;
                settings.SystemUserGUID = emailSettings.SystemUserGUID;
                settings.RowBackColor = emailSettings.RowBackColor;
                settings.AlternateRowBackColor = emailSettings.AlternateRowBackColor;
                settings.HeaderRowBackColor = emailSettings.HeaderRowBackColor;
                settings.TableBorderColor = emailSettings.TableBorderColor;
                settings.BorderWidth = emailSettings.BorderWidth;
                settings.BorderStyle = emailSettings.BorderStyle;
                settings.AttachTableAsPdf = emailSettings.AttachTableAsPdf;
                settings.PdfLayoutID = emailSettings.PdfLayoutID;
                settings.EmailForceTls12 = emailSettings.ForceTls12;
            }
            else
            {
                settings.EmailSendEmail = App.Settings.MB.EmailSendEmail;
                settings.EmailCCEmail = App.Settings.MB.EmailCCEmail;
                settings.EmailSubject = App.Settings.MB.EmailSubject;
                settings.EmailHtmlTemplate = App.Settings.MB.EmailHtmlTemplate;
                // The template query is read from the editor in this branch as well, with the same
                // resource fallback.
                settings.EmailTemplateQuery = string.IsNullOrEmpty(emailSettings.EmailTemplateQuery) ? TelbeLio.Properties.Resources.emailDDQuery : emailSettings.EmailTemplateQuery;
                settings.DataGridViewConfigurationColumns = App.Settings.MB.DataGridViewConfigurationColumns;
                settings.MappingFields = App.Settings.MB.MappingFields;
                settings.EmailSendEmailClientDiscounts = App.Settings.MB.EmailSendEmailClientDiscounts;
                settings.RowBackColor = App.Settings.MB.RowBackColor;
                settings.AlternateRowBackColor = App.Settings.MB.AlternateRowBackColor;
                settings.HeaderRowBackColor = App.Settings.MB.HeaderRowBackColor;
                settings.TableBorderColor = App.Settings.MB.TableBorderColor;
                settings.BorderWidth = App.Settings.MB.BorderWidth;
                settings.BorderStyle = App.Settings.MB.BorderStyle;
                settings.AttachTableAsPdf = App.Settings.MB.AttachTableAsPdf;
                settings.PdfLayoutID = App.Settings.MB.PdfLayoutID;
                settings.EmailForceTls12 = App.Settings.MB.EmailForceTls12;
            }

            // Enum.TryParse leaves result at the enum default when the text does not parse, and
            // that default goes through the same switch.
            if (cbProviders.SelectedValue != null)
            {
                var mbProvider = Enum.TryParse(cbProviders.SelectedValue.ToString(), out MBProvider result);
                switch (result)
                {
                    case MBProvider.Easypay:
                        App.MB = new MBEasypay(SmartApp, LibraryControlUI.Properties.Resources.CRE);
                        // The cast only succeeds when CbProviders_SelectedIndexChanged built the
                        // Easypay editor for the current selection; the editor's own Save supplies
                        // the provider section, replacing the copy taken from App.Settings above.
                        settings.Easypay = ((IUC<EasypaySettingsModel>)_mBProviderUC).Save();
                        break;

                    case MBProvider.Ifthenpay:
                        App.MB = new MBIfthenpay(SmartApp, LibraryControlUI.Properties.Resources.CRE);
                        settings.Ifthenpay = ((IUC<IfthenpaySettingsModel>)_mBProviderUC).Save();
                        break;
                    case MBProvider.Sibs:
                        App.MB = new MBSibs(SmartApp, LibraryControlUI.Properties.Resources.CRE);
                        settings.Sibs = ((IUC<SibsSettingsModel>)_mBProviderUC).Save();
                        break;
                }
            }
            // The provider is stored by its enum name, which the string switch in LoadData later
            // maps back to a combo index.
            settings.Provider = cbProviders.SelectedValue != null ? cbProviders.SelectedValue?.ToString() : string.Empty;

            return settings;
        }

        public bool Verify()
        {
            // No validation is done here; every state of the controls is accepted.
            return true;
        }

        private void LoadData()
        {
            try
            {
                // Skipped in the designer, where App.Settings and SmartApp are not available.
                if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
                {
                    lbIDInterno.Text = string.Format(Localization.Global.CreditInfo, LibraryControlUI.Properties.Resources.CRE, typeof(DD.DDUC).Assembly.GetName().Version);
                    settingsDocumentsUC.SmartApp = SmartApp;
                    emailSettings.SmartApp = SmartApp;
                    emailSettings.ReportModule = ReportModule.Multibanco;
                    emailSettings.LoadControl();
                    // Set before the provider list is bound, because binding raises
                    // SelectedIndexChanged and the provider editors receive this flag in their
                    // constructors.
                    chkUmWorkstationPorRIB.Checked = App.Settings.MB.SingleConfiguration;
                    cbProviders.DisplayMember = "Description";
                    cbProviders.ValueMember = "Value";
                    // Each enum member is shown by its DescriptionAttribute text and ordered by
                    // value; a member without that attribute causes a null dereference, which the
                    // catch below handles.
                    cbProviders.DataSource = Enum.GetValues(typeof(MBProvider))
                        .Cast<Enum>()
                        .Select(value => new
                        {
                            Description = ((DescriptionAttribute)Attribute.GetCustomAttribute(value.GetType().GetField(value.ToString()), typeof(DescriptionAttribute))).Description,
                            value
                        })
                        .OrderBy(item => item.value)
                        .ToList();

                    if (App.Settings.MB.Provider != null)
                    {
                        cbProviders.SelectedItem = App.Settings.MB.Provider;
                    }
                    // Non-empty Easypay or Ifthenpay grids select index 0 here, but the provider
                    // switch further down sets the final index whenever a known provider name is
                    // stored.
                    if (App.Settings.MB.Easypay != null)
                    {
                        if (App.Settings.MB.Easypay.Grid.Any())
                        {
                            cbProviders.SelectedIndex = 0;
                        }
                    }
                    if (App.Settings.MB.Ifthenpay != null)
                    {
                        if (App.Settings.MB.Ifthenpay.Grid.Any())
                        {
                            cbProviders.SelectedIndex = 0;
                        }
                    }

                    LoadMultibancoEF(cbEF, App.Settings.MB.RefEFID);

                    // Reads the stored limit; the text box stays hidden unless the days option is
                    // restored at the end of this method.
                    txtLimiteReferencia.Text = App.Settings.MB.LimitReferenceDate.ToString();

                    // Maps the stored name to a fixed combo position, e.g. "Ifthenpay" selects
                    // index 2; each change rebuilds the provider editor through
                    // CbProviders_SelectedIndexChanged.
                    switch (App.Settings.MB.Provider)
                    {
                        case "Easypay":
                            cbProviders.SelectedIndex = 1;
                            break;

                        case "Ifthenpay":
                            cbProviders.SelectedIndex = 2;
                            break;

                        case "Sibs":
                            cbProviders.SelectedIndex = 3;
                            break;
                    }

                    settingsDocumentsUC.LoadData(Enums.PayProvider.Multibanco, new DDHelper(SmartApp).GetListSourceDocuments(1, false), new DDHelper(SmartApp).GetListDestinationDocuments(App.ListDDTransDocType, App.ListDDTransactionNatureID), App.Settings.MB.Documents);
                    chkGroupDocumentsByClient.Checked = App.Settings.MB.GroupDocumentsByClient;

                    rbReferenciaAleatoria.Checked = App.Settings.MB.RandomRefs;
                    rbReferenciaMecanografica.Checked = !App.Settings.MB.RandomRefs;

                    // NumericUpDown throws when the value lies outside -9999..9999; the exception
                    // jumps to the catch and skips every setting after this line.
                    nudDueDateFilterStartOffsetValue.Value = App.Settings.MB.DueDateFilterStartOffsetValue;
                    cbDueDateFilterStartOffsetUnit.SelectedIndex = (int)App.Settings.MB.DueDateFilterStartOffsetUnit;

                    emailSettings.SendEmail = App.Settings.MB.EmailSendEmail;
                    // The copy option is shown as on whenever a CC address is stored, so an empty
                    // CC string means no copy.
                    emailSettings.SendEmailCopy = !String.IsNullOrEmpty(App.Settings.MB.EmailCCEmail);
                    emailSettings.SendEmailCopyEmails = App.Settings.MB.EmailCCEmail;
                    emailSettings.SendEmailSubject = !string.IsNullOrEmpty(App.Settings.MB.EmailSubject) ? App.Settings.MB.EmailSubject : TelbeLio.Localization.Global.EmailSubjectMB;
                    emailSettings.EmailTemplate = string.IsNullOrEmpty(App.Settings.MB.EmailHtmlTemplate) ? Properties.Resources.emailMBPayment : App.Settings.MB.EmailHtmlTemplate;
                    emailSettings.EmailTemplateDefault = Properties.Resources.emailMBPayment;
                    emailSettings.EmailTemplateQueryDefault = TelbeLio.Properties.Resources.emailDDQuery;
                    emailSettings.EmailTemplateQuery = App.Settings.MB.EmailTemplateQuery;
                    emailSettings.MappingFields = App.DefaultMappingFields;
                    emailSettings.DataGridViewConfigurationColumns = App.Settings.MB.DataGridViewConfigurationColumns;
                    // With no stored user, the user of the current Sage session becomes the
                    // default.
                    emailSettings.SystemUserGUID = string.IsNullOrEmpty(App.Settings.MB.SystemUserGUID) ? SmartApp.Engine.SystemSettings.User.SystemUserGUID : App.Settings.MB.SystemUserGUID;
                    emailSettings.SendEmailClientDiscounts = App.Settings.MB.EmailSendEmailClientDiscounts;
                    emailSettings.RowBackColor = App.Settings.MB.RowBackColor;
                    emailSettings.AlternateRowBackColor = App.Settings.MB.AlternateRowBackColor;
                    emailSettings.HeaderRowBackColor = App.Settings.MB.HeaderRowBackColor;
                    emailSettings.TableBorderColor = App.Settings.MB.TableBorderColor;
                    emailSettings.BorderWidth = App.Settings.MB.BorderWidth;
                    emailSettings.BorderStyle = App.Settings.MB.BorderStyle;
                    emailSettings.AttachTableAsPdf = App.Settings.MB.AttachTableAsPdf;
                    emailSettings.PdfLayoutID = App.Settings.MB.PdfLayoutID;
                    emailSettings.ForceTls12 = App.Settings.MB.EmailForceTls12;

                    switch (App.Settings.MB.TypeValidityATMReference)
                    {
                        case TypeValidityATMReference.DefaultEndYearDate:
                            rbReferenceDate.Checked = true;
                            break;

                        case TypeValidityATMReference.OnlyMaxDaysFromCreation:
                            rbReferenceDays.Checked = true;
                            // Calls the handler directly so the limit text box becomes visible
                            // even if the button was already checked and no CheckedChanged event
                            // fired.
                            rbReferenceDays_CheckedChanged(rbReferenceDays, null);
                            break;
                    }
                }
            }
            catch (Exception err)
            {
                // Any failure stops loading at that point, leaving the remaining controls at their
                // designer defaults; the details are logged and the user only sees a generic
                // message.
                string Error = "### Error: " + err.Message + " ### Inner: " + (err.InnerException != null ? err.InnerException.Message : String.Empty) + " ### TRACE: " + err.StackTrace + " ###";
                SmartApp.Logger.Error(Error);
                MessageBox.Show(SmartFramework.Core.Localization.Global.ErrorGeneric);
            }
        }

        /// <summary>
        /// Runs on every selection change, including the first one raised when the data source is
        /// assigned in LoadData.
        /// </summary>
        private void CbProviders_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool execProvider = true;
            // The previous editor is removed first, so a selection that is not a known provider
            // leaves the panel empty.
            pnlProvider.Controls.Clear();

            if (cbProviders.SelectedValue is MBProvider mBProvider)
            {
                switch (mBProvider)
                {
                    case MBProvider.Easypay:
                        _mBProviderUC = new MBEasypayUC(App.Settings.MB.Easypay.Grid, chkUmWorkstationPorRIB.Checked);
                        break;

                    case MBProvider.Ifthenpay:
                        // The Ifthenpay and Sibs editors also receive SmartApp; the Easypay editor
                        // gets only its grid and the flag.
                        _mBProviderUC = new MBIfthenpayUC(SmartApp, App.Settings.MB.Ifthenpay.Grid, chkUmWorkstationPorRIB.Checked);
                        break;

                    case MBProvider.Sibs:
                        _mBProviderUC = new MBSibsUC(SmartApp, App.Settings.MB.Sibs.Grid, chkUmWorkstationPorRIB.Checked);
                        break;

                    default:
                        execProvider = false;
                        break;
                }
            }
            else
            {
                execProvider = false;
            }
            if (execProvider)
            {
                _mBProviderUC.Dock = DockStyle.Fill;
                pnlProvider.Dock = DockStyle.Fill;
                pnlProvider.Controls.Add(_mBProviderUC);
                // Applies the current single-configuration choice to the new editor, which the
                // constructor flag alone does not do.
                pnlUmWorkstationPorCondicaoPagamentoRIB_CheckedChanged(sender, e);
            }
        }

        /// <summary>
        /// Shows the workstation part of the provider editor only when one configuration per
        /// workstation is wanted, i.e. when the check box is off. The cast requires every provider
        /// editor to implement IMBUC.
        /// </summary>
        private void pnlUmWorkstationPorCondicaoPagamentoRIB_CheckedChanged(object sender, EventArgs e)
        {
            if (_mBProviderUC != null)
            {
                ((IMBUC)_mBProviderUC).WorkstationVisible(!chkUmWorkstationPorRIB.Checked);
            }
        }

        /// <summary>
        /// Typed input is limited to digits, control keys and one '.'; for example "12" accepts
        /// '.', but "12.5" rejects a second one. Pasted text is not filtered here, and Save falls
        /// back to the stored value when it does not parse.
        /// </summary>
        private void TxtLimiteReferencia_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar))
            {
                if (!char.IsDigit(e.KeyChar) && e.KeyChar != '.')
                {
                    e.Handled = true;
                }
            }
            if (e.KeyChar == '.')
            {
                if ((sender as TextBox).Text.IndexOf('.') > -1)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Fills the combo box with extra fields of the invoice document type for client/supplier
        /// entities, ordered by id, and selects the one whose id is stored in efs.
        /// </summary>
        private void LoadMultibancoEF(ComboBox cbModule, string efs)
        {
            var allExtraFields = (from Ef in _smartApp.DTO.Query<ConfExtraField>(string.Format("SELECT * FROM ConfExtraField Where DocTypeID = {0} and EntityTypeID = {1} and FieldTypeID in (4) and MandatoryLvl < 2", (int)CbModuleEnum.Invoices, (int)EntityEntityTypeIdEnum.ClientSupplier))
                                  let oEf = new
                                  {
                                      Ef.Description,
                                      Ef.ExtraFieldID
                                  }
                                  orderby oEf.ExtraFieldID
                                  select oEf).ToList();
            cbModule.DisplayMember = "Description";
            cbModule.ValueMember = "ExtraFieldID";
            // Binding the query result replaces the designer's placeholder item, and the selected
            // value becomes the ExtraFieldID that Save stores as a string.
            cbModule.DataSource = allExtraFields;

            if (!string.IsNullOrEmpty(efs))
            {
                // A non-numeric stored id makes Convert throw, and the exception ends up in
                // LoadData's catch; an id with no matching field leaves the default selection in
                // place.
                long extraFieldId = Convert.ToInt32(efs);
                var selecionado = allExtraFields.Where(item => item.ExtraFieldID == extraFieldId).FirstOrDefault();
                if (selecionado != null)
                {
                    cbModule.SelectedItem = selecionado;
                }
            }
        }

        private void Sett_MB_Load(object sender, EventArgs e)
        {
            // Settings are read here rather than in the constructor, so values that change between
            // construction and display are still picked up.
            LoadData();
        }

        private void rbReferenceDays_CheckedChanged(object sender, EventArgs e)
        {
            var val = ((RadioButton)sender);

            // The day-count text box is only relevant for the days-from-creation option, so it
            // follows this button's checked state.
            txtLimiteReferencia.Visible = val.Checked;
        }

        /// <summary>
        /// Wired to the documents control's Load event but does nothing; that control is filled
        /// only through the LoadData call in this class.
        /// </summary>
        private void Sett_Load(object sender, EventArgs e)
        {
        }
    }
}
