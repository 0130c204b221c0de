// Stands in for the Sage 50c printing manager (S50cSys22.PrintingManager): print settings of a document and series
using S50cPrint22;
using S50cUtil22;

namespace S50cSys22
{
    public class PrintingManager
    {
        public clsLArrayObject GetTransactionPrintSettings(Document document, string transSerial, ref PrintSettings printSettings, SelectLayoutTypeEnum layoutType)
        {
            var list = new clsLArrayObject();
            if (document == null || printSettings == null)
            {
                return list;
            }
            list.Add(new PrintSettingsClass
            {
                AskForPrinter = printSettings.AskForPrinter,
                UseIssuingOutput = printSettings.UseIssuingOutput,
                PrintAction = printSettings.PrintAction,
                LayoutName = document.DocumentID + transSerial + "." + layoutType
            });
            return list;
        }
    }
}
