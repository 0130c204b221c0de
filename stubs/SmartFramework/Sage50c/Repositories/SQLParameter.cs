// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Repositories.SQLParameter).
using System.Data;

namespace SmartFramework.Sage50c.Repositories
{
    public class SQLParameter
    {
        public string Key { get; set; }

        public object Value { get; set; }

        public SqlDbType DbType { get; set; }
    }
}
