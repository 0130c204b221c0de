using NLog;
using SmartFramework.Core.Helpers;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c;
using SmartFramework.Sage50c.Controllers.Sage;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Models.Grid;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Mail;
using Newtonsoft.Json;

namespace TelbeLio.Helpers
{
    /// <summary>
    /// Helper que centraliza la generación de PDFs a partir de SmartLabel:
    /// serializa los datos a JSON, lo enriquece con el JSON general de reportes,
    /// busca el layout disponible, invoca SmartLabel, espera el resultado y
    /// resuelve el archivo generado.
    ///
    /// El helper soporta dos escenarios:
    /// - Multi-documento (correos): recibe el arreglo completo de documentos
    ///   (GridObjDetail) mediante <see cref="BuildReportJson(List{GridObjDetail})"/>,
    ///   de tal modo que "details" queda como arreglo y la plantilla puede iterar
    ///   todos los registros dentro de un mismo PDF.
    /// - Un solo registro (previsualización): mediante <see cref="BuildReportJson(DataTable)"/>.
    /// </summary>
    public class SmartLabelPdfHelper
    {
        #region Constantes

        /// <summary>
        /// Nombre de la propiedad que SmartLabel usa como fuente de filas dentro del
        /// JSON de reporte.
        /// </summary>
        public const string RowsPropertyName = "details";

        /// <summary>Tiempo máximo (ms) de espera por la generación de un PDF.</summary>
        private const int SmartLabelTimeoutMs = 120000;

        #endregion

        #region Atributos

        private ISmartApp _smartApp;

        #endregion

        #region Constructor

        public SmartLabelPdfHelper(ISmartApp smartApp)
        {
            SmartApp = smartApp;
        }

        #endregion

        #region Propiedades

        private ISmartApp SmartApp
        {
            get { return _smartApp; }
            set { _smartApp = value; }
        }

        #endregion

        #region Métodos públicos

        /// <summary>
        /// Construye el JSON de reporte para un conjunto de filas (caso previsualización,
        /// un solo registro): details fusionado con el JSON general de la app.
        /// </summary>
        public string BuildReportJson(DataTable rows)
        {
            // An empty result is what BuildPdfFile rejects as an invalid reportJson.
            if (rows == null || rows.Rows.Count == 0)
            {
                return string.Empty;
            }

            return MergeWithGeneralReportData(new Dictionary<string, object>
            {
                { RowsPropertyName, rows }
            });
        }

        /// <summary>
        /// Construye el JSON de reporte para un conjunto de filas, copiándolas
        /// primero a un DataTable.
        /// </summary>
        public string BuildReportJson(IEnumerable<DataRow> rows)
        {
            // Materialized once so the sequence is not enumerated twice. CopyToDataTable throws on
            // an empty source, which the count check below avoids.
            List<DataRow> rowList = rows != null ? rows.ToList() : null;

            if (rowList == null || rowList.Count == 0)
            {
                return string.Empty;
            }

            return BuildReportJson(rowList.CopyToDataTable());
        }

        /// <summary>
        /// Construye el JSON de reporte para varios documentos (caso correos multi-adjunto).
        /// Cada GridObjDetail queda como un elemento dentro de "details", de tal modo
        /// que la plantilla puede reconstruir un PDF por correo con todos los documentos.
        /// </summary>
        public string BuildReportJson(List<GridObjDetail> documents)
        {
            if (documents == null || documents.Count == 0)
            {
                return string.Empty;
            }

            return MergeWithGeneralReportData(new Dictionary<string, object>
            {
                { RowsPropertyName, documents }
            });
        }

        private string MergeWithGeneralReportData(Dictionary<string, object> reportJson)
        {
            string currentReportDataJson = JsonConvert.SerializeObject(reportJson);

            try
            {
                // If the general data cannot be fetched or merged, only the details JSON is
                // returned, and the PDF is still generated without the general fields.
                return Json.Merge(new SmartLabelController(SmartApp).GetGeneralJSONDataForReport(), currentReportDataJson);
            }
            catch (Exception ex)
            {
                SmartApp.Logger.Error("SmartLabelPdfHelper al fusionar JSON general: " + ex.Message);
                return currentReportDataJson;
            }
        }

        /// <summary>
        /// Genera el PDF y lo entrega como adjunto listo para enviar
        /// (MemoryStream + Position = 0).
        /// El archivo temporal se elimina al devolver; el MemoryStream permanece vivo
        /// mientras el correo envía el adjunto.
        /// </summary>
        public Attachment BuildPdfAttachment(string layoutID, string reportJson, string attachmentName = "documentos.pdf")
        {
            // A new GUID folder per call keeps parallel generations apart and leaves only this
            // run's output for the fallback search. It is removed in the finally block.
            string outputFolder = Path.Combine(Path.GetTempPath(), string.Format("SmartLabel_{0}", Guid.NewGuid()));

            try
            {
                string pdfPath = BuildPdfFile(layoutID, reportJson, outputFolder);

                // On any generation failure the caller gets null, and the temporary folder is
                // still removed.
                if (string.IsNullOrEmpty(pdfPath))
                {
                    return null;
                }

                // The bytes are copied into memory before the finally block deletes the folder, so
                // the attachment does not depend on the file. The Attachment takes the stream; it
                // must stay undisposed until the mail is sent.
                MemoryStream stream = new MemoryStream(File.ReadAllBytes(pdfPath));
                stream.Position = 0;
                return new Attachment(stream, attachmentName, "application/pdf");
            }
            finally
            {
                // Cleanup errors are only logged, so they never replace the returned attachment or
                // an exception already in flight.
                try
                {
                    if (Directory.Exists(outputFolder))
                    {
                        Directory.Delete(outputFolder, true);
                    }
                }
                catch (Exception ex)
                {
                    SmartApp.Logger.Error("SmartLabelPdfHelper no pudo limpiar la carpeta temporal " + outputFolder + ": " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Genera el PDF y devuelve la ruta completa del archivo generado.
        /// </summary>
        public string BuildPdfFile(string layoutID, string reportJson, string outputFolder)
        {
            string errorMessage;
            return BuildPdfFile(layoutID, reportJson, outputFolder, out errorMessage);
        }

        /// <summary>
        /// Genera el PDF y devuelve la ruta completa; <paramref name="errorMessage"/>
        /// se llena cuando ocurre una falla (vacía en caso de éxito).
        /// </summary>
        public string BuildPdfFile(string layoutID, string reportJson, string outputFolder, out string errorMessage)
        {
            errorMessage = string.Empty;
            // Both inputs are required. An empty reportJson is also what the BuildReportJson
            // overloads return for null or empty input.
            if (string.IsNullOrEmpty(layoutID) || string.IsNullOrEmpty(reportJson))
            {
                errorMessage = "layoutID o reportJson vacíos.";
                return string.Empty;
            }

            // Empty when SmartLabel has no layout with this identifier. Generation stops before
            // any folder is created.
            string layoutType = ResolveLayoutType(layoutID);

            if (string.IsNullOrEmpty(layoutType))
            {
                errorMessage = string.Format("No se encontró el template '{0}' en la App Data de SmartLabel.", layoutID);
                SmartApp.Logger.Error(string.Format("SmartLabelPdfHelper: no se encontró el template '{0}' en la App Data de SmartLabel.", layoutID));
                return string.Empty;
            }

            Directory.CreateDirectory(outputFolder);

            SmartApp.Logger.Info(string.Format("SmartLabelPdfHelper: generando '{0}' (tipo '{1}') con JSON de {2} caracteres en '{3}'.",
                                               layoutID, layoutType, reportJson.Length, outputFolder));

            SmartLabel request = new SmartLabel
            {
                LayoutID = layoutID,
                LayoutType = layoutType,
                LayoutTypeV2 = new DirectoryInfo(layoutType).Name,
                PathToLayouts = outputFolder,
                Json = reportJson,
                WorkToDo = WorkToDo.PDF,
                WorkToDoExport = WorkToDoExport.None,
                WorkToDoExportShow = false
            };

            // This is the controller from SmartFramework.Sage50c.Controllers, a different class
            // from the Controllers.Sage one used when merging the general JSON.
            using (SmartFramework.Sage50c.Controllers.SmartLabelController smartLabelController = new SmartFramework.Sage50c.Controllers.SmartLabelController())
            {
                // Blocks for up to SmartLabelTimeoutMs (120000 ms, two minutes), with a fresh GUID
                // per request.
                SmartLabelResponse response = smartLabelController.CallSmartLabelAndWait(SmartApp,
                                                                                         request,
                                                                                         outputFolder,
                                                                                         Guid.NewGuid().ToString(),
                                                                                         false,
                                                                                         WorkToDo.PDF.ToString(),
                                                                                         System.Globalization.CultureInfo.InvariantCulture.ToString(),
                                                                                         false,
                                                                                         false,
                                                                                         SmartApp.Logger,
                                                                                         SmartLabelTimeoutMs);

                // A path is resolved only when SmartLabel answered with Code 0; a null response or
                // any other code leaves it empty and takes the error branch.
                string pdfPath = response != null && response.Code == 0 ? FindPdfFile(outputFolder, response.Message) : string.Empty;

                if (string.IsNullOrEmpty(pdfPath))
                {
                    // Prefers SmartLabel's own message as the error. If the response is null, the
                    // code is formatted as blank.
                    errorMessage = !string.IsNullOrEmpty(response?.Message)
                        ? response.Message
                        : string.Format("SmartLabel no generó el PDF (código {0}).", response?.Code);
                    SmartApp.Logger.Error(string.Format("SmartLabelPdfHelper: no se generó el PDF '{0}' (Code {1}: {2}).",
                                                        layoutID, response?.Code, response?.Message));
                }
                else
                {
                    SmartApp.Logger.Info(string.Format("SmartLabelPdfHelper: PDF generado '{0}' ({1} bytes): {2}",
                                                       layoutID, new FileInfo(pdfPath).Length, pdfPath));
                }

                return pdfPath;
            }
        }

        #endregion

        #region Métodos privados

        /// <summary>
        /// Resuelve la ruta real del PDF terminado: primero con lo que reporta SmartLabel
        /// y, si no existe, buscando el .pdf más reciente en la carpeta de salida.
        /// </summary>
        private string FindPdfFile(string outputFolder, string responseMessage)
        {
            // The response message is used as the PDF path only when a file exists there.
            // Otherwise the newest PDF in the output folder is taken.
            if (!string.IsNullOrEmpty(responseMessage) && File.Exists(responseMessage))
            {
                return responseMessage;
            }

            // Only the top level of the folder is searched, and the most recent write wins. If the
            // caller's folder already held other PDFs, one of those can be returned. No PDF yields
            // an empty string.
            return Directory.GetFiles(outputFolder, "*.pdf", SearchOption.TopDirectoryOnly)
                            .OrderByDescending(p => new FileInfo(p).LastWriteTimeUtc)
                            .FirstOrDefault() ?? string.Empty;
        }

        /// <summary>
        /// Busca el tipo (carpeta) de un layout SmartLabel por su identificador.
        /// </summary>
        private string ResolveLayoutType(string layoutID)
        {
            using (DataTable layouts = SmartFramework.Sage50c.Controllers.SmartLabelController.GetAvailableReploItems(SmartApp, layoutID))
            {
                // Only the first matching row is used. A null table or a missing value gives an
                // empty string.
                return layouts?.Rows.Cast<DataRow>().FirstOrDefault()?["type"]?.ToString() ?? string.Empty;
            }
        }

        #endregion
    }
}
