using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SmartFramework.Core.Models;

namespace TelbeLio.Models.Grid
{
    public partial class GridObj
    {
        public DossierFoxEnum DossierEnum { get; set; }

        public double CustomerUID { get => CustomerID; set => CustomerID = value; }

        public double CustomerId { get => CustomerID; set => CustomerID = value; }

        public string Customer => CustomerName;

        public int DDId => HeaderID;

        public double Amount => TotalToPay;

        public string AmountDisplayDD => TotalToPay.ToString("0.00") + "€";

        public DateTime Date => DocumentCreateDate.GetValueOrDefault();

        public int? DocumentsCountToPrint => Documents?.Count;

        public DossierLineFoxEnum DossierLineType => Documents?.Count == 1 ? DossierLineFoxEnum.Document : DossierLineFoxEnum.Dossier;

        public string DocType => Documents?.FirstOrDefault()?.Doc;

        public string DDDocNumber => Documents?.FirstOrDefault()?.DocNumber;

        public string Description => string.Join(", ", (Documents ?? new List<GridObjDetail>()).Select(document => document.Document));

        public string DNota { get; set; } = "F";

        public DateTime DataURegularizacao { get; set; }

        public string PaymentReference => PBLReference?.PaymentUrl;

        public string MBWayPhoneNumber { get; set; }

        public DocumentNotificationStateFoxEnum EmailNotificationState { get; set; }

        public DateTime? EmailNotificationDate { get; set; }

        public string CaseType { get; set; } = string.Empty;

        public int? CaseId { get; set; }

        public string Sequence { get; set; }

        public string IsOnHold { get; set; }

        public DateTime LastUpdateCaseTimeStamp { get; set; }

        public void ExportListToXML(List<MappingField> mappingFields, int index, string caseType = null)
        {
            Xml = new XElement("Dossier",
                new XAttribute("Index", index),
                new XAttribute("CaseType", caseType ?? CaseType),
                new XElement("Customer", CustomerName),
                new XElement("Amount", TotalToPay),
                (mappingFields ?? new List<MappingField>()).Select(field => new XElement("Field", new XAttribute("Name", field.AspectNameTo ?? string.Empty), field.Value))).ToString();
        }
    }
}
