using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using S50cBL22;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Sage50c.Forms.Settings.DD;
using TelbeLio.Sage50c.Forms.Settings.MB;
using TelbeLio.Sage50c.Forms.Settings.Notices;
using TelbeLio.Sage50c.Forms.Settings.PBL;

namespace TelbeLio.Sage50c.Handlers
{
    public class SettingsPanelHost : IDisposable
    {
        private ISmartApp _smartApp;
        private ExtenderEvents _events;
        private FormSettingsMB _formSettingsMB;
        private FormSettingsDD _formSettingsDD;
        private FormSettingsPBL _formSettingsPBL;
        private FormSettingsNotices _formSettingsNotices;

        public SettingsPanelHost(ISmartApp smartApp)
        {
            SmartApp = smartApp;
        }

        public ISmartApp SmartApp
        {
            get => _smartApp;
            set => _smartApp = value;
        }

        public void SetEventHandler(ExtenderEvents e)
        {
            _events = e;
            _events.OnInitialize += _OnInitialize;
            _events.OnValidating += _OnValidating;
            _events.OnSave += _OnSave;
            _events.OnDispose += _OnDispose;
        }

        public void Dispose()
        {
            if (_events != null)
            {
                _events.OnInitialize -= _OnInitialize;
                _events.OnValidating -= _OnValidating;
                _events.OnSave -= _OnSave;
                _events.OnDispose -= _OnDispose;
                _events = null;
            }

            _formSettingsMB?.Dispose();
            _formSettingsDD?.Dispose();
            _formSettingsPBL?.Dispose();
            _formSettingsNotices?.Dispose();
        }

        private void _OnInitialize(object sender, ExtenderEventArgs e)
        {
            _formSettingsMB = new FormSettingsMB(SmartApp);
            _formSettingsDD = new FormSettingsDD(SmartApp);
            _formSettingsPBL = new FormSettingsPBL(SmartApp);
            _formSettingsNotices = new FormSettingsNotices(SmartApp);
            e.result["ChildPanels"] = new List<IChildPanel> { _formSettingsMB, _formSettingsDD, _formSettingsPBL, _formSettingsNotices };
        }

        private void _OnValidating(object sender, ExtenderEventArgs e)
        {
            if (_formSettingsMB == null)
            {
                return;
            }

            var panels = new Dictionary<Form, Action<ExtendedEventResult>>
            {
                { _formSettingsMB, _formSettingsMB.Validate },
                { _formSettingsDD, _formSettingsDD.Validate },
                { _formSettingsPBL, _formSettingsPBL.Validate },
                { _formSettingsNotices, _formSettingsNotices.Validate }
            };
            foreach (var validate in panels.Where(panel => panel.Key.Created).Select(panel => panel.Value))
            {
                var result = new ExtendedEventResult();
                validate(result);

                if (!(result["LCancel"] is bool valid) || !valid)
                {
                    e.result.Success = false;
                    return;
                }
            }
        }

        private void _OnSave(object sender, ExtenderEventArgs e)
        {
            if (_formSettingsMB == null)
            {
                return;
            }

            try
            {
                var panels = new Dictionary<Form, Action>
                {
                    { _formSettingsMB, _formSettingsMB.Save },
                    { _formSettingsDD, _formSettingsDD.Save },
                    { _formSettingsPBL, _formSettingsPBL.Save },
                    { _formSettingsNotices, _formSettingsNotices.Save }
                };
                foreach (var save in panels.Where(panel => panel.Key.Created).Select(panel => panel.Value))
                {
                    save();
                }
                App.SaveSettings();
            }
            catch (Exception ex)
            {
                SmartApp.Logger.Error(ex);
                e.result.Success = false;
                e.result.ResultMessage = ex.Message;
            }
        }

        private void _OnDispose(object sender, ExtenderEventArgs e)
        {
            Dispose();
        }
    }
}
