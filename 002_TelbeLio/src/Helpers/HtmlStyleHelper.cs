/*
 * Renders a set of DataRows as an HTML table whose look comes entirely from inline CSS built from
 * per-column grid configuration, so it can be pasted into an email body. BuildDocumentsTable
 * chooses the columns and writes the markup. It styles the table tag with BuildTableStyle, each
 * row with BuildRowStyle and each cell with BuildInlineStyle. Colors arrive as hex strings, are
 * parsed by HexToColor and turned into rgb() or rgba() text, and every cell value passes through
 * FormatCellValue before being HTML-encoded. All members are static and hold no shared state, so
 * calls can happen in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using SmartFramework.Sage50c.Models;

namespace TelbeLio.Helpers
{
    /// <summary>
    /// Helpers for converting DataGridView styles to HTML inline styles
    /// </summary>
    public static class HtmlStyleHelper
    {
        /// <summary>
        /// Converts a Color to an HTML hex string (supports alpha)
        /// </summary>
        public static string ColorToHex(Color c)
        {
            // An empty color gives null rather than a string, so callers can tell "not set" apart
            // from black. The result puts alpha first, e.g. opaque red gives #FFFF0000, which is
            // the order HexToColor's eight-digit branch reads back.
            if (c.IsEmpty)
                return null;

            return $"#{c.A:X2}{c.R:X2}{c.G:X2}{c.B:X2}";
        }

        /// <summary>
        /// Converts an HTML hex color string to a Color
        /// </summary>
        public static Color? HexToColor(string hex)
        {
            if (string.IsNullOrWhiteSpace(hex))
                return null;

            // TrimStart removes every leading '#', and surrounding whitespace is dropped first, so
            // " ##FF0000" still parses as six digits.
            var s = hex.Trim().TrimStart('#');
            try
            {
                // Eight digits are read as AARRGGBB, e.g. "80FF0000" gives A=128, R=255, G=0, B=0.
                if (s.Length == 8)
                {
                    var a = byte.Parse(s.Substring(0, 2), NumberStyles.HexNumber);
                    var r = byte.Parse(s.Substring(2, 2), NumberStyles.HexNumber);
                    var g = byte.Parse(s.Substring(4, 2), NumberStyles.HexNumber);
                    var b = byte.Parse(s.Substring(6, 2), NumberStyles.HexNumber);
                    return Color.FromArgb(a, r, g, b);
                }
                // Six digits are RRGGBB and always come out fully opaque.
                if (s.Length == 6)
                {
                    var r = byte.Parse(s.Substring(0, 2), NumberStyles.HexNumber);
                    var g = byte.Parse(s.Substring(2, 2), NumberStyles.HexNumber);
                    var b = byte.Parse(s.Substring(4, 2), NumberStyles.HexNumber);
                    return Color.FromArgb(255, r, g, b);
                }
            }
            catch { }
            // Any other length, such as three-digit shorthand, or a non-hex character that makes
            // byte.Parse throw into the empty catch, ends here as null.
            return null;
        }

        private static string ToCssColorFromHex(string hex)
        {
            // A null result lets BuildInlineStyle fall back with ?? to the column's Color
            // property.
            var col = HexToColor(hex);
            if (col == null)
                return null;

            var c = col.Value;
            if (c.A == 255)
                return $"rgb({c.R},{c.G},{c.B})";

            // Alpha becomes a fraction formatted with the invariant culture, so the decimal
            // separator is always '.', e.g. A=128 gives about 0.502. Unlike ToCssColor, a zero
            // alpha is still emitted here as rgba(...,0).
            return string.Format(CultureInfo.InvariantCulture, "rgba({0},{1},{2},{3})", c.R, c.G, c.B, c.A / 255.0);
        }

        /// <summary>
        /// Converts a System.Drawing.Color to CSS color (ex: rgba(r,g,b,a))
        /// </summary>
        private static string ToCssColor(Color c)
        {
            // A fully transparent color is treated like an unset one, so no CSS property is
            // written for it.
            if (c.IsEmpty || c.A == 0)
                return null;

            if (c.A == 255)
                return $"rgb({c.R},{c.G},{c.B})";

            var a = c.A / 255.0;
            return string.Format(CultureInfo.InvariantCulture, "rgba({0},{1},{2},{3})", c.R, c.G, c.B, a);
        }

        /// <summary>
        /// Converts a DataGridViewContentAlignment to an HTML vertical-align
        /// </summary>
        public static string GetVerticalAlignment(DataGridViewContentAlignment alignment)
        {
            // The groups are tested top, then bottom, then middle; a single alignment value
            // matches only one group. NotSet, which is zero, matches none and returns null.
            if ((alignment & (DataGridViewContentAlignment.TopLeft | DataGridViewContentAlignment.TopCenter | DataGridViewContentAlignment.TopRight)) != 0)
                return "top";
            if ((alignment & (DataGridViewContentAlignment.BottomLeft | DataGridViewContentAlignment.BottomCenter | DataGridViewContentAlignment.BottomRight)) != 0)
                return "bottom";
            if ((alignment & (DataGridViewContentAlignment.MiddleLeft | DataGridViewContentAlignment.MiddleCenter | DataGridViewContentAlignment.MiddleRight)) != 0)
                return "middle";
            return null;
        }

        /// <summary>
        /// Matching ignores case and surrounding spaces; null, blank or any unsupported keyword
        /// becomes "solid".
        /// </summary>
        private static string NormalizeBorderStyle(string style)
        {
            if (string.IsNullOrWhiteSpace(style))
                return "solid";

            var s = style.Trim().ToLowerInvariant();
            if (s == "solid" || s == "dashed" || s == "dotted")
                return s;

            return "solid";
        }

        /// <summary>
        /// Creates the style attribute for a cell, row or header
        /// </summary>
        public static string BuildInlineStyle(DataGridViewConfigurationColumn col, bool isHeader)
        {
            // Passing no border color or width means no border declaration is written for the
            // cell.
            return BuildInlineStyle(col, isHeader, null, null, null);
        }

        public static string BuildInlineStyle(DataGridViewConfigurationColumn col, bool isHeader, string tableBorderColorHex, int? borderWidth, string borderStyle)
        {
            // A null column yields an empty string, so the caller can append the result without
            // checking it.
            if (col == null)
                return string.Empty;

            var style = new StringBuilder();

            // Alignment
            var alignment = isHeader ? (col.HeaderAlignment ?? col.Aligment) : col.Aligment;
            // If the helper gives nothing for this alignment, the value for MiddleLeft is used
            // instead, so text-align is always written.
            var hAlign = ExtensibilityHelper.GetHorizontalAlignment(alignment);
            if (string.IsNullOrEmpty(hAlign))
                hAlign = ExtensibilityHelper.GetHorizontalAlignment(DataGridViewContentAlignment.MiddleLeft);

            style.Append("text-align:").Append(hAlign).Append(';');

            // vertical-align is left out when the alignment matches no group.
            var vAlign = GetVerticalAlignment(alignment);
            if (!string.IsNullOrEmpty(vAlign))
                style.Append("vertical-align:").Append(vAlign).Append(';');

            // Colors
            var backHex = isHeader ? (ToCssColorFromHex(col.HeaderBackColor) ?? ToCssColor(col.BackColor)) : (ToCssColorFromHex(col.BackColorHex) ?? ToCssColor(col.BackColor));
            // Header cells prefer HeaderBackColor and body cells prefer BackColorHex; when either
            // hex is unusable, both fall back to BackColor, and a null result writes nothing.
            if (!string.IsNullOrEmpty(backHex))
                style.Append("background-color:").Append(backHex).Append(';');

            var foreHex = isHeader ? (ToCssColorFromHex(col.HeaderForeColor) ?? ToCssColor(col.ForeColor)) : (ToCssColorFromHex(col.ForeColorHex) ?? ToCssColor(col.ForeColor));
            if (!string.IsNullOrEmpty(foreHex))
                style.Append("color:").Append(foreHex).Append(';');

            // Font
            var fontFamily = isHeader ? (col.HeaderFontFamily ?? col.FontFamily) : col.FontFamily;
            if (!string.IsNullOrWhiteSpace(fontFamily))
                style.Append("font-family:").Append(WebUtility.HtmlEncode(fontFamily)).Append(';');

            var fontSize = isHeader ? (col.HeaderFontSize ?? col.FontSize) : col.FontSize;
            // Sizes are in points and written with the invariant culture; zero or negative values
            // are skipped.
            if (fontSize.HasValue && fontSize.Value > 0)
                style.Append("font-size:").Append(fontSize.Value.ToString(CultureInfo.InvariantCulture)).Append("pt;");

            var fontStyle = isHeader ? (col.HeaderFontStyle ?? col.FontStyle) : col.FontStyle;
            if ((fontStyle & System.Drawing.FontStyle.Bold) == System.Drawing.FontStyle.Bold)
                style.Append("font-weight:bold;");

            if ((fontStyle & System.Drawing.FontStyle.Italic) == System.Drawing.FontStyle.Italic)
                style.Append("font-style:italic;");

            if ((fontStyle & System.Drawing.FontStyle.Underline) == System.Drawing.FontStyle.Underline || (fontStyle & System.Drawing.FontStyle.Strikeout) == System.Drawing.FontStyle.Strikeout)
            {
                // Underline and strikeout share one declaration, e.g. both set gives
                // "text-decoration:underline line-through;" after the trailing space is trimmed.
                var deco = new StringBuilder("text-decoration:");
                if ((fontStyle & System.Drawing.FontStyle.Underline) == System.Drawing.FontStyle.Underline)
                    deco.Append("underline ");
                if ((fontStyle & System.Drawing.FontStyle.Strikeout) == System.Drawing.FontStyle.Strikeout)
                    deco.Append("line-through ");
                style.Append(deco.ToString().TrimEnd()).Append(';');
            }

            // Width
            if (isHeader && col.Width.HasValue && col.Width.Value > 0)
            {
                // Width is set only on header cells, in pixels.
                style.Append("width:").Append(col.Width.Value.ToString(CultureInfo.InvariantCulture)).Append("px;");
            }

            // Table border
            var borderColor = ToCssColorFromHex(tableBorderColorHex);
            // A border is written when the color parses or the width is positive. Missing parts
            // default to 1px and #999999, e.g. no color, width 2 and style "DASHED" give
            // "border:2px dashed #999999;".
            if (!string.IsNullOrEmpty(borderColor) || (borderWidth.HasValue && borderWidth.Value > 0))
            {
                var bw = (borderWidth.HasValue && borderWidth.Value > 0) ? borderWidth.Value : 1;
                var bstyle = NormalizeBorderStyle(borderStyle);
                var bcolor = borderColor ?? "#999999";
                style.Append("border:").Append(bw.ToString(CultureInfo.InvariantCulture)).Append("px ").Append(bstyle).Append(' ').Append(bcolor).Append(';');
            }

            // Cells repeat the table's separate border model, so each cell draws its own complete
            // border.
            style.Append("border-collapse:separate;");

            // text-align is always appended, so this branch always runs and the result always
            // starts with a space followed by style=.
            if (style.Length > 0)
                return " style=\"" + style.ToString() + "\"";

            return string.Empty;
        }

        /// <summary>
        /// Builds an inline style once for the full row (without column overrides)
        /// </summary>
        public static string BuildRowStyle(string rowBackColorHex)
        {
            // Only the background is set; a null or unparseable hex gives an empty string, so the
            // tr gets no attribute.
            var backhex = ToCssColorFromHex(rowBackColorHex);
            if (!string.IsNullOrEmpty(backhex))
                return $" style=\"background-color:{backhex};\"";
            return string.Empty;
        }

        // Wrapper conserved for compatibility
        public static string BuildTableStyle(string tableBorderColorHex)
        {
            // No width and no style are passed, so a border appears only when the color parses.
            return BuildTableStyle(tableBorderColorHex, null, null);
        }

        public static string BuildTableStyle(string tableBorderColorHex, int? borderWidth, string borderStyle)
        {
            var style = new StringBuilder();
            // Use separate borders so each cell shows its own complete border reliably in email renderers
            style.Append("border-collapse:separate;");

            var borderColor = ToCssColorFromHex(tableBorderColorHex);
            if (!string.IsNullOrEmpty(borderColor) || (borderWidth.HasValue && borderWidth.Value > 0))
            {
                var bw = (borderWidth.HasValue && borderWidth.Value > 0) ? borderWidth.Value : 1;
                var bstyle = NormalizeBorderStyle(borderStyle);
                var bcolor = borderColor ?? "#999999";
                style.Append("border:").Append(bw.ToString(CultureInfo.InvariantCulture)).Append("px ").Append(bstyle).Append(' ').Append(bcolor).Append(';');
            }

            // border-collapse is always present, so a style attribute is returned even without a
            // border.
            return " style=\"" + style.ToString() + "\"";
        }

        /// <summary>
        /// Applies a specific format to a value
        /// </summary>
        public static string FormatCellValue(object value, string format)
        {
            // Null and DBNull both render as an empty cell.
            if (value == null || value == DBNull.Value)
                return string.Empty;

            if (string.IsNullOrWhiteSpace(format))
                return value.ToString();

            // Handle value as string from DataRow
            if (value is string)
            {
                // String values, as a DataRow may hold, are tried first as a date and then as a
                // number, both in the current culture.
                var valueStr = (string)value;
                
                // Try DateTime first if it looks like a date
                if (DateTime.TryParse(valueStr, CultureInfo.CurrentCulture, DateTimeStyles.None, out var dateTime))
                {
                    try
                    {
                        var formattedDate = string.Format(CultureInfo.CurrentCulture, "{0:" + format + "}", dateTime);
                        // Output identical to the format text is treated as the format not
                        // applying to dates. That case, and a FormatException swallowed below,
                        // both move on to the number attempt.
                        if (formattedDate != format)
                            return formattedDate;
                    }
                    catch { }
                }

                // Try double if it looks like a number
                if (double.TryParse(valueStr, NumberStyles.Any, CultureInfo.CurrentCulture, out var numValueDouble))
                {
                    try
                    {
                        // NumberStyles.Any also accepts currency symbols, thousands separators and
                        // parentheses. An invalid format is swallowed, and the raw string is
                        // returned below.
                        return string.Format(CultureInfo.CurrentCulture, "{0:" + format + "}", numValueDouble);
                    }
                    catch { }
                }

                // Return string value if no format applies
                return valueStr;
            }

            // Try simple format first for native types
            try
            {
                // Non-string values go straight through composite formatting; a format the type
                // rejects throws and falls back to ToString.
                return string.Format(CultureInfo.CurrentCulture, "{0:" + format + "}", value);
            }
            catch
            {
                return value.ToString();
            }
        }

        /// <summary>
        /// Builds an HTML table from configured columns and DataRows
        /// Only includes columns that are visible and exist in the DataRow
        /// </summary>
        public static string BuildDocumentsTable(
            IEnumerable<DataRow> rows,
            List<DataGridViewConfigurationColumn> columns,
            string rowBackColor = null,
            string alternateRowBackColor = null,
            string headerRowBackColor = null,
            string tableBorderColor = null,
            int? borderWidth = null,
            string borderStyle = null)
        {
            // The rows are materialized once so they can be counted and enumerated again; null or
            // no rows gives no table at all.
            var rowsList = rows?.ToList();
            if (rowsList == null || rowsList.Count == 0)
                return string.Empty;

            // Get actual table schema to verify columns exist
            var firstRow = rowsList.First();
            // The schema comes from the first row. Visible configured columns missing from it are
            // skipped. If none remain, every data column is shown with its name as header. Later
            // rows are indexed by these names, so they must share these columns.
            var dataTable = firstRow.Table;
            
            // Get columns that are configured AND exist in the data
            var tableColumns = (columns ?? Enumerable.Empty<DataGridViewConfigurationColumn>())
                .Where(c => c.Visible && dataTable.Columns.Contains(c.ColumnName))
                .ToList();
            
            // If no columns from configuration exist in data, create from actual data table
            if (tableColumns.Count == 0)
            {
                // Create columns from actual DataTable columns as fallback
                tableColumns = dataTable.Columns.Cast<DataColumn>()
                    .Select(dc => new DataGridViewConfigurationColumn 
                    { 
                        ColumnName = dc.ColumnName, 
                        HeaderText = dc.ColumnName,
                        Visible = true 
                    })
                    .ToList();
            }

            var html = new StringBuilder();
            // The table tag gets only the collapse model and optional border; the colors are set
            // per row and per cell.
            html.Append("<table").Append(BuildTableStyle(tableBorderColor, borderWidth, borderStyle)).Append('>');

            // Header
            html.Append("<tr").Append(BuildRowStyle(headerRowBackColor)).Append('>');
            // Header cells get the header style variant and the same border arguments as body
            // cells, so the grid lines match.
            tableColumns.ForEach(c =>
            {
                html.Append("<th").Append(BuildInlineStyle(c, true, tableBorderColor, borderWidth, borderStyle)).Append('>')
                    .Append(WebUtility.HtmlEncode(c.HeaderText))
                    .Append("</th>");
            });
            html.Append("</tr>");

            // Body
            int i = 0;
            foreach (var row in rowsList)
            {
                // Even indexes (0, 2, …) use rowBackColor and odd ones use alternateRowBackColor,
                // e.g. the third row (i=2) takes rowBackColor. A cell's own background, when set,
                // is drawn over this one.
                var rowBackHex = (i % 2 == 0) ? rowBackColor : alternateRowBackColor;

                html.Append("<tr").Append(BuildRowStyle(rowBackHex)).Append('>');
                tableColumns.ForEach(c =>
                {
                    // The value is formatted first and then encoded, so markup or ampersands in
                    // the data show as text and cannot break the table.
                    html.Append("<td").Append(BuildInlineStyle(c, false, tableBorderColor, borderWidth, borderStyle)).Append('>')
                        .Append(WebUtility.HtmlEncode(FormatCellValue(row[c.ColumnName], c.Format)))
                        .Append("</td>");
                });
                html.Append("</tr>");
                i++;
            }

            html.Append("</table>");

            return html.ToString();
        }
    }
}
