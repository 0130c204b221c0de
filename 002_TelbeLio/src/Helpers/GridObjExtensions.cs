using System.Collections.Generic;
using System.Data;
using System.Linq;
using SmartFramework.Core.Models;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Models;
using TelbeLio.Models.Grid;

namespace TelbeLio.Helpers
{
    public static class GridObjExtensions
    {
        public static string ToHTMLTable(this GridObj dossier, List<DataGridViewConfigurationColumn> columns, List<MappingField> mappingFields, ISmartApp smartApp, string rowBackColor, string alternateRowBackColor, string headerRowBackColor, string tableBorderColor, int? borderWidth, string borderStyle)
        {
            return new List<GridObj> { dossier }.ToHTMLTable(columns, mappingFields, smartApp, rowBackColor, alternateRowBackColor, headerRowBackColor, tableBorderColor, borderWidth, borderStyle, "Normal", null, null, null);
        }

        public static string ToHTMLTable(this List<GridObj> dossiers, List<DataGridViewConfigurationColumn> columns, List<MappingField> mappingFields, ISmartApp smartApp, string rowBackColor, string alternateRowBackColor, string headerRowBackColor, string tableBorderColor, int? borderWidth, string borderStyle, string renderingMode, string title, string footer, int? pdfLayoutID)
        {
            return HtmlStyleHelper.BuildDocumentsTable(dossiers.SelectMany(dossier => dossier.DataRows ?? DocumentRows(dossier.Documents)), columns, rowBackColor, alternateRowBackColor, headerRowBackColor, tableBorderColor, borderWidth, borderStyle);
        }

        private static List<DataRow> DocumentRows(List<GridObjDetail> documents)
        {
            var properties = typeof(GridObjDetail).GetProperties().Where(property => property.GetIndexParameters().Length == 0).ToList();
            var table = new DataTable();
            properties.ForEach(property => table.Columns.Add(property.Name));
            (documents ?? new List<GridObjDetail>()).ForEach(document => table.Rows.Add(properties.Select(property => property.GetValue(document)).ToArray()));
            return table.Rows.Cast<DataRow>().ToList();
        }
    }
}
