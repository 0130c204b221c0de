// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Controllers.SmartLabelController, the gateway to List & Label).
using System;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using combit.Reporting;
using combit.Reporting.DataProviders;
using NLog;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Repositories;
using SmartFramework.Sage50c.Utilities;

namespace SmartFramework.Sage50c.Controllers
{
    public class SmartLabelController : IDisposable
    {
        public Task<SmartLabelResponse> CallSmartLabel(ISmartApp smartApp, SmartLabel request, string outputPath, string outputName, bool showPrintDialog = false, string action = "", string culture = "", bool preview = false, bool wait = false, Logger logger = null, bool design = false, int timeout = 0)
        {
            return Task.Run(() => Run(smartApp, request, outputPath, outputName, design, logger ?? smartApp.Logger));
        }

        public SmartLabelResponse CallSmartLabelAndWait(ISmartApp smartApp, SmartLabel request, string outputPath, string outputName, bool showPrintDialog = false, string action = "", string culture = "", bool preview = false, bool wait = false, Logger logger = null, int timeout = 0)
        {
            Task<SmartLabelResponse> work = CallSmartLabel(smartApp, request, outputPath, outputName, showPrintDialog, action, culture, preview, wait, logger);
            if (timeout > 0 && !work.Wait(timeout))
            {
                return new SmartLabelResponse { Code = -2, Message = "Timeout" };
            }
            return work.Result;
        }

        public static DataTable GetAvailableReploItems(ISmartApp smartApp, string layoutID)
        {
            return smartApp.DTO.GetDataTable("SELECT RepoID AS ItemID, RepoType AS type, RepoType AS Name, Descriptor FROM smTbReportTemplate WHERE RepoID = @RepoID", 15, smartApp.DTO.CreateParameter("@RepoID", layoutID, DbType.String));
        }

        public static DataTable GetAvailableLayouts(ISmartApp smartApp, int appID, bool allApps)
        {
            return smartApp.DTO.GetDataTable("SELECT DISTINCT T.RepoID AS LayoutID, T.Descriptor AS LayoutName, T.RepoType AS LayoutPath, T.DataType AS LayoutType FROM smTbReportTemplate T INNER JOIN smTbTreeView V ON V.LayoutID = T.RepoID WHERE @AllApps = 1 OR V.AppID = @AppID ORDER BY T.Descriptor", 15,
                smartApp.DTO.CreateParameter("@AllApps", allApps ? 1 : 0, DbType.Int32),
                smartApp.DTO.CreateParameter("@AppID", appID, DbType.Int32));
        }

        public static void AssociateLayoutToTreeView(ISmartApp smartApp, string layoutID, int moduleLayoutID)
        {
            int appID = LicenseUtility.GetAppID(smartApp._appName);
            smartApp.DTO.Execute("INSERT INTO smTbTreeView (ParentID, Level, AppID, Number1, LayoutID, ModuleLayoutID, Description) SELECT @moduleLayoutID, 2, @appID, IFNULL((SELECT MAX(Number1) FROM smTbTreeView WHERE AppID = @appID), 0) + 1, RepoID, @moduleLayoutID, Descriptor FROM smTbReportTemplate WHERE RepoID = @layoutID", new { moduleLayoutID, appID, layoutID });
        }

        public static LlProject GetLayoutTypeCombit(string type)
        {
            string extension = (type ?? string.Empty).Trim().TrimEnd('/');
            extension = extension.Substring(extension.LastIndexOf('/') + 1).TrimStart('.').ToLowerInvariant();
            switch (extension)
            {
                case "lst":
                    return LlProject.List;
                case "lbl":
                    return LlProject.Label;
                case "crd":
                    return LlProject.Card;
                default:
                    return LlProject.Unknown;
            }
        }

        public static string GenerateNewLayout(ISmartApp smartApp, string appName, string type, string name, int moduleLayoutID)
        {
            string layoutID = "repository://{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}";
            using (ListLabel listLabel = new ListLabel
            {
                FileRepository = new SQLServerFileRepository(smartApp, LicenseUtility.GetAppID(appName)),
                AutoProjectFile = layoutID,
                AutoProjectType = GetLayoutTypeCombit(type)
            })
            {
                listLabel.Design();
            }
            smartApp.DTO.Execute("UPDATE smTbReportTemplate SET Descriptor = @name, Comments = @name, RepoType = @type WHERE RepoID = @layoutID", new { name, type, layoutID });
            AssociateLayoutToTreeView(smartApp, layoutID, moduleLayoutID);
            return layoutID;
        }

        public void Dispose()
        {
        }

        private static SmartLabelResponse Run(ISmartApp smartApp, SmartLabel request, string outputPath, string outputName, bool design, Logger logger)
        {
            try
            {
                using (ListLabel listLabel = new ListLabel
                {
                    FileRepository = new SQLServerFileRepository(smartApp, LicenseUtility.GetAppID(smartApp._appName)),
                    AutoProjectFile = request.LayoutID,
                    AutoProjectType = GetLayoutTypeCombit(request.LayoutType),
                    DataSource = new JsonDataProvider(string.IsNullOrEmpty(request.Json) ? "{}" : request.Json)
                })
                {
                    if (design || request.WorkToDo == WorkToDo.JUST_OPEN_ORIENTATION)
                    {
                        listLabel.Design();
                        return new SmartLabelResponse { Code = 0, Message = request.LayoutID };
                    }
                    string folder = string.IsNullOrEmpty(outputPath) ? request.PathToLayouts ?? Path.GetTempPath() : outputPath;
                    Directory.CreateDirectory(folder);
                    string file = Path.Combine(folder, (string.IsNullOrEmpty(outputName) ? Guid.NewGuid().ToString() : outputName) + ".pdf");
                    listLabel.Export(new ExportConfiguration(LlExportTarget.Pdf, file, request.LayoutID) { ShowResult = request.WorkToDoExportShow });
                    return new SmartLabelResponse { Code = 0, Message = file };
                }
            }
            catch (Exception ex)
            {
                logger?.Error(ex, "SmartLabel " + request?.LayoutID);
                return new SmartLabelResponse { Code = -1, Message = ex.Message };
            }
        }
    }
}
