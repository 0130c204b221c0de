// Stands in for the Sage 50c print settings (S50cPrint22.PrintSettings / PrintSettingsClass)
namespace S50cPrint22
{
    public class PrintSettings
    {
        public bool AskForPrinter { get; set; }

        public bool UseIssuingOutput { get; set; }

        public PrintActionEnum PrintAction { get; set; }

        public string LayoutName { get; set; }
    }

    public class PrintSettingsClass : PrintSettings
    {
    }
}
