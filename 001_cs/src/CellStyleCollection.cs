using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using C1.Win.FlexGrid.Util.Styles;

namespace C1.Win.FlexGrid
{
    public class CellStyleCollection : IEnumerable, IDisposable
    {
        private static readonly string[] _builtInNames = Enum.GetNames(typeof(CellStyleEnum));
        private readonly List<Style> _styles = new List<Style>();
        private GridEngine _grid;
        private int _unnamed;

        internal readonly StyleContext c = new StyleContext();

        internal CellStyleCollection(GridEngine grid)
        {
            foreach (string name in _builtInNames)
            {
                _styles.Add(c.m_j(name));
            }
            m_f(VisualStyle.Custom);
            m_i(grid);
        }

        public int Count
        {
            get { return _styles.Count; }
        }

        public CellStyle this[string name]
        {
            get
            {
                int index = IndexOf(name);
                return index < 0 ? null : new CellStyle(_styles[index]);
            }
        }

        public CellStyle this[CellStyleEnum style]
        {
            get { return new CellStyle(_styles[(int)style]); }
        }

        public CellStyle this[int index]
        {
            get { return new CellStyle(_styles[index]); }
        }

        public CellStyle Normal => this[CellStyleEnum.Normal];

        public CellStyle Alternate => this[CellStyleEnum.Alternate];

        public CellStyle Hover => this[CellStyleEnum.Hover];

        public CellStyle Fixed => this[CellStyleEnum.Fixed];

        public CellStyle Highlight => this[CellStyleEnum.Highlight];

        public CellStyle Focus => this[CellStyleEnum.Focus];

        public CellStyle Editor => this[CellStyleEnum.Editor];

        public CellStyle Search => this[CellStyleEnum.Search];

        public CellStyle Frozen => this[CellStyleEnum.Frozen];

        public CellStyle FrozenAlternate => this[CellStyleEnum.FrozenAlternate];

        public CellStyle NewRow => this[CellStyleEnum.NewRow];

        public CellStyle EmptyArea => this[CellStyleEnum.EmptyArea];

        public CellStyle SelectedColumnHeader => this[CellStyleEnum.SelectedColumnHeader];

        public CellStyle SelectedRowHeader => this[CellStyleEnum.SelectedRowHeader];

        public CellStyle GrandTotal => this[CellStyleEnum.GrandTotal];

        public CellStyle FilterEditor => this[CellStyleEnum.FilterEditor];

        public CellStyle Footer => this[CellStyleEnum.Footer];

        internal StyleContext CellStyle
        {
            get { return c; }
        }

        internal StyleContext Cache
        {
            get { return c; }
        }

        public CellStyle Add(string name)
        {
            return Add(name, Normal);
        }

        public CellStyle Add(string name, CellStyle basedOn)
        {
            if (name == null)
            {
                return new CellStyle(GetNormalStyle());
            }
            if (!IsValidName(name) || Contains(name))
            {
                throw new ArgumentException(Localization.Strings.Errors.InvalidOrDuplicateStyleName);
            }
            Style style = c.m_j(name);
            style.SetParent(basedOn?.InnerStyle ?? _styles[(int)CellStyleEnum.Normal], false);
            _styles.Add(style);
            return new CellStyle(style);
        }

        public bool Contains(string name)
        {
            return IndexOf(name) >= 0;
        }

        public void Remove(string name)
        {
            int index = IndexOf(name);
            if (index >= (int)CellStyleEnum.FirstCustomStyle + 1)
            {
                _styles.RemoveAt(index);
                c.RemoveStyle(name);
            }
        }

        private int IndexOf(string name)
        {
            return _styles.FindIndex(s => string.Equals(s.GetName(), name, StringComparison.OrdinalIgnoreCase));
        }

        internal Style GetNormalStyle()
        {
            _unnamed++;
            return new Style(c, "{" + _unnamed + "}", _styles[(int)CellStyleEnum.Normal]);
        }

        internal void UpdateStyles(Font font)
        {
            c.p_b = font;
            c.m_g(_styles[(int)CellStyleEnum.Normal]);
        }

        public void ClearUnused()
        {
            var used = new HashSet<Style>();
            if (_grid != null)
            {
                foreach (Column col in _grid.Columns)
                {
                    AddUsed(used, col.style);
                    AddUsed(used, col.fixedStyle);
                }
                foreach (Row row in _grid.Rows)
                {
                    AddUsed(used, row.style);
                    AddUsed(used, row.fixedStyle);
                    if (row.CellCache != null)
                    {
                        foreach (CellData data in row.CellCache)
                        {
                            AddUsed(used, data?.a);
                        }
                    }
                }
            }
            for (int i = _styles.Count - 1; i > (int)CellStyleEnum.FirstCustomStyle; i--)
            {
                if (!used.Contains(_styles[i]))
                {
                    Remove(_styles[i].GetName());
                }
            }
        }

        private static void AddUsed(HashSet<Style> used, Style style)
        {
            for (Style s = style; s != null; s = s.GetParent())
            {
                used.Add(s);
            }
        }

        public string BuildString(bool includeEmpty)
        {
            var sb = new StringBuilder();
            foreach (Style style in _styles)
            {
                string body = new CellStyle(style).BuildString();
                if (includeEmpty || body.Length > 0)
                {
                    sb.Append(style.GetName()).Append('{').Append(body).Append("}\t");
                }
            }
            return sb.ToString();
        }

        public bool ParseString(string str)
        {
            if (str == null)
            {
                return false;
            }
            foreach (string item in str.Split('\t'))
            {
                int open = item.IndexOf('{');
                int close = item.LastIndexOf('}');
                if (open <= 0 || close < open)
                {
                    continue;
                }
                string name = item.Substring(0, open).Trim();
                CellStyle style = this[name] ?? Add(name);
                style.Clear();
                if (!style.ParseString(item.Substring(open + 1, close - open - 1)))
                {
                    return false;
                }
            }
            return true;
        }

        internal void m_f(VisualStyle visualStyle)
        {
            for (int i = 0; i <= (int)CellStyleEnum.FirstCustomStyle; i++)
            {
                Style style = _styles[i];
                style.Clear(false);
                style.SetParent(i == (int)CellStyleEnum.Normal ? null : _styles[(int)CellStyleEnum.Normal], false);
            }
            Fixed.BackColor = SystemColors.Control;
            Fixed.ForeColor = SystemColors.ControlText;
            Fixed.Border.Color = SystemColors.ControlDark;
            Highlight.BackColor = SystemColors.Highlight;
            Highlight.ForeColor = SystemColors.HighlightText;
            this[CellStyleEnum.Search].BackColor = SystemColors.Highlight;
            this[CellStyleEnum.Search].ForeColor = SystemColors.HighlightText;
            Frozen.BackColor = Color.Beige;
            NewRow.ForeColor = SystemColors.GrayText;
            EmptyArea.BackColor = SystemColors.AppWorkspace;
            EmptyArea.Border.Color = SystemColors.ControlDarkDark;
            GrandTotal.BackColor = Color.Black;
            GrandTotal.ForeColor = Color.White;
            for (CellStyleEnum level = CellStyleEnum.Subtotal0; level <= CellStyleEnum.Subtotal5; level++)
            {
                this[level].BackColor = SystemColors.ControlDarkDark;
                this[level].ForeColor = Color.White;
            }
            Footer.BackColor = SystemColors.Control;
            Footer.ForeColor = SystemColors.ControlText;
            Footer.Border.Color = SystemColors.ControlDark;
            c.m_g(_styles[(int)CellStyleEnum.Normal]);
        }

        internal string m_a(bool includeEmpty, bool customOnly)
        {
            var sb = new StringBuilder();
            for (int i = customOnly ? (int)CellStyleEnum.FirstCustomStyle + 1 : 0; i < _styles.Count; i++)
            {
                string body = new CellStyle(_styles[i]).BuildString();
                if (includeEmpty || body.Length > 0)
                {
                    sb.Append(_styles[i].GetName()).Append('{').Append(body).Append("}\t");
                }
            }
            return sb.ToString();
        }

        internal Dictionary<string, IDictionary> m_b()
        {
            var maps = new Dictionary<string, IDictionary>();
            foreach (Style style in _styles)
            {
                if (style.HasAttribute("DataMap") && style.GetAttribute("DataMap") is IDictionary map)
                {
                    maps[style.GetName()] = map;
                }
            }
            return maps;
        }

        internal void m_i(GridEngine grid)
        {
            if (_grid != null)
            {
                c.StyleChanged -= _grid.OnStyleChanged;
            }
            _grid = grid;
            if (grid != null)
            {
                c.StyleChanged += grid.OnStyleChanged;
            }
        }

        internal static bool IsValidName(string name)
        {
            return !string.IsNullOrEmpty(name) && name.IndexOfAny(new[] { '{', '}', ':', ';', '\t', ',' }) < 0;
        }

        public IEnumerator GetEnumerator()
        {
            foreach (Style style in _styles)
            {
                yield return new CellStyle(style);
            }
        }

        public void Dispose()
        {
            m_i(null);
        }
    }
}
