using System;
using System.Data;
using System.IO;
using System.Text;
using iTextSharp.text.pdf;
using SmartFramework.Sage50c;
using SmartFramework.Sage50c.Controllers;
using TelbeLio.Helpers;
using Xunit;

namespace TelbeLio.Tests.Reports
{
    [Collection("CompanyDatabase")]
    public class SmartLabelPdfHelperTests
    {
        [Fact]
        public void ReportRowsBecomeAPdfThroughTheLayoutAndAMissingLayoutIsReported()
        {
            Environment.SetEnvironmentVariable("SAGE50C_DB", Path.Combine(Path.GetTempPath(), "telbelio-reports-" + Guid.NewGuid().ToString("N") + ".db"));
            var smartApp = new SmartApp();
            string layoutID = SmartLabelController.GenerateNewLayout(smartApp, smartApp._appName, "ll/project/lst", "Documentos", 1);
            var rows = new DataTable();
            rows.Columns.Add("Document");
            rows.Columns.Add("OpenValue", typeof(double));
            rows.Rows.Add("FT 2026/15", 120.5);
            var helper = new SmartLabelPdfHelper(smartApp);
            string json = helper.BuildReportJson(rows);

            using (var attachment = helper.BuildPdfAttachment(layoutID, json))
            using (var copy = new MemoryStream())
            {
                Assert.Equal("documentos.pdf", attachment.Name);
                attachment.ContentStream.CopyTo(copy);
                string content = Encoding.GetEncoding(1252).GetString(new PdfReader(copy.ToArray()).GetPageContent(1));
                Assert.Contains("FT 2026/15", content);
                Assert.Contains("120.5", content);
            }

            Assert.Equal(string.Empty, helper.BuildPdfFile("repository://{00000000-0000-0000-0000-000000000000}", json, Path.GetTempPath(), out string error));
            Assert.Equal("No se encontró el template 'repository://{00000000-0000-0000-0000-000000000000}' en la App Data de SmartLabel.", error);
            Assert.Equal(string.Empty, helper.BuildReportJson(new DataTable()));
        }
    }
}
