using System;
using App.Documents;
using S50cBL22;
using S50cSys22;
using SmartFramework.Core.Localization;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Enums;
using TelbeLio.Sage50c.Forms;
using PayLocalization = TelbeLio.Localization.Global;

namespace TelbeLio.Sage50c.Handlers
{
    public class SystemHandler : IDisposable
    {
        private const string MenuGroup = "mniXTelbeLio";
        private const string MenuMB = "mniXTelbeLioMB";
        private const string MenuDD = "mniXTelbeLioDD";
        private const string MenuPBL = "mniXTelbeLioPBL";

        private ISmartApp _smartApp;
        private ExtenderSystemEvents _events;

        public SystemHandler(ISmartApp smartApp)
        {
            SmartApp = smartApp;
        }

        public static IChildWindow GeneralChildWindow2 { get; private set; }

        public static IUITransaction GeneralUITransaction { get; private set; }

        public static IUIMasterTable GeneralUIMasterTable { get; private set; }

        public static IUIMenu GeneralUIMenu { get; private set; }

        public ISmartApp SmartApp
        {
            get => _smartApp;
            set => _smartApp = value;
        }

        public void SetEventHandler(ExtenderSystemEvents e)
        {
            _events = e;
            _events.OnStartup += _OnStartup;
            _events.OnMenuItem += _OnMenuItem;
            _events.OnDispose += _OnDispose;
        }

        public void Dispose()
        {
            if (_events == null)
            {
                return;
            }

            _events.OnStartup -= _OnStartup;
            _events.OnMenuItem -= _OnMenuItem;
            _events.OnDispose -= _OnDispose;
            _events = null;
        }

        private void _OnStartup(object sender, ExtenderEventArgs e)
        {
            var data = (ExtendedPropertyList)e.data;
            GeneralChildWindow2 = (IChildWindow)data["ChildWindow"];
            GeneralUITransaction = (IUITransaction)data["UITransaction"];
            GeneralUIMasterTable = (IUIMasterTable)data["UIMasterTable"];
            GeneralUIMenu = (IUIMenu)data["UIMenu"];

            var menuItems = new ExtenderMenuItems();
            var group = menuItems.Add(MenuGroup, StringResources.ReadString(2318));
            group.ChildItems.Add(MenuMB, Global.LabelMB);
            group.ChildItems.Add(MenuDD, Global.LabelDD);
            group.ChildItems.Add(MenuPBL, PayLocalization.LabelPBL);
            e.result["ExtenderMenuItems"] = menuItems;
        }

        private void _OnMenuItem(object sender, ExtenderEventArgs e)
        {
            try
            {
                switch ((string)e.data)
                {
                    case MenuMB:
                        new FormTelbeLio(SmartApp).ShowWindow(PayProvider.Multibanco);
                        break;
                    case MenuDD:
                        new FormTelbeLio(SmartApp).ShowWindow(PayProvider.DirectDebit);
                        break;
                    case MenuPBL:
                        new FormTelbeLio(SmartApp).ShowWindow(PayProvider.PBL);
                        break;
                }
            }
            catch (Exception ex)
            {
                SmartApp.Logger.Error(ex);
            }
        }

        private void _OnDispose(object sender, ExtenderEventArgs e)
        {
            Dispose();
        }
    }
}
