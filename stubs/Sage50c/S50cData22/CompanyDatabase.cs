// Stands in for the Sage 50c SQL Server company database: SQLite with the T-SQL the project sends
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Microsoft.Data.Sqlite;

namespace S50cData22
{
    public static class CompanyDatabase
    {
        private static readonly object _sync = new object();
        private static readonly HashSet<string> _prepared = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private static bool _batteries;

        private const string Views = @"
CREATE TEMP VIEW IF NOT EXISTS sysobjects AS SELECT name COLLATE NOCASE AS name, CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' WHEN 'index' THEN 'I' ELSE type END AS xtype, rowid AS id FROM main.sqlite_master;
CREATE TEMP VIEW IF NOT EXISTS INFORMATION_SCHEMA_COLUMNS AS SELECT m.name COLLATE NOCASE AS TABLE_NAME, p.name COLLATE NOCASE AS COLUMN_NAME, p.type AS DATA_TYPE, p.cid + 1 AS ORDINAL_POSITION FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type = 'table';
CREATE TEMP VIEW IF NOT EXISTS SYS_COLUMNS AS SELECT m.name COLLATE NOCASE AS object_id, p.name COLLATE NOCASE AS name FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type = 'table';
";

        public static string Path
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("SAGE50C_DB");
                if (string.IsNullOrWhiteSpace(path))
                {
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Sage50c", "company.db");
                }
                return path;
            }
        }

        public static SqliteConnection Open()
        {
            var path = Path;
            lock (_sync)
            {
                if (!_batteries)
                {
                    SQLitePCL.Batteries_V2.Init();
                    _batteries = true;
                }
                var dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
            }
            var cn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path }.ToString());
            cn.Open();
            RegisterFunctions(cn);
            lock (_sync)
            {
                if (_prepared.Add(System.IO.Path.GetFullPath(path)))
                {
                    CompanySchema.Create(cn);
                }
            }
            return cn;
        }

        public static string Translate(string tsql)
        {
            return TSqlTranslator.Translate(tsql);
        }

        private static void RegisterFunctions(SqliteConnection cn)
        {
            cn.CreateFunction("GETDATE", () => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
            cn.CreateFunction("Sysdate", () => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
            cn.CreateFunction("DATEADD", (string part, double amount, string date) => date == null ? null : DateAdd(part, amount, DateTime.Parse(date, CultureInfo.InvariantCulture)).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
            cn.CreateFunction("CHARINDEX", (string find, string text) => text == null || find == null ? 0 : text.IndexOf(find, StringComparison.OrdinalIgnoreCase) + 1);
            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandText = Views;
                cmd.ExecuteNonQuery();
            }
        }

        private static DateTime DateAdd(string part, double amount, DateTime date)
        {
            switch (part.ToLowerInvariant())
            {
                case "year":
                case "yy":
                case "yyyy":
                    return date.AddYears((int)amount);
                case "month":
                case "mm":
                case "m":
                    return date.AddMonths((int)amount);
                case "hour":
                case "hh":
                    return date.AddHours(amount);
                case "minute":
                case "mi":
                case "n":
                    return date.AddMinutes(amount);
                case "second":
                case "ss":
                case "s":
                    return date.AddSeconds(amount);
                default:
                    return date.AddDays(amount);
            }
        }
    }
}
