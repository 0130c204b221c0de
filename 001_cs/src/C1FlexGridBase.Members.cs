using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Xml;
using C1.Win.FlexGrid.MultiRow;
using C1.Win.FlexGrid.Util.Styles;

namespace C1.Win.FlexGrid
{
    public abstract partial class C1FlexGridBase
    {
        internal GridEngine DataStore
        {
            get { return styleSet; }
        }

        internal new SelectionManager RequestedScrollPosition
        {
            get { return styleSet?.Selection; }
        }

        private bool _usedHidden;
        private Image _columnPickerImage;

        internal C1FlexGridRenderer bj
        {
            get { return gridRenderer; }
            set { gridRenderer = value; }
        }

        internal CellTipPopup ay
        {
            get { return cellTip; }
        }

        internal new StyleManager ScrollTrackEnabled
        {
            get { return scrollHelper ?? (scrollHelper = new StyleManager()); }
        }

        internal new StyleSheet ScrollTipsEnabled
        {
            get { return sheetHelper ?? (sheetHelper = new StyleSheet()); }
        }

        internal new AccessibilityProvider ScrollStep2
        {
            get { return accessibilityProvider; }
        }

        public string ColumnInfo
        {
            get { return Cols.BuildString(false); }
            set { Cols.ParseString(this, value); }
        }

        internal void DetachExternalView()
        {
            ((IFlexGridMultiRow)this).Headers = null;
            ((IFlexGridMultiRow)this).DataFields = null;
        }

        public virtual bool SetData(int row, int col, object value, bool coerce)
        {
            return TrySetCellData(row, col, value, coerce);
        }

        internal string BuildSearchDefinitionXml(string search, SearchHighlightMode highlightMode, bool filter, bool onlyVisibleColumns, bool onlyVisibleRows)
        {
            var doc = new XmlDocument();
            XmlElement element = doc.CreateElement("SearchDefinition");
            if (!string.IsNullOrEmpty(search))
            {
                element.SetAttribute("Search", search);
                element.SetAttribute("HighlightMode", highlightMode.ToString());
                element.SetAttribute("Filter", filter.ToString(CultureInfo.InvariantCulture));
                element.SetAttribute("OnlyVisibleColumns", onlyVisibleColumns.ToString(CultureInfo.InvariantCulture));
                element.SetAttribute("OnlyVisibleRows", onlyVisibleRows.ToString(CultureInfo.InvariantCulture));
            }
            doc.AppendChild(element);
            return doc.OuterXml;
        }

        internal void ParseSearchDefinition(string definition)
        {
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(string.IsNullOrEmpty(definition) ? "<SearchDefinition />" : definition);
            XmlElement element = doc.DocumentElement;
            string search = element.GetAttribute("Search");
            SearchHighlightMode mode;
            if (!Enum.TryParse(element.GetAttribute("HighlightMode"), out mode))
            {
                mode = SearchHighlightMode.OnlyFirst;
            }
            ApplySearch(search, mode, element.GetAttribute("Filter") == bool.TrueString, element.GetAttribute("OnlyVisibleColumns") == bool.TrueString, element.GetAttribute("OnlyVisibleRows") == bool.TrueString);
        }

        internal GridXmlSerializer xmlManager
        {
            get { return xmlSerializer; }
        }

        internal ColumnPicker.ColumnPickerView ColumnPickerView
        {
            get { return columnPickerView as ColumnPicker.ColumnPickerView; }
        }

        internal new Image ScrollTipMessage
        {
            get
            {
                if (_columnPickerImage == null)
                {
                    int size = Math.Max(8, Font.Height - 4);
                    var bitmap = new Bitmap(size, size);
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        for (int y = 2; y < size - 1; y += 3)
                        {
                            g.DrawLine(SystemPens.ControlText, 1, y, size - 2, y);
                        }
                    }
                    _columnPickerImage = bitmap;
                }
                return _columnPickerImage;
            }
        }

        internal void SetColumnPickerView(ColumnPicker.IColumnPickerView view)
        {
            columnPickerView = view;
        }

        internal void UpdateScrollSize(bool force)
        {
            if (styleSet == null || Rows == null || Cols == null)
            {
                return;
            }
            int width = Cols.Count > 0 ? ((RowCol)Cols[Cols.Count - 1]).EndPosition : 0;
            int height = Rows.Count > 0 ? ((RowCol)Rows[Rows.Count - 1]).EndPosition : 0;
            SetScrollSizeCore(Transposed ? new Size(height, width) : new Size(width, height), force);
        }

        internal void m_ar(Color foreColor)
        {
            Styles.Fixed.ForeColor = foreColor;
        }

        internal void m_h(object theme)
        {
            ShowColumnPickerIfClosed(theme);
        }

        internal void m_d()
        {
            InitializeFlexDataGrid();
        }

        internal void HoldSelectionEditor()
        {
            cellEditor.WasEditing = Editor != null;
        }

        internal void RestoreSelectionEditor()
        {
            if (!PreserveEditMode)
            {
                cellEditor.WasEditing = false;
            }
        }

        internal void SetComboListVisibility(int row, int col)
        {
            ComboBox combo = Editor as ComboBox;
            if (combo != null && combo.DroppedDown)
            {
                combo.DroppedDown = false;
            }
        }

        internal void OnInvalidDataAssigned(int row, int col, Exception exception, bool handled)
        {
            OnError(row, col, exception, handled);
        }

        internal Image ScaleImageForStyle(Image image, Style style)
        {
            Font font = style.GetAttribute("Font") as Font;
            if (image == null || font == null || font.Height <= image.Height + 4)
            {
                return image;
            }
            int size = font.Height - 4;
            return new Bitmap(image, new Size(size * image.Width / image.Height, size));
        }

        internal void m_ao(IDataObject data, ref DragDropEffects effects)
        {
            data.SetData(DataFormats.CommaSeparatedValue, DataStore.GetRangeClipText(Selection, ClipboardCopyModeEnum.DataOnly, false, true).Replace('\t', ','));
        }

        internal GridMouseHandler CellData
        {
            get { return cellData; }
        }

        internal CellEditController CellEditorHelper
        {
            get { return cellEditor; }
        }

        internal AddNewRowManager AddNewRowManager
        {
            get { return styleSet?.Painter; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RowCollection Rows
        {
            get { return styleSet?.Rows; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ColumnCollection Cols
        {
            get { return styleSet?.Columns; }
        }

        [DefaultValue(false)]
        public bool Transposed
        {
            get { return styleSet.ForcedLayout; }
            set
            {
                if (styleSet.ForcedLayout != value)
                {
                    styleSet.ForcedLayout = value;
                    styleSet.NotifyChanged(GridChangedTypeEnum.GridChanged);
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Row
        {
            get { return RequestedScrollPosition.GetCurrentRange().r1; }
            set { Select(value, Col); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Col
        {
            get { return RequestedScrollPosition.GetCurrentRange().c1; }
            set { Select(Row, value); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int RowSel
        {
            get { return RequestedScrollPosition.GetCurrentRange().r2; }
            set { Select(Row, Col, value, ColSel, false); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ColSel
        {
            get { return RequestedScrollPosition.GetCurrentRange().c2; }
            set { Select(Row, Col, RowSel, value, false); }
        }

        internal CellRange SelectionRange
        {
            get { return Selection; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int TopRow
        {
            get
            {
                int row = GetRowAt(ScrollableRectangle.Top, true, false);
                return row < 0 ? Rows.Fixed : row;
            }
            set
            {
                if (value >= Rows.Fixed && value < Rows.Count)
                {
                    int fixedHeight = Rows.Fixed > 0 ? ((RowCol)Rows[Rows.Fixed - 1]).EndPosition : 0;
                    ScrollPosition = new Point(ScrollPosition.X, -(((RowCol)Rows[value]).Position2 - fixedHeight));
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int BottomRow
        {
            get
            {
                int row = GetRowAt(ScrollableRectangle.Bottom - 1, true, true);
                return row < 0 ? Rows.Count - 1 : row;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int LeftCol
        {
            get
            {
                int col = GetColumnAt(ScrollableRectangle.Left, true);
                return col < 0 ? Cols.Fixed : col;
            }
            set
            {
                if (value >= Cols.Fixed && value < Cols.Count)
                {
                    int fixedWidth = Cols.Fixed > 0 ? Cols[Cols.Fixed - 1].EndPosition : 0;
                    ScrollPosition = new Point(-(Cols[value].Position2 - fixedWidth), ScrollPosition.Y);
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int RightCol
        {
            get
            {
                int col = GetColumnAt(ScrollableRectangle.Right - 1, true);
                return col < 0 ? Cols.Count - 1 : col;
            }
        }

        [DefaultValue(true)]
        public bool AllowEditing { get; set; } = true;

        [DefaultValue(AllowSortingEnum.SingleColumn)]
        public AllowSortingEnum AllowSorting
        {
            get { return sortingMode; }
            set { sortingMode = value; }
        }

        [DefaultValue(AllowResizingEnum.Columns)]
        public AllowResizingEnum AllowResizing
        {
            get { return resizeMode; }
            set { resizeMode = value; }
        }

        [DefaultValue(AllowDraggingEnum.Columns)]
        public AllowDraggingEnum AllowDragging
        {
            get { return dragMode; }
            set { dragMode = value; }
        }

        [DefaultValue(AllowFreezingEnum.None)]
        public AllowFreezingEnum AllowFreezing
        {
            get { return freezeMode; }
            set { freezeMode = value; }
        }

        [DefaultValue(HighLightEnum.Always)]
        public HighLightEnum HighLight
        {
            get { return highlightMode; }
            set
            {
                highlightMode = value;
                Invalidate();
            }
        }

        [DefaultValue(FocusRectEnum.Light)]
        public FocusRectEnum FocusRect
        {
            get { return focusRectStyle; }
            set
            {
                focusRectStyle = value;
                Invalidate();
            }
        }

        [DefaultValue(false)]
        public bool ExtendLastCol
        {
            get { return extendLastColumn; }
            set
            {
                extendLastColumn = value;
                styleSet.NotifyChanged(GridChangedTypeEnum.GridChanged);
            }
        }

        public IconsStyle IconsStyle
        {
            get { return iconStyle; }
            set
            {
                iconStyle = value;
                Invalidate();
            }
        }

        [DefaultValue(ShowSortPositionEnum.Auto)]
        public ShowSortPositionEnum ShowSortPosition
        {
            get { return sortPositionMode; }
            set
            {
                sortPositionMode = value;
                Invalidate();
            }
        }

        [DefaultValue(ShowButtonsEnum.WithFocus)]
        public ShowButtonsEnum ShowButtons
        {
            get { return buttonVisibility; }
            set
            {
                buttonVisibility = value;
                Invalidate();
            }
        }

        [DefaultValue(false)]
        public bool ShowErrors { get; set; }

        [DefaultValue(false)]
        public bool ShowCursor
        {
            get { return dbCursorEnabled; }
            set
            {
                dbCursorEnabled = value;
                Invalidate();
            }
        }

        [Browsable(false)]
        public bool IsUpdating { get; internal set; }

        internal bool IsEditActive
        {
            get { return isEditActive; }
            set { isEditActive = value; }
        }

        [Browsable(false)]
        public bool IsEditing
        {
            get { return Editor != null; }
        }

        internal FieldKind CellBuffer
        {
            get { return cellData.p_a; }
        }

        public object this[int row, int col]
        {
            get { return GetData(row, col); }
            set { SetData(row, col, value); }
        }

        public object this[int row, string colName]
        {
            get { return GetData(row, colName); }
            set { SetData(row, colName, value); }
        }

        public ColumnPickerInfo ColumnPickerInfo { get; private set; }

        public ScrollBarAnnotationInfo ScrollBarAnnotationsInfo { get; private set; }

        internal int GetRowAt(int y, bool clip, bool last)
        {
            int fixedHeight = Rows.Fixed > 0 ? ((RowCol)Rows[Rows.Fixed - 1]).EndPosition : 0;
            int position = y < fixedHeight ? y : y - ScrollPosition.Y;
            int row = Rows.GetRowAtPosition(position);
            if (row == -100)
            {
                row = clip && last ? Rows.Count - 1 : -1;
            }
            return row;
        }

        internal int GetColumnAt(int x, bool clip)
        {
            int fixedWidth = Cols.Fixed > 0 ? Cols[Cols.Fixed - 1].EndPosition : 0;
            if (IsRightToLeft)
            {
                x = ClientSize.Width - x;
            }
            int position = x < fixedWidth ? x : x - ScrollPosition.X;
            int col = Cols.GetRowAtPosition(position);
            if (col == -100)
            {
                col = clip ? Cols.Count - 1 : -1;
            }
            return col;
        }

        internal Point GetCellAt(int x, int y, bool clipHorz, bool clipVert)
        {
            int row = Transposed ? GetColumnAt(y, clipVert) : GetRowAt(y, clipVert, false);
            int col = Transposed ? GetRowAt(x, clipHorz, false) : GetColumnAt(x, clipHorz);
            return new Point(col, row);
        }

        internal Point GetCellFromPoint(int x, int y)
        {
            return GetCellAt(x, y, false, false);
        }

        public CellStyle GetCellStyleDisplay(int row, int col)
        {
            return new CellStyle(styleSet.ResolveCellStyle(row, col));
        }

        public void SetCellStyle(int row, int col, CellStyle style)
        {
            styleSet.SetCellStyle(row, col, style?.InnerStyle);
        }

        public Image GetCellImage(int row, int col)
        {
            return styleSet.GetCellImage(row, col);
        }

        public void SetCellImage(int row, int col, Image image)
        {
            styleSet.SetCellImage(row, col, image);
        }

        internal bool IsCellSelected2(int row, int col)
        {
            return styleSet.IsSelectedCell(row, col);
        }

        internal bool IsEditorAtCell(int row, int col)
        {
            return Editor != null && cellEditor.p_b == row && cellEditor.p_c == col;
        }

        internal bool IsCellEditable(int row, int col)
        {
            return CanEditCell(row, col);
        }

        internal bool CanEditCell(int row, int col)
        {
            if (!AllowEditing || styleSet.IsCellOutOfRange(row, col) || styleSet.IsFixedCell(row, col))
            {
                return false;
            }
            return Rows[row].AllowEditing && Cols[col].AllowEditing;
        }

        internal void UpdateDefaultSizes()
        {
            if (styleSet == null || Rows == null || Cols == null)
            {
                return;
            }
            int height = Font.Height + 6;
            if (Rows.DefaultSize < 0)
            {
                Rows.DefaultSizeDisplay = height;
            }
            if (Cols.DefaultSize < 0)
            {
                Cols.DefaultSizeDisplay = height * 4;
            }
        }

        internal void RefreshCellBuffer()
        {
            cellData.p_a = FieldKind.Text;
        }

        protected internal virtual void MoveSelection(MoveCursorEnum move, bool extend)
        {
            CellRange sel = RequestedScrollPosition.GetCurrentRange();
            MoveSelection(move, extend, extend ? sel.r2 : sel.r1, extend ? sel.c2 : sel.c1);
        }

        internal void MoveSelection(MoveCursorEnum move, bool extend, int row, int col)
        {
            CellRange sel = RequestedScrollPosition.GetCurrentRange();
            int page = Math.Max(1, BottomRow - TopRow);
            switch (move)
            {
                case MoveCursorEnum.CellUp:
                    row = NextVisible(Rows, row, -1);
                    break;
                case MoveCursorEnum.CellDown:
                    row = NextVisible(Rows, row, 1);
                    break;
                case MoveCursorEnum.CellLeft:
                    col = NextVisible(Cols, col, -1);
                    break;
                case MoveCursorEnum.CellRight:
                    col = NextVisible(Cols, col, 1);
                    break;
                case MoveCursorEnum.CellNext:
                    int next = NextVisible(Cols, col, 1);
                    if (next == col && row < Rows.Count - 1)
                    {
                        row = NextVisible(Rows, row, 1);
                        next = NextVisible(Cols, Cols.Fixed - 1, 1);
                    }
                    col = next;
                    break;
                case MoveCursorEnum.CellPrev:
                    int prev = NextVisible(Cols, col, -1);
                    if (prev == col && row > Rows.Fixed)
                    {
                        row = NextVisible(Rows, row, -1);
                        prev = NextVisible(Cols, Cols.Count, -1);
                    }
                    col = prev;
                    break;
                case MoveCursorEnum.PageUp:
                    row = Math.Max(Rows.Fixed, row - page);
                    break;
                case MoveCursorEnum.PageDown:
                    row = Math.Min(Rows.Count - 1, row + page);
                    break;
                case MoveCursorEnum.PageLeft:
                case MoveCursorEnum.HomeLeft:
                case MoveCursorEnum.CellHome:
                    col = NextVisible(Cols, Cols.Fixed - 1, 1);
                    break;
                case MoveCursorEnum.PageRight:
                case MoveCursorEnum.EndRight:
                case MoveCursorEnum.CellEnd:
                    col = NextVisible(Cols, Cols.Count, -1);
                    break;
                case MoveCursorEnum.HomeUp:
                case MoveCursorEnum.CellTop:
                    row = NextVisible(Rows, Rows.Fixed - 1, 1);
                    break;
                case MoveCursorEnum.EndDown:
                case MoveCursorEnum.CellBottom:
                    row = NextVisible(Rows, Rows.Count, -1);
                    break;
            }
            if (extend)
            {
                Select(sel.r1, sel.c1, row, col, true);
            }
            else
            {
                Select(row, col, true);
            }
        }

        private static int NextVisible(RowColCollection items, int index, int step)
        {
            for (int i = index + step; i >= items.Fixed && i < items.Count; i += step)
            {
                if (items[i].IsVisible)
                {
                    return i;
                }
            }
            return Math.Max(items.Fixed, Math.Min(items.Count - 1, index));
        }

        protected internal virtual int CheckNodeChildren(int row, int col, int level)
        {
            int last = row;
            for (int r = row + 1; r < Rows.Count; r++)
            {
                if (Rows[r].IsNode && Rows[r].NodeLevel <= level)
                {
                    break;
                }
                last = r;
            }
            return last;
        }

        internal void OnError(int row, int col, Exception exception, bool handled)
        {
            var e = new GridErrorEventArgs(row, col, exception, handled);
            OnGridError(e);
            if (!e.Handled && Environment.UserInteractive)
            {
                MessageBox.Show(exception.Message, Localization.Strings.Errors.CannotPrint, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        internal bool OnCellBeforeEdit(RowColEventArgs e)
        {
            OnBeforeEdit(e);
            return !e.Cancel;
        }

        internal bool OnCellBeforeCheck(RowColEventArgs e, CheckEnum newState)
        {
            return OnCellBeforeEdit(e);
        }

        internal void OnShowingEditor(RowColEventArgs e)
        {
            OnStartEdit(e);
        }

        internal bool GetDataValidationResult(int row, int col, bool isValueValid)
        {
            return !isValueValid;
        }

        internal bool m_al(RowColEventArgs e)
        {
            return CanEditCell(e.Row, e.Col);
        }

        internal void m_u()
        {
            FinishEditing();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (styleSet != null && Redraw)
            {
                DrawGridBackground(e);
            }
            base.OnPaint(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (styleSet == null)
            {
                base.OnPaintBackground(e);
            }
        }

        private void MarqueeStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Invalidate();
        }

        internal IList<CellRange> GetSelectedRanges()
        {
            return SelectionMode == SelectionModeEnum.MultiRange ? RequestedScrollPosition.GetRanges() : new List<CellRange> { Selection };
        }

        internal IList<CellRange> GetSelectedCellRanges()
        {
            return GetSelectedRanges();
        }

        internal IList<CellRange> GetSelectedRowRanges()
        {
            var ranges = new List<CellRange>();
            int start = -1;
            for (int r = Rows.Fixed; r <= Rows.Count; r++)
            {
                bool selected = r < Rows.Count && Rows[r].Selected;
                if (selected && start < 0)
                {
                    start = r;
                }
                else if (!selected && start >= 0)
                {
                    ranges.Add(GetCellRange(start, Cols.Fixed, r - 1, Cols.Count - 1));
                    start = -1;
                }
            }
            return ranges;
        }

        internal IList<CellRange> m_ab()
        {
            return GetSelectedRanges();
        }

        internal IList<CellRange> m_ad()
        {
            return GetSelectedCellRanges();
        }
    }
}
