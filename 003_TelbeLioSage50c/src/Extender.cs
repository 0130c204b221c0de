/*
 * Hosts the add-in's entry point for the Sage 50c extender callbacks, loads dependent assemblies
 * from configured folders, and hands each host event set to a lazily created handler.
 * SetExtenderSystemEventHandler initializes the shared SmartApp once and sets ValidConfig from its
 * license check. SetExtenderSystemEventHandler must run before SetExtenderEventHandler, which
 * creates no handler once ValidConfig is false. The constructor registers an AssemblyResolve hook
 * that probes folders supplied by SmartApp.
 */
using App.Documents;
using S50cBL22;
using SmartFramework.Core.Localization;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Sage50c.Handlers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using VBA;

namespace TelbeLio.Sage50c
{
    [ProgId("JaldaZo.TelbeLio.Sage50c")]
    public class Extender : ISageExtender, _ISageExtender, IDisposable
    {
        private CustomerHandler _customerHandler;
        private PaymentEventHandler _paymentEventHandler;
        private SystemHandler _systemHandler;
        private SettingsPanelHost _settingsPanelHost;

        /// <summary>
        /// Field initializers run before the constructor body, so SmartApp already exists when the
        /// constructor reads its resolve directories.
        /// </summary>
        public ISmartApp SmartApp = new SmartFramework.Sage50c.SmartApp();
        /// <summary>
        /// Starts true and turns false when SmartApp fails to initialize or its license is invalid.
        /// </summary>
        public bool ValidConfig = true;

        /// <summary>
        /// Drive root of the add-in's base directory, for example "C:\" for "C:\Apps\Host\";
        /// substituted into the resolve directories.
        /// </summary>
        private string _baseDirectoryRoot = Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory);
        private List<string> _assemblyDirectories = new List<string>();

        #region Constructors

        public Extender()
        {
            SmartApp.DirectoriesAssemblyResolve.ForEach(AddAssemblyDirectory);
            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns an empty string; SmartApp setup is done in SetExtenderSystemEventHandler
        /// instead.
        /// </summary>
        public string Initialize(string applicationKey)
        {
            return string.Empty;
        }

        public void SetExtenderEventHandler(string entityId, ExtenderEvents e)
        {
            if (!ValidConfig)
                return;

            // Lower-casing makes the entity match case-insensitive; a null entityId throws here.
            // An unmatched entity gets no handler.
            string entity = entityId.ToLower();

            if (entity == StringResources.ReadString(2249))
            {
                // Each handler is created once and reused, and later calls pass it the new event
                // source.
                if (_customerHandler == null)
                    _customerHandler = new CustomerHandler(SmartApp);

                _customerHandler.SetEventHandler(e);
            }
            else if (entity == StringResources.ReadString(2266))
            {
                if (_paymentEventHandler == null)
                    _paymentEventHandler = new PaymentEventHandler(SmartApp);

                _paymentEventHandler.SetEventHandler(e);
            }
            else if (entity == StringResources.ReadString(2297))
            {
                if (_settingsPanelHost == null)
                    _settingsPanelHost = new SettingsPanelHost(SmartApp);

                _settingsPanelHost.SetEventHandler(e);
            }
        }

        public object SetExtenderSystemEventHandler(ExtenderSystemEvents e)
        {
            try
            {
                // Later calls return the cached handler without passing it the new event source.
                if (_systemHandler != null)
                    return _systemHandler;

                string applicationKey = StringResources.ReadString(2335);

                // Errors are not displayed by SmartApp during Init; a failure is reported by the
                // message box below instead.
                SmartApp.displayErrors = false;
                SmartApp.Init(StringResources.ReadString(2360), applicationKey,
                    FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion,
                    true, true, false, true, false, false, null, false, null);
                SmartApp._appName = StringResources.ReadString(2318);

                if (SmartApp.IsInitialized)
                {
                    new App(SmartApp).Initialize(true);
                    // An invalid license still yields a system handler, but it blocks the entity
                    // handlers.
                    ValidConfig = SmartApp.IsValidLicense;

                    _systemHandler = new SystemHandler(SmartApp);
                    _systemHandler.SetEventHandler(e);
                    return _systemHandler;
                }

                // _systemHandler stays null, so the next call runs initialization again.
                ValidConfig = false;
                SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorLoadingExtensibility, VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
                return null;
            }
            catch (Exception err)
            {
                // Empty when there is no inner exception, so the message still concatenates
                // cleanly.
                string innerMessage = err.InnerException != null ? err.InnerException.Message : string.Empty;

                SmartApp.LogController.RegisterError(err);
                SmartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(
                    StringResources.ReadString(2433) + err.Message +
                    StringResources.ReadString(2452) + err.Source +
                    StringResources.ReadString(2473) + err.StackTrace +
                    StringResources.ReadString(2502) + innerMessage,
                    VbMsgBoxStyle.vbExclamation, StringResources.ReadString(2318));
                // Rethrows after logging and showing the error, keeping the original stack trace.
                throw;
            }
        }

        public void Dispose()
        {
            // Null when no customer event was ever registered.
            if (_customerHandler != null)
                _customerHandler.Dispose();
        }

        #endregion Methods

        #region Helpers

        private string BaseDirectoryRoot
        {
            get => _baseDirectoryRoot;
            set => _baseDirectoryRoot = value;
        }

        private Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            try
            {
                string assemblyName = new AssemblyName(args.Name).Name;

                foreach (string directory in _assemblyDirectories)
                {
                    string assemblyPath = Path.Combine(directory, assemblyName + StringResources.ReadString(2539));
                    if (File.Exists(assemblyPath))
                        return Assembly.LoadFrom(assemblyPath);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        private void AddAssemblyDirectory(string directory)
        {
            // Replaces each occurrence of the resource token with the drive root; a null directory
            // throws.
            _assemblyDirectories.Add(directory.Replace(StringResources.ReadString(2548), BaseDirectoryRoot));
        }

        #endregion Helpers
    }
}
