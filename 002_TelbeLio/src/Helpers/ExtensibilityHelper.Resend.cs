using System;
using System.Collections.Generic;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Models;
using TelbeLio.Models.Grid;

namespace TelbeLio.Helpers
{
    public partial class ExtensibilityHelper
    {
        public bool SendDDNotificationEmail(List<GridObj> newDossierDocments, DateTime? deferredPaymentDate, EmailConfiguration emailConfiguration, string subject, string emailTemplate, bool CCEmail, bool CreateCC, bool AttachTableAsPdf = false, string PdfLayoutID = null)
        {
            return SendDDNotificationEmail(newDossierDocments, deferredPaymentDate.GetValueOrDefault(), emailConfiguration, subject, emailTemplate, false, false, AttachTableAsPdf, PdfLayoutID);
        }

        public bool SendDDNotificationEmailV2(List<GridObj> newDossierDocments, string detailsQuery, List<DataGridViewConfigurationColumn> dataGridViewConfigurationColumns, List<MappingField> mappingFields, DateTime? deferredPaymentDate, EmailConfiguration emailConfiguration, string subject, string emailTemplate, bool CCEmail, string RowBacColor = null, string AlternateRowBacColor = null, string HeaderRowBackColor = null, string TableBorderColor = null, int? TableBordersWidth = null, string TableBorderStyle = null, bool AttachTableAsPdf = false, string PdfLayoutID = null)
        {
            return SendDDNotificationEmailV2(newDossierDocments, detailsQuery, dataGridViewConfigurationColumns, mappingFields, deferredPaymentDate.GetValueOrDefault(), emailConfiguration, subject, emailTemplate, false, RowBacColor, AlternateRowBacColor, HeaderRowBackColor, TableBorderColor, TableBordersWidth, TableBorderStyle, AttachTableAsPdf, PdfLayoutID);
        }
    }
}
