using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using C1.Win.FlexGrid.Util;

namespace C1.Win.FlexGrid
{
    public class Column : RowCol, IDisposable
    {
        private string _name = string.Empty;
        private string _caption;
        private SortFlags _sort;
        private IC1ColumnFilter _filter;
        private AllowFiltering _allowFiltering;
        private ValidationRuleCollection _editorValidation;
        private bool _allowSorting = true;
        private Sparkline _sparkline;

        internal Column(ColumnCollection owner, int dataOrdinal)
        {
            parent = owner;
            DataOrdinal = dataOrdinal;
            MinWidth = -1;
            MaxWidth = -1;
            AllowNull = true;
            AllowExpressionEditing = true;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value ?? string.Empty; }
        }

        public string Caption
        {
            get
            {
                GridEngine owner = parent?.Owner;
                if (owner != null && owner.Rows.Fixed > 0)
                {
                    return owner.GetCellValue(0, Index) as string ?? string.Empty;
                }
                return _caption ?? string.Empty;
            }
            set
            {
                _caption = value;
                GridEngine owner = parent?.Owner;
                if (owner != null && owner.Rows.Fixed > 0)
                {
                    owner.SetCellValue(0, Index, value);
                }
            }
        }

        public int Width
        {
            get { return Size; }
            set { Size2 = value; }
        }

        public int WidthDisplay
        {
            get { return DisplaySize; }
            set { DisplaySize = value; }
        }

        public int Left
        {
            get { return Position2; }
        }

        public int Right
        {
            get { return EndPosition; }
        }

        public string StarWidth { get; set; }

        public int MinWidth { get; set; }

        public int MaxWidth { get; set; }

        public int MaxLength { get; set; }

        public bool AllowNull { get; set; }

        public bool AllowExpressionEditing { get; set; }

        public string Expression { get; set; }

        public string GroupExpression { get; set; }

        public AggregateEnum Aggregate { get; set; }

        public bool ShowSparkline { get; set; }

        public ShowButtonsEnum ShowButtons { get; set; } = ShowButtonsEnum.Inherit;

        internal ShowButtonsEnum GetEffectiveShowButtons()
        {
            return ShowButtons == ShowButtonsEnum.Inherit && parent?.Owner?.Grid != null ? parent.Owner.Grid.ShowButtons : ShowButtons;
        }

        public Sparkline Sparkline
        {
            get { return _sparkline ?? (_sparkline = new Sparkline()); }
        }

        public virtual bool AllowSorting
        {
            get { return _allowSorting; }
            set { _allowSorting = value; }
        }

        public SortFlags Sort
        {
            get { return _sort; }
            set
            {
                if (_sort != value)
                {
                    _sort = value;
                    Invalidate();
                }
            }
        }

        public AllowFiltering AllowFiltering
        {
            get { return _allowFiltering; }
            set
            {
                if (_allowFiltering != value)
                {
                    _allowFiltering = value;
                    _filter = null;
                }
            }
        }

        public IC1ColumnFilter Filter
        {
            get
            {
                if (_filter == null)
                {
                    switch (_allowFiltering)
                    {
                        case AllowFiltering.Default:
                            _filter = new ColumnFilter();
                            break;
                        case AllowFiltering.ByValue:
                            _filter = new ValueFilter();
                            break;
                        case AllowFiltering.ByCondition:
                            _filter = new ConditionFilter();
                            break;
                    }
                }
                return _filter;
            }
            set { _filter = value; }
        }

        public IC1ColumnFilter ActiveFilter
        {
            get { return _filter != null && _filter.IsActive ? _filter : null; }
        }

        public ValidationRuleCollection EditorValidation
        {
            get { return _editorValidation ?? (_editorValidation = new ValidationRuleCollection(this)); }
        }

        public int SafeIndex
        {
            get { return parent == null ? -1 : parent.ItemList.IndexOf(this); }
        }

        internal new RightToLeft IsLocked { get; set; }

        public override void Invalidate()
        {
            if (parent != null && parent.Owner != null)
            {
                int index = Index;
                NotifyGridChange(GridChangedTypeEnum.RepaintRange, -1, index, -1, index);
            }
        }

        internal void ThemeChanged(object newTheme)
        {
            Invalidate();
        }

        internal int GetVisibility()
        {
            return DisplaySize;
        }

        public DataColumn GetDataColumn()
        {
            DataView view = parent?.Owner?.DataSource?.ItemManager?.List as DataView;
            if (view == null || !view.Table.Columns.Contains(Name))
            {
                return null;
            }
            return view.Table.Columns[Name];
        }

        public void Dispose()
        {
            _filter = null;
            _editorValidation = null;
        }

        internal string _buildString(bool includeDefault)
        {
            var sb = new StringBuilder();
            if (_name.Length > 0)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, "Name:\"{0}\";", _name);
            }
            string caption = Caption;
            if (caption.Length > 0 && caption != _name)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, "Caption:\"{0}\";", caption.Replace("\"", "\"\""));
            }
            if (!Visible)
            {
                sb.Append("Visible:False;");
            }
            if (!AllowEditing)
            {
                sb.Append("AllowEditing:False;");
            }
            if (!AllowSorting)
            {
                sb.Append("AllowSorting:False;");
            }
            if (!AllowResizing)
            {
                sb.Append("AllowResizing:False;");
            }
            if (!AllowDragging)
            {
                sb.Append("AllowDragging:False;");
            }
            if (AllowMerging)
            {
                sb.Append("AllowMerging:True;");
            }
            if (Size >= 0 || includeDefault)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, "Width:{0};", Size);
            }
            if (DataType != null && (includeDefault || DataType != typeof(string)))
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, "DataType:{0};", DataType.FullName);
            }
            if (style != null)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, "Style:\"{0}\";", new CellStyle(style).BuildString());
            }
            if (fixedStyle != null)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, "StyleFixed:\"{0}\";", new CellStyle(fixedStyle).BuildString());
            }
            return sb.ToString();
        }

        internal void _parseString(C1FlexGridBase grid, string s)
        {
            foreach (KeyValuePair<string, string> item in SplitItems(s))
            {
                string value = item.Value;
                switch (item.Key)
                {
                    case "Name":
                        Name = value;
                        break;
                    case "Caption":
                        Caption = value.Replace("\"\"", "\"");
                        break;
                    case "Visible":
                        Visible = bool.Parse(value);
                        break;
                    case "AllowEditing":
                        AllowEditing = bool.Parse(value);
                        break;
                    case "AllowSorting":
                        AllowSorting = bool.Parse(value);
                        break;
                    case "AllowResizing":
                        AllowResizing = bool.Parse(value);
                        break;
                    case "AllowDragging":
                        AllowDragging = bool.Parse(value);
                        break;
                    case "AllowMerging":
                        AllowMerging = bool.Parse(value);
                        break;
                    case "Width":
                        Size2 = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "DataType":
                        DataType = Type.GetType(value, false) ?? typeof(Column).Assembly.GetType(value, false) ?? typeof(System.Drawing.Image).Assembly.GetType(value, false);
                        break;
                    case "Style":
                        StyleNew.ParseString(value);
                        break;
                    case "StyleFixed":
                        StyleFixedNew.ParseString(value);
                        break;
                }
            }
        }

        private static IEnumerable<KeyValuePair<string, string>> SplitItems(string s)
        {
            int start = 0;
            bool quoted = false;
            for (int i = 0; i <= s.Length; i++)
            {
                if (i < s.Length && s[i] == '"')
                {
                    quoted = !quoted;
                }
                if (i == s.Length || (s[i] == ';' && !quoted))
                {
                    string item = s.Substring(start, i - start).Trim();
                    start = i + 1;
                    int colon = item.IndexOf(':');
                    if (colon > 0)
                    {
                        string value = item.Substring(colon + 1).Trim();
                        value = value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"' ? value.Substring(1, value.Length - 2) : value.Trim('"');
                        yield return new KeyValuePair<string, string>(item.Substring(0, colon).Trim(), value);
                    }
                }
            }
        }
    }
}
