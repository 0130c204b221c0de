/*
 * Manages report layouts for the reporting modules. It seeds default layout templates from
 * embedded JSON resources into smTbReportTemplate and binds them to each module's tree-view node.
 * It also fills layout pickers, creates new .lst layouts, and opens or test-exports a layout
 * against a user SQL query. Module resolution goes through GetLayoutNameForModule and then
 * GetExistingLayoutID, whose node number drives the seeding, the combo loading and CreateLayout.
 * The designer and export paths share one pipeline: GetLayoutTypeFromRepository checks the
 * layout's repository entry, ExecuteSQLQuery runs the query, and HandleEmailQuery turns the rows
 * into JSON for SmartLabel. The class keeps no state beyond constants, and every database and UI
 * call goes through the ISmartApp passed in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;
using App.Documents;
using SmartFramework.Sage50c.Controllers;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Models;
using SmartFramework.Sage50c.Repositories;
using SmartFramework.Sage50c.Utilities;
using SmartFramework.Sage50c.Views.Component;
using SmartFramework.Sage50c.Views.UserControls;
using TelbeLio.Enums;
using TelbeLio.Helpers;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using VBA;
using combit.Reporting;
using Newtonsoft.Json;
namespace TelbeLio.Sage50c.Helpers
{
    /// <summary>
    /// Shared report configuration helpers for all report types
    /// Handles layout management, documents queries, and PDF generation
    /// </summary>
    public static class ReportLayoutHelper
    {
        #region Constants

        /// <summary>
        /// Passed as the first format argument of the resource-stored layout list query in
        /// LoadLayoutCombo; CreateLayout passes the same literal to the name dialog.
        /// </summary>
        private const string cDEFAULT_GRID_COLUMNS = "ll/project/lst";
        private const int CONTROL_COLUMN_INDEX = 1;
        private const int TEST_QUERY_LIMIT = 10;
        /// <summary>
        /// Used by Truncate to cap the report type text shown in the PDF export failure message.
        /// </summary>
        private const int MAX_ERROR_LENGTH = 600;
        /// <summary>
        /// These repository IDs become the RepoID when a default template is inserted and the
        /// LayoutID when it is bound to a module node.
        /// </summary>
        private const string DEFAULT_SITE_ID = "repository://{193BEACF-FB4E-41CC-9AB1-E093B561086D}";
        private const string DEFAULT_CHECKLIST_APP_ID = "repository://{BA450C82-4131-49A5-A94A-249960328657}";

        /// <summary>
        /// Read from string resources once, when the class is first used, and then reused as the
        /// caption of every message box shown here.
        /// </summary>
        private static readonly string PAYMENT_SETUP_MAINFORM_TITLE = StringResources.ReadString(2318);

        // Default layouts per module: resource file and layout ID
        private static readonly Tuple<ReportModule, string, string>[] DefaultLayoutIDsByModule = new[]
        {
            Tuple.Create(ReportModule.Notices, "01 - Mails Gerais - A4.lst", DEFAULT_SITE_ID),
            Tuple.Create(ReportModule.Notices, "10 - Notices 2023.lst", DEFAULT_CHECKLIST_APP_ID),
        };

        #endregion

        #region Public Methods

        /// <summary>
        /// Get default layout ID for Notices module
        /// </summary>
        public static string GetDefaultNoticeLayoutID(NoticeType noticeType)
        {
            // Client and Employee return the same strings as DEFAULT_SITE_ID and
            // DEFAULT_CHECKLIST_APP_ID; any other notice type returns an empty string.
            switch (noticeType)
            {
                case NoticeType.Client:
                    return "repository://{193BEACF-FB4E-41CC-9AB1-E093B561086D}";

                case NoticeType.Employee:
                    return "repository://{BA450C82-4131-49A5-A94A-249960328657}";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Ensures that the default layouts of each module are registered in the SmartLabel repository.
        /// If a default layout exists in the repository but is not bound to its module, it will be automatically bound.
        /// </summary>
        public static void EnsureDefaultLayouts(ISmartApp smartApp)
        {
            // Walks every ReportModule value except None. A module is skipped silently when
            // GetExistingLayoutID returns null, which happens when the module has no layout names
            // or its node is still missing after the creation attempt.
            foreach (ReportModule module in System.Enum.GetValues(typeof(ReportModule)))
            {
                if (module == ReportModule.None)
                {
                    continue;
                }

                // The try is per module, so a failure in one module is logged and the loop goes on
                // to the next.
                try
                {
                    var existingLayoutID = GetExistingLayoutID(smartApp, module);
                    if (existingLayoutID.HasValue)
                    {
                        EnsureAllDefaultLayoutsInRepositoryV2(smartApp, module, existingLayoutID.Value);
                    }
                }
                catch (Exception ex)
                {
                    smartApp.Logger.Error($"Error ensuring default layout for module {module}: {ex.Message}");
                }
            }
        }

        private static void EnsureAllDefaultLayoutsInRepositoryV2(ISmartApp smartApp, ReportModule module, int moduleLayoutID)
        {
            // Each tuple holds the module, the embedded resource name and the repository ID. Only
            // Notices has entries, so for any other module this list is empty and nothing is
            // seeded.
            var layoutsForModule = DefaultLayoutIDsByModule
                .Where(x => x.Item1 == module)
                .ToList();

            foreach (var layout in layoutsForModule)
            {
                // Repackages the entry so that Item1 is the resource name and Item2 is the
                // repository ID, the shape EnsureSingleDefaultLayoutInRepository expects.
                EnsureSingleDefaultLayoutInRepository(smartApp, module, Tuple.Create(layout.Item2, layout.Item3), moduleLayoutID);
            }
        }

        /// <summary>
        /// Ensures that a single default layout exists in the repository and is bound to the module
        /// </summary>
        private static void EnsureSingleDefaultLayoutInRepository(ISmartApp smartApp, ReportModule module, Tuple<string, string> defaultLayout, int moduleLayoutID)
        {
            // Any exception, such as a missing or malformed resource or a failing SQL call, is
            // logged with the module name and swallowed, so the caller's loop continues.
            try
            {
                // Get AppID for repository operations
                int appId = LicenseUtility.GetAppID(smartApp._appName);

                // Check if default layout exists in repository
                SQLServerFileRepository repository = new SQLServerFileRepository(smartApp, appId);
                SQLUtility queryUtility = new SQLUtility(smartApp);

                // The existence check matches on RepoID alone; the ID is escaped with
                // SQLUtility.EscapeString before it is spliced into the text.
                var checkQuery = $"SELECT COUNT(*) FROM smTbReportTemplate WHERE RepoID = '{SQLUtility.EscapeString(defaultLayout.Item2)}'";
                DataTable checkResult = queryUtility.GetDataTable(checkQuery, 15);

                // A null table, an empty result or a count of zero all count as missing. Only then
                // is the resource loaded and inserted.
                if (checkResult == null || checkResult.Rows.Count == 0 || Convert.ToInt32(checkResult.Rows[0][0]) <= 0)
                {
                    // If the embedded resource cannot be found, the method returns here and skips
                    // the binding step as well.
                    var repoItem = LoadDefaultLayoutFromResource(defaultLayout.Item1);
                    if (repoItem == null)
                    {
                        return;
                    }

                    // Insert using direct SQL
                    string insertQuery = "INSERT INTO smTbReportTemplate (RepoID, RepoType, Descriptor, Timestamp, TemplateFile, AppID, TemplateData, Comments) " +
                                        "VALUES (@RepoID, @RepoType, @Descriptor, @Timestamp, @TemplateFile, @AppID, @TemplateData, @Comments)";

                    // The parameters map MyRepoItem fields to table columns. A null Descriptor,
                    // JsonToSave or Description is stored as an empty string, and AppID comes from
                    // the license lookup rather than from the resource.
                    List<SQLParameter> parameters = new List<SQLParameter>
                    {
                        new SQLParameter { Key = "RepoID", Value = repoItem.ItemID, DbType = System.Data.SqlDbType.VarChar },
                        new SQLParameter { Key = "RepoType", Value = repoItem.Type, DbType = System.Data.SqlDbType.VarChar },
                        new SQLParameter { Key = "Descriptor", Value = repoItem.Descriptor ?? string.Empty, DbType = System.Data.SqlDbType.VarChar },
                        new SQLParameter { Key = "Timestamp", Value = repoItem.TimestampUTC, DbType = System.Data.SqlDbType.BigInt },
                        new SQLParameter { Key = "TemplateFile", Value = repoItem.FileContent, DbType = System.Data.SqlDbType.VarBinary },
                        new SQLParameter { Key = "AppID", Value = appId, DbType = System.Data.SqlDbType.Int },
                        new SQLParameter { Key = "TemplateData", Value = repoItem.JsonToSave ?? string.Empty, DbType = System.Data.SqlDbType.VarChar },
                        new SQLParameter { Key = "Comments", Value = repoItem.Description ?? string.Empty, DbType = System.Data.SqlDbType.VarChar }
                    };
                    repository.ExecuteCommand(insertQuery, parameters);
                }

                // Check if default layout is bound to the module
                var bindingQuery = $"SELECT COUNT(*) FROM smTbTreeView WHERE LayoutID = '{SQLUtility.EscapeString(defaultLayout.Item2)}' AND ModuleLayoutID = {moduleLayoutID}";
                // This binding check runs whether or not the insert above happened. It counts
                // smTbTreeView rows that link this LayoutID to the module node, and when there are
                // none, AssociateLayoutToTreeView adds the link.
                DataTable bindingResult = queryUtility.GetDataTable(bindingQuery, 15);

                if (bindingResult == null || bindingResult.Rows.Count == 0 || Convert.ToInt32(bindingResult.Rows[0][0]) <= 0)
                {
                    SmartLabelController.AssociateLayoutToTreeView(smartApp, defaultLayout.Item2, moduleLayoutID);
                }
            }
            catch (Exception ex)
            {
                smartApp.Logger.Error($"Error ensuring default layout for module {module}: {ex.Message}");
            }
        }

        private static MyRepoItem LoadDefaultLayoutFromResource(string resourceFile)
        {
            // The resource name from DefaultLayoutIDsByModule is used as the manifest resource
            // name exactly as given; an unknown name yields a null stream, and the method then
            // returns null.
            using (Stream stream = typeof(ReportLayoutHelper).Assembly.GetManifestResourceStream(resourceFile))
            {
                if (stream == null)
                {
                    return null;
                }

                using (StreamReader reader = new StreamReader(stream))
                {
                    // The resource holds a MyRepoItem serialized as JSON, not a raw layout file.
                    // Malformed JSON throws here, and the caller's try catches it.
                    return JsonConvert.DeserializeObject<MyRepoItem>(reader.ReadToEnd());
                }
            }
        }

        /// <summary>
        /// Gets the layout names for a specific module
        /// </summary>
        private static Tuple<string, string> GetLayoutNameForModule(ReportModule module)
        {
            // Item1 must equal the Descriptor of a template in smTbReportTemplate, and Item2 the
            // Description of the module's smTbTreeView node; GetExistingLayoutID matches on both.
            // Modules not listed here, None included, return null.
            switch (module)
            {
                case ReportModule.DirectDebit:
                    return Tuple.Create("01 - Mails Gerais - A4.lst", "ADDS_9_1 - SEPA Direct Debit - A4.lst");
                case ReportModule.Multibanco:
                    return Tuple.Create("01 - Mails Gerais - A4.lst", "ADDS_8_1 - Multibanco.lst");
                case ReportModule.Notices:
                    return Tuple.Create("10 - Notices 2023.lst", "ADDS_5_1 - Notices (FW 11).lst");
                case ReportModule.PayByLink:
                    return Tuple.Create("01 - Mails Gerais - A4.lst", "ADDS_7_1 - PayByLink.lst");
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets the existing layout ID for a module from Tree View.
        /// </summary>
        private static int? GetExistingLayoutID(ISmartApp smartApp, ReportModule module)
        {
            Tuple<string, string> layoutNames = GetLayoutNameForModule(module);
            if (layoutNames == null)
            {
                return null;
            }

            int appId = LicenseUtility.GetAppID(smartApp._appName);
            // Selects the Number1 of the first tree-view row for this app whose description equals
            // Item2 and whose LayoutID belongs to a template with descriptor Item1. Both names are
            // escaped, and NOLOCK reads without taking shared locks.
            string query = $@"
                SELECT TOP 1 smTbTreeView.Number1
                FROM smTbTreeView (NOLOCK)
                WHERE smTbTreeView.AppID = {appId}
                AND smTbTreeView.LayoutID IN (SELECT RepoID FROM smTbReportTemplate (NOLOCK) WHERE Descriptor = '{SQLUtility.EscapeString(layoutNames.Item1)}')
                AND smTbTreeView.Description = '{SQLUtility.EscapeString(layoutNames.Item2)}'";

            DataTable dt = new SQLUtility(smartApp).GetDataTable(query, 15);
            // A null table or no rows gives null here, and the method then falls through to the
            // creation attempt.
            object layoutIDObj = dt?.Rows.Cast<DataRow>().FirstOrDefault()?["Number1"];

            if (layoutIDObj != null && layoutIDObj != DBNull.Value)
            {
                return Convert.ToInt32(layoutIDObj);
            }

            // When the node is not found, this runs a command read from string resources,
            // formatted with 1, 1 and the app ID twice and given the two layout names as the
            // Comments and AppName parameters. The same lookup is then repeated once.
            new SQLServerFileRepository(smartApp, appId).ExecuteCommand(
                string.Format(StringResources.ReadString(5918), new object[] { 1, 1, appId, appId }), new List<SQLParameter>
            {
                new SQLParameter { Key = "Comments", Value = layoutNames.Item1, DbType = System.Data.SqlDbType.VarChar },
                new SQLParameter { Key = "AppName", Value = layoutNames.Item2, DbType = System.Data.SqlDbType.VarChar }
            });

            DataTable dt2 = new SQLUtility(smartApp).GetDataTable($@"
                SELECT TOP 1 smTbTreeView.Number1
                FROM smTbTreeView (NOLOCK)
                WHERE smTbTreeView.AppID = {appId}
                AND smTbTreeView.LayoutID IN (SELECT RepoID FROM smTbReportTemplate (NOLOCK) WHERE Descriptor = '{SQLUtility.EscapeString(layoutNames.Item1)}')
                AND smTbTreeView.Description = '{SQLUtility.EscapeString(layoutNames.Item2)}'", 15);
            object layoutIDObj2 = dt2?.Rows.Cast<DataRow>().FirstOrDefault()?["Number1"];
            if (layoutIDObj2 != null && layoutIDObj2 != DBNull.Value)
            {
                return Convert.ToInt32(layoutIDObj2);
            }

            // If the second lookup also finds nothing, the method gives up and returns null
            // without trying again.
            return null;
        }

        /// <summary>
        /// Loads layouts from smTbReportTemplate into a combobox
        /// </summary>
        public static void LoadLayoutCombo(System.Windows.Forms.ComboBox combo, ISmartApp smartApp, string selectedLayoutID, ReportModule module)
        {
            // A null combo or app returns before anything is touched; this guard also keeps
            // smartApp.Logger valid inside the catch below.
            if (combo == null || smartApp == null)
            {
                return;
            }

            try
            {
                // With ReportModule.None no lookup is done, so the layout ID stays null and the
                // combo gets only the placeholder row.
                int? layoutID = module != ReportModule.None ? GetExistingLayoutID(smartApp, module) : null;
                int appID = LicenseUtility.GetAppID(smartApp._appName);

                if (layoutID.HasValue)
                {
                    // Seeding runs before the list query, so a default template that was just
                    // inserted and bound shows up in the combo on this same load.
                    EnsureAllDefaultLayoutsInRepositoryV2(smartApp, module, layoutID.Value);
                }

                // The resource-stored query is formatted with the grid-columns string, the app ID
                // and the module node number. Its result must contain RepoID and Descriptor,
                // because the placeholder row and the combo bindings below use those columns.
                DataTable layoutList = layoutID.HasValue
                    ? new SQLUtility(smartApp).GetDataTable(string.Format(StringResources.ReadString(6497), cDEFAULT_GRID_COLUMNS, appID, layoutID.Value), 15)
                    : CreateEmptyLayoutTable();

                // The placeholder is inserted at index 0 with an empty RepoID, so choosing it
                // makes SelectedValue the empty string.
                DataRow emptyRow = layoutList.NewRow();
                emptyRow["RepoID"] = string.Empty;
                emptyRow["Descriptor"] = "<Select Layout...>";
                layoutList.Rows.InsertAt(emptyRow, 0);

                combo.DataSource = layoutList;
                combo.DisplayMember = "Descriptor";
                combo.ValueMember = "RepoID";
                // A null or empty selectedLayoutID selects the placeholder.
                combo.SelectedValue = string.IsNullOrEmpty(selectedLayoutID) ? string.Empty : selectedLayoutID;

                // If the requested ID is not in the list, SelectedValue does not end up equal to
                // it. The index is then forced to 0, so the placeholder shows instead of some
                // other selection.
                if (combo.SelectedValue?.ToString() != (selectedLayoutID ?? string.Empty))
                {
                    combo.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                smartApp.Logger.Error("Erro ao carregar layouts: " + ex.Message);
            }
        }

        /// <summary>
        /// Create empty layout table with required columns
        /// </summary>
        private static DataTable CreateEmptyLayoutTable()
        {
            // Mirrors the columns that LoadLayoutCombo binds, so the placeholder row can be added
            // even when no layout query ran.
            DataTable layoutList = new DataTable();
            DataColumn repoIdColumn = layoutList.Columns.Add("RepoID", typeof(string));
            DataColumn fileColumn = layoutList.Columns.Add("TemplateFile", typeof(string));
            DataColumn descriptorColumn = layoutList.Columns.Add("Descriptor", typeof(string));
            return layoutList;
        }

        /// <summary>
        /// Create a new layout for the module by setting the Name and Folder Type
        /// </summary>
        public static string CreateLayout(ISmartApp smartApp, ReportModule module)
        {
            // Get LayoutID from Tree View (where it's actually stored)
            int? layoutID = GetExistingLayoutID(smartApp, module);

            // When the module node could not be found or created, the user sees a critical message
            // and the method returns an empty string.
            if (!layoutID.HasValue)
            {
                VbMsgBoxResult confirm = (VbMsgBoxResult)smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice("Não existe nem foi possível configurar nenhum layout associado a este módulo.", VbMsgBoxStyle.vbCritical, PAYMENT_SETUP_MAINFORM_TITLE);
                return string.Empty;
            }

            // The dialog starts with an empty name. Its DialogResult is not checked: an empty
            // NameToUse or TypeToUse is treated as a cancel.
            using (SmartLabelAskForName f = new SmartLabelAskForName(smartApp, string.Empty, "ll/project/lst", true))
            {
                f.StartPosition = FormStartPosition.CenterParent;
                DialogResult result = f.ShowDialog();
                if (string.IsNullOrEmpty(f.NameToUse) || string.IsNullOrEmpty(f.TypeToUse))
                {
                    return string.Empty;
                }

                // Only types that SmartLabelController maps to LlProject.List are accepted; any
                // other type shows a warning and returns an empty string.
                if (SmartLabelController.GetLayoutTypeCombit(f.TypeToUse) != LlProject.List)
                {
                    VbMsgBoxResult confirm4 = (VbMsgBoxResult)smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice("Actualmente só é possível criar Relatórios com formato .lst", VbMsgBoxStyle.vbExclamation, PAYMENT_SETUP_MAINFORM_TITLE);
                    return string.Empty;
                }

                // The module node number is passed on so the new layout is created under this
                // module. Whatever GenerateNewLayout returns becomes the result.
                return SmartLabelController.GenerateNewLayout(smartApp, smartApp._appName, f.TypeToUse, f.NameToUse, layoutID.Value);
            }
        }

        /// <summary>
        /// Open the report designer for a specific layout
        /// </summary>
        public static bool OpenDesigner(ISmartApp smartApp, string layoutID, string emailQuery)
        {
            // Without a layout ID there is nothing to open, so the method returns false.
            if (string.IsNullOrEmpty(layoutID))
            {
                return false;
            }

            // An empty type means the layout has no repository entry. The method then returns the
            // Yes/No answer from OpenResourceFile.
            string Type = GetLayoutTypeFromRepository(smartApp, layoutID);
            if (string.IsNullOrEmpty(Type))
            {
                return OpenResourceFile(smartApp, layoutID);
            }

            // HandleEmailQuery returns an empty string when the query text is empty or execution
            // failed; in that case the designer is not launched.
            string Json = HandleEmailQuery(smartApp, emailQuery);
            if (string.IsNullOrEmpty(Json))
            {
                VbMsgBoxResult result = (VbMsgBoxResult)smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice("Query inválida ou sem registos. Verifique a query SQL.", VbMsgBoxStyle.vbExclamation, PAYMENT_SETUP_MAINFORM_TITLE);
                return false;
            }

            // Open the Template
            SmartLabel createsRequest = new SmartLabel
            {
                LayoutID = layoutID,
                LayoutType = Type,
                LayoutTypeV2 = new DirectoryInfo(Type).Name,
                PathToLayouts = Path.GetTempPath(),
                Json = Json,
                WorkToDo = WorkToDo.JUST_OPEN_ORIENTATION
            };

            // The request above takes LayoutTypeV2 as the last path segment of Type, so a type
            // such as "ll/project/lst" gives "lst", and it uses the temp folder as the layout
            // path. The designer runs on a thread-pool task that is not awaited, with a fresh GUID
            // per call, so this method returns false at once, before SmartLabel finishes.
            Task<SmartLabelResponse>.Run(() => new SmartLabelController().CallSmartLabel(
                smartApp,
                createsRequest,
                createsRequest.PathToLayouts,
                Guid.NewGuid().ToString(),
                false,
                "",
                "",
                false,
                true,
                null,
                true,
                0));

            return false;
        }

        // Export LST to PDF and open it
        public static bool TestExport(
            ISmartApp smartApp,
            string layoutID,
            string emailQuery,
            List<DataGridViewConfigurationColumn> columns = null,
            string rowBackColor = null,
            string alternateRowBackColor = null,
            string headerRowBackColor = null,
            string tableBorderColor = null,
            Nullable<int> borderWidth = null,
            string borderStyle = null)
        {
            // Without a layout ID, the query rows are rendered as a styled HTML table converted to
            // PDF instead, and the method returns false.
            if (string.IsNullOrEmpty(layoutID))
            {
                ExportByColumnsAndData(
                    smartApp,
                    emailQuery,
                    columns,
                    rowBackColor,
                    alternateRowBackColor,
                    headerRowBackColor,
                    tableBorderColor,
                    borderWidth,
                    borderStyle);

                return false;
            }

            // The same repository-entry check as in OpenDesigner: a layout with no type falls back
            // to the OpenResourceFile prompt.
            string Type = GetLayoutTypeFromRepository(smartApp, layoutID);
            if (string.IsNullOrEmpty(Type))
            {
                return OpenResourceFile(smartApp, layoutID);
            }

            String json = HandleEmailQuery(smartApp, emailQuery);
            if (string.IsNullOrEmpty(json))
            {
                VbMsgBoxResult result = (VbMsgBoxResult)smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice("Query inválida ou sem registos. Verifique a query SQL.", VbMsgBoxStyle.vbExclamation, PAYMENT_SETUP_MAINFORM_TITLE);
                return false;
            }

            // A GUID in the folder name gives each export its own temp folder. Only the path is
            // built here; it is handed to BuildPdfFile.
            string tempFolder = Path.Combine(Path.GetTempPath(), $"Export_LST_{Guid.NewGuid()}");

            try
            {
                // Use SmartLabelPdfHelper
                SmartLabelPdfHelper pdfHelper = new SmartLabelPdfHelper(smartApp);
                // reportType comes back even when no PDF is produced and is shown, truncated, in
                // the failure message below.
                var pdfFilePath = pdfHelper.BuildPdfFile(layoutID, json, tempFolder, out string reportType);

                if (string.IsNullOrEmpty(pdfFilePath))
                {
                    smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice("Não foi possível extrair o ficheiro PDF do relatório LST." + Environment.NewLine + Environment.NewLine +
                    "Tipo do ficheiro detectado: " + Truncate(reportType, MAX_ERROR_LENGTH) + Environment.NewLine + Environment.NewLine +
                    "Se o ficheiro for diferente de .lst verifique se o reporte é compatível com o SmartLabel Gateway.", VbMsgBoxStyle.vbCritical, PAYMENT_SETUP_MAINFORM_TITLE);
                    return false;
                }

                // Process.Start with a file path opens the PDF with whatever program the shell
                // associates with that file type.
                System.Diagnostics.Process.Start(pdfFilePath);
            }
            catch (Exception ex)
            {
                // Any export exception is logged and shown to the user; the method still returns
                // false afterwards.
                smartApp.Logger.Error("Erro ao exportar documento: " + ex.Message);
                var returnResult = smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice("Erro ao exportar documento:" + Environment.NewLine + Environment.NewLine + ex.Message, VbMsgBoxStyle.vbCritical, PAYMENT_SETUP_MAINFORM_TITLE);
            }

            return false;
        }

        /// <summary>
        /// Exports the query data as a styled HTML table converted to PDF
        /// and opens the resulting PDF.
        /// </summary>
        private static void ExportByColumnsAndData(
            ISmartApp smartApp,
            string emailQuery,
            List<DataGridViewConfigurationColumn> columns,
            string rowBackColor,
            string alternateRowBackColor,
            string headerRowBackColor,
            string tableBorderColor,
            Nullable<int> borderWidth,
            string borderStyle)
        {
            try
            {
                // Runs the test query with @LIMIT_VALUE substituted. A null result, from empty
                // query text or a failed execution, or a result with zero rows stops the export
                // with a warning.
                DataTable dt = ExecuteSQLQuery(smartApp, emailQuery);
                if (dt == null || dt.Rows.Count == 0)
                {
                    smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice("Query inválida ou sem registos. Verifique a query SQL.", VbMsgBoxStyle.vbExclamation, PAYMENT_SETUP_MAINFORM_TITLE);
                    return;
                }

                // The colors, border width and style go to the HTML builder. The header, row,
                // alternate-row and border colors are passed again to the PDF converter below.
                string htmlTable = HtmlStyleHelper.BuildDocumentsTable(
                    dt.Rows.Cast<DataRow>(),
                    columns,
                    rowBackColor,
                    alternateRowBackColor,
                    headerRowBackColor,
                    tableBorderColor,
                    borderWidth,
                    borderStyle);

                // A null attachment means the conversion failed; a message from string resources
                // is shown and nothing is written.
                Attachment pdfAttachment = new ExtensibilityHelper(smartApp).BuildPdfFromHtmlTable(htmlTable, headerRowBackColor, rowBackColor, alternateRowBackColor, tableBorderColor);
                if (pdfAttachment == null)
                {
                    VbMsgBoxResult result = (VbMsgBoxResult)smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(StringResources.ReadString(9103), VbMsgBoxStyle.vbCritical, PAYMENT_SETUP_MAINFORM_TITLE);
                    return;
                }

                // A fresh GUID-named folder is created here before the PDF is written into it,
                // under a file name read from string resources.
                string tempFolder = Path.Combine(Path.GetTempPath(), $"Export_LST_{Guid.NewGuid()}");
                Directory.CreateDirectory(tempFolder);
                string pdfFilePath = Path.Combine(tempFolder, StringResources.ReadString(9218));

                using (FileStream fileStream = File.Create(pdfFilePath))
                {
                    // The stream is rewound so CopyTo copies the whole PDF, even if the builder
                    // left the position at the end.
                    pdfAttachment.ContentStream.Position = 0;
                    pdfAttachment.ContentStream.CopyTo(fileStream);
                }

                // The attachment is disposed once its bytes are on disk; the PDF is then opened
                // from the file.
                pdfAttachment.Dispose();
                System.Diagnostics.Process.Start(pdfFilePath);
            }
            catch (Exception ex)
            {
                smartApp.Logger.Error(StringResources.ReadString(9247) + ex.Message);
                smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(StringResources.ReadString(9320) + ex.Message, VbMsgBoxStyle.vbCritical, PAYMENT_SETUP_MAINFORM_TITLE);
            }
        }

        /// <summary>
        /// Asks whether the user wants to choose a layout file for a layout
        /// that has no file associated.
        /// </summary>
        private static bool OpenResourceFile(ISmartApp smartApp, string layoutID)
        {
            // The prompt wraps the layout ID between two resource strings and asks a Yes/No
            // question. True is returned only for Yes; no file is chosen in this method.
            VbMsgBoxResult confirm = (VbMsgBoxResult)smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(StringResources.ReadString(9405) + layoutID + StringResources.ReadString(9432) + Environment.NewLine + Environment.NewLine +
                "Pretende escolher um ficheiro desse tipo para abrir no Gateway?", VbMsgBoxStyle.vbExclamation | VbMsgBoxStyle.vbYesNo, PAYMENT_SETUP_MAINFORM_TITLE);
            return confirm == VbMsgBoxResult.vbYes;
        }

        /// <summary>
        /// Execute the email/SMS query and return JSON
        /// </summary>
        private static string HandleEmailQuery(ISmartApp smartApp, string emailQuery)
        {
            // The using statement disposes the table after the JSON is built and also accepts the
            // null that ExecuteSQLQuery may return.
            using (DataTable dt = ExecuteSQLQuery(smartApp, emailQuery))
            {
                return dt != null ? new SmartLabelPdfHelper(smartApp).BuildReportJson(dt) : string.Empty;
            }
        }

        /// <summary>
        /// Execute the email/SMS query and return DataTable
        /// </summary>
        private static DataTable ExecuteSQLQuery(ISmartApp smartApp, string emailQuery)
        {
            // A null or empty query returns null without logging, and callers treat that like a
            // failed query.
            if (string.IsNullOrEmpty(emailQuery))
            {
                return null;
            }

            try
            {
                // Substitute the placeholders before executing
                string query = Regex.Replace(emailQuery, @"@LIMIT_VALUE\b", $"{TEST_QUERY_LIMIT}", RegexOptions.IgnoreCase);

                return smartApp.SageControllers.Query.DynamicSqlQueryV2(query, 15);
            }
            catch (Exception ex)
            {
                // Failures are logged and turned into a null result, so callers show their own
                // invalid-query message instead of throwing.
                smartApp.Logger.Error("Erro ao executar query SQL: " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Truncate text to MAX_ERROR_LENGTH for display
        /// </summary>
        private static string Truncate(string text, int maxLength)
        {
            // A null or empty text is shown as "<vazio>" so the message never has a blank gap.
            if (string.IsNullOrEmpty(text))
            {
                return "<vazio>";
            }

            // For example, a 700-character text with a limit of 600 becomes its first 600
            // characters plus "...", 603 in all.
            if (text.Length > maxLength)
            {
                return text.Substring(0, maxLength) + "...";
            }

            return text;
        }

        /// <summary>
        /// Get layout type from repository by layoutID
        /// </summary>
        private static string GetLayoutTypeFromRepository(ISmartApp smartApp, string layoutID)
        {
            // Reads the Name column of the first row as the layout type. The result is an empty
            // string when the table is null, has no rows, or Name is null, and callers treat an
            // empty type as "no repository entry".
            using (DataTable dt = SmartLabelController.GetAvailableReploItems(smartApp, layoutID))
            {
                return dt?.Rows.Cast<DataRow>().FirstOrDefault()?["Name"]?.ToString() ?? string.Empty;
            }
        }

        #endregion
    }
}
