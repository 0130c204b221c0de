using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Mail;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Models;
using TelbeLio.Models;
using TelbeLio.Models.Grid;
using Customer = SmartFramework.Sage50c.EF.Customer;

namespace TelbeLio.Helpers
{
    public partial class ExtensibilityHelper
    {
        private static string SetHashKeyAndEncryptMBReference(string html, MBReference mbReference) => ReplaceInfoMultibancoTag(html, mbReference);

        private static string BuildTemplateWithMBReference(string html, MBReference mbReference) => ReplaceInfoMultibancoTag(html, mbReference);

        private static string GetMoneyDecimalConverter(MBReference mbReference) => BuildTagMultibancoValor(mbReference);

        private static string FormatMBReferenceAmount(MBReference mbReference) => BuildTagMultibancoValor(mbReference);

        private Tuple<PartyBankAccount, UX_SD_Pay_PartyAuthorization, Customer> GetCustomerEmailAndSwift(double customerID) => GetCustomerData(customerID);

        private Tuple<PartyBankAccount, UX_SD_Pay_PartyAuthorization, Customer> GetCustomerBankData(double customerID) => GetCustomerData(customerID);

        private List<DataGridViewConfigurationColumn> BuildDataGridViewColumns(List<DataGridViewConfigurationColumn> columns, DataTable table) => GetColumnsOrDefault(columns, table);

        private List<DataGridViewConfigurationColumn> GetVisibleColumns(List<DataGridViewConfigurationColumn> columns, DataTable table) => GetColumnsOrDefault(columns, table);

        private bool CustomerLogValidations(bool createPdf, string htmlBody, string layoutID) => ValidateMailContent(createPdf, htmlBody, layoutID);

        private bool CanCreatePdf(bool createPdf, string htmlBody, string layoutID) => ValidateMailContent(createPdf, htmlBody, layoutID);

        private Attachment CreateEmailCustomerLogAttachment(string layoutID, string reportJson, string htmlTable, string headerRowBackColor, string rowBackColor, string alternateRowBackColor, string tableBorderColor) => BuildMailPdfAttachment(layoutID, reportJson, htmlTable, headerRowBackColor, rowBackColor, alternateRowBackColor, tableBorderColor);

        private Attachment CreatePDF(string layoutID, string reportJson, string htmlTable, string headerRowBackColor, string rowBackColor, string alternateRowBackColor, string tableBorderColor) => BuildMailPdfAttachment(layoutID, reportJson, htmlTable, headerRowBackColor, rowBackColor, alternateRowBackColor, tableBorderColor);

        private double GetTotalAmountFromSelectedDocuments(GridObj gridObj) => (gridObj.Documents ?? new List<GridObjDetail>()).Where(document => document.Check).Sum(document => document.DocumentDueAmmount);
    }
}
