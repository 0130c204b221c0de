// Stands in for the maker's SmartFramework (its own tables in the company database: report layouts, their tree and users' e-mail accounts).
using System;
using System.Collections.Generic;
using System.Data;
using Dapper;

namespace SmartFramework.Core.Data
{
    internal static class FrameworkSchema
    {
        private static readonly HashSet<string> _prepared = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public static void Ensure(IDbConnection cn, string path)
        {
            lock (_prepared)
            {
                if (!_prepared.Add(path))
                {
                    return;
                }
            }
            cn.Execute(@"CREATE TABLE IF NOT EXISTS smTbReportTemplate (RepoID TEXT PRIMARY KEY, RepoType TEXT, Descriptor TEXT, Timestamp BIGINT, TemplateFile BLOB, AppID INT, TemplateData TEXT, Comments TEXT, DataType INT NOT NULL DEFAULT 1);
CREATE TABLE IF NOT EXISTS smTbTreeView (ID INTEGER PRIMARY KEY AUTOINCREMENT, ParentID INT, Level INT, AppID INT, Number1 INT, LayoutID TEXT, ModuleLayoutID INT, Description TEXT);
CREATE TABLE IF NOT EXISTS smTbUserEmailConfiguration (SystemUserGUID TEXT PRIMARY KEY, Configuration TEXT);");
        }
    }
}
