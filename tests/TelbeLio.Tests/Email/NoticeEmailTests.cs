using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using iTextSharp.text.pdf;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c;
using SmartFramework.Sage50c.Models;
using TelbeLio.Helpers;
using TelbeLio.Models;
using TelbeLio.Models.Grid;
using Xunit;

namespace TelbeLio.Tests.Email
{
    [Collection("CompanyDatabase")]
    public class NoticeEmailTests
    {
        [Fact]
        public void DossierNoticeIsMailedToTheTestAccountWithTheTableAsPdf()
        {
            Environment.SetEnvironmentVariable("SAGE50C_DB", Path.Combine(Path.GetTempPath(), "telbelio-mail-" + Guid.NewGuid().ToString("N") + ".db"));
            var smartApp = new SmartApp();
            Assert.True(new TelbeLio.Utilities.SQL(smartApp).CreateTables());
            new TelbeLio.Helpers.SQL(smartApp).CreateTables();
            smartApp.DTO.Execute("INSERT INTO Customer (CustomerID, PartyID, OrganizationName) VALUES (7, 7, 'Cliente Sete')");
            var dossier = new GridObj
            {
                CustomerID = 7,
                CustomerName = "Cliente Sete",
                TotalToPay = 42.5,
                Documents = new List<GridObjDetail> { new GridObjDetail { Document = "FT 1/77", Doc = "FT", DocNumber = "77" } }
            };

            using (var sink = new SmtpSink())
            {
                var account = new EmailConfiguration { Account = "cobrancas@empresa.test", Method = global::SmartFramework.Core.Enums.Enums.EmailMethod.Smtp, Host = "127.0.0.1", Port = sink.Port };
                bool done = new ExtensibilityHelper(smartApp).SendDDNotificationEmail(new List<GridObj> { dossier }, new DateTime(2026, 12, 31), account, "Aviso de debito", "<p>Documento [[REF_DOC]] debitado em [[AGREEDPAYMENTDATE]]</p>", isTest: true, attachTableAsPdf: true);

                Assert.True(done);
                Assert.Equal(DocumentNotificationStateFoxEnum.NotUpdatedTest, dossier.EmailNotificationState);
                string message = Assert.Single(sink.Messages);
                Assert.Contains("To: cobrancas@empresa.test", message);
                Assert.Contains("Documento FT 77 debitado em " + new DateTime(2026, 12, 31).ToShortDateString(), message);
                Assert.Contains("application/pdf", message);
                var pdf = message.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).SkipWhile(l => !l.Contains("application/pdf")).SkipWhile(l => l.Length > 0).Skip(1).TakeWhile(l => l.Length > 0 && !l.StartsWith("--"));
                var table = Encoding.GetEncoding(1252).GetString(new PdfReader(Convert.FromBase64String(string.Concat(pdf))).GetPageContent(1));
                Assert.Contains("(FT 77)", table);
                Assert.DoesNotContain("[[", table);
            }
        }

        [Fact]
        public void DocumentsTableBecomesAPdfHoldingItsCells()
        {
            var data = new DataTable();
            data.Columns.Add("Document");
            data.Columns.Add("OpenValue", typeof(double));
            data.Rows.Add("FT 2026/15", 120.5);
            data.Rows.Add("NC 2026/3", -10.0);
            var columns = new List<DataGridViewConfigurationColumn>
            {
                new DataGridViewConfigurationColumn { ColumnName = "Document", HeaderText = "Documento", Visible = true, Width = 120 },
                new DataGridViewConfigurationColumn { ColumnName = "OpenValue", HeaderText = "Em aberto", Visible = true, Format = "0.00", Aligment = DataGridViewContentAlignment.MiddleRight }
            };
            string table = HtmlStyleHelper.BuildDocumentsTable(data.Rows.Cast<DataRow>(), columns, "#ffffff", "#eeeeee", "#123456", "#000000", 1, "solid");
            var helper = new ExtensibilityHelper(new SmartApp());

            using (var attachment = helper.BuildPdfFromHtmlTable(table, "#123456", "#ffffff", "#eeeeee", "#000000"))
            {
                Assert.Equal("application/pdf", attachment.ContentType.MediaType);
                var content = Encoding.GetEncoding(1252).GetString(new PdfReader(ReadAll(attachment.ContentStream)).GetPageContent(1));
                foreach (string cell in new[] { "(Documento)", "(Em aberto)", "(FT 2026/15)", "(NC 2026/3)", "(" + 120.5.ToString("0.00") + ")" })
                {
                    Assert.Contains(cell, content);
                }
            }
            Assert.Null(helper.BuildPdfFromHtmlTable("<p>sem tabela</p>"));
        }

        private static byte[] ReadAll(Stream stream)
        {
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}
