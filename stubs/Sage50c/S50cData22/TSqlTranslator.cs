// Stands in for SQL Server's T-SQL dialect: rewrites the constructs the project's statements use for SQLite
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace S50cData22
{
    internal static class TSqlTranslator
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        private const string NoOp = "SELECT 0 WHERE 0;";

        public static string Translate(string tsql)
        {
            if (string.IsNullOrWhiteSpace(tsql))
            {
                return tsql;
            }
            return Batch(tsql);
        }

        private static string Batch(string sql)
        {
            var text = sql.Trim();
            if (text.Length == 0)
            {
                return string.Empty;
            }
            var drop = Regex.Match(text, @"^IF\s+OBJECT_ID\s*\(\s*'tempdb\.\.#(\w+)'\s*\)\s+IS\s+NOT\s+NULL\s+DROP\s+TABLE\s+#\1\s*;?", Options);
            if (drop.Success)
            {
                return "DROP TABLE IF EXISTS temp." + drop.Groups[1].Value + ";\n" + Batch(text.Substring(drop.Length));
            }
            var declare = Regex.Match(text, @"^DECLARE\s+@(\w+)\s+\w+(?:\s*\([^)]*\))?\s*=\s*([^;]+);", Options);
            if (declare.Success)
            {
                return Batch(Regex.Replace(text.Substring(declare.Length), "@" + declare.Groups[1].Value + @"\b", "(" + declare.Groups[2].Value.Trim() + ")", RegexOptions.IgnoreCase));
            }
            var dynamic = Regex.Match(text, @"^EXEC(?:UTE)?\s*\(\s*N?'((?:[^']|'')*)'\s*\)\s*;?", Options);
            if (dynamic.Success)
            {
                return Batch(dynamic.Groups[1].Value.Replace("''", "'")) + "\n" + Batch(text.Substring(dynamic.Length));
            }
            var procedure = Regex.Match(text, @"^CREATE\s+PROCEDURE\s+(\w+)\s+AS\s+", Options);
            if (procedure.Success)
            {
                return "CREATE TABLE IF NOT EXISTS main.sysprocedures (name TEXT PRIMARY KEY COLLATE NOCASE, body TEXT);\nINSERT OR REPLACE INTO main.sysprocedures (name, body) VALUES ('" + procedure.Groups[1].Value + "', '" + text.Substring(procedure.Length).Replace("'", "''") + "');";
            }
            var exec = Regex.Match(text, @"^EXEC(?:UTE)?\s+(\w+)\s*;?\s*$", Options);
            if (exec.Success)
            {
                using (var cn = CompanyDatabase.Open())
                using (var cmd = cn.CreateCommand())
                {
                    cmd.CommandText = "SELECT body FROM main.sysprocedures WHERE name = '" + exec.Groups[1].Value + "'";
                    return Batch(Convert.ToString(cmd.ExecuteScalar()));
                }
            }
            var condition = Regex.Match(text, @"^IF\s+(NOT\s+)?EXISTS\s*\(", Options);
            if (!condition.Success)
            {
                return Plain(IdentityInserts(text));
            }
            var close = Closing(text, condition.Length - 1);
            var query = text.Substring(condition.Length, close - condition.Length);
            var rest = text.Substring(close + 1).TrimStart();
            var body = rest;
            var after = string.Empty;
            var begin = Regex.Match(rest, @"^BEGIN\b", Options);
            var next = Regex.Match(rest, @"\n\s*IF\s+(?:NOT\s+)?EXISTS\s*\(|\n\s*IF\s+OBJECT_ID\s*\(", Options);
            if (begin.Success)
            {
                var end = End(rest, begin.Length);
                body = rest.Substring(begin.Length, end - begin.Length);
                after = rest.Substring(end + 3);
            }
            else if (next.Success)
            {
                body = rest.Substring(0, next.Index);
                after = rest.Substring(next.Index);
            }
            return Conditional(condition.Groups[1].Success, query, body) + "\n" + Batch(after);
        }

        private static string Conditional(bool negate, string query, string body)
        {
            var statement = Batch(body).Trim().TrimEnd(';');
            var exists = (negate ? "NOT EXISTS (" : "EXISTS (") + Plain(query).TrimEnd(';') + ")";
            var insert = Regex.Match(statement, @"^INSERT\s+INTO\s+([^\s(]+)\s*(\([^)]*\))?\s*VALUES\s*\((.*)\)$", Options);
            if (insert.Success && !insert.Groups[3].Value.Contains(";"))
            {
                return "INSERT INTO " + insert.Groups[1].Value + " " + insert.Groups[2].Value + " SELECT " + insert.Groups[3].Value + " WHERE " + exists + ";";
            }
            using (var cn = CompanyDatabase.Open())
            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandText = "SELECT CASE WHEN " + exists + " THEN 1 ELSE 0 END";
                return Convert.ToInt64(cmd.ExecuteScalar()) == 1 ? statement + ";" : NoOp;
            }
        }

        private static string Plain(string sql)
        {
            var text = Regex.Replace(sql, @"\bOBJECT_ID\s*\(\s*'([^']*)'\s*\)", m => ObjectLookup(m.Groups[1].Value), Options);
            var literals = new List<string>();
            text = Regex.Replace(text, @"'(?:[^']|'')*'", m =>
            {
                literals.Add(DateTime.TryParseExact(m.Value.Trim('\''), "G", CultureInfo.CurrentCulture, DateTimeStyles.None, out var date) || DateTime.TryParseExact(m.Value.Trim('\''), new[] { "s", "yyyyMMdd HH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? "'" + date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'" : m.Value);
                return "\u0001" + (literals.Count - 1) + "\u0002";
            });
            text = Regex.Replace(text, @"\bN(?=\u0001)", string.Empty);
            text = Regex.Replace(text, @"\bWITH\s*\(\s*NOLOCK\s*\)|\(\s*NOLOCK\s*\)", string.Empty, Options);
            text = Regex.Replace(text, @"\[?\bdbo\]?\.", string.Empty, Options);
            text = Regex.Replace(text, @"\bCREATE\s+TABLE\s+#(\w+)", "CREATE TEMP TABLE $1", Options);
            text = Regex.Replace(text, @"#(\w+)", "temp.$1");
            text = Regex.Replace(text, @"\bTRUNCATE\s+TABLE\b", "DELETE FROM", Options);
            text = Regex.Replace(text, @"\bISNULL\s*\(", "IFNULL(", Options);
            text = Regex.Replace(text, @"\bLEN\s*\(", "LENGTH(", Options);
            text = Regex.Replace(text, @"\)\s*(SELECT\s+CAST\s*\(\s*SCOPE_IDENTITY\b)", ");\n$1", Options);
            text = Regex.Replace(text, @"\bSCOPE_IDENTITY\s*\(\s*\)", "last_insert_rowid()", Options);
            text = Regex.Replace(text, @"\bDEFAULT\s*\(?\s*GETDATE\s*\(\s*\)\s*\)?", "DEFAULT CURRENT_TIMESTAMP", Options);
            text = Regex.Replace(text, @"\bGETDATE\s*\(\s*\)\s*-\s*(\d+)", "DATEADD(day, -$1, GETDATE())", Options);
            text = Regex.Replace(text, @"\bDATEADD\s*\(\s*(\w+)\s*,", "DATEADD('$1',", Options);
            text = Regex.Replace(text, @"\bINFORMATION_SCHEMA\.COLUMNS\b", "INFORMATION_SCHEMA_COLUMNS", Options);
            text = Regex.Replace(text, @"\bSYS\.COLUMNS\b", "SYS_COLUMNS", Options);
            text = Regex.Replace(text, @"\b(int|bigint|smallint|tinyint)\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)(\s+NOT\s+NULL)?(\s+PRIMARY\s+KEY)?", "INTEGER PRIMARY KEY AUTOINCREMENT", Options);
            if (text.IndexOf("AUTOINCREMENT", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                text = Regex.Replace(text, @",?\s*CONSTRAINT\s+\S+\s+PRIMARY\s+KEY\s+(?:NONCLUSTERED|CLUSTERED)?\s*\([^)]*\)", string.Empty, Options);
            }
            text = Regex.Replace(text, @"\bWITH\s*\(\s*PAD_INDEX[^)]*\)", string.Empty, Options);
            text = Regex.Replace(text, @"\b(?:TEXTIMAGE_ON|ON)\s+\[PRIMARY\]", string.Empty, Options);
            text = Regex.Replace(text, @"\b(?:NONCLUSTERED|CLUSTERED)\b", string.Empty, Options);
            text = Regex.Replace(text, @"\bCOLLATE\s+DATABASE_DEFAULT\b", string.Empty, Options);
            text = Regex.Replace(text, @"\(\s*max\s*\)", string.Empty, Options);
            text = Regex.Replace(text, @"\u0002\s*\+", "\u0002 ||");
            text = Regex.Replace(text, @"\+\s*(?=\u0001|CAST\s*\([^()]*\bAS\s+N?VARCHAR)", "|| ", Options);
            text = Regex.Replace(text, @"(?<=[^;(,\s])(\s*\n\s*)(?=(?:INSERT|UPDATE|DELETE|CREATE|ALTER|DROP)\b)", ";$1", Options);
            text = Top(text);
            return Regex.Replace(text, "\u0001(\\d+)\u0002", m => literals[int.Parse(m.Groups[1].Value)]);
        }

        private static string ObjectLookup(string name)
        {
            var table = Regex.Replace(name, @"^(tempdb\.\.#|\[?dbo\]?\.)", string.Empty, RegexOptions.IgnoreCase).Trim('[', ']');
            return "(SELECT name FROM main.sqlite_master WHERE name = '" + table + "' UNION ALL SELECT name FROM temp.sqlite_master WHERE name = '" + table + "')";
        }

        private static string IdentityInserts(string text)
        {
            return Regex.Replace(text, @"\bINSERT\s+INTO\s+(?:\[?dbo\]?\.)?\[?(\w+)\]?\s+VALUES\b", m =>
            {
                var columns = IdentityTableColumns(m.Groups[1].Value, text);
                return columns == null ? m.Value : "INSERT INTO " + m.Groups[1].Value + " (" + string.Join(", ", columns) + ") VALUES";
            }, Options);
        }

        private static List<string> IdentityTableColumns(string table, string batch)
        {
            var create = Regex.Match(batch, @"\bCREATE\s+TABLE\s+(?:\[?dbo\]?\.)?\[?" + table + @"\]?\s*\(", Options);
            if (create.Success)
            {
                var body = batch.Substring(create.Index + create.Length, Closing(batch, create.Index + create.Length - 1) - create.Index - create.Length);
                var columns = new List<string>();
                var depth = 0;
                var start = 0;
                for (int i = 0; i <= body.Length; i++)
                {
                    if (i < body.Length && body[i] == '(')
                    {
                        depth++;
                    }
                    else if (i < body.Length && body[i] == ')')
                    {
                        depth--;
                    }
                    else if (i == body.Length || body[i] == ',' && depth == 0)
                    {
                        var definition = body.Substring(start, i - start).Trim();
                        start = i + 1;
                        if (!Regex.IsMatch(definition, @"^(CONSTRAINT|PRIMARY|UNIQUE|FOREIGN)\b|\bIDENTITY\b", Options) && definition.Length > 0)
                        {
                            columns.Add(Regex.Match(definition, @"^\[?(\w+)").Groups[1].Value);
                        }
                    }
                }
                return columns;
            }
            using (var cn = CompanyDatabase.Open())
            using (var cmd = cn.CreateCommand())
            {
                cmd.CommandText = "SELECT p.name, p.pk, m.sql FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.name = $table ORDER BY p.cid";
                cmd.Parameters.AddWithValue("$table", table);
                var columns = new List<string>();
                var identity = false;
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (reader.GetInt64(1) == 1 && reader.GetString(2).IndexOf("AUTOINCREMENT", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            identity = true;
                            continue;
                        }
                        columns.Add(reader.GetString(0));
                    }
                }
                return identity ? columns : null;
            }
        }

        private static string Top(string text)
        {
            var top = Regex.Match(text, @"\bSELECT\s+(DISTINCT\s+)?TOP\s*\(?\s*(\d+|@\w+)\s*\)?\s", Options);
            while (top.Success)
            {
                var depth = 0;
                var end = top.Index + top.Length;
                for (; end < text.Length; end++)
                {
                    var c = text[end];
                    if (c == '(')
                    {
                        depth++;
                    }
                    else if (c == ')' && depth-- == 0 || c == ';')
                    {
                        break;
                    }
                }
                var limit = " LIMIT " + top.Groups[2].Value;
                text = text.Substring(0, top.Index) + "SELECT " + top.Groups[1].Value + text.Substring(top.Index + top.Length, end - top.Index - top.Length).TrimEnd() + limit + text.Substring(end);
                top = Regex.Match(text, @"\bSELECT\s+(DISTINCT\s+)?TOP\s*\(?\s*(\d+|@\w+)\s*\)?\s", Options);
            }
            return text;
        }

        private static int Closing(string text, int open)
        {
            var depth = 0;
            var quoted = false;
            for (int i = open; i < text.Length; i++)
            {
                var c = text[i];
                if (c == '\'')
                {
                    quoted = !quoted;
                }
                else if (!quoted && c == '(')
                {
                    depth++;
                }
                else if (!quoted && c == ')' && --depth == 0)
                {
                    return i;
                }
            }
            throw new FormatException("Unbalanced parentheses in: " + text);
        }

        private static int End(string text, int start)
        {
            var depth = 1;
            foreach (Match word in Regex.Matches(text.Substring(start), @"\b(BEGIN|END)\b", Options))
            {
                depth += string.Equals(word.Value, "BEGIN", StringComparison.OrdinalIgnoreCase) ? 1 : -1;
                if (depth == 0)
                {
                    return start + word.Index;
                }
            }
            throw new FormatException("BEGIN without END in: " + text);
        }
    }
}
