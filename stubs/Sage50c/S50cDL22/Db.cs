// Stands in for the Sage 50c data layer's access to the company database (shared by the DSO providers)
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Data.Sqlite;
using S50cData22;

namespace S50cDL22
{
    internal static class Db
    {
        public static List<Dictionary<string, object>> Rows(string sql, params object[] args)
        {
            var rows = new List<Dictionary<string, object>>();
            using (var cn = CompanyDatabase.Open())
            using (var cmd = Command(cn, sql, args))
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    }
                    rows.Add(row);
                }
            }
            return rows;
        }

        public static Dictionary<string, object> Row(string sql, params object[] args)
        {
            var rows = Rows(sql, args);
            return rows.Count > 0 ? rows[0] : null;
        }

        public static void Run(SqliteConnection cn, string sql, params object[] args)
        {
            using (var cmd = Command(cn, sql, args))
            {
                cmd.ExecuteNonQuery();
            }
        }

        public static SqliteCommand Command(SqliteConnection cn, string sql, object[] args)
        {
            var cmd = cn.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < args.Length; i++)
            {
                var value = args[i];
                if (value is DateTime date)
                {
                    value = date.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                }
                cmd.Parameters.AddWithValue("@p" + i, value ?? DBNull.Value);
            }
            return cmd;
        }

        public static string Text(Dictionary<string, object> row, string name)
        {
            return row.TryGetValue(name, out var value) && value != null ? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
        }

        public static double Number(Dictionary<string, object> row, string name)
        {
            return row.TryGetValue(name, out var value) && value != null ? Convert.ToDouble(value, CultureInfo.InvariantCulture) : 0;
        }

        public static bool Flag(Dictionary<string, object> row, string name)
        {
            return Number(row, name) != 0;
        }

        public static DateTime? Date(Dictionary<string, object> row, string name)
        {
            var text = Text(row, name);
            return string.IsNullOrEmpty(text) ? (DateTime?)null : DateTime.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
