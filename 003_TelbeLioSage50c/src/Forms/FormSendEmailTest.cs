/*
 * Sends a sample notification email built from the caller's subject, template, optional query,
 * mapping fields and grid columns. On Send, the handler looks up the email configuration for the
 * given system user. It then builds test orders, either as generated dummy data or by running the
 * template query, and addresses every order to the typed recipient. The orders go to one of the
 * two ExtensibilityHelper senders, and a message box reports the outcome. Table styling, PDF and
 * TLS properties are not set by the constructor; the caller assigns them and they are read only
 * when Send runs.
 */
using TelbeLio.Localization;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VBA;
using TelbeLio.Helpers;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Controllers.Sage;
using TelbeLio.Models.Grid;
using SmartFramework.Sage50c.Controllers;
using System.Threading.Tasks;
using SmartFramework.Sage50c.Models;

namespace TelbeLio.Sage50c.Forms
{
    public partial class FormSendEmailTest : Form
    {
        public ISmartApp SmartApp { get; private set; }
        public string EmailTemplate { get; set; }
        public string EmailTemplateQuery { get; set; }
        public List<DataGridViewConfigurationColumn> DataGridViewConfigurationColumns { get; set; }
        /// <summary>
        /// This property has no backing field and reads and writes the subject text box directly,
        /// so it only works after InitializeComponent has created that box.
        /// </summary>
        public string EmailSubject 
        {
            get
            {
                return txtEmailSubject.Text;
            }
            set
            {
                txtEmailSubject.Text = value;
            }
        }
        public List<MappingField> MappingFields { get; set; }
        public bool SendEmailClientDiscounts { get; set; }
        public string SystemUserGUID { get; set; }
        public string RowBackColor { get; set; }
        public string AlternateRowBackColor { get; set; }
        public string HeaderRowBackColor { get; set; }
        public string TableBorderColor { get; set; }
        /// <summary>
        /// Nullable, and passed unchanged only to the grid-based sender, which runs only when
        /// DataGridViewConfigurationColumns is not null.
        /// </summary>
        public int? BorderWidth { get; set; }
        public string BorderStyle { get; set; }
        public bool AttachTableAsPdf { get; set; }
        public string PdfLayoutID { get; set; }
        public bool ForceTls12 { get; set; }

        public FormSendEmailTest()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the controls exist before EmailSubject and
        /// chkUseQuery are touched.
        /// </summary>
        public FormSendEmailTest(ISmartApp smartApp, string emailSubject, string emailTemplate, string emailTemplateQuery, List<MappingField> mappingFields, string systemUserGUID, List<DataGridViewConfigurationColumn> dataGridViewConfigurationColumns, bool sendEmailClientDiscounts) : this()
        {
            this.SmartApp = smartApp;
            this.EmailSubject = emailSubject;
            this.EmailTemplate = emailTemplate;
            this.EmailTemplateQuery = emailTemplateQuery;
            this.MappingFields = mappingFields;
            this.SystemUserGUID = systemUserGUID;
            this.DataGridViewConfigurationColumns = dataGridViewConfigurationColumns;
            this.SendEmailClientDiscounts = sendEmailClientDiscounts;

            // With no query, the checkbox is disabled with the query message. With a query but no
            // grid columns, it is disabled with the grid message. If both are missing, only the
            // first message appears. Disabling does not change Checked.
            if (string.IsNullOrEmpty(EmailTemplateQuery))
            {
                chkUseQuery.Enabled = false;
                chkUseQuery.Text = Language.CurrentLanguage.UseQueryIsDisabled;
            }
            else if (DataGridViewConfigurationColumns == null)
            {
                chkUseQuery.Enabled = false;
                chkUseQuery.Text = Language.CurrentLanguage.UseConfiguredDataGridViewIsDisabled;
            }
        }

        #region Events
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private async void btnSend_Click(object sender, EventArgs e)
        {
            // A null result means the user has no email configuration. No send is attempted then,
            // and only the error box is shown.
            var currentUser = new UserController().GetUserEmailConfiguration(App.SystemUsers, this.SystemUserGUID);

            if (currentUser != null)
            {
                currentUser.ForceTls12 = this.ForceTls12;
            }

            bool result = false;
            // Control values are copied on the UI thread because the Task.Run body must not read
            // WinForms controls.
            string orderIdText = txtOrderId.Text;
            string itemsText = txtItems.Text;
            bool useQuery = chkUseQuery.Checked;
            string toEmail = txtToEmail.Text;
            DateTime deliveryDate = dtpDeliveryDate.Value;
            string subjectText = this.EmailSubject;

            await Task.Run(() =>
            {
                try
                {
                    // Unparseable text falls back to order 1 and 5 items, so "abc" or an empty box
                    // gives 1 and 5. Parseable values such as "0" or "-3" are used as they are.
                    int orderId = Int32.TryParse(orderIdText, out int parsedOrderId) ? parsedOrderId : 1;
                    int itemsPerrow = Int32.TryParse(itemsText, out int parsedItemsPerRow) ? parsedItemsPerRow : 5;

                    List<GridObj> testOrders;

                    // In query mode the SQL may return several orders. Each one's CustomerEmail is
                    // overwritten so the test only reaches the typed recipient. The items count is
                    // ignored here.
                    if (useQuery)
                    {
                        testOrders = GridObj.GenerateDataViaSQLHeaders(this.SmartApp, this.EmailTemplateQuery, this.MappingFields, orderId);
                        testOrders.ForEach(o => o.CustomerEmail = toEmail);
                    }
                    else
                    {
                        // Dummy mode always produces exactly one order with the requested number
                        // of items.
                        var testOrder = GridObj.GenerateDummyData(orderId, itemsPerrow);
                        testOrder.CustomerEmail = toEmail;
                        testOrders = new List<GridObj> { testOrder };
                    }

                    var emailTemplate = this.EmailTemplate;
                    var emailSubject = subjectText;

                    // The orders are built even without a configuration, but sending happens only
                    // when one exists.
                    if (currentUser != null)
                    {
                        // With grid columns, V2 receives the query, columns, mapping fields and
                        // table styling. Otherwise the other sender is called, which takes the
                        // client-discount flag instead.
                        if(this.DataGridViewConfigurationColumns != null)
                        {
                            result = new ExtensibilityHelper(this.SmartApp).SendDDNotificationEmailV2(
                                testOrders,
                                this.EmailTemplateQuery,
                                this.DataGridViewConfigurationColumns,
                                this.MappingFields,
                                deliveryDate,
                                currentUser,
                                emailSubject,
                                emailTemplate,
                                true,
                                this.RowBackColor,
                                this.AlternateRowBackColor,
                                this.HeaderRowBackColor,
                                this.TableBorderColor,
                                this.BorderWidth,
                                this.BorderStyle,
                                this.AttachTableAsPdf,
                                this.PdfLayoutID);
                        }
                        else
                        {
                            result = new ExtensibilityHelper(this.SmartApp).SendDDNotificationEmail(
                                testOrders,
                                deliveryDate,
                                currentUser,
                                emailSubject,
                                emailTemplate,
                                this.SendEmailClientDiscounts,
                                true,
                                this.AttachTableAsPdf,
                                this.PdfLayoutID);
                        }

                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and result stays false, so the user sees the
                    // not-sent message rather than the exception.
                    new LogController(this.SmartApp).RegisterError(ex);
                }
            });

            // There are three outcomes: sent, not sent, or no email configuration. All three show
            // a message box.
            if (currentUser != null)
            {
                if (result)
                {
                    this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.InfoEmailSentSuccessfully, VbMsgBoxStyle.vbExclamation, "PELLALOR Online Ordering");
                }
                else
                {
                    this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.InfoEmailSentSuccessfullyNot, VbMsgBoxStyle.vbExclamation, "PELLALOR Online Ordering");
                }
            }
            else
            {
                this.SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorNoEmailConfigurationFound, VbMsgBoxStyle.vbExclamation, "PELLALOR Online Ordering");
            }

            // The Enter-key path disables the button before calling this handler, and this line
            // restores it once the send and message box are done.
            btnSend.Enabled = true;
        }

        private void txtToEmail_KeyDown(object sender, KeyEventArgs e)
        {
            // A null EventArgs is passed, which is acceptable because btnSend_Click never reads
            // its arguments.
            if (e.KeyCode == Keys.Return)
            {
                btnSend.Enabled = false;
                btnSend_Click(sender, null);
            }
        }

        private void FormSendEmailTest_Load(object sender, EventArgs e)
        {
            // Focus starts in the recipient box so the user can type an address and press Enter to
            // send.
            txtToEmail.Focus();
        }

        private void chkUseQuery_CheckedChanged(object sender, EventArgs e)
        {
            // The items count only affects dummy data, so the box is disabled whenever query mode
            // is checked.
            txtItems.Enabled = !chkUseQuery.Checked;
        }
        #endregion
    }
}
