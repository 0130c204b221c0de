// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Utilities.SQLUtility).
using System;
using System.Data;
using SmartFramework.Core.Data;
using SmartFramework.Sage50c.Interfaces;

namespace SmartFramework.Sage50c.Utilities
{
    public class SQLUtility
    {
        private readonly ISmartApp _smartApp;

        public SQLUtility(ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        public static DateTime GetCurrentDate(ISmartApp smartApp = null)
        {
            object value = (smartApp?.DTO ?? new DTO()).ExecuteScalar("SELECT GETDATE()");
            return Convert.ToDateTime(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public DateTime GetCurrentDate()
        {
            return GetCurrentDate(_smartApp);
        }

        public DataTable GetDataTable(string sql, int commandTimeout = 30)
        {
            return _smartApp.DTO.GetDataTable(sql, commandTimeout);
        }

        public int ExecuteCommand(string sql, int commandTimeout = 30)
        {
            return _smartApp.DTO.ExecuteCommandCommandWithAffectedRows(sql, commandTimeout);
        }

        public static string EscapeString(string value)
        {
            return value?.Replace("'", "''");
        }
    }
}
