// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Controllers.LogController).
using System;
using SmartFramework.Sage50c.Interfaces;

namespace SmartFramework.Sage50c.Controllers
{
    public class LogController
    {
        private readonly ISmartApp _smartApp;

        public LogController(ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        public void RegisterError(Exception exception)
        {
            if (exception == null)
            {
                return;
            }
            string inner = exception.InnerException != null ? " | " + exception.InnerException.Message : string.Empty;
            _smartApp.Logger.Error(exception, exception.Message + inner);
        }
    }
}
