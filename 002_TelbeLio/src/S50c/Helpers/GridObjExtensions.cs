using System.Collections.Generic;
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
            return HtmlStyleHelper.BuildDocumentsTable(dossiers.Where(dossier => dossier.DataRows != null).SelectMany(dossier => dossier.DataRows), columns, rowBackColor, alternateRowBackColor, headerRowBackColor, tableBorderColor, borderWidth, borderStyle);
        }
    }
}
