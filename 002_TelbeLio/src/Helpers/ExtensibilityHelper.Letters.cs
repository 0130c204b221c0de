using System;
using System.IO;
using System.Net.Mail;
using Newtonsoft.Json;
using SmartFramework.Sage50c.EF;
using TelbeLio.Models;
using Customer = SmartFramework.Sage50c.EF.Customer;

namespace TelbeLio.Helpers
{
    public partial class ExtensibilityHelper
    {
        private static string GetFileContent(string path, MBReference mbReference) => File.Exists(path) ? ReplaceInfoMultibancoTag(File.ReadAllText(path), mbReference) : string.Empty;

        private static string GetLabelReportJson(MBReference mbReference) => mbReference == null ? string.Empty : JsonConvert.SerializeObject(mbReference);

        private Tuple<PartyBankAccount, UX_SD_Pay_PartyAuthorization, Customer> GetBankAccountsFromCustomerID(double customerID) => GetCustomerData(customerID);

        private bool IsToAddAttachment(bool createPdf, string htmlBody, string layoutID) => ValidateMailContent(createPdf, htmlBody, layoutID);

        private Attachment BuildFileLabelFromTemplate(string layoutID, string reportJson, string htmlTable, string headerRowBackColor, string rowBackColor, string alternateRowBackColor, string tableBorderColor) => BuildMailPdfAttachment(layoutID, reportJson, htmlTable, headerRowBackColor, rowBackColor, alternateRowBackColor, tableBorderColor);
    }
}
