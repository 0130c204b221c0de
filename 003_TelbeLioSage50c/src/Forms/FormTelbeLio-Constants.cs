/*
 * Menu item identifiers for this form, kept as private string constants; the value of DELETE is
 * the same literal the grid's Delete-key handler passes to OnMenuItem.
 */
namespace TelbeLio.Sage50c.Forms
{
    partial class FormTelbeLio
    {
        #region Constantes

        private const string NEW = "xnew";
        private const string PROCESS = "xprocess";
        private const string DOWNLOADDOSSIE = "xdownload";
        private const string DELETE = "xdelete";
        private const string GENERATE_TEST_RETURN_FILE = "xgeneratetestreturnfile";
        private const string FIX_EMPTY_REFERENCES = "xfixemptyreferences";
        private const string DEL_HEADER_WITHOUT_DETS = "xdeleteheaderwithoutdetails";
        private const string MENU_DOSSIE_DETAIL = "xmenudossierdetail";
        #endregion
    }
}
