namespace TelbeLio.Const
{
    public static class Addin
    {
        public const string NEW_LINE = "\n";
        public const string HTML_BREAK_LINE = "<br>";
        public const string MASS_PAY_SDD_EMAILCOLUMNNAME = "Email";
        public const string START_NEW_TABLE_STYLE = "<table style=\"";
        public const string START_NEW_ROW_STYLE = "<tr style=\"";
        public const string START_NEW_TH_STYLE = "<th style=\"";
        public const string START_NEW_TD_STYLE = "<td style=\"";
        public const string END_STYLE_ATTRIBUTE = "\">";
        public const string END_HTML_TH = "</th>";
        public const string END_HTML_TD = "</td>";
        public const string END_HTML_ROW = "</tr>";
        public const string CLOSE_HTML_TABLE = "</table>";
        public const string IMG_LABEL = "";
        public const string REPORT_CUSTOMER_NAME = "{Customer_Name}";
        public const string REPORT_CUSTOMER_NUM = "{Customer_Number}";
        public const string REPORT_HTML_TOTAL = "{Notice_total_amount}";
        public const string REPORT_FOOT_CONTENT = "{DocumentLines}";
        public const string REPORT_IBAN = "{Customer_Iban}";
        public const string REPORT_SWIFT = "{Customer_Swift}";
        public const string REPORT_COMPANY_IBAN = "{Iban}";
        public const string REPORT_COMPANY_SWIFT = "{Swift}";
        public const string REPORT_PAYMENT_DATE = "{Notice_filterDueDate}";
        public const string REPORT_MANDATE = "{AdditionalInfo}";
        public const string REPORT_MB_ENTITY = "{Entity}";
        public const string REPORT_MB_REFERENCE = "{Reference}";
        public const string REPORT_MB_AMOUNT = "{Amount}";
        public const string TOTAL_US_EM_50_FORMAT = "N2";
        public const string DATE_FORMAT = "yyyy-MM-dd";
        public const string EMAIL_SENT_SUFFIX = " sent";
        public const string EMAIL_RESULT_FORMAT = "Email {0}: {1}";
        public const string WAIT_MESSAGE_FORMAT = "Waiting {0} ms";
    }
}
