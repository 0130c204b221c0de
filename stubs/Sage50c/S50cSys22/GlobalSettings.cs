// Stands in for the Sage 50c system global settings (S50cSys22.GlobalSettings / GlobalSettingsClass): the printing manager
namespace S50cSys22
{
    public class GlobalSettings
    {
        public PrintingManager PrintingManager { get; private set; }

        public void LoadPrintListLabel()
        {
            if (PrintingManager == null)
            {
                PrintingManager = new PrintingManager();
            }
        }
    }

    public class GlobalSettingsClass : GlobalSettings
    {
    }
}
