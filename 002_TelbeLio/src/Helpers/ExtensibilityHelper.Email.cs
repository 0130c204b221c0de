using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using iTextSharp.text;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.Helpers;
using TelbeLio.Enums;
using TelbeLio.Models.Grid;

namespace TelbeLio.Helpers
{
    public partial class ExtensibilityHelper
    {
        private bool SendEmail(string emailAddress, string subject, string body, EmailConfiguration emailConfiguration, Attachment attachment, bool isTest)
        {
            string recipient = isTest ? emailConfiguration?.Account : emailAddress;
            if (string.IsNullOrEmpty(recipient))
            {
                return false;
            }
            return new EmailHelper(SmartApp).SendEmail(emailConfiguration, new List<string> { recipient }, null, subject, body, true, attachment == null ? null : new[] { attachment });
        }

        private static BaseColor ParseHtmlColor(string colorValue)
        {
            return ParseColorOrDefault(colorValue);
        }

        private string SetEmailBodyV2(string emailTemplate, GridObj dossier)
        {
            string body = ReplaceInfoMultibancoTag(emailTemplate ?? string.Empty, dossier.MBReference);
            return body
                .Replace(@"[[NAME]]", dossier.CustomerName)
                .Replace(@"[[CUSTOMERNAME]]", dossier.CustomerName)
                .Replace(@"[[DOCAMOUNT]]", dossier.AmountDisplayDD)
                .Replace(@"[[DOCUMENTATION]]", dossier.Description)
                .Replace(@"[[REF_DOC]]", dossier.Description)
                .Replace(@"[[NIB]]", GetCustomerData(dossier.CustomerUID).Item1?.IBAN)
                .Replace(@"[[PAYMENTREFERENCE]]", dossier.PaymentReference ?? string.Empty)
                .Replace(@"[[MBREFERENCE]]", dossier.MBReference?.Reference ?? string.Empty)
                .Replace(@"[[MBAMOUNT]]", BuildTagMultibancoValor(dossier.MBReference));
        }

        private string GetTemplateFileXBillNormal(string caseType, NoticeType noticeType = NoticeType.Pendents)
        {
            string suffix = noticeType == NoticeType.DELETED || noticeType == NoticeType.REVISED ? "_" + noticeType : string.Empty;
            return Path.Combine(AppsSettingHelper.GetParameterValue("Notification_Folder", false, Path.GetTempPath()), $"{caseType.Normalize()}{suffix}.html");
        }

        private string DDValuesAttachmentToFile(int ddId, int caseEventType = 0)
        {
            List<UX_SD_Pay_Details> details = SmartApp.DTO.Query<UX_SD_Pay_Details>("SELECT * FROM UX_SD_Pay_Details WHERE HeaderID = @ddId", new { ddId }, 30);
            if (details == null || details.Count == 0)
            {
                return null;
            }
            string path = Path.Combine(Path.GetTempPath(), $"DD-{ddId}-{(CaseEventType)caseEventType}.csv");
            File.WriteAllLines(path, new[] { "PartyID;Document;DueAmount" }.Concat(details.Select(detail => $"{detail.PartyID};{detail.Document};{detail.DueAmount:0.00}")));
            return path;
        }
    }
}
