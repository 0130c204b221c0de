namespace TelbeLio.Localization
{
    public partial class Global
    {
        public static string CreditInfo
        {
            get
            {
                return ResourceManager.GetString(nameof(CreditInfo), resourceCulture);
            }
        }

        public static string ErrorCouldNotCreatePBLReference
        {
            get
            {
                return ResourceManager.GetString(nameof(ErrorCouldNotCreatePBLReference), resourceCulture);
            }
        }

        public static string ErrorCouldNotRequestPaymentReference
        {
            get
            {
                return ResourceManager.GetString(nameof(ErrorCouldNotRequestPaymentReference), resourceCulture);
            }
        }

        public static string ErrorCouldNotSaveDossier
        {
            get
            {
                return ResourceManager.GetString(nameof(ErrorCouldNotSaveDossier), resourceCulture);
            }
        }

        public static string ErrorCreatingPBLRef
        {
            get
            {
                return ResourceManager.GetString(nameof(ErrorCreatingPBLRef), resourceCulture);
            }
        }

        public static string ErrorFailedToAddOrGetExtraField
        {
            get
            {
                return ResourceManager.GetString(nameof(ErrorFailedToAddOrGetExtraField), resourceCulture);
            }
        }

        public static string ErrorInvalidTransmitterReceptorFile
        {
            get
            {
                return ResourceManager.GetString(nameof(ErrorInvalidTransmitterReceptorFile), resourceCulture);
            }
        }

        public static string ErrorOriginalFileCheck
        {
            get
            {
                return ResourceManager.GetString(nameof(ErrorOriginalFileCheck), resourceCulture);
            }
        }

        public static string MessageAddingDossierHeaders
        {
            get
            {
                return ResourceManager.GetString(nameof(MessageAddingDossierHeaders), resourceCulture);
            }
        }

        public static string MessageCleaningUnnecessaryDDByIntegrating
        {
            get
            {
                return ResourceManager.GetString(nameof(MessageCleaningUnnecessaryDDByIntegrating), resourceCulture);
            }
        }

        public static string MessageCollectingCustomerInfo
        {
            get
            {
                return ResourceManager.GetString(nameof(MessageCollectingCustomerInfo), resourceCulture);
            }
        }

        public static string MessageCreatingXMLFile
        {
            get
            {
                return ResourceManager.GetString(nameof(MessageCreatingXMLFile), resourceCulture);
            }
        }

        public static string MessageDDClientDebitFail
        {
            get
            {
                return ResourceManager.GetString(nameof(MessageDDClientDebitFail), resourceCulture);
            }
        }

        public static string MessageDeletingXMLFile
        {
            get
            {
                return ResourceManager.GetString(nameof(MessageDeletingXMLFile), resourceCulture);
            }
        }

        public static string MessageNoNeedToSendEmails
        {
            get
            {
                return ResourceManager.GetString(nameof(MessageNoNeedToSendEmails), resourceCulture);
            }
        }

        public static string MessagePBLPluginNotRegistered
        {
            get
            {
                return ResourceManager.GetString(nameof(MessagePBLPluginNotRegistered), resourceCulture);
            }
        }

        public static string MessagePBLRefCreated
        {
            get
            {
                return ResourceManager.GetString(nameof(MessagePBLRefCreated), resourceCulture);
            }
        }

        public static string MessageProcessCompleted
        {
            get
            {
                return ResourceManager.GetString(nameof(MessageProcessCompleted), resourceCulture);
            }
        }

        public static string MessageProcessEnded
        {
            get
            {
                return ResourceManager.GetString(nameof(MessageProcessEnded), resourceCulture);
            }
        }

        public static string MessageReferenceCreatedSuccessfully
        {
            get
            {
                return ResourceManager.GetString(nameof(MessageReferenceCreatedSuccessfully), resourceCulture);
            }
        }

        public static string MessageRequestingPaymentReferenceFor
        {
            get
            {
                return ResourceManager.GetString(nameof(MessageRequestingPaymentReferenceFor), resourceCulture);
            }
        }

        public static string MessageSavingDetails
        {
            get
            {
                return ResourceManager.GetString(nameof(MessageSavingDetails), resourceCulture);
            }
        }

        public static string MessageSavingHeader
        {
            get
            {
                return ResourceManager.GetString(nameof(MessageSavingHeader), resourceCulture);
            }
        }

        public static string MessageSavingMBReferenceOnDatabase
        {
            get
            {
                return ResourceManager.GetString(nameof(MessageSavingMBReferenceOnDatabase), resourceCulture);
            }
        }

        public static string MessageSendingDebitNotification
        {
            get
            {
                return ResourceManager.GetString(nameof(MessageSendingDebitNotification), resourceCulture);
            }
        }

        public static string MessageSendingEmailsToCustomers
        {
            get
            {
                return ResourceManager.GetString(nameof(MessageSendingEmailsToCustomers), resourceCulture);
            }
        }

        public static string MessageSendingNotificationEmails
        {
            get
            {
                return ResourceManager.GetString(nameof(MessageSendingNotificationEmails), resourceCulture);
            }
        }

        public static string MessageStartingNewDossier
        {
            get
            {
                return ResourceManager.GetString(nameof(MessageStartingNewDossier), resourceCulture);
            }
        }

        public static string MessageUpdatingReferences
        {
            get
            {
                return ResourceManager.GetString(nameof(MessageUpdatingReferences), resourceCulture);
            }
        }

        public static string NotProcessed
        {
            get
            {
                return ResourceManager.GetString(nameof(NotProcessed), resourceCulture);
            }
        }

        public static string ProviderCredentialsSettings
        {
            get
            {
                return ResourceManager.GetString(nameof(ProviderCredentialsSettings), resourceCulture);
            }
        }

        public static string SimulatePaymentConfirmAccepted
        {
            get
            {
                return ResourceManager.GetString(nameof(SimulatePaymentConfirmAccepted), resourceCulture);
            }
        }

        public static string SimulatePaymentConfirmRejected
        {
            get
            {
                return ResourceManager.GetString(nameof(SimulatePaymentConfirmRejected), resourceCulture);
            }
        }
    }
}
