using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using S50cBL22;
using SmartFramework.Sage50c.Extensions;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Enums;
using TelbeLio.Models;
using PayLocalization = TelbeLio.Localization.Global;

namespace TelbeLio.Sage50c.Forms.Settings.Notices
{
    public class FormSettingsNotices : Form, IChildPanel
    {
        private ComboBox _comboBoxProfiles;
        private Button _buttonNew;
        private NoticesUC _noticesUC;

        public FormSettingsNotices(ISmartApp smartApp)
        {
            SmartApp = smartApp;
            InitializeComponent();
            LoadProfiles(App.Settings.Notice.Notices.FirstOrDefault());
        }

        public ISmartApp SmartApp { get; set; }

        public string Description => PayLocalization.LabelNoticesConfiguration;

        public int Handler => Handle.ToInt32();

        public stdole.StdPicture Picture => null;

        public string Title => PayLocalization.LabelNotices;

        public bool BeforeCancel()
        {
            return true;
        }

        public bool BeforeOk()
        {
            return true;
        }

        public bool CheckIDValue(string value)
        {
            return true;
        }

        public bool OnMenuItem(string MenuItemID)
        {
            return true;
        }

        public void SetBackcolor(int value)
        {
            BackColor = Color.FromArgb(value);
        }

        public void SetFocus()
        {
            try
            {
                Focus();
            }
            catch
            {
            }
        }

        public void SetSize(float Width, float Height)
        {
            try
            {
                SetBounds(0, 0, (int)Microsoft.VisualBasic.Compatibility.VB6.Support.TwipsToPixelsX(Width), (int)Microsoft.VisualBasic.Compatibility.VB6.Support.TwipsToPixelsY(Height));
                Visible = true;
            }
            catch
            {
            }
        }

        public void Validate(ExtendedEventResult result)
        {
            result.SetPropertyIgnoreCase("LCancel", true);
        }

        public void Save()
        {
            var model = _noticesUC.Save();
            if (model == null)
            {
                return;
            }

            var notices = App.Settings.Notice.Notices;
            if (model.ID <= 0)
            {
                model.ID = notices.Count == 0 ? 1 : notices.Max(notice => notice.ID) + 1;
            }

            notices.RemoveAll(notice => notice.ID == model.ID);
            notices.Add(model);
            LoadProfiles(model);
        }

        private void LoadProfiles(NoticeSettingsModel selected)
        {
            _comboBoxProfiles.SelectedIndexChanged -= ComboBoxProfiles_SelectedIndexChanged;
            _comboBoxProfiles.DataSource = App.Settings.Notice.Notices.OrderBy(notice => notice.ID).ToList();
            _comboBoxProfiles.SelectedItem = selected;
            _comboBoxProfiles.SelectedIndexChanged += ComboBoxProfiles_SelectedIndexChanged;
            _noticesUC.LoadProfile(selected ?? new NoticeSettingsModel { NoticeType = NoticeType.Pendents, Active = true });
        }

        private void ComboBoxProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_comboBoxProfiles.SelectedItem is NoticeSettingsModel profile)
            {
                _noticesUC.LoadProfile(profile);
            }
        }

        private void ButtonNew_Click(object sender, EventArgs e)
        {
            _comboBoxProfiles.SelectedIndex = -1;
            _noticesUC.LoadProfile(new NoticeSettingsModel { NoticeType = NoticeType.Pendents, Active = true });
        }

        private void InitializeComponent()
        {
            _comboBoxProfiles = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = nameof(NoticeSettingsModel.ProfileName), Location = new Point(8, 8), Size = new Size(400, 24) };
            _buttonNew = new Button { Text = SmartFramework.Core.Localization.Global.LabelNew, Location = new Point(416, 7), Size = new Size(100, 26) };
            _buttonNew.Click += ButtonNew_Click;
            _noticesUC = new NoticesUC(SmartApp) { Location = new Point(0, 40), Size = new Size(844, 478), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };

            SuspendLayout();
            ClientSize = new Size(844, 518);
            Controls.AddRange(new Control[] { _comboBoxProfiles, _buttonNew, _noticesUC });
            FormBorderStyle = FormBorderStyle.None;
            ResumeLayout(false);
        }
    }
}
