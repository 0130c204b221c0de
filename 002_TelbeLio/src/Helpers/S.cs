namespace TelbeLio.Helpers
{
    public static class S
    {
        public const string UX_SD_Pay_Details = "SELECT * FROM UX_SD_Pay_Details WHERE ID = @ID";
        public const string UX_SD_Pay_HeadersSelect = "SELECT * FROM UX_SD_Pay_Headers WHERE ID = @HeaderID";
        public const string UX_SD_Pay_Headers = "SELECT * FROM UX_SD_Pay_Headers WHERE ID = @Id";
        public const string UX_SD_Pay_DetailsPDF = "UPDATE UX_SD_Pay_Headers SET UX_SD_Pay_Headers_State_ID = 2, DtAlt = GETDATE() WHERE ID = @ID";
        public const string FilesProcessed = "Ficheiros processados.";
        public const string DossierProcessed = "{0} documentos a processar.";
        public const string DossierToProcess = "A processar o cliente {0} - {1}: {2}";
        public const string DossierToReprocess = "A reprocessar o cliente {0} - {1}: {2}";
        public const string DossierError = "Erro ao criar {0} para o cliente {1} - {2}: {3}";
        public const string PendingHeaderSetToPaid = "Dossier {0} marcado como pago.";
        public const string UnpaidPendingDocumentCreationDate = "Referência {0} criada em {1} ultrapassou o limite de {2} dias ({3} dias).";
        public const string ProcessoFinalizedOk = "Processo finalizado com sucesso.";
    }
}
