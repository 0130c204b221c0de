// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Interfaces.ISmartApp).
using System;
using System.Collections.Generic;
using NLog;
using SmartFramework.Core.Data;
using SmartFramework.Sage50c.Controllers;
using SmartFramework.Sage50c.Controllers.Sage;
using SmartFramework.Sage50c.Engine;
using SmartFramework.Sage50c.Helpers;

namespace SmartFramework.Sage50c.Interfaces
{
    public interface ISmartApp
    {
        SageEngine Engine { get; }

        DTO DTO { get; }

        Logger Logger { get; }

        LogController LogController { get; }

        SageControllers SageControllers { get; }

        ReportParametersData RPD { get; }

        bool Debug { get; set; }

        bool IsInitialized { get; }

        bool IsValidLicense { get; }

        bool displayErrors { get; set; }

        string _appName { get; set; }

        List<string> DirectoriesAssemblyResolve { get; }

        bool Init(string appID, string applicationKey, string appVersion, bool connectEngine, bool connectDatabase, bool useEntities, bool useLogger, bool debug, bool logSql, string connectionString, bool silent, string logDirectory);

        bool SendEmail(string from, string to, string subject, string body, string attachment);

        DTO EF();
    }
}
