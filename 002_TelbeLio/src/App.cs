using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SmartFramework.Core.Models;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c.Controllers.Sage;
using SmartFramework.Sage50c.Interfaces;
using TelbeLio.Enums;
using TelbeLio.Helpers;
using TelbeLio.Machines;
using TelbeLio.Models;
using TelbeLio.Providers.MB;
using TelbeLio.Providers.PBL;

namespace TelbeLio
{
    public class App
    {
        private const string Title = "TelbeLio";
        private const string SelectSettings = "SELECT Settings FROM UX_SD_Pay_Settings WHERE ID = 1";
        private const string UpdateSettings = "UPDATE UX_SD_Pay_Settings SET Settings = @Settings, DtAlt = GETDATE() WHERE ID = 1";
        private const string InsertSettings = "INSERT INTO UX_SD_Pay_Settings (ID, Settings, DtAlt) VALUES (1, @Settings, GETDATE())";

        private static readonly JsonSerializerSettings _jsonSettings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };
        private static ISmartApp _smartApp;
        private static bool _initialized;

        public App(ISmartApp smartApp)
        {
            _smartApp = smartApp;
        }

        #region Properties

        public static SettingsModel Settings { get; set; } = new SettingsModel();

        public static IMB MB { get; set; }

        public static IPBL PBL { get; set; }

        public static string SageNumbeFormat { get; set; } = "#,##0.00";

        public static List<SystemUser> SystemUsers { get; private set; } = new List<SystemUser>();

        public static List<IfthenpayGridModel> MyMBIfthenpay => Settings.MB.Ifthenpay.Grid;

        public static List<EasypayGridModel> MyMBEasyPay => Settings.MB.Easypay.Grid;

        public static List<SibsGridModel> MyMBSibs => Settings.MB.Sibs.Grid;

        public static List<PBLIfthenpayGridModel> MyPBLIfthenpay => Settings.PBL.Ifthenpay.Grid;

        public static List<long> ListDDTransDocType { get; } = new List<long> { 4 };

        public static List<int> ListDDTransactionNatureID { get; } = new List<int> { 4 };

        public static List<long> ListDDTransDocTypeRefund { get; } = new List<long> { 3 };

        public static List<int> ListDDTransactionNatureIDRefund { get; } = new List<int> { 3 };

        public static List<string> VariableListForTemplates { get; } = new List<string> { "[[NAME]]", "[[NIF]]", "[[ADDRESS]]", "[[CITY]]", "[[COUNTRY]]", "[[REF_DOC]]", "[[DATE]]", "[[DOCAMOUNT]]", "[[NIB]]", "[[NEXTPAYMENTDATE]]", "[[MBREFERENCE]]", "[[MBAMOUNT]]", "[[PAYMENTREFERENCE]]", "[[DOCUMENTATION]]", "[[COMPANYNAME]]" };

        public static List<MappingField> DefaultMappingFields => new List<MappingField>
        {
            new MappingField { Source = "Documento", Destination = "Documento" },
            new MappingField { Source = "Vencimento", Destination = "Vencimento" },
            new MappingField { Source = "Valor", Destination = "Valor" },
            new MappingField { Source = "Desconto", Destination = "Desconto" },
            new MappingField { Source = "ValorComDesconto", Destination = "ValorComDesconto" }
        };

        public static List<MappingField> DefaultMappingFieldsNotices => new List<MappingField>
        {
            new MappingField { Source = "CustomerName", Destination = "CustomerName" },
            new MappingField { Source = "PartyId", Destination = "PartyId" },
            new MappingField { Source = "TransactionDate", Destination = "TransactionDate" },
            new MappingField { Source = "DueDate", Destination = "DueDate" },
            new MappingField { Source = "Amount", Destination = "Amount" },
            new MappingField { Source = "OpenValue", Destination = "OpenValue" }
        };

        #endregion

        public static class Queries
        {
            public static class DD
            {
                private const string DetailColumns = "SELECT UX_SD_Pay_Details.ID, UX_SD_Pay_Details.PartyID, Customer.OrganizationName AS PartyOrganizationName, UX_SD_Pay_Details.Document, UX_SD_Pay_Details.Reference, UX_SD_Pay_Details.Success, UX_SD_Pay_Details.TransDocument, UX_SD_Pay_Details.TransSerial, UX_SD_Pay_Details.TransDocNumber, UX_SD_Pay_Details.DueAmountWithDiscount, UX_SD_Pay_Details.CashDiscountTermID, UX_SD_Pay_Details.DaysPastDue, UX_SD_Pay_Details.DiscountPercent, UX_SD_Pay_Details.DiscountAmount, COALESCE(CustomerLedgerAccount.TotalPendingAmount, 0) AS TotalPendingAmount, ";

                public const string PayDetails = DetailColumns
                    + "SaleTransaction.CreateDate, SaleTransaction.DeferredPaymentDate, SaleTransaction.TotalAmount, SaleTransaction.ContractReferenceNumber, SaleTransaction.Comments, SaleTransaction.TransStatus, SaleTransaction.TransactionConverted "
                    + "FROM UX_SD_Pay_Details "
                    + "JOIN SaleTransaction ON SaleTransaction.TransDocument = UX_SD_Pay_Details.TransDocument AND SaleTransaction.TransSerial = UX_SD_Pay_Details.TransSerial AND SaleTransaction.TransDocNumber = UX_SD_Pay_Details.TransDocNumber "
                    + "LEFT JOIN Customer ON Customer.CustomerID = UX_SD_Pay_Details.PartyID "
                    + "LEFT JOIN CustomerLedgerAccount ON CustomerLedgerAccount.TransDocument = UX_SD_Pay_Details.TransDocument AND CustomerLedgerAccount.TransSerial = UX_SD_Pay_Details.TransSerial AND CustomerLedgerAccount.TransDocNumber = UX_SD_Pay_Details.TransDocNumber ";

                public const string PayDetailsWLedgerAccount = DetailColumns
                    + "CustomerLedgerAccount.CreateDate, CustomerLedgerAccount.DeferredPaymentDate, CustomerLedgerAccount.TotalAmount, CustomerLedgerAccount.ContractReferenceNumber "
                    + "FROM UX_SD_Pay_Details "
                    + "JOIN CustomerLedgerAccount ON CustomerLedgerAccount.TransDocument = UX_SD_Pay_Details.TransDocument AND CustomerLedgerAccount.TransSerial = UX_SD_Pay_Details.TransSerial AND CustomerLedgerAccount.TransDocNumber = UX_SD_Pay_Details.TransDocNumber "
                    + "AND NOT EXISTS (SELECT * FROM SaleTransaction WHERE SaleTransaction.TransDocument = UX_SD_Pay_Details.TransDocument AND SaleTransaction.TransSerial = UX_SD_Pay_Details.TransSerial AND SaleTransaction.TransDocNumber = UX_SD_Pay_Details.TransDocNumber) "
                    + "LEFT JOIN Customer ON Customer.CustomerID = UX_SD_Pay_Details.PartyID ";
            }
        }

        public bool Initialize(bool createTables)
        {
            try
            {
                if (createTables)
                {
                    new Utilities.SQL(_smartApp).CreateTables();
                    new Helpers.SQL(_smartApp).CreateTables();
                }

                var json = _smartApp.DTO.QueryFirstOrDefault<string>(SelectSettings);
                Settings = string.IsNullOrEmpty(json) ? new SettingsModel() : Protect(JsonConvert.DeserializeObject<SettingsModel>(json, _jsonSettings), CryptoUtility.Decrypt);
                SystemUsers = new UserController().GetSystemUsers(_smartApp);

                if (string.IsNullOrEmpty(Settings.MB.RefEFID))
                {
                    var extraField = new MBHelper(_smartApp).CreateDefaultExtraField();
                    if (!double.IsNaN(extraField.Item2) && extraField.Item2 > 0)
                    {
                        Settings.MB.RefEFID = extraField.Item2.ToString();
                    }
                }
                new PBLHelper(_smartApp).EnsureRefExtraFieldId();

                MB = CreateMB(Settings.MB.Provider);
                PBL = Settings.PBL.Provider == ProvidersModel.Ifthenpay ? new PBLIfthenpay(_smartApp, Title) : null;
                _initialized = true;
            }
            catch (Exception ex)
            {
                _smartApp.Logger.Error(ex, "TelbeLio Initialize failed: " + ex.Message);
                _initialized = false;
            }
            return _initialized;
        }

        public static bool TransactionInit()
        {
            return _initialized && _smartApp != null;
        }

        public static void SaveSettings()
        {
            var stored = Protect(JsonConvert.DeserializeObject<SettingsModel>(JsonConvert.SerializeObject(Settings), _jsonSettings), CryptoUtility.Encrypt);
            var args = new { Settings = JsonConvert.SerializeObject(stored) };
            if (_smartApp.DTO.Execute(UpdateSettings, args) == 0)
            {
                _smartApp.DTO.Execute(InsertSettings, args);
            }
        }

        private static IMB CreateMB(string provider)
        {
            if (!Enum.TryParse(provider, out MBProvider mbProvider))
            {
                return null;
            }
            switch (mbProvider)
            {
                case MBProvider.Easypay:
                    return new MBEasypay(_smartApp, Title);
                case MBProvider.Sibs:
                    return new MBSibs(_smartApp, Title);
                case MBProvider.Ifthenpay:
                    return new MBIfthenpay(_smartApp, Title);
                default:
                    return null;
            }
        }

        private static SettingsModel Protect(SettingsModel settings, Func<string, string, string> crypt)
        {
            Func<string, string> apply = value => string.IsNullOrEmpty(value) ? value : crypt(value, CryptoUtility.GenericKey);
            settings.MB.Easypay.Grid.ForEach(c =>
            {
                c.AccountID = apply(c.AccountID);
                c.ApiKey = apply(c.ApiKey);
            });
            settings.MB.Ifthenpay.Grid.ForEach(c =>
            {
                c.Entity = apply(c.Entity);
                c.SubEntity = apply(c.SubEntity);
                c.BackOfficeKey = apply(c.BackOfficeKey);
            });
            settings.MB.Sibs.Grid.ForEach(c => c.ClientID = apply(c.ClientID));
            settings.PBL.Ifthenpay.Grid.ForEach(c =>
            {
                c.GatewayKey = apply(c.GatewayKey);
                c.MultibancoEntity = apply(c.MultibancoEntity);
                c.MultibancoSubEntity = apply(c.MultibancoSubEntity);
                c.MultibancoGatewayKey = apply(c.MultibancoGatewayKey);
                c.MBWayGatewayKey = apply(c.MBWayGatewayKey);
                c.BackOfficeKey = apply(c.BackOfficeKey);
            });
            return settings;
        }
    }
}
