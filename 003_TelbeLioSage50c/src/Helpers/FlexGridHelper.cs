/*
 * Extension helpers for ComponentOne FlexGrid: a base style, per-column setup, reading the
 * selection, masking password columns and mapping combo values to text. ApplyBaseStyle hides every
 * named column, so columns only reappear when ConfigureColumn is called for them afterwards. The
 * selection readers build on GetSelectedRowIndices, which handles both list-box and range
 * selection. The masking and data-map helpers attach behaviour to the grid itself, so they are
 * applied once per grid after its columns exist.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Linq;
using App.Documents;
using C1.Win.FlexGrid;
using SmartFramework.Core.Models;

namespace TelbeLio.Sage50c.Helpers
{
    public static class FlexGridHelper
    {
        /// <summary>
        /// Serialized FlexGrid style definitions: tab-separated entries of the form
        /// Name{Property:Value;}.
        /// </summary>
        public const string DefaultStyleInfo = "Normal{BackColor:White;}\tAlternate{}\tHover{}\tFixed{BackColor:Control;ForeColor:ControlText;Border:Flat,1,ControlDark,Both;BorderHorz:1,Black;BorderVert:1,Black;BackgroundImageLayout:Hide;}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;SearchBackColor:Orange;}\tFocus{}\tEditor{}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tFrozenAlternate{}\tNewRow{ForeColor:GrayText;}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark,Both;BorderHorz:1,Black;BorderVert:1,Black;}\tSelectedColumnHeader{}\tSelectedRowHeader{}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}\tFilterEditor{}\tFooter{BackColor:Control;ForeColor:ControlText;Border:Flat,1,ControlDark,Both;BorderHorz:1,Black;BorderVert:1,Black;BackgroundImageLayout:Hide;}\tFirstCustomStyle{}\t";

        /// <summary>
        /// A null grid is ignored. After this call every named column is hidden, and
        /// ConfigureColumn is the expected way to show them.
        /// </summary>
        public static void ApplyBaseStyle(this C1FlexGrid grid, bool allowEditing = false, bool multiSelect = false)
        {
            if (grid == null)
                return;

            grid.VisualStyle = VisualStyle.Custom;
            grid.AllowResizing = AllowResizingEnum.Columns;
            // ListBox mode lets rows be toggled individually, which GetSelectedRowIndices reads
            // through each row's Selected flag.
            grid.SelectionMode = multiSelect
                ? SelectionModeEnum.ListBox
                : SelectionModeEnum.Row;
            grid.HighLight = HighLightEnum.Always;
            grid.FocusRect = FocusRectEnum.None;
            grid.ExtendLastCol = true;
            grid.Cols.Fixed = 0;
            grid.Rows.DefaultSize = 28;
            grid.AllowEditing = allowEditing;

            // Header colors come from resource strings in HTML color notation.
            grid.Styles.Fixed.BackColor = ColorTranslator.FromHtml(StringResources.ReadString(3507));
            grid.Styles.Fixed.ForeColor = ColorTranslator.FromHtml(StringResources.ReadString(3522));
            grid.Styles.Fixed.TextAlign = TextAlignEnum.CenterCenter;
            grid.Styles.Fixed.WordWrap = true;

            // Copying the highlight colors onto the focus style makes the current cell look like
            // the rest of the selected row.
            grid.Styles.Focus.BackColor = grid.Styles.Highlight.BackColor;
            grid.Styles.Focus.ForeColor = grid.Styles.Highlight.ForeColor;
            grid.Styles.Focus.Border.Style = BorderStyleEnum.None;

            // With the default size of 28 the header row becomes 56 high, enough for two wrapped
            // lines.
            if (grid.Rows.Fixed > 0)
                grid.Rows[0].Height = grid.Rows.DefaultSize * 2;

            for (var i = 0; i < grid.Cols.Count; i++)
            {
                var column = grid.Cols[i];
                // Unnamed columns are collapsed to zero width but keep their visibility, so they
                // take no space and can't be configured by name.
                if (string.IsNullOrEmpty(column.Name))
                {
                    column.Width = 0;
                    continue;
                }

                column.Visible = false;
                column.AllowEditing = allowEditing;
                column.TextAlignFixed = TextAlignEnum.CenterCenter;
            }
        }

        public static void ConfigureColumn(
            this C1FlexGrid grid,
            string name,
            int displayIndex,
            string caption = null,
            bool visible = true,
            int? width = null,
            string format = null,
            TextAlignEnum? textAlign = null,
            bool allowEditing = false,
            TextAlignEnum? align = null,
            TextAlignEnum? Halign = null,
            bool autoSize = false,
            bool? all = null)
        {
            // Alignment is the first non-null of textAlign, align and Halign, and a non-null all
            // overrides visible. Both are resolved before the null-grid check, which is harmless.
            textAlign = textAlign ?? align ?? Halign;
            visible = all ?? visible;
            if (grid == null || !grid.Cols.Contains(name))
                return;

            var column = grid.Cols[name];
            column.Move(displayIndex);
            // A null caption clears the header rather than keeping the bound field name.
            column.Caption = caption ?? string.Empty;
            column.Visible = visible;
            column.AllowEditing = allowEditing;

            if (width.HasValue)
                column.Width = width.Value;

            if (!string.IsNullOrEmpty(format))
                column.Format = format;

            if (textAlign.HasValue)
            {
                column.TextAlign = textAlign.Value;
                column.TextAlignFixed = textAlign.Value;
            }

            // Boolean columns are forced to centered checkboxes, which overrides any alignment set
            // just above.
            if (column.DataType == typeof(bool) || column.DataType == typeof(bool?))
            {
                column.ImageAlign = ImageAlignEnum.CenterCenter;
                column.ImageAlignFixed = ImageAlignEnum.CenterCenter;
                column.TextAlign = TextAlignEnum.CenterCenter;
                column.TextAlignFixed = TextAlignEnum.CenterCenter;
            }

            // Auto-sizing runs last so it measures the final caption and format.
            if (autoSize)
                grid.AutoSizeCol(column.Index);
        }

        /// <summary>
        /// Non-extension form that always makes the column visible, passes align as textAlign and
        /// treats a null autoSize as false.
        /// </summary>
        public static void ConfigureColumn(
            C1FlexGrid grid,
            string name,
            int displayIndex,
            string headerText,
            bool editable,
            int? width,
            string format,
            TextAlignEnum? align,
            bool? autoSize = null)
        {
            ConfigureColumn(grid, name, displayIndex, headerText, true, width, format, align, editable, autoSize: autoSize == true);
        }

        public static void CenterHeaderCheckbox(C1FlexGrid grid, string columnName = "Check")
        {
            if (grid == null || !grid.Cols.Contains(columnName))
                return;

            var column = grid.Cols[columnName];
            column.ImageAlign = ImageAlignEnum.CenterCenter;
            column.ImageAlignFixed = ImageAlignEnum.CenterCenter;
            column.TextAlign = TextAlignEnum.CenterCenter;
            column.TextAlignFixed = TextAlignEnum.CenterCenter;
        }

        /// <summary>
        /// Requires at least one fixed row. The header is auto-sized, then kept between one and two
        /// default row heights: with 28, a measured 70 becomes 56 and 20 becomes 28.
        /// </summary>
        public static void ApplyHeaderWordWrap(this C1FlexGrid grid)
        {
            if (grid == null || grid.Rows.Fixed < 1)
                return;

            grid.Styles.Fixed.WordWrap = true;
            grid.Styles.Fixed.TextAlign = TextAlignEnum.CenterCenter;
            grid.AutoSizeRow(0);

            var maxHeight = grid.Rows.DefaultSize * 2;
            if (grid.Rows[0].Height > maxHeight)
                grid.Rows[0].Height = maxHeight;
            else if (grid.Rows[0].Height < grid.Rows.DefaultSize)
                grid.Rows[0].Height = grid.Rows.DefaultSize;
        }

        public static IReadOnlyList<int> GetSelectedRowIndices(C1FlexGrid grid)
        {
            // A sorted set keeps the indices ascending and free of duplicates. An empty list comes
            // back when the grid has only fixed rows.
            var rows = new SortedSet<int>();
            if (grid == null || grid.Rows.Count <= grid.Rows.Fixed)
                return rows.ToList();

            if (grid.SelectionMode == SelectionModeEnum.ListBox)
            {
                for (var i = grid.Rows.Fixed; i < grid.Rows.Count; i++)
                {
                    if (grid.Rows[i].Selected)
                        rows.Add(i);
                }
            }
            else
            {
                // Row and RowSel can be in either order, so the range is normalised and then
                // clamped to skip fixed rows and stay below Count. With Row 5, RowSel 2 and one
                // fixed row, this gives 2 to 5.
                var startRow = Math.Min(grid.Row, grid.RowSel);
                var endRow = Math.Max(grid.Row, grid.RowSel);
                var firstRow = Math.Max(startRow, grid.Rows.Fixed);

                for (var row = firstRow; row <= endRow && row < grid.Rows.Count; row++)
                    rows.Add(row);
            }

            return rows.ToList();
        }

        /// <summary>
        /// Raw cell values in ascending row order, including nulls. An unknown column gives an
        /// empty list.
        /// </summary>
        public static List<object> GetSelectedCellValues(C1FlexGrid grid, string columnName)
        {
            var result = new List<object>();
            if (grid == null || !grid.Cols.Contains(columnName))
                return result;

            var columnIndex = grid.Cols[columnName].Index;
            foreach (var rowIndex in GetSelectedRowIndices(grid))
                result.Add(grid[rowIndex, columnIndex]);

            return result;
        }

        public static List<T> GetSelectedCellValues<T>(this C1FlexGrid grid, string columnName)
        {
            // T can't be inferred from these arguments, so this resolves to the non-generic
            // overload and does not recurse.
            var values = GetSelectedCellValues(grid, columnName);
            // Null and DBNull cells are dropped, and the rest are converted with
            // Convert.ChangeType, which throws if a value can't become T.
            return values
                .Where(v => v != null && v != DBNull.Value)
                .Select(v => (T)Convert.ChangeType(v, typeof(T)))
                .ToList();
        }

        public static void ApplyPasswordColumnMasking(C1FlexGrid grid, IEnumerable<string> passwordColumnNames)
        {
            if (grid == null || passwordColumnNames == null)
                return;

            // Names are copied into a set once, so later changes to the passed sequence have no
            // effect. Each call attaches new handlers and does not remove earlier ones.
            var passwordColumnNamesSet = new HashSet<string>(passwordColumnNames);
            grid.DrawMode = DrawModeEnum.OwnerDraw;
            grid.OwnerDrawCell += (s, e) =>
            {
                // Header rows and measuring passes fall through to normal handling, so headers
                // show their text and auto-size measures the real value.
                if (e.Row < grid.Rows.Fixed || e.Measuring)
                    return;

                if (!passwordColumnNamesSet.Contains(grid.Cols[e.Col].Name))
                    return;

                e.DrawCell(DrawCellFlags.Background | DrawCellFlags.Border);

                var value = grid[e.Row, e.Col]?.ToString();
                if (!string.IsNullOrEmpty(value))
                {
                    var format = new StringFormat
                    {
                        LineAlignment = StringAlignment.Center
                    };

                    // One asterisk per character, vertically centered, so the masked text keeps
                    // the length of the value. Empty cells get only background and border.
                    e.Graphics.DrawString(
                        new string('*', value.Length),
                        e.Style.Font,
                        Brushes.Black,
                        e.Bounds,
                        format);
                }

                // Marking the event handled stops the grid from drawing the real text over the
                // mask.
                e.Handled = true;
            };

            grid.SetupEditor += (s, e) =>
            {
                // The flag is assigned on every edit, false for other columns, so it reflects the
                // column being edited.
                if (grid.Editor is System.Windows.Forms.TextBox txt)
                    txt.UseSystemPasswordChar = passwordColumnNamesSet.Contains(grid.Cols[e.Col].Name);
            };
        }

        public static void ApplyComboColumnDataMap(C1FlexGrid grid, string columnName, IEnumerable<ComboboxItem> items)
        {
            if (grid == null || !grid.Cols.Contains(columnName) || items == null)
                return;

            // Maps stored values to display text. A repeated Value keeps the last item's Text, and
            // a null Value throws when used as a dictionary key.
            var map = new Dictionary<object, object>();
            foreach (var item in items)
                map[item.Value] = item.Text;

            grid.Cols[columnName].DataMap = map;
        }
    }
}
