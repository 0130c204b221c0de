namespace TelbeLio.Sage50c.Forms.UserControls
{
    public partial class NewDossierGrid
    {
        private const string ClientID = "ClientID";
        private const string ClientName = "ClientName";
        private const string TermsOfPayment = "TermsOfPayment";
        private const string TransDocumentID = "TransDocumentID";
        private const string TransSerial = "TransSerial";
        private const string DocNumber = "DocNumber";
        private const string DocumentDate = "DocumentDate";
        private const string DueDate = "DueDate";
        private const string Pending = "Pending";

        private const string Doc = "Check";
        private const string SimulationPayment = "SimulatePayment";
        private const string CheckDiscount = "CheckDiscount";
        private const string CustomerID = "CustomerID";
        private const string CustomerName = "CustomerName";
        private const string Document = "Document";
        private const string DueDays = "DueDays";
        private const string DocumentDueDate = "DocumentDueDate";
        private const string DocumentTotalAmmount = "DocumentTotalAmmount";
        private const string CashDiscountTerm = "CashDiscountTermID";
        private const string DiscountDaysPastDue = "DiscountDaysPastDue";
        private const string DiscountPercent = "DiscountPercent";
        private const string DiscountAmount = "DiscountAmount";
        private const string DocumentPendingAmmount = "DocumentPendingAmmount";
        private const string DocumentPendingAmmountWithDiscount = "DocumentPendingAmmountWithDiscount";
        private const string DocumentDueAmmount = "DocumentDueAmmount";
        private const string DocumentVRef = "DocumentVRef";
        private const string DocumentComments = "DocumentComments";
    }
}
