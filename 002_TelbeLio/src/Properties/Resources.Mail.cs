namespace TelbeLio.Properties
{
    public partial class Resources
    {
        public static string Mail_Header_PdfBody_Recovery => "RecoveryHeadersMail";

        public static string Mail_Header_PdfBody_Tr_Recovery => "RecoveryLinesMail";

        public static string Mail_Header_PdfBody_Payment => "PaymentHeadersMail";

        public static string Mail_Header_PdfBody_Tr_Payment => "PaymentLinesMail";

        public static string Mail_Header_PdfBody_Documents => "DocumentsHeadersMail";

        public static string Mail_Header_PdfBody_Tr_Documents => "DocumentsLinesMail";

        public static string Mail_Body_Table => "<table><tr><th>Documento</th><th>Descrição</th><th>Valor</th><th>Data</th></tr><tr><td>[[REF_DOC]]</td><td>[[DESCRIPTION]]</td><td>[[DOCAMOUNT]]</td><td>[[NEXTPAYMENT]]</td></tr></table>";

        public static string Mail_Body_Document_Table => "<table><tr><th>Documento</th><th>Cliente</th><th>NIF</th><th>Valor</th></tr><tr><td>[[REF_DOC]]</td><td>[[NAME]]</td><td>[[NIF]]</td><td>[[DOCAMOUNT]]</td></tr></table>";

        public static string DescMB => "Pagamento por Multibanco:\nutilize a entidade, a referência e o valor indicados.";
    }
}
