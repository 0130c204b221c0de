// Stands in for the maker's SmartFramework print client (SmartFramework.Sage50c.Helpers.SmartAPIPrinter): prints or exports a Sage transaction with its layout
using System.Net;
using S50cPrint22;
using S50cUtil22;
using SmartFramework.Sage50c.Interfaces;

namespace SmartFramework.Sage50c.Helpers
{
    public class SmartAPIPrinter
    {
        private readonly ISmartApp _smartApp;

        public SmartAPIPrinter(ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        public SmartAPIPrinterResponse TransactionItemPDF(string transSerial, string transDocument, double transDocNumber, int action, clsLArrayObject printSettings)
        {
            if (printSettings == null || printSettings.getCount() == 0 || (action != 1 && action != 2))
            {
                return new SmartAPIPrinterResponse { Status = HttpStatusCode.BadRequest };
            }
            int found = _smartApp.DTO.ExecuteScalar<int>("SELECT COUNT(*) FROM SaleTransaction WHERE TransSerial = @transSerial AND TransDocument = @transDocument AND TransDocNumber = @transDocNumber", new { transSerial, transDocument, transDocNumber });
            if (found == 0)
            {
                return new SmartAPIPrinterResponse { Status = HttpStatusCode.NotFound };
            }
            return new SmartAPIPrinterResponse { Status = HttpStatusCode.OK, Layout = ((PrintSettings)printSettings.get_item(0)).LayoutName };
        }
    }

    public class SmartAPIPrinterResponse
    {
        public HttpStatusCode Status { get; set; }

        public string Layout { get; set; }
    }
}
