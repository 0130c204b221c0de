// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.SmartApp).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using NLog;
using NLog.Config;
using NLog.Targets;
using SmartFramework.Core.Data;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Controllers;
using SmartFramework.Sage50c.Controllers.Sage;
using SmartFramework.Sage50c.Engine;
using SmartFramework.Sage50c.Helpers;
using SmartFramework.Sage50c.Interfaces;

namespace SmartFramework.Sage50c
{
    public class SmartApp : ISmartApp
    {
        private SageEngine _engine;
        private DTO _dto;
        private Logger _logger;
        private LogController _logController;
        private SageControllers _sageControllers;
        private bool _isInitialized;

        public SmartApp()
        {
            DirectoriesAssemblyResolve = new List<string> { AppDomain.CurrentDomain.BaseDirectory, Path.GetDirectoryName(typeof(SmartApp).Assembly.Location) };
            _appName = "SmartFramework";
            displayErrors = true;
        }

        public SageEngine Engine => _engine ?? (_engine = new SageEngine());

        public DTO DTO => _dto ?? (_dto = new DTO());

        public Logger Logger => _logger ?? (_logger = CreateLogger(null));

        public LogController LogController => _logController ?? (_logController = new LogController(this));

        public SageControllers SageControllers => _sageControllers ?? (_sageControllers = new SageControllers(this));

        public ReportParametersData RPD { get; } = new ReportParametersData();

        public bool Debug { get; set; }

        public bool IsInitialized => _isInitialized;

        public bool IsValidLicense => false;

        public bool displayErrors { get; set; }

        public string _appName { get; set; }

        public string AppID { get; private set; }

        public string ApplicationKey { get; private set; }

        public string AppVersion { get; private set; }

        public List<string> DirectoriesAssemblyResolve { get; }

        public bool Init(string appID, string applicationKey, string appVersion, bool connectEngine, bool connectDatabase, bool useEntities, bool useLogger, bool debug, bool logSql, string connectionString, bool silent, string logDirectory)
        {
            AppID = appID;
            ApplicationKey = applicationKey;
            AppVersion = appVersion;
            Debug = debug;
            _logger = CreateLogger(logDirectory);
            try
            {
                if (connectEngine)
                {
                    _engine = new SageEngine();
                }
                if (connectDatabase)
                {
                    _dto = new DTO();
                    using (DTO.Open())
                    {
                    }
                }
                _isInitialized = true;
            }
            catch (Exception ex)
            {
                _isInitialized = false;
                Logger.Error(ex);
            }
            return _isInitialized;
        }

        public DTO EF()
        {
            return DTO;
        }

        public bool SendEmail(string from, string to, string subject, string body, string attachment)
        {
            try
            {
                using (MailMessage message = new MailMessage())
                {
                    message.From = new MailAddress(from);
                    foreach (string address in (to ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        message.To.Add(address.Trim());
                    }
                    message.Subject = subject;
                    message.Body = body;
                    message.IsBodyHtml = true;
                    if (!string.IsNullOrEmpty(attachment) && File.Exists(attachment))
                    {
                        message.Attachments.Add(new Attachment(new MemoryStream(File.ReadAllBytes(attachment)), Path.GetFileName(attachment)));
                    }
                    EmailConfiguration account = new UserController().GetSystemUsers(this).Select(u => u.EmailConfiguration).FirstOrDefault(c => c != null && string.Equals(c.Account, from, StringComparison.OrdinalIgnoreCase));
                    if (account == null)
                    {
                        throw new InvalidOperationException("No e-mail account configured for " + from);
                    }
                    using (SmtpClient client = EmailHelper.CreateClient(account))
                    {
                        client.Send(message);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
        }

        private Logger CreateLogger(string logDirectory)
        {
            string directory = string.IsNullOrEmpty(logDirectory) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SmartFramework", "Logs") : logDirectory;
            LogFactory factory = new LogFactory();
            LoggingConfiguration config = new LoggingConfiguration(factory);
            FileTarget file = new FileTarget("file")
            {
                FileName = Path.Combine(directory, (_appName ?? "SmartFramework") + "_${shortdate}.log"),
                Layout = "${longdate}|${level:uppercase=true}|${message}${onexception:|${exception:format=tostring}}"
            };
            config.AddRule(Debug ? LogLevel.Debug : LogLevel.Info, LogLevel.Fatal, file);
            factory.Configuration = config;
            return factory.GetLogger(_appName ?? "SmartFramework");
        }
    }
}
