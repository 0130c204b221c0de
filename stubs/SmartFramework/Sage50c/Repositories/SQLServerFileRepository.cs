// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Repositories.SQLServerFileRepository, the report layouts kept in the company database).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using combit.Reporting.Repository;
using Dapper;
using SmartFramework.Sage50c.Interfaces;

namespace SmartFramework.Sage50c.Repositories
{
    public class SQLServerFileRepository : IRepository
    {
        private readonly ISmartApp _smartApp;
        private readonly int _appID;
        private readonly HashSet<string> _locked = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public SQLServerFileRepository(ISmartApp smartApp, int appID)
        {
            _smartApp = smartApp;
            _appID = appID;
        }

        public int ExecuteCommand(string sql, List<SQLParameter> parameters)
        {
            DynamicParameters values = new DynamicParameters();
            foreach (SQLParameter parameter in parameters ?? new List<SQLParameter>())
            {
                values.Add(parameter.Key, parameter.Value is DBNull ? null : parameter.Value);
            }
            return _smartApp.DTO.Execute(sql, values);
        }

        public IEnumerable<RepositoryItem> GetAllItems()
        {
            return _smartApp.DTO.Query<TemplateRow>("SELECT RepoID, RepoType, Descriptor, Timestamp FROM smTbReportTemplate WHERE AppID = @appID", new { appID = _appID }).Select(ToItem).ToList();
        }

        public bool ContainsItem(string itemID)
        {
            return _smartApp.DTO.ExecuteScalar<int>("SELECT COUNT(*) FROM smTbReportTemplate WHERE RepoID = @itemID", new { itemID }) > 0;
        }

        public RepositoryItem GetItem(string itemID)
        {
            TemplateRow row = _smartApp.DTO.QueryFirstOrDefault<TemplateRow>("SELECT RepoID, RepoType, Descriptor, Timestamp FROM smTbReportTemplate WHERE RepoID = @itemID", new { itemID });
            return row == null ? null : ToItem(row);
        }

        public void CreateOrUpdateItem(RepositoryItem item, string userData, Stream sourceStream)
        {
            byte[] content;
            using (MemoryStream buffer = new MemoryStream())
            {
                sourceStream?.CopyTo(buffer);
                content = buffer.ToArray();
            }
            object values = new
            {
                RepoID = item.InternalID,
                RepoType = item.Type,
                item.Descriptor,
                Timestamp = item.LastModificationUTC.ToFileTimeUtc(),
                TemplateFile = content,
                AppID = _appID,
                TemplateData = userData ?? string.Empty
            };
            if (ContainsItem(item.InternalID))
            {
                _smartApp.DTO.Execute("UPDATE smTbReportTemplate SET RepoType = @RepoType, Descriptor = @Descriptor, Timestamp = @Timestamp, TemplateFile = @TemplateFile WHERE RepoID = @RepoID", values);
            }
            else
            {
                _smartApp.DTO.Execute("INSERT INTO smTbReportTemplate (RepoID, RepoType, Descriptor, Timestamp, TemplateFile, AppID, TemplateData, Comments) VALUES (@RepoID, @RepoType, @Descriptor, @Timestamp, @TemplateFile, @AppID, @TemplateData, @Descriptor)", values);
            }
        }

        public void LoadItem(string itemID, Stream destinationStream, CancellationToken cancelToken)
        {
            byte[] content = _smartApp.DTO.QueryFirstOrDefault<byte[]>("SELECT TemplateFile FROM smTbReportTemplate WHERE RepoID = @itemID", new { itemID });
            if (content == null)
            {
                throw new FileNotFoundException("Layout not found", itemID);
            }
            cancelToken.ThrowIfCancellationRequested();
            destinationStream.Write(content, 0, content.Length);
        }

        public void DeleteItem(string itemID)
        {
            _smartApp.DTO.Execute("DELETE FROM smTbReportTemplate WHERE RepoID = @itemID", new { itemID });
        }

        public bool LockItem(string itemID)
        {
            lock (_locked)
            {
                return _locked.Add(itemID);
            }
        }

        public void UnlockItem(string itemID)
        {
            lock (_locked)
            {
                _locked.Remove(itemID);
            }
        }

        private static RepositoryItem ToItem(TemplateRow row)
        {
            return new RepositoryItem(row.RepoID, row.Descriptor, row.RepoType, row.Timestamp > 0 ? DateTime.FromFileTimeUtc(row.Timestamp) : DateTime.MinValue);
        }

        private class TemplateRow
        {
            public string RepoID { get; set; }

            public string RepoType { get; set; }

            public string Descriptor { get; set; }

            public long Timestamp { get; set; }
        }
    }
}
