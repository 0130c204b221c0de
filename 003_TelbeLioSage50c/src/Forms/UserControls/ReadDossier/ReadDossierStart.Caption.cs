namespace TelbeLio.Sage50c.Forms.UserControls.ReadDossier
{
    public partial class ReadDossierStart
    {
        private string MessageBoxCaption => SmartApp._appName;
    }
}
