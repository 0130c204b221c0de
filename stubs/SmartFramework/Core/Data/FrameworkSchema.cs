// Stands in for the maker's SmartFramework (its own tables in the company database: report layouts with SmartLabel's two standard templates, their tree and users' e-mail accounts).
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
CREATE TABLE IF NOT EXISTS smTbUserEmailConfiguration (SystemUserGUID TEXT PRIMARY KEY, Configuration TEXT);
INSERT OR IGNORE INTO smTbReportTemplate (RepoID, RepoType, Descriptor, Timestamp, TemplateFile, AppID, TemplateData, Comments) VALUES
('repository://{E865B334-D5DC-4C2B-8ADA-697221431A83}', 'll/project/lst', '01 - Mails Gerais - A4.lst', 0, X'5B50726F6A6563745D0D0A547970653D4C6973740D0A', 0, '', '01 - Mails Gerais - A4.lst'),
('repository://{5252EAD7-0975-46DC-A5C3-6529C62CE284}', 'll/project/lst', '10 - Notices 2023.lst', 0, X'5B50726F6A6563745D0D0A547970653D4C6973740D0A', 0, '', '10 - Notices 2023.lst');");
        }
    }
}
