using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using App.Documents;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Controllers;
using SmartFramework.Sage50c.Controllers.Sage;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Models;
using TelbeLio.Enums;
using TelbeLio.Helpers;
using TelbeLio.Localization;
using TelbeLio.Models.Grid;
using VBA;

namespace TelbeLio.Sage50c.Forms
{
    public class FormSendEmailTestNotices : Form
    {
        private Label _lblToEmail;
        private TextBox _txtToEmail;
        private Label _lblDeliveryDate;
        private DateTimePicker _dtpDeliveryDate;
        private Button _btnSend;
        private Button _btnClose;

        public FormSendEmailTestNotices()
        {
            InitializeComponent();
        }

        public FormSendEmailTestNotices(ISmartApp smartApp, string emailSubject, string emailTemplate, string emailTemplateQuery, NoticeType noticeType, string sendEmailCopyEmails, string systemUserGUID, List<MappingField> mappingFields, List<DataGridViewConfigurationColumn> dataGridViewConfigurationColumns) : this()
        {
            SmartApp = smartApp;
            EmailSubject = emailSubject;
            EmailTemplate = emailTemplate;
            EmailTemplateQuery = emailTemplateQuery;
            NoticeType = noticeType;
            SendEmailCopyEmails = sendEmailCopyEmails;
            SystemUserGUID = systemUserGUID;
            MappingFields = mappingFields;
            DataGridViewConfigurationColumns = dataGridViewConfigurationColumns;
        }

        public ISmartApp SmartApp { get; private set; }
        public string EmailSubject { get; set; }
        public string EmailTemplate { get; set; }
        public string EmailTemplateQuery { get; set; }
        public NoticeType NoticeType { get; set; }
        public string SendEmailCopyEmails { get; set; }
        public string SystemUserGUID { get; set; }
        public List<MappingField> MappingFields { get; set; }
        public List<DataGridViewConfigurationColumn> DataGridViewConfigurationColumns { get; set; }
        public string RowBackColor { get; set; }
        public string AlternateRowBackColor { get; set; }
        public string HeaderRowBackColor { get; set; }
        public string TableBorderColor { get; set; }
        public int? BorderWidth { get; set; }
        public string BorderStyle { get; set; }
        public bool AttachTableAsPdf { get; set; }
        public string PdfLayoutID { get; set; }
        public bool ForceTls12 { get; set; }

        private async void btnSend_Click(object sender, EventArgs e)
        {
            _btnSend.Enabled = false;

            var currentUser = new UserController().GetUserEmailConfiguration(App.SystemUsers, SystemUserGUID);

            if (currentUser == null)
            {
                SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorNoEmailConfigurationFound, VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
                _btnSend.Enabled = true;
                return;
            }

            currentUser.ForceTls12 = ForceTls12;
            var toEmail = _txtToEmail.Text;
            var deliveryDate = _dtpDeliveryDate.Value;
            var emailsCc = (SendEmailCopyEmails ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(email => email.Trim()).ToList();
            var result = false;

            await Task.Run(() =>
            {
                try
                {
                    var testNotices = GridObj.GenerateDataViaSQLNotices(SmartApp, EmailTemplateQuery, MappingFields, 1);
                    testNotices.ForEach(notice => notice.CustomerEmail = toEmail);

                    result = DataGridViewConfigurationColumns != null
                        ? new ExtensibilityHelper(SmartApp).SendDDNotificationEmailNoticesV2(testNotices, deliveryDate, currentUser, EmailSubject, EmailTemplate, NoticeType, emailsCc, true, 0,
                            EmailTemplateQuery, DataGridViewConfigurationColumns, MappingFields, RowBackColor, AlternateRowBackColor, HeaderRowBackColor, TableBorderColor, BorderWidth, BorderStyle, AttachTableAsPdf, PdfLayoutID)
                        : new ExtensibilityHelper(SmartApp).SendDDNotificationEmailNotices(testNotices, deliveryDate, currentUser, EmailSubject, EmailTemplate, NoticeType, emailsCc, true, 0, AttachTableAsPdf, PdfLayoutID);
                }
                catch (Exception ex)
                {
                    new LogController(SmartApp).RegisterError(ex);
                }
            });

            SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(result ? Global.InfoEmailSentSuccessfully : Global.InfoEmailSentSuccessfullyNot, VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
            _btnSend.Enabled = true;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            _lblToEmail = new Label { Text = StringResources.ReadString(16076), Location = new Point(8, 12), Size = new Size(130, 24), TextAlign = ContentAlignment.MiddleLeft };
            _txtToEmail = new TextBox { Location = new Point(145, 12), Size = new Size(460, 23), TabIndex = 0 };
            _lblDeliveryDate = new Label { Text = StringResources.ReadString(16430), Location = new Point(8, 42), Size = new Size(130, 24), TextAlign = ContentAlignment.MiddleLeft };
            _dtpDeliveryDate = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(145, 42), Size = new Size(201, 23), TabIndex = 1 };
            _btnClose = new Button { Text = StringResources.ReadString(15842), Location = new Point(397, 80), Size = new Size(100, 28), TabIndex = 3 };
            _btnSend = new Button { Text = StringResources.ReadString(15870), Location = new Point(505, 80), Size = new Size(100, 28), TabIndex = 2 };
            _btnClose.Click += btnClose_Click;
            _btnSend.Click += btnSend_Click;

            SuspendLayout();
            ClientSize = new Size(617, 120);
            Controls.AddRange(new Control[] { _lblToEmail, _txtToEmail, _lblDeliveryDate, _dtpDeliveryDate, _btnSend, _btnClose });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = StringResources.ReadString(16033);
            ResumeLayout(false);
        }
    }
}
