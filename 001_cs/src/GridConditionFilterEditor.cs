/*
 * Edits a ConditionFilter as a vertically scrolling list of condition rows, each one a
 * ConditionFilterPanel, with an add button at the end. Conditions, Items and the panel's children
 * share one row order, with the add button as the last child. Initialize loads the valid
 * conditions into rows and ApplyChanges writes the rows back to the filter. The add and remove
 * handlers keep the three collections in step. Styling comes from a sheet plus a palette
 * (ApplyStyle), the grid's ScrollTrackEnabled set (UpdateStyle) and a theme object (ApplyTheme).
 * Initialize must run first, because it sets the grid, column and add button that the rest uses.
 */
using C1.Framework;
using C1.Win.Shared.Themes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;


namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Represents a filter editor which creates list of conditions
    /// </summary>
    [ToolboxItem(false)]
    public class GridConditionFilterEditor : ScrollBarPanel, IC1ColumnFilterEditor
    {
        private ConditionFilter _conditionFilter;
        private Type _type;
        private Column _column;
        private string _format;
        private C1FlexGridBase _grid;
        private FilterAddButton _addButton;
        private ColumnPanel _conditionsPanel;
        /// <summary>
        /// Starts hidden; when the HotkeyPrefix setter changes it, the add button's icon is
        /// swapped.
        /// </summary>
        private HotkeyPrefix _hotkeyPrefix = HotkeyPrefix.Hide;
        /// <summary>
        /// Returned by GetMinimumWidth while there are no rows; once rows exist, it is recomputed
        /// from the first row.
        /// </summary>
        private int _minimumWidth = 100; //default minimum width

        /// <summary>
        /// Two prepared icons for the add button. Only one of them is its child at a time, chosen
        /// by _hotkeyPrefix.
        /// </summary>
        private IconElement _plusIconElement;
        private IconElement _plusIconMnemonicElement;

        /// <summary>
        /// The panel at position i edits the condition at position i in Conditions.
        /// </summary>
        internal List<ConditionFilterPanel> Items { get; }
        internal List<Condition> Conditions { get; }
        
        /// <summary>
        /// Creates a new instance of a GridConditionFilterEditor
        /// </summary>
        public GridConditionFilterEditor()
        {
            Items = new List<ConditionFilterPanel>();
            Conditions = new List<Condition>();

            Style = new Style();
            // The assignment inside the call gives the editor a fresh Style and passes that same
            // instance to the panel, so the two share it and the instance from the line above is
            // replaced.
            _conditionsPanel = new ColumnPanel(Style = new Style());
            base.ContentElement = _conditionsPanel;
            _conditionsPanel.AutoWidth = true;
            
            // Only vertical scrolling is used; Layout narrows the rows to fit instead.
            this.ScrollBars = ScrollBars.Vertical;

            this.ContentElement.HitTestable = true;
            this.Focusable = true;
        }

        /// <summary>
        /// Receives the grid, the column index and that column's filter, and binds the filter back
        /// to the grid and column. It builds the add button, then creates one row for each stored
        /// condition that passes IsConditionCorrect. If none pass, a single default row is made.
        /// The first row always has its logic buttons hidden.
        /// </summary>
        void IC1ColumnFilterEditor.Initialize(C1FlexGridBase grid, int columnIndex, IC1ColumnFilter filter)
        {
            this._grid = grid;
            this._column = grid.Cols[columnIndex];
            // The column's data type decides which operators are offered and whether Today is
            // allowed.
            this._type = ColumnFilterManager.GetColumnDataType(this._column);
            this._format = this._column.Format;

            //load filter
            _conditionFilter = filter as ConditionFilter;

            //set reference to column for the cases in which filter is loaded from the source
            _conditionFilter.Grid = grid;
            _conditionFilter.ColumnIndex = columnIndex;

            this.RightToLeft = grid.RightToLeft == System.Windows.Forms.RightToLeft.Yes ? true : false;
            
            //create UI
            //create add button     
            _addButton = new FilterAddButton("", grid)
            {
                DefaultButton = false,
                RightToLeft = grid.RightToLeft == System.Windows.Forms.RightToLeft.Yes ? true : false,
                HotkeyPrefix = _hotkeyPrefix
            };

            //clear
            _addButton.Children.Clear();

            //we need clear icons to provide control over #(hotkeyprefix) itself
            C1PathIcon plusIconClear = new C1PathIcon(
                "",
                new Size(11, 11),
                Color.Black,
                C1IconTemplate.AddConditionIcon);
            plusIconClear.ViewBox = new Rectangle(0, 0, 12, 12);
            plusIconClear.AllowSmoothing = true;

            C1PathIcon plusIconMnemonicClear = new C1PathIcon(
                "",
                new Size(11, 11),
                Color.Black,
                C1IconTemplate.AddConditionIconMnemonic);
            plusIconMnemonicClear.ViewBox = new Rectangle(0, 0, 12, 12);
            plusIconMnemonicClear.AllowSmoothing = true;


            // Both icon elements are kept so that the HotkeyPrefix setter can swap them later
            // without rebuilding them.
            _plusIconElement = IconElement.CreateElement(plusIconClear);
            _plusIconElement.AutoHeight = true;
            _plusIconElement.AutoWidth = true;

            _plusIconMnemonicElement = IconElement.CreateElement(plusIconMnemonicClear);
            _plusIconMnemonicElement.AutoHeight = true;
            _plusIconMnemonicElement.AutoWidth = true;

            if (_hotkeyPrefix == HotkeyPrefix.Show)
            {
                this._addButton.Children.Add(_plusIconMnemonicElement);
            }
            else
            {
                this._addButton.Children.Add(_plusIconElement);
            }


            _addButton.AutoWidth = true;
            _addButton.AutoHeight = true;
            _addButton.Click += AddConditonButton_Click;
            // Here the add button is the only child. AddEditorItem inserts each row before the
            // last child, so the rows stay above the button.
            this._conditionsPanel.Children.Add(_addButton);

            //add active conditions to the list
            if(_conditionFilter.Conditions.Count == 0)
            {
                // An empty filter first gets one default condition, so the loop below has at least
                // one to consider.
                _conditionFilter.Conditions.Add(new Condition((ConditionFilter)filter));
            }

            for (int i = 0; i < _conditionFilter.Conditions.Count; i++)
            {
                if(IsConditionCorrect(_conditionFilter.Conditions[i]))
                {
                    // Rows edit new Condition objects built from the stored ones. The filter's own
                    // list is rewritten only in ApplyChanges.
                    var condition = new Condition(_conditionFilter, _conditionFilter.Conditions[i]);
                    this.Conditions.Add(condition);
                    var item = AddEditorItem(this.Items.Count, condition);
                    this.Items.Add(item);
                }
            }

            // Reached when every stored condition failed IsConditionCorrect, for example a Today
            // condition on a text column.
            if (this.Items.Count == 0)
            {
                var defaultCondition = new Condition(_conditionFilter);
                this.Conditions.Add(defaultCondition);
                this.Items.Add(AddEditorItem(0, defaultCondition));
            }

            this.Items[0].ShowLogicButtons = false;
            this.Invalidate(true);
        }

        #region <--ImportantConditionsChecker-->

        /// <summary>
        /// Today is accepted only for DateTime columns. A stored Today condition on any other type
        /// is dropped while loading.
        /// </summary>
        private bool IsConditionCorrect(Condition condition)
        {
            if (condition.Operator == ConditionOperator.Today && _type != typeof(DateTime))
                return false;

            return true;
        }

        #endregion

        /// <summary>
        /// Clears the filter's list, writes each row's state into its condition, and keeps only the
        /// active ones in row order. If none are active, one default condition is added so the list
        /// is never left empty.
        /// </summary>
        void IC1ColumnFilterEditor.ApplyChanges()
        {
            //save filter options
            _conditionFilter.Conditions.Clear();
            for (int i = 0; i < this.Conditions.Count; i++)
            {
                ApplyCondition(this.Conditions[i], this.Items[i]);
                
                if(Conditions[i].IsActive)
                    _conditionFilter.Conditions.Add(this.Conditions[i]);
            }
            if(_conditionFilter.Conditions.Count == 0)
            {
                _conditionFilter.Conditions.Add(new Condition(_conditionFilter));
            }

        }
        /// <summary>
        /// The stored parameter depends on the operator. None stores null, Today stores the date at
        /// the moment changes are applied, and any other operator reads the value from the row's
        /// active editor.
        /// </summary>
        private void ApplyCondition(Condition condition, ConditionFilterPanel editor)
        {
            condition.Operator = editor.Operator;

            // None has no parameters
            if (condition.Operator == ConditionOperator.None)
                condition.Parameter = null;
            else if (condition.Operator == ConditionOperator.Today)
                condition.Parameter = DateTime.Today;
            else
                condition.Parameter = editor.ActiveEditor.GetValue();

            condition.IsAnd = editor.IsAnd;
        }

        /// <summary>
        /// True while any row reports an open editor, so the surrounding form stays open.
        /// </summary>
        bool IC1ColumnFilterEditor.KeepFormOpen
        {
            get { return Items.Any((editor) => editor.IsEditorOpen); }
        }

        /// <summary>
        /// Fires when the system needs to layout all child elements
        /// </summary>
        public override void Layout(Graphics g)
        {
            // Stretches every row to the style's inner width. When the vertical scrollbar shows,
            // its width is subtracted, plus Padding.Right in right-to-left or Padding.Left
            // otherwise. For example, inner width 200, scrollbar 17 and padding 4 give rows 179
            // wide.
            if (IsDirty)
            {
                int width = Style.DeflateWidth(Width);
                if (ScrollBarVertical.Visible)
                    width -= ScrollBarVertical.Width + ((RightToLeft) ? Style.Padding.Right : Style.Padding.Left);

                foreach (var item in Items)
                {
                    item.Width = width;
                }
                base.Layout(g);
            }
        }

        /// <summary>
        /// Inflates the first row's preferred width by this editor's style, adds the scrollbar
        /// width, and caches the result in _minimumWidth.
        /// </summary>
        internal int GetMinimumWidth()
        {
            if (Items?.Count == 0)
                return _minimumWidth;

            _minimumWidth = Style.InflateWidth(Items[0].PreferredWidth) + ScrollBarVertical.Width;
            return _minimumWidth;
        }

        /// <summary>
        /// Closes any open dropdowns in every row whenever the list scrolls.
        /// </summary>
        public override void OnScrollPositionChanged(EventArgs e)
        {
            foreach (var item in Items)
            {
                item.CloseDropDowns();
            }
        }

        /// <summary>
        /// Focus is passed on to the first row.
        /// </summary>
        public override void OnGotFocus(EventArgs e)
        {
            Items[0]?.Focus();
        }

        /// <summary>
        /// method to create new condition editor item and the element that contain it as a child
        /// </summary>
        private ConditionFilterPanel AddEditorItem(int itemIndex, Condition condition)
        {
            //create the item
            ConditionFilterPanel item = new ConditionFilterPanel(_grid);

            // Raised once for each row. The event args' Control, which a handler may set, is
            // handed to Load together with the condition, type and format.
            var e = new CustomizeFilterEditorEventArgs(_column, _type);
            _column.Grid.RaiseCustomizeFilterEditor(e);

            item.LocalizeStrings(_grid);
            item.AddOperatorItems(
                ConditionFilters.GetFilterGroups(_type, _grid));
            item.Load(condition, _type, _format, e.Control);
            item.ConditionIsRemoving += EditorItem_FilterConditionIsRemoving;
            item.ConditionRemoved += EditorItem_FilterConditionRemoved;
            
            item.SetHotkeyPrefix(HotkeyPrefix);
            item.RightToLeft = RightToLeft;
            
            //add it to the panel and set
            this._conditionsPanel.Children.Insert(_conditionsPanel.Children.Count - 1, item);

            // The remove button shows only when there is more than one condition. Adding a later
            // row also updates the first row's button.
            item.ShowRemoveButton = Conditions.Count > 1;
            if(itemIndex > 0)
            {
                Items.ElementAt(0).ShowRemoveButton = Conditions.Count > 1;
            }

            //apply the style for the new item from the stylepallettes

            item.ApplyStyles(_grid.ScrollTipsEnabled, _grid.ScrollTrackEnabled);

            return item;
        }

        /// <summary>
        /// Runs after a row removes itself. Its handlers are unhooked and the same index is removed
        /// from Items, Conditions and the panel children, which works because all three share row
        /// order. The new first row hides its logic buttons and shows the remove button only if
        /// more than one condition remains.
        /// </summary>
        private void EditorItem_FilterConditionRemoved(object sender, SourceEventArgs e)
        {
            var index = Items.IndexOf(e.Source);
            Items.ElementAt(index).ConditionIsRemoving -= EditorItem_FilterConditionIsRemoving;
            Items.ElementAt(index).ConditionRemoved -= EditorItem_FilterConditionRemoved;

            Items.RemoveAt(index);
            Conditions.RemoveAt(index);
            Items.ElementAt(0).ShowLogicButtons = false;
            //if we have only one item, disable remove button
            if (Conditions.Count == 1)
                Items.ElementAt(0).ShowRemoveButton = false;
            else
                Items.ElementAt(0).ShowRemoveButton = true;

            this._conditionsPanel.Children.RemoveAt(index);
        }

        /// <summary>
        /// Cancels removing the last row, so the list never drops below one row.
        /// </summary>
        private void EditorItem_FilterConditionIsRemoving(object sender, CancelEventArgs e)
        {
            //cancel remove it there is only one item left
            if (Items.Count == 1)
                e.Cancel = true;
        }

        /// <summary>
        /// Adds a default condition and its row at the end and lays out at once. It then scrolls
        /// the add button into view, which brings the new row above it into sight.
        /// </summary>
        private void AddConditonButton_Click(object sender, EventArgs e)
        {
            var condition = new Condition(_conditionFilter);
            Conditions.Add(condition);
            Items.Add(AddEditorItem(Conditions.Count, condition));

            Layout();

            //bring new element on view
            ScrollablePanel.ScrollIntoView(_addButton);
        }

        /// <summary>
        /// '+' always goes to the add button. Otherwise the focused row is searched first. Next
        /// come rows whose Top is at least the negated vertical scroll position and whose logic
        /// buttons are shown. The first match handles the key; false means nothing matched. Since
        /// the first row's logic buttons are hidden, it is reached only through the focus check.
        /// </summary>
        internal bool FindMnemonics(char charCode)
        {
            IMnemonicElement me = null;

            if (charCode == '+')
            {
                return _addButton.HandleMnemonic();
            }

            // Look for Mnemonic among item child elements where iten has focus
            ConditionFilterPanel gce = Items.FirstOrDefault(x => x.Focused);
            if (gce != null)
            {
                me = Element.FindMnemonic(gce, charCode);
                if (me != null)
                {
                    return me.HandleMnemonic();
                }
            }
            
            // Look for Mnemonic among items that are visible at that moment
            int itemTop = -ScrollablePanel.ScrollPosition.Y;

            foreach (ConditionFilterPanel item in Items)
            {
                if (item.Top >= itemTop && item.ShowLogicButtons)
                {
                    me = Element.FindMnemonic(item, charCode);
                    if (me != null)
                    {
                        return me.HandleMnemonic();
                    }
                }
            }
            
            return false;
        }

        /// <summary>
        /// A new value is pushed to every row, and the add button's icon is swapped to the mnemonic
        /// or plain variant. The outgoing icon's Style is handed to the incoming one, so the button
        /// keeps its look. Setting the same value does nothing.
        /// </summary>
        internal HotkeyPrefix HotkeyPrefix
        {
            get
            {
                return _hotkeyPrefix;
            }
            set
            {
                if (_hotkeyPrefix == value)
                    return;

                _hotkeyPrefix = value;

                foreach (var item in Items)
                {
                    item.SetHotkeyPrefix(value);
                }

                this._addButton.Children.Clear();

                if (_hotkeyPrefix == HotkeyPrefix.Show)
                {
                    this._plusIconMnemonicElement.Style = this._plusIconElement.Style;
                    this._addButton.Children.Add(_plusIconMnemonicElement);
                }
                else
                {
                    this._plusIconElement.Style = this._plusIconMnemonicElement.Style;
                    this._addButton.Children.Add(_plusIconElement);
                }
            }
        }

        #region Styles By Default
        /// <summary>
        /// Resolves the dynamic styles of child elements by name from the grid's ScrollTrackEnabled
        /// set. For the radio button names, the target must be a MnemonicRadioButtonElement, whose
        /// Checked state picks the Checked or Default style. Unrecognised names go to the base
        /// class.
        /// </summary>
        protected override bool UpdateStyle(DynamicStyle ds, Element targetElement)
        {
            if (ds.Name == "ConditionListArea")
            {
                Style s = _grid.ScrollTrackEnabled.GetStyle(ds.Name);
                ds.BackBrushProvider = s.BackBrushProvider;
                ds.ForeColor = s.ForeColor;
                return true;
            }
            if (ds.Name == "ConditionArea")
            {
                Style s = _grid.ScrollTrackEnabled.GetStyle(ds.Name);

                ds.BackBrushProvider = s.BackBrushProvider;
                ds.BorderBrush = s.BorderBrush;
                ds.ForeColor = s.ForeColor;
                ds.Border = s.Border;
                
                return true;
            }
			if (ds.Name == "RadioButtonDefault" || ds.Name == "RadioButtonChecked")
            {
                Style s;
                if (((targetElement as MnemonicRadioButtonElement).Checked))
                {
                    s = _grid.ScrollTrackEnabled.GetStyle("RadioButtonChecked");
                }
                else
                {
                    s = _grid.ScrollTrackEnabled.GetStyle("RadioButtonDefault");
                }

                ds.BackBrushProvider = s.BackBrushProvider;
                ds.BorderBrush = s.BorderBrush;
                ds.ForeColor = s.ForeColor;
                return true;
            }
            if (ds.Name == "TextLabel")
            {
                Style s = _grid.ScrollTrackEnabled.GetStyle(ds.Name);
                ds.ForeColor = s.ForeColor;

                return true;
            }
            return base.UpdateStyle(ds, targetElement);
        }

        internal C1FlexGridBase Grid 
        { 
            get { return _grid; } 
        }
        #endregion

        #region  Styles

        /// <summary>
        /// Clones the list area style from the sheet and takes the palette's set geometry. It
        /// becomes this editor's style, is DPI-scaled, and its padding is passed to the add button.
        /// Rows are styled from the sheet and the grid's ScrollTrackEnabled set, not from the
        /// palette.
        /// </summary>
        internal void ApplyStyle(StyleSheet styleSet, StyleManager colorSet)
        {
            if (base.Style == null)
            {
                base.Style = new Style();
            }

            var conditionListStyleDefault = styleSet.GetStyle("ConditionListArea").Clone();
            var conditionListStylePalette = colorSet.GetStyle("ConditionListArea");
            UpdateGeometry(conditionListStyleDefault, conditionListStylePalette);

            base.Style = conditionListStyleDefault;

            base.ScaleToDeviceDPI(base.Style);

            //style for the button
            _addButton.ApplyStyles(styleSet, colorSet, conditionListStyleDefault.Padding);

            //style for the item
            foreach (var item in Items)
            {
                item.ApplyStyles(styleSet, _grid.ScrollTrackEnabled);
            }
        }

        /// <summary>
        /// Padding, Margins and Corners are copied only when the palette sets them. Border is
        /// copied whenever the palette's value differs from a thickness of 1.
        /// </summary>
        private void UpdateGeometry(Style dest, Style source)
        {
            if (source.Padding != Thickness.Empty)
                dest.Padding = source.Padding;
            if (source.Margins != Thickness.Empty)
                dest.Margins = source.Margins;
            if (source.Corners != Corners.Empty)
                dest.Corners = source.Corners;
            if (source.Border != (C1.Framework.Thickness)1)
                dest.Border = source.Border;
        }
        #endregion

        /// <summary>
        /// Does nothing for a null theme or when there is no content element. It disposes the
        /// current styles of the vertical scrollbar's children and reapplies scrollbar styles read
        /// from the theme's ScrollBars entry. It then applies the theme to each row's active editor
        /// control.
        /// </summary>
        internal void ApplyTheme(object theme)
        {
            if (theme == null)
                return;

            var themeStyleSet = new ReflectiveThemeReader(theme);
            if (themeStyleSet == null)
                return;

            if (this.ContentElement == null)
                return;

            // The children are copied into an array before their styles are disposed.
            Element[] scroll = ScrollBarVertical.Children.Cast<Element>().ToList().ToArray();

            foreach (Element e in scroll)
            {
                e.Style?.Dispose();
            }

            ScrollBarElementStyles styles = new ScrollBarElementStyles();
            styles.StoreScrollBarElementStyles(theme, "BaseThemeProperties\\ScrollBars");

            styles.ApplyScrollBarElementStyles(this.ScrollBarVertical, false);

            foreach (ConditionFilterPanel item in Items)
            {
                themeStyleSet.ApplyThemeToControlTree(item.ActiveEditor.HostControl);
            }
        }
    }
}
