// Stands in for the maker's SmartFramework (the DTO data access over the company database).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Dapper;
using S50cData22;

namespace SmartFramework.Core.Data
{
    public class DTO
    {
        private static readonly Regex _positional = new Regex(@"(?<![@\w])@(\d+)\b");
        private static readonly Regex _firstWord = new Regex(@"^\s*(\w+)");

        static DTO()
        {
            SqlMapper.AddTypeHandler(new NumberHandler<decimal>());
            SqlMapper.AddTypeHandler(new NumberHandler<double>());
        }

        public IDbConnection Open()
        {
            IDbConnection cn = CompanyDatabase.Open();
            FrameworkSchema.Ensure(cn, CompanyDatabase.Path);
            return cn;
        }

        public List<T> Query<T>(string sql, object param = null, int? commandTimeout = null)
        {
            using (IDbConnection cn = Open())
            {
                return cn.Query<T>(Prepare<T>(sql, ref param), param, null, true, commandTimeout).ToList();
            }
        }

        public T QueryFirstOrDefault<T>(string sql, object param = null, int? commandTimeout = null)
        {
            using (IDbConnection cn = Open())
            {
                return cn.QueryFirstOrDefault<T>(Prepare<T>(sql, ref param), param, null, commandTimeout);
            }
        }

        public int Execute(string sql, object param = null, int? commandTimeout = null)
        {
            using (IDbConnection cn = Open())
            {
                return cn.Execute(Prepare<object>(sql, ref param), param, null, commandTimeout);
            }
        }

        public T ExecuteScalar<T>(string sql, object param = null, int? commandTimeout = null)
        {
            using (IDbConnection cn = Open())
            {
                return cn.ExecuteScalar<T>(Prepare<object>(sql, ref param), param, null, commandTimeout);
            }
        }

        public object ExecuteScalar(string sql, int commandTimeout = 30, params IDbDataParameter[] parameters)
        {
            using (IDbConnection cn = Open())
            using (IDbCommand cmd = CreateCommand(cn, sql, commandTimeout, parameters))
            {
                object value = cmd.ExecuteScalar();
                return value is long l && l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : value;
            }
        }

        public int ExecuteCommandCommandWithAffectedRows(string sql, int commandTimeout = 30, params IDbDataParameter[] parameters)
        {
            using (IDbConnection cn = Open())
            using (IDbCommand cmd = CreateCommand(cn, sql, commandTimeout, parameters))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public DataTable GetDataTable(string sql, int commandTimeout = 30, params IDbDataParameter[] parameters)
        {
            using (IDbConnection cn = Open())
            using (IDbCommand cmd = CreateCommand(cn, sql, commandTimeout, parameters))
            using (IDataReader reader = cmd.ExecuteReader())
            {
                return ToDataTable(reader);
            }
        }

        public void ExecuteInTransaction(Action<IDbConnection, IDbTransaction> work)
        {
            using (IDbConnection cn = Open())
            using (IDbTransaction tran = cn.BeginTransaction())
            {
                work(cn, tran);
                tran.Commit();
            }
        }

        public List<T> SQL<T>(string sql, int skip, int take)
        {
            IEnumerable<T> rows = Query<T>(sql).Skip(Math.Max(0, skip));
            return (take < 0 ? rows : rows.Take(take)).ToList();
        }

        public int SQL(string command)
        {
            Match procedure = Regex.Match(command ?? string.Empty, @"^::SP_EXECSQL:(?<name>\w+)(?<args>.*)$", RegexOptions.Singleline);
            if (!procedure.Success)
            {
                return ExecuteCommandCommandWithAffectedRows(command);
            }
            DynamicParameters parameters = new DynamicParameters();
            string[] tokens = procedure.Groups["args"].Value.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < tokens.Length; i++)
            {
                int equals = tokens[i].IndexOf('=');
                if (equals > 0)
                {
                    parameters.Add(tokens[i].Substring(0, equals), tokens[i].Substring(equals + 1));
                }
                else if (i + 1 < tokens.Length)
                {
                    parameters.Add(tokens[i], tokens[++i]);
                }
            }
            string call = "EXEC " + procedure.Groups["name"].Value + " " + string.Join(", ", parameters.ParameterNames.Select(n => "@" + n + " = @" + n));
            return Execute(call, parameters);
        }

        public Task<int?> ScalarInt(string sql, Func<object, int?> convert)
        {
            return Task.Run(() => convert(ExecuteScalar(sql)));
        }

        public IDbDataParameter CreateParameter(string name, object value, DbType type)
        {
            return new Microsoft.Data.Sqlite.SqliteParameter
            {
                ParameterName = name.StartsWith("@") ? name : "@" + name,
                DbType = type,
                Value = value ?? DBNull.Value
            };
        }

        public static DataTable ToDataTable(IDataReader reader)
        {
            DataTable table = new DataTable();
            List<object[]> rows = new List<object[]>();
            while (reader.Read())
            {
                object[] values = new object[reader.FieldCount];
                reader.GetValues(values);
                rows.Add(values);
            }
            for (int i = 0; i < reader.FieldCount; i++)
            {
                Type type = ColumnType(reader.GetDataTypeName(i), rows.Select(r => r[i]).FirstOrDefault(v => v != null && v != DBNull.Value));
                string name = reader.GetName(i);
                while (table.Columns.Contains(name))
                {
                    name += "1";
                }
                table.Columns.Add(name, type);
            }
            table.BeginLoadData();
            foreach (object[] values in rows)
            {
                DataRow row = table.NewRow();
                for (int i = 0; i < values.Length; i++)
                {
                    row[i] = ConvertValue(values[i], table.Columns[i].DataType);
                }
                table.Rows.Add(row);
            }
            table.EndLoadData();
            table.AcceptChanges();
            return table;
        }

        private static Type ColumnType(string declared, object sample)
        {
            string name = (declared ?? string.Empty).ToUpperInvariant();
            int paren = name.IndexOf('(');
            if (paren >= 0)
            {
                name = name.Substring(0, paren).Trim();
            }
            if (name == "BLOB" && sample != null && !(sample is byte[]))
            {
                name = string.Empty;
            }
            switch (name)
            {
                case "INT":
                case "INTEGER":
                    return typeof(int);
                case "BIGINT":
                    return typeof(long);
                case "SMALLINT":
                    return typeof(short);
                case "TINYINT":
                    return typeof(byte);
                case "BIT":
                    return typeof(bool);
                case "MONEY":
                case "SMALLMONEY":
                case "DECIMAL":
                case "NUMERIC":
                    return typeof(decimal);
                case "FLOAT":
                case "REAL":
                case "DOUBLE":
                    return typeof(double);
                case "DATETIME":
                case "DATETIME2":
                case "SMALLDATETIME":
                case "DATE":
                    return typeof(DateTime);
                case "UNIQUEIDENTIFIER":
                case "VARCHAR":
                case "NVARCHAR":
                case "CHAR":
                case "NCHAR":
                case "TEXT":
                case "NTEXT":
                    return typeof(string);
                case "BLOB":
                case "VARBINARY":
                case "IMAGE":
                    return typeof(byte[]);
            }
            if (sample is long l)
            {
                return l >= int.MinValue && l <= int.MaxValue ? typeof(int) : typeof(long);
            }
            return sample?.GetType() ?? typeof(string);
        }

        private static object ConvertValue(object value, Type type)
        {
            if (value == null || value == DBNull.Value)
            {
                return DBNull.Value;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            try
            {
                if (type == typeof(DateTime) && value is string s)
                {
                    return DateTime.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                }
                if (type == typeof(string))
                {
                    return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                }
                return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return DBNull.Value;
            }
        }

        private IDbCommand CreateCommand(IDbConnection cn, string sql, int commandTimeout, IDbDataParameter[] parameters)
        {
            IDbCommand cmd = cn.CreateCommand();
            cmd.CommandText = CompanyDatabase.Translate(sql);
            cmd.CommandTimeout = commandTimeout;
            foreach (IDbDataParameter parameter in parameters ?? new IDbDataParameter[0])
            {
                cmd.Parameters.Add(parameter);
            }
            return cmd;
        }

        private static string Prepare<T>(string sql, ref object param)
        {
            string text = sql.Trim();
            string first = _firstWord.Match(text).Groups[1].Value.ToUpperInvariant();
            string table = TableName(typeof(T));
            if (first == "FROM")
            {
                text = "SELECT * " + text;
            }
            else if (first == "WHERE" && table != null)
            {
                text = "SELECT * FROM " + table + " " + text;
            }
            else if (table != null && Regex.IsMatch(text, @"^\[?\w+\]?$") && !IsStatement(first))
            {
                text = "SELECT * FROM " + text;
            }
            else if (table != null && !IsStatement(first) && !text.StartsWith("(") && !text.StartsWith(";"))
            {
                text = "SELECT * FROM " + table + " WHERE " + text;
            }
            MatchCollection positional = _positional.Matches(text);
            if (positional.Count > 0)
            {
                List<object> values = new List<object>();
                foreach (object arg in param is object[] array ? array : new[] { param })
                {
                    if (IsSimple(arg))
                    {
                        values.Add(arg);
                    }
                    else
                    {
                        values.AddRange(arg.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => IsSimple(p.PropertyType)).Select(p => p.GetValue(arg)));
                    }
                }
                int lowest = positional.Cast<Match>().Min(m => int.Parse(m.Groups[1].Value));
                DynamicParameters parameters = new DynamicParameters();
                foreach (int index in positional.Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).Distinct())
                {
                    int at = index - lowest;
                    parameters.Add("p" + index, at < values.Count ? values[at] : null);
                }
                param = parameters;
                text = _positional.Replace(text, "@p$1");
            }
            return CompanyDatabase.Translate(text);
        }

        private static bool IsStatement(string word)
        {
            return new[] { "SELECT", "INSERT", "UPDATE", "DELETE", "WITH", "EXEC", "EXECUTE", "IF", "DECLARE", "CREATE", "ALTER", "DROP", "SET", "BEGIN", "MERGE", "TRUNCATE" }.Contains(word);
        }

        private static string TableName(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (IsSimple(type) || type == typeof(object) || type.Name.Contains("AnonymousType"))
            {
                return null;
            }
            return type.GetCustomAttribute<CustomAttributes.TableNameAttribute>()?.Name ?? type.Name;
        }

        private static bool IsSimple(object value)
        {
            return value == null || IsSimple(value.GetType());
        }

        private static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(Guid) || type == typeof(byte[]) || type == typeof(TimeSpan);
        }

        private sealed class NumberHandler<T> : SqlMapper.TypeHandler<T>
        {
            public override T Parse(object value)
            {
                return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            }

            public override void SetValue(IDbDataParameter parameter, T value)
            {
                parameter.Value = value;
            }
        }
    }
}
