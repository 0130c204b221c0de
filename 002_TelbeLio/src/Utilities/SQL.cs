/*
 * Runs the setup commands stored in the Pay and DDReport resources through SQLUtility, logs any
 * failure through the app logger, and returns whether all of them ran.
 */
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Utilities;
using System;
using System.Linq;

namespace TelbeLio.Utilities
{
    public class SQL
    {

        ISmartApp smart;
        public SQL(ISmartApp smartApp)
        {
            smart = smartApp;
        }

        /// <summary>
        /// Setup the SQL Tables
        /// </summary>
        /// <returns>TRUE if no errors</returns>
        public bool CreateTables()
        {
            bool success = true;

            
                try
                {
                    SQLUtility sq = new SQLUtility(smart);
                    // Pay holds one command per CRLF-separated line, and blank lines are dropped,
                    // so a single statement must not span lines.
                    Properties.Resources.Pay.Split(separator: new string[] { "\r\n" }, options: StringSplitOptions.RemoveEmptyEntries)
                            .ToList().ForEach((x) => sq.ExecuteCommand(x, 15));
                    // DDReport runs as one whole command, after every Pay line has run.
                    sq.ExecuteCommand(Properties.Resources.DDReport, 15);
                }
                catch (Exception ex)
                {
                    // A thrown exception skips all later commands, and the inner message is added
                    // only when one exists.
                    string message = "TelbeLio CreateTables Failed:\r\n" + ex.Message + "\r\n" + (ex.InnerException==null?string.Empty:ex.InnerException.Message) + "\r\n" + ex.StackTrace;
                    smart.Logger.Error(message);
                    success = false;
                }
            
            return success;
        }

    }
}
