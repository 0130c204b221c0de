namespace TelbeLio.Localization
{
    /// <summary>
    ///   Uma classe de recurso de tipo de alta segurança para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // Essa classe foi gerada automaticamente pela classe StronglyTypedResourceBuilder
    // através de uma ferramenta como ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen
    // novamente com a opção /str, ou recrie o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class Global
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Global()
        {
        }

        /// <summary>
        ///   Retorna a instância de ResourceManager armazenada em cache usada por essa classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(29974), typeof(Global).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///   pesquisas de recursos que usam essa classe de recurso de tipo de alta segurança.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a [PT]Aplicar desconto.
        /// </summary>
        public static string ApplyDiscount
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30031), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a BackOfficeKey.
        /// </summary>
        public static string BackOfficeKey
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30058), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a BearerToken.
        /// </summary>
        public static string BearerToken
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30085), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a CashDiscountTerm.
        /// </summary>
        public static string CashDiscountTerm
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30108), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a ClientID.
        /// </summary>
        public static string ClientID
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30141), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a DiscountAmount.
        /// </summary>
        public static string DiscountAmount
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30158), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a DiscountDaysPastDue.
        /// </summary>
        public static string DiscountDaysPastDue
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30187), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a DiscountPercent.
        /// </summary>
        public static string DiscountPercent
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30226), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Configuração de email não existe.
        /// </summary>
        public static string EmailSettingsNotConfigured
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30257), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Aviso de Débito Disponível.
        /// </summary>
        public static string EmailSubjectDD
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30310), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Referência Multibanco Disponível.
        /// </summary>
        public static string EmailSubjectMB
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30339), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Referência PBL Disponível.
        /// </summary>
        public static string EmailSubjectPBL
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30368), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Entity.
        /// </summary>
        public static string Entity
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30399), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a GatewayKey.
        /// </summary>
        public static string GatewayKey
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30412), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Ocorreu um erro ao criar o débo direto do documento {0}. Verifique o detalhe do erro com os parceiros.
        /// </summary>
        public static string ErrorCreatingDD
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30433), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Foi selecionado cliente(s) com valor de pagamento inferior a 0.
        /// </summary>
        public static string ErrorDDClientDebitAmountLessThanZero
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30464), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a IBANNumber / IBAN empty of Party - CustomerID {0}.
        /// </summary>
        public static string ErrorDDClientDebitNoBankAccountFound
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30537), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Swift is empty.
        /// </summary>
        public static string ErrorDDClientEmptySwift
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30610), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a RefAddendum is not empty, validate your dodument.
        /// </summary>
        public static string ErrorDDClientRefAddEmpty
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30657), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Não existem débitos diretos disponíveis.
        /// </summary>
        public static string ErrorDDNoDataFound
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30706), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Não foi emitido nenhum débito direto.
        /// </summary>
        public static string ErrorDDNoLines
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30743), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Tipo de Documento {0} ({1}) deve ter { 2}  como destino permitido..
        /// </summary>
        public static string ErrorDocumentSourceNotOkDocumentDestination
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30772), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Não existe uma configuração de email para o TelbeLio.
        ///Verifique o ficheiro de configurações..
        /// </summary>
        public static string ErrorNoEmailConfigurationFound
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30859), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Erro ao imprimir o ficheiro.
        /// </summary>
        public static string ErrorPrintingReport
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30920), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Ocorreu um erro ao ler o DD Return. Contacte os parceiros.
        /// </summary>
        public static string ErrorReadingDDReturn
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(30959), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Bussiness Party - ExternalReference not allowed in other partys.
        /// </summary>
        public static string ErrorReferenceFoundInOtherParties
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(31000), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Deseja eliminar?.
        /// </summary>
        public static string InfoDelete
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(31067), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O tipo de documento recebedor é {0} ({1}).
        /// </summary>
        public static string InfoDocDestination
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(31088), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O tipo de documento origem é {0} ({1}).
        /// </summary>
        public static string InfoDocOrigem
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(31125), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a E-Mail enviado com sucesso.
        /// </summary>
        public static string InfoEmailSentSuccessfully
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(31152), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a E-Mail não foi enviado. Verifique o log.
        /// </summary>
        public static string InfoEmailSentSuccessfullyNot
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(31203), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Exportador já foi processado com sucesso. Processar novamente?.
        /// </summary>
        public static string InfoExportedProcessError
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(31260), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Processo de geração terminou..
        /// </summary>
        public static string InfoGenerateProcessFinished
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(31309), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a IDs dos ficheiros gerados são {0}.
        /// </summary>
        public static string InfoProcessedFileIDs
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(31364), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Grave o registo primeiro.
        /// </summary>
        public static string InfoSaveNoticeProfileBeforeTest
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(31405), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Gravado com sucesso..
        /// </summary>
        public static string InfoSaveSuccess
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(31468), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Ficheiro já foi processado anteriormente. Tem a certeza que fazer o processamento novamente? IDs dos ficheiros gerados são {0}.
        /// </summary>
        public static string InfoSelecteFileHasBeenProcessed
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(31499), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a O serviço selecionado não existe..
        /// </summary>
        public static string InfoServiceDoesNotExist
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(31562), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Serviço corrido com sucesso..
        /// </summary>
        public static string InfoServiceExecutedSuccessfully
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(31609), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Serviço executado sem sucesso. Ver detalhe no Log do serviço..
        /// </summary>
        public static string InfoServiceExecutedSuccessfullyNot
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(31672), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Para continuar selecionar pelo menos um cliente..
        /// </summary>
        public static string InfoToContinueSelectAtLeastOneCustomer
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(31741), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Para continuar selecionar pelo menos um documento..
        /// </summary>
        public static string InfoToContinueSelectAtLeastOneDocument
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(31818), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Pretende eliminar os documentos selecionados? Esta ação eliminará o registo da gama gerada.
        ///Para uma eliminação completa selecione o checkbox.  
        ///.
        /// </summary>
        public static string InfoToContinueWarningDeleteDetails
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(31895), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Data Debi&lt;t&gt;.
        /// </summary>
        public static string LabelDebitDate
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(31964), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Eliminar apenas o registo do gerador. Não elimina os documentos..
        /// </summary>
        public static string LabelDeleteHeaderWithoutDetails
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(31993), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a [PT]Cobrança.
        /// </summary>
        public static string LabelDestinationTender
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32056), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Número do Doc. Destino cobrança.
        /// </summary>
        public static string LabelDestinationTenderID
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32101), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a [PT]Doc. Cobrança.
        /// </summary>
        public static string LabelDocumentDestination
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32150), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Montante a Pagar com desconto.
        /// </summary>
        public static string LabelDocumentPendingAmountWithDiscount
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32199), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Documentos Origem.
        /// </summary>
        public static string LabelDocuments
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32276), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Detalhe.
        /// </summary>
        public static string LabelDossierDetail
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32305), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Dias em Atraso.
        /// </summary>
        public static string LabelDueDateDays
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32342), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Corrigir referências Multibanco vazios.
        /// </summary>
        public static string LabelFixEmptyMBRefences
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32375), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Gerar ficheiro do teste com todas as transações como [PT]Pagas em vez de [PT]Erros.
        /// </summary>
        public static string LabelGenerateTestReturnFile
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32422), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Gerar ficheiro do teste com todas as transações como[PT]Erros.
        /// </summary>
        public static string LabelGenerateTestReturnFileError
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32477), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Mensagem.
        /// </summary>
        public static string LabelMessage
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32542), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a MBWayGatewayKey.
        /// </summary>
        public static string MBWayGatewayKey
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32567), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a [PT]Entidade Multibanco.
        /// </summary>
        public static string MultibancoEntity
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32598), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a MultibancoGatewayKey.
        /// </summary>
        public static string MultibancoGatewayKey
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32631), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a [PT]Subentidade Multibanco.
        /// </summary>
        public static string MultibancoSubEntity
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32672), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Avisos.
        /// </summary>
        public static string LabelNotices
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32711), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Configuração - Avisos.
        /// </summary>
        public static string LabelNoticesConfiguration
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32736), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a PBL.
        /// </summary>
        public static string LabelPBL
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32787), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Configuração - PBL.
        /// </summary>
        public static string LabelPBLConfiguration
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32804), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Nº Docs. 
        ///.
        /// </summary>
        public static string LabelNumDocs
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32847), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Referência.
        /// </summary>
        public static string LabelReference
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32872), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Reenviar o email do Dossier.
        /// </summary>
        public static string LabelResendDossieEmail
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32901), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Total com desconto.
        /// </summary>
        public static string LabelTotalWithDiscount
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32946), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Apenas considerar {0} documentos por cliente.
        /// </summary>
        public static string NumDocsPerParty
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(32991), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Simular Pagamento.
        /// </summary>
        public static string SimulatePayment
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(33022), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a Comprovativo e recebimentos serão emitidos para os documentos selecionados. Pretende continuar?.
        /// </summary>
        public static string SimulatePaymentConfirmMessage
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(33053), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a [PT]Simular pagamento.
        /// </summary>
        public static string SimulatePaymentConfirmTitle
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(33112), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a [PT]Subentidade.
        /// </summary>
        public static string SubEntity
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(33167), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a TerminalID.
        /// </summary>
        public static string TerminalID
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(33186), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a TimeOut.
        /// </summary>
        public static string TimeOut
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(33207), resourceCulture);
            }
        }

        /// <summary>
        ///   Pesquisa uma cadeia de caracteres localizada semelhante a WorkstationID.
        /// </summary>
        public static string WorkstationID
        {
            get
            {
                return ResourceManager.GetString(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(33222), resourceCulture);
            }
        }
    }
}
