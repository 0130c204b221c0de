using System;
using System.IO;
using SmartFramework.Sage50c;
using SmartFramework.Sage50c.EF;
using TelbeLio.Enums;
using Xunit;

namespace TelbeLio.Tests.SmartFramework
{
    [Collection("CompanyDatabase")]
    public class DtoTests
    {
        [Fact]
        public void DossierHeaderWrittenThroughTheDtoIsReadBack()
        {
            Environment.SetEnvironmentVariable("SAGE50C_DB", Path.Combine(Path.GetTempPath(), "telbelio-dto-" + Guid.NewGuid().ToString("N") + ".db"));
            var smartApp = new SmartApp();
            Assert.True(new TelbeLio.Utilities.SQL(smartApp).CreateTables());
            var sql = new TelbeLio.Helpers.SQL(smartApp);

            int id = sql.InsertDDHeader(new DateTime(2026, 12, 31), 120.5, "xml", "xml1", "Dossier 1", PayProvider.DirectDebit, 1, 120.5, 118.09);
            sql.UpdateDDHeaderXML(id, "xml-2", "xml1-2", "MSG-0001");

            Assert.True(id > 0);
            Assert.Equal(id, sql.GetHeaderIDByMessageId("MSG-0001"));
            Assert.Null(sql.GetHeaderIDByMessageId("MSG-0002"));
            var header = smartApp.DTO.QueryFirstOrDefault<UX_SD_Pay_Headers>("SELECT * FROM UX_SD_Pay_Headers WHERE ID = @id", new { id });
            Assert.Equal(new object[] { "xml-2", "xml1-2", "Dossier 1", (int)PayProvider.DirectDebit, 118.09m, new DateTime(2026, 12, 31) },
                new object[] { header.XML, header.XML1, header.Desig, header.Process, header.DueAmountWithDiscount, header.DueDate });
        }
    }
}
