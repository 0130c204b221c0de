// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Controllers.Sage.QueryController, the user queries run over the company database).
using System.Data;
using SmartFramework.Sage50c.Interfaces;

namespace SmartFramework.Sage50c.Controllers.Sage
{
    public class QueryController
    {
        private readonly ISmartApp _smartApp;

        public QueryController(ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        public DataTable DynamicSqlQueryV2(string sql, int commandTimeout = 30)
        {
            return _smartApp.DTO.GetDataTable(sql, commandTimeout);
        }
    }
}
