// Stands in for the maker's SmartFramework (SmartFramework.Core.Localization.Global strings).
namespace SmartFramework.Core.Localization
{
    public static class Global
    {
        public static string AlreadyExists => "Já existe uma referência para o documento {0} {1}/{2}.";

        public static string AppName => "TelbeLio";

        public static string ENTDigitMB => " deve ter 5 dígitos.";

        public static string Error => "Erro";

        public static string ErrorAllFieldsAreMandatory => "Todos os campos são obrigatórios.";

        public static string ErrorCheckingMBReference => "Erro ao verificar a referência Multibanco.";

        public static string ErrorClientPositiveValue => "O valor do cliente tem de ser positivo.";

        public static string ErrorCreatingDossie => "Erro ao criar o dossiê.";

        public static string ErrorCreatingMBReference => "Erro ao criar a referência Multibanco.";

        public static string ErrorCreatingMBReferences => "Erro ao criar as referências Multibanco.";

        public static string ErrorCreatingXML => "Erro ao criar o ficheiro XML.";

        public static string ErrorDossieDeleteOnlySubmetido => "Só é possível anular dossiês no estado Submetido.";

        public static string ErrorDossieDeleteOnlySubmetidoProcessado => "Só é possível anular dossiês no estado Submetido ou Processado.";

        public static string ErrorFindingMBReferenceConfig => "Não foi encontrada a configuração de referências Multibanco para este posto.";

        public static string ErrorGeneric => "Ocorreu um erro inesperado.";

        public static string ErrorLoadingExtensibility => "Erro ao carregar a extensibilidade.";

        public static string ErrorNoConfigurationFoundForProvider => "Não foi encontrada configuração para a forma de pagamento {FORMA_DE_PAGAMENTO}.";

        public static string ErrorNoReceiptsToPrint => "Não existem recibos para imprimir.";

        public static string ErrorPleaseSelectDossie => "Selecione um dossiê.";

        public static string ErrorPrintingReceipt => "Erro ao imprimir o recibo.";

        public static string IfthenpayMB => "Ifthenpay Multibanco";

        public static string InfoDeleteDossie => "Pretende anular o dossiê selecionado?";

        public static string InfoDossieDeleted => "Dossiê anulado com sucesso.";

        public static string InfoFileExportedWithSuccess => "Ficheiro exportado com sucesso.";

        public static string InfoPleaseSelectDossie => "Selecione um dossiê.";

        public static string InfoReceiptPrinted => "Recibo impresso com sucesso.";

        public static string InfoToContinueFillDossieDescription => "Para continuar preencha a descrição do dossiê.";

        public static string InfoToContinueSelectOneDocument => "Para continuar selecione pelo menos um documento.";

        public static string InitialNum => "A entidade ";

        public static string LabelCanDelete => "Pode Anular";

        public static string LabelClientID => "Cliente";

        public static string LabelComments => "Observações";

        public static string LabelDD => "Débito Direto";

        public static string LabelDDConfiguration => "Configuração Débito Direto";

        public static string LabelDeleteDossie => "Anular Dossiê";

        public static string LabelDestinationDocuments => "Documentos Destino";

        public static string LabelDestinationSerial => "Série Destino";

        public static string LabelDocument => "Documento";

        public static string LabelDocumentDate => "Data Documento";

        public static string LabelDocumentPendingAmount => "Valor Pendente";

        public static string LabelDocumentValue => "Valor Documento";

        public static string LabelDossieID => "Dossiê";

        public static string LabelDownloadDossie => "Descarregar Dossiê";

        public static string LabelDtAlt => "Data Alteração";

        public static string LabelDueDate => "Data Vencimento";

        public static string LabelMB => "Multibanco";

        public static string LabelMBConfiguration => "Configuração Multibanco";

        public static string LabelName => "Nome";

        public static string LabelNew => "Novo";

        public static string LabelOrigemDocuments => "Documentos Origem";

        public static string LabelOrigemSerial => "Série Origem";

        public static string LabelProcess => "Processar";

        public static string LabelState => "Estado";

        public static string LabelTotal => "Total";

        public static string LabelUser => "Utilizador";

        public static string LabelVRef => "Referência";

        public static string LabelWorkstation => "Posto de Trabalho";

        public static string LblAppName => "TelbeLio";

        public static string newRefSubEntityValueError => "O valor {0} excede o máximo de uma referência Multibanco (999999,99 €).";

        public static string newRefvalueError => "O valor {0} não é válido: tem de ser superior a 0.";

        public static string NewRefInvalid => "A nova referência não é válida.";

        public static string SubENT3DigitMB => " deve ter entre 1 e 3 dígitos.";

        public static string SubEntity => "A subentidade ";

        public static string TryNewRef => "Tente gerar uma nova referência.";
    }
}
