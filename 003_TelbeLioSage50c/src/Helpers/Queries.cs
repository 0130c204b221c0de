namespace TelbeLio.Sage50c.Helpers
{
    public static class Queries
    {
        public const string UPDATE_DOSSIEDETAILS_STATE = "UPDATE UX_SD_Pay_Details SET Active = 1 WHERE ID IN @SelectedDocumentIDs";
    }
}
