/*
 * Builds and drives the editor row for one condition in a grid's condition filter: a header row
 * with either a caption or And/Or radio buttons plus a remove button, and a value row with an
 * operator drop-down beside a value editor. Load must run first; it stores the condition, column
 * type and text, creates the value editors, then pushes the condition's operator, logic and
 * parameter into the UI. Picking an operator in the drop-down goes through the Operator property
 * to UpdateOperatorEditor, which swaps, fills, enables or disables the editor by the operator's
 * category. The nested layout panel owns the editor host elements, keyed by the wrapper objects
 * this panel keeps, and splits the row width between drop-down and editor. Removing a condition
 * raises a cancellable event, clears the condition, resets the row and then raises a second event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using C1.Framework;
using C1.Win.FlexGrid;

/// <summary>
/// Extends the <see cref="ColumnPanel"/> implementing custom editor specific for editing one condition in the ConditionFilter editor.
/// </summary>
internal class ConditionFilterPanel : ColumnPanel
{
    RadioButtonWithIconElement _btnOr;
    RadioButtonWithIconElement _btnAnd;
    TextElement _label;
    ThemedSplitButton _cmbOp1;
    FilterAddButton _btnRemove;
    RowPanel _panelConditionType, _panelLabel;
    ConditionValueLayoutPanel _panelValue;
    C1.Win.FlexGrid.Condition _condition;
    ConditionOperator _operator;
    RowState _prevOperatorType;
    string _colName;
    Type _dataType;
    System.Windows.Forms.Padding _margin;
    bool isConditionWithValue, _showLabel = true;

    /// <summary>
    /// Occurs when the condition is about to be removed. The removal can be cancelled.
    /// </summary>
    internal event EventHandler<CancelEventArgs> ConditionIsRemoving;

    /// <summary>
    /// This method raises the <see cref="ConditionIsRemoving"/> event and
    /// provides an opportunity to cancel the removal.
    /// </summary>
    /// <param name="cea">Event args which allow cancelling the removal.</param>
    internal virtual void OnConditionIsRemoving(CancelEventArgs cea)
    {
        // Handlers may set Cancel; btnRemove_Click reads it right after this returns and stops
        // before touching the condition.
        if (ConditionIsRemoving != null) ConditionIsRemoving(this, cea);
    }

    /// <summary>
    /// Occurs when the condition has been removed.
    /// </summary>
    internal event EventHandler<SourceEventArgs> ConditionRemoved;

    /// <summary>
    /// This method raises the <see cref="ConditionRemoved"/> event.
    /// </summary>
    /// <param name="cea">Event args which contain the source panel.</param>
    internal virtual void OnConditionRemoved(SourceEventArgs cea)
    {
        // Raised only after the condition has been cleared and the row reset, with this panel as
        // the source.
        if (ConditionRemoved != null) ConditionRemoved(this, cea);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConditionFilterPanel"/> class.
    /// </summary>
    public ConditionFilterPanel(C1FlexGridBase grid)
        : base()
    {
        // The same right-to-left flag goes to the remove button and is read by the value row's
        // layout to swap its two parts.
        RightToLeft = grid.RightToLeft == System.Windows.Forms.RightToLeft.Yes;
        _showLabel = true;
        _margin = new System.Windows.Forms.Padding(2, 3, 2, 3);

        // The caption starts hidden because the And/Or buttons are shown by default;
        // ShowLogicButtons switches between the two.
        _label = new TextElement(new Style());
        _label.Text = "Show rows where:";

        _btnOr = new RadioButtonWithIconElement { Text = "&Or", Checked = false };
        // And is checked by default, matching the IsAnd reset that btnRemove_Click performs.
        _btnAnd = new RadioButtonWithIconElement { Text = "A&nd", Checked = true };

        var clearIcon = new C1PathIcon("", new Size(15, 15), Color.Black, C1IconTemplate.TrashBinIcon) { ViewBox = new Rectangle(-1, -1, 14, 14), AllowSmoothing = true };
        _btnRemove = new FilterAddButton("", grid) { DefaultButton = false, RightToLeft = grid.RightToLeft == System.Windows.Forms.RightToLeft.Yes };
        _btnRemove.AutoWidth = true;
        _btnRemove.AutoHeight = true;
        // The button's default children are replaced by a single trash-bin icon, so the button
        // carries no text.
        _btnRemove.Children.Clear();
        IconElement iconElement = IconElement.CreateElement(clearIcon);
        iconElement.AutoHeight = true;
        iconElement.AutoWidth = true;
        _btnRemove.Children.Add(iconElement);
        _btnRemove.Click += new EventHandler(btnRemove_Click);

        _cmbOp1 = new ThemedSplitButton(grid);
        _cmbOp1.AutoHeight = true;

        // main <row1>
        _panelConditionType = new RowPanel(new Style()
        {
            HorizontalAlignment = Alignment.Near,
            VerticalAlignment = Alignment.Spread,
            Padding = 0
        });
        _panelConditionType.Children.Add(_btnAnd);
        _panelConditionType.Children.Add(_btnOr);
        _panelConditionType.AutoHeight = true;

        _panelLabel = new RowPanel(new Style()
        {
            HorizontalAlignment = Alignment.Spread,
            VerticalAlignment = Alignment.Far,
            Margins = _margin
        });
        _panelLabel.AutoHeight = true;

        // Header row order: caption, logic buttons, remove button.
        _panelLabel.Children.Add(_label);
        _label.Visible = false;
        _panelLabel.Children.Add(_panelConditionType);
        _panelLabel.Children.Add(_btnRemove);

        // main <row2>
        _panelValue = new ConditionValueLayoutPanel(grid, new Style()
        {
            HorizontalAlignment = Alignment.Spread,
            VerticalAlignment = Alignment.Spread,
            Margins = _margin
        });
        _panelValue.AutoHeight = true;

        // Only the operator drop-down is added here; the value editor becomes the second child
        // when ShowEditor runs.
        _panelValue.Children.Add(_cmbOp1);

        this.Children.Add(_panelLabel);
        this.Children.Add(_panelValue);

        this.AutoWidth = true;
        this.AutoHeight = true;
    }

    ~ConditionFilterPanel()
    {
        // Unsubscribes the Enter and Validating handlers that addEvents attached; removeEvents
        // ignores null controls, so editors never created are skipped.
        removeEvents(Editor_Text?.HostControl);
        removeEvents(Editor_Date?.HostControl);
        removeEvents(ActiveEditor?.HostControl);
    }

    public ConditionValueEditorWrapper ActiveEditor
    {
        get { return _conditionEditor; }
        set
        {
            _conditionEditor = value;
        }
    }

    private ConditionValueEditorWrapper Editor_Text { get; set; }
    private ConditionValueEditorWrapper Editor_Date { get; set; }
    private ConditionValueEditorWrapper _conditionEditor;
    /// <summary>
    /// Reads ActiveEditor without a null check, so it relies on Load having set an active editor.
    /// </summary>
    public bool IsEditorOpen
    {
        get
        {
            return ActiveEditor.IsDroppedDown || _cmbOp1.IsDroppedDown || _panelValue.HasDroppedDownEditor;
        }
    }

    public void CloseDropDowns()
    {
        if (ActiveEditor.IsDroppedDown)
            ActiveEditor.CloseDropDown();
        if (_cmbOp1.IsDroppedDown)
            ((IDropDownOwner)_cmbOp1).CloseForm();
    }

    public bool IsAnd
    {
        get
        {
            return _btnAnd.Checked;
        }
        set
        {
            // The early return keeps a repeated assignment from writing to the condition again;
            // when the value changes, _condition must already be set by Load.
            if (IsAnd == value)
                return;
            _btnAnd.Checked = value;
            _btnOr.Checked = !value;
            _condition.IsAnd = value;
        }
    }

    public ConditionOperator Operator
    {
        get
        {
            return _operator;
        }
        set
        {
            // Returning on an equal value also ends the round trip if selecting the item below
            // raises SelectedItemChanged, since the handler then assigns the same operator.
            if (_operator == value)
                return;
            // The old operator's category is saved before the change so UpdateOperatorEditor can
            // tell whether the editor kind must be swapped.
            _prevOperatorType = ConditionFilters.GetOperatorCategory(_operator);
            _operator = value;
            UpdateOperatorEditor();
            _cmbOp1.SetSelectedItembyValue(Enum.GetName(typeof(ConditionOperator), _operator));
        }
    }

    public bool ShowLogicButtons
    {
        get { return _showLabel; }
        // When true the And/Or buttons are visible and the caption hidden; when false the caption
        // shows instead.
        set 
        {
            if (_showLabel == value)
                return;
            _showLabel = value;
            _label.Visible = !value;
            _btnAnd.Visible = value;
            _btnOr.Visible = value;
            // Marks the panel for a new layout, since visibility changes alter the header row's
            // content.
            SetDirty(true);
        }
    }

    public bool ShowRemoveButton
    {
        get
        {
            return _btnRemove.Visible;
        }
        set
        {
            _btnRemove.Visible = value;
        }
    }

    void _ConditionOperator_SelectedItemChanged(object sender, EventArgs e)
    {
        ConditionOperator ed_op = (ConditionOperator)_cmbOp1.SelectedIndex;
        // TryParse reads the item's Value, which is the operator name set in AddOperatorItems;
        // anything that does not parse as a ConditionOperator becomes None.
        if (!Enum.TryParse<ConditionOperator>(_cmbOp1.SelectedItem.Value, out ed_op))
            ed_op = ConditionOperator.None;
        Operator = ed_op;
        Invalidate();
    }

    /// <summary>
    /// updates Editor UI to work as per the operator symbol.
    /// </summary>
    void UpdateOperatorEditor()
    {
        // GetOperatorCategory yields a RowState used here as an editor category: Normal or
        // Disabled means no value is entered, Selected uses the date or typed editor, Focused uses
        // the text editor.
        RowState edType = ConditionFilters.GetOperatorCategory(Operator);

        // Same category as before: keep the current editor and only adjust it. For example moving
        // between two Selected operators where the new one is Today sets the editor to
        // DateTime.Now and disables it.
        if (edType == _prevOperatorType)
        {
            if (edType == RowState.Selected)
            {
                if (Operator == ConditionOperator.Today)
                    ActiveEditor.SetValue(DateTime.Now);
                _panelValue.SetEditorEnabled(!(Operator == ConditionOperator.Today), false);
            }
            return;
        }

        if (edType == RowState.Normal || edType == RowState.Disabled)
        {
            // Only reached before any editor exists; Editor_Date is shown so the value column is
            // never empty.
            if (ActiveEditor == null) // sets default editor
            {
                ActiveEditor = Editor_Date;
                _panelValue.ShowEditor(ActiveEditor);
            }
            _panelValue.SetEditorEnabled(false, false);
            return;
        }

        // A caller-supplied editor is never swapped; it is just enabled and focused.
        if (isShowingOperatorEditor)
        {
            _panelValue.SetEditorEnabled(true, true);
            return;
        }

        // Hides the current host before another one is shown; ShowEditor also drops it from the
        // row.
        _panelValue.HideEditor();

        if (edType == RowState.Selected)
        {
            ActiveEditor = Editor_Date;
            _panelValue.ShowEditor(ActiveEditor);
            // Only a DateTime column gets a current-time default; other types shown in the typed
            // editor keep their value.
            if (_dataType == typeof(DateTime))
                ActiveEditor.SetValue(DateTime.Now);
            _panelValue.SetEditorEnabled(!(Operator == ConditionOperator.Today), false);
        }

        if (edType == RowState.Focused)
        {
            ActiveEditor = Editor_Text;
            _panelValue.ShowEditor(ActiveEditor);
            // Switching into the text category always starts with an empty value.
            ActiveEditor.SetValue("");
            _panelValue.SetEditorEnabled(true, false);
        }
        Invalidate();
    }

    /// <summary>
    /// Gets or sets whether a custom value editor supplied by the caller is used.
    /// </summary>
    bool isShowingOperatorEditor
    {
        get { return isConditionWithValue; }
        set { isConditionWithValue = value; }        
    }

    /// <summary>
    /// event handler for button inside condition row to remove the Row along the condition it contains.
    /// </summary>
    void btnRemove_Click(object sender, EventArgs e)
    {
        // Removal sequence: ask listeners, clear the condition, reset logic to And and operator to
        // None, clear the editor value, then announce removal.
        System.ComponentModel.CancelEventArgs cea = new System.ComponentModel.CancelEventArgs();
        OnConditionIsRemoving(cea);
        if (cea.Cancel)
            return;

        if (_condition != null)
            _condition.Clear();
        IsAnd = true;
        // Setting None goes through UpdateOperatorEditor, so the editor is disabled or swapped
        // according to None's category before its value is cleared.
        Operator = ConditionOperator.None;
        ActiveEditor.SetValue(null);

        SourceEventArgs cfea = new SourceEventArgs(this);
        OnConditionRemoved(cfea);
    }

    /// <summary>
    /// Each dictionary key becomes a header item, followed by its pairs, where Key is the operator
    /// name stored as the item's Value and Value is the displayed text.
    /// </summary>
    internal void AddOperatorItems(Dictionary<string, List<KeyValuePair<string, string>>> conditions)
    {
        List<SplitButtonElement.SplitButtonElementDropDownListItem> map = new List<SplitButtonElement.SplitButtonElementDropDownListItem>();

        foreach (var c1 in conditions)
        {
            map.Add(new SplitButtonElement.SplitButtonElementDropDownListItem {
                Value = c1.Key,
                DisplayText = c1.Key,
                IsHeader = true
            });

            foreach (var c2 in c1.Value)
            {
                map.Add(new SplitButtonElement.SplitButtonElementDropDownListItem
                {
                    Value = c2.Key,
                    DisplayText = c2.Value
                });
            }
        }

        _cmbOp1.AddItems(map);
        // The default selection is made before the handler is attached, so it does not push an
        // operator change into the panel.
        _cmbOp1.SetSelectedItembyValue(Enum.GetName(typeof(ConditionOperator), ConditionOperator.None)); // default
        _cmbOp1.SelectedItemChanged += _ConditionOperator_SelectedItemChanged;
    }

    void prepareConditionEditor(System.Windows.Forms.Control ConditionEditor)
    {
        // Clears the active editor so a fresh set of editors is created for each Load.
        this.ActiveEditor = null;
        if (ConditionEditor != null)
        {
            // With a caller control, that control becomes the only editor; Editor_Text and
            // Editor_Date stay as they were and no operator change swaps it out.
            isShowingOperatorEditor = true;
            ActiveEditor = _panelValue.CreateTextEditor(ConditionEditor, _dataType);
            _panelValue.ShowEditor(ActiveEditor);
            addEvents(ActiveEditor.HostControl);
            this.Invalidate();
            return;
        }

        isShowingOperatorEditor = false;
        // A DateTime column gets the date picker; any other type gets a text box that carries the
        // column type in its wrapper.
        if (_dataType == typeof(DateTime))
            Editor_Date = _panelValue.CreateDateEditor();
        else
            Editor_Date = _panelValue.CreateEditorForType(_dataType);
        addEvents(Editor_Date.HostControl);

        // A separate string editor always exists for operators in the Focused category.
        Editor_Text = _panelValue.CreateEditorForType(typeof(string));
        addEvents(Editor_Text.HostControl);

        ActiveEditor = Editor_Date;
        _panelValue.ShowEditor(ActiveEditor);
        // The date editor starts disabled until an operator that takes a value is chosen.
        _panelValue.SetEditorEnabled(false, false);
        this.Invalidate();
    }

    void addEvents(System.Windows.Forms.Control ctrl)
    {
        ctrl.Enter += editor_Enter;
        ctrl.Validating += editor_Validating;
    }
    void removeEvents(System.Windows.Forms.Control ctrl)
    {
        if (ctrl == null)
            return;
        ctrl.Enter -= editor_Enter;
        ctrl.Validating -= editor_Validating;
    }

    /// <summary>
    /// Order matters: _dataType and _condition must be set before prepareConditionEditor and the
    /// IsAnd setter read them, and the operator is applied before the value so the right editor
    /// receives it.
    /// </summary>
    public void Load(C1.Win.FlexGrid.Condition cond, Type dataType, string text, System.Windows.Forms.Control ConditionEditor)
    {

        _condition = cond;
        _colName = text;
        _dataType = dataType;
        prepareConditionEditor(ConditionEditor);

        Operator = cond.Operator;
        IsAnd = cond.IsAnd;
        // Cell-based conditions show an empty value instead of the parameter.
        if (_condition.IsCellBased)
        {
            ActiveEditor.SetValue("");
            return;
        }
        if (dataType == typeof(DateTime))
        {
            // A DateTime column with no parameter, or with Today, gets a default: Today uses
            // DateTime.Today, anything else DateTime.Now.
            if (cond.Parameter == null || cond.Operator == ConditionOperator.Today)
            {
                if (cond.Operator == ConditionOperator.Today)
                {
                    ActiveEditor.SetValue(DateTime.Today);
                    return;
                }
                ActiveEditor.SetValue(DateTime.Now);
                return;
            }
        }
        ActiveEditor.SetValue(cond.Parameter);
    }

    void editor_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
        System.Windows.Forms.Control editor = sender as System.Windows.Forms.Control;
        // Plain controls are checked by their text; editors implementing IConditionValueEditor are
        // checked by the string of the active editor's value.
        string s = editor.Text;
        if (editor is IConditionValueEditor)
            s = ActiveEditor.GetValue()?.ToString();

        // Empty input passes without parsing; otherwise a GetValue that throws cancels validation
        // so focus stays in the editor.
        if (!string.IsNullOrEmpty(s))
        {
            try
            {
                // This always parses the active editor, whichever control raised the event.
                ActiveEditor.GetValue();
            }
            catch
            {
                e.Cancel = true;
            }
        }
    }

    void editor_Enter(object sender, EventArgs e)
    {
        // Selecting all text on entry lets a typed value replace the old one.
        if (sender is System.Windows.Forms.TextBoxBase)
            ((System.Windows.Forms.TextBoxBase)sender).SelectAll();
    }

    public void LocalizeStrings(C1FlexGridBase grid)
    {
        // Uses the resource strings registered for ConditionFilterEditor, in the culture derived
        // from the grid.
        C1.Win.Localization.StringsManager.LocalizeElement(typeof(C1.Win.FlexGrid.Localization.Strings), this, typeof(ConditionFilterEditor), C1.Win.FlexGrid.Localization.Strings.GetCultureForLanguage(grid));
    }

    /// <summary>
    /// Implements the element layout for the condition row of the ConditionFilter.
    /// </summary>
    /// <param name="graphics">The graphics used for the layout.</param>
    public override void Layout(System.Drawing.Graphics graphics)
    {
        // Skips work when nothing changed; otherwise the panel first matches its parent's size,
        // then lays out its two rows.
        if (!IsDirty) return;
        SizeToParent();
        base.Layout(graphics);
    }

    /// <summary>
    /// Gets the maximum width of conditions string in drop down list.
    /// </summary>
    internal int PreferredWidth
    {
        get
        {
            int maxWidth = 0;
            // Finds the widest operator item after its style's inflation.
            foreach (SplitButtonElement.DropDownList.DropDownListItemElement item in _cmbOp1.Items)
                maxWidth = Math.Max(maxWidth, item.Style.InflateWidth(item.Width));
            int width = _cmbOp1.Style.InflateWidth(_cmbOp1.Icon.Style.InflateWidth(_cmbOp1.Icon.Width));

            // Twice the widest item plus the button's icon part, inflated by the value row's
            // style. For example a widest item of 80 and an icon part of 20 give 180 before that
            // inflation; the layout halves the result for the drop-down column.
            return _panelValue.Style.InflateWidth(2 * maxWidth + width);
        }
    }

    internal void SetHotkeyPrefix(System.Drawing.Text.HotkeyPrefix prefix)
    {
        _btnOr.HotkeyPrefix = prefix;
        _btnAnd.HotkeyPrefix = prefix;
    }

    /// <summary>
    /// Assigns styles to elements of the <see cref="ConditionFilterPanel"/>
    /// </summary>
    /// <param name="styleTheme">The StyleSheet from which to extract the styles.</param>
    /// <param name="styles">The StyleManager from which to extract the styles.</param>
    internal void ApplyStyles(StyleSheet styleTheme, StyleManager styles)
    {
        // The remove button is centered and gets separate icon styles for its normal and hot
        // states.
        _btnRemove.ApplyStyles(styleTheme, styles, Thickness.Empty);
        _btnRemove.Style.HorizontalAlignment = Alignment.Center;

        var defaultIconStyle = GetElementStyle("IconDefault", styleTheme, styles);
        var hotIconStyle = GetElementStyle("IconHot", styleTheme, styles);

        ScaleToDeviceDPI(defaultIconStyle);
        ScaleToDeviceDPI(hotIconStyle);
        _btnRemove.GetIconElement().Style = defaultIconStyle;
        _btnRemove.GetIconElement().Style.Hot = hotIconStyle;

        // The panel's own style comes from ConditionArea, with the font and any non-empty spacing
        // taken from the style manager.
        Style s = styleTheme.GetStyle("ConditionArea").Clone();
        Style sm = styles.GetStyle("ConditionArea");
        s.Font = sm.Font;
        AdjustSpacing(s, sm);
        ScaleToDeviceDPI(s);
        Style = s;

        var defaultBtnStyle = GetElementStyle("RadioButtonDefault", styleTheme, styles);
        var hotBtnStyle = GetElementStyle("RadioButtonChecked", styleTheme, styles);

        ScaleToDeviceDPI(defaultBtnStyle);
        ScaleToDeviceDPI(hotBtnStyle);

        // Both radio buttons are given the same Style instances, with the checked style used as
        // the hot state.
        _btnAnd.Style = defaultBtnStyle;
        _btnAnd.Style.Hot = hotBtnStyle;

        _btnOr.Style = defaultBtnStyle;
        _btnOr.Style.Hot = hotBtnStyle;

        var labelStyle = GetElementStyle("TextLabel", styleTheme, styles);

        ScaleToDeviceDPI(labelStyle);

        _label.Style = labelStyle;

        // The editor styles are also stored by the value row so editors shown later get them.
        _cmbOp1.ApplyStyleSet(styleTheme, styles);
        _panelValue.ApplyEditorStyles(styleTheme, styles);

        // Forces a new layout since fonts and spacing may have changed sizes.
        SetDirty();
    }

    Style GetElementStyle(string elementName, StyleSheet theme, StyleManager style)
    {
        // Cloned so edits here do not change the theme's shared style; the font always comes from
        // the style manager, spacing only where AdjustSpacing finds a value.
        Style s = theme.GetStyle(elementName).Clone();
        Style sm = style.GetStyle(elementName);
        s.Font = sm.Font;
        AdjustSpacing(s, sm);
        return s;
    }

    void AdjustSpacing(Style s, Style sm)
    {
        // A style-manager value replaces the theme's only when it is not empty or zero, so unset
        // entries keep the theme's spacing, corners and border.
        if (sm.Padding != Thickness.Empty)
            s.Padding = sm.Padding;
        if (sm.Margins != Thickness.Empty)
            s.Margins = sm.Margins;
        if (sm.Corners != Corners.Empty)
            s.Corners = sm.Corners;
        if (sm.Border != 0)
            s.Border = sm.Border;
    }
    /// <summary>
    /// Holds the operator selector and the value editor of a single condition side by side.
    /// This type represents a sub panel of <see cref="ConditionFilterPanel"/>.
    /// </summary>
    private class ConditionValueLayoutPanel : RowPanel
    {
        /// <summary>
        /// Maps each wrapper handed to the outer panel to the host element actually placed in the
        /// row.
        /// </summary>
        Dictionary<IConditionValueEditor, IEditorHost> ConditionValueEditors = new Dictionary<IConditionValueEditor, IEditorHost>();
        /// <summary>
        /// The host currently shown, or null before ShowEditor has run.
        /// </summary>
        IEditorHost __Element = null;
        C1FlexGridBase _grid;
        internal ConditionValueLayoutPanel(C1FlexGridBase grid, Style style)
            : base(style)
        {
            _grid = grid;
        }

        public override void Layout(System.Drawing.Graphics graphics)
        {
            // Expects the operator drop-down as the first child and an editor as the second, which
            // ShowEditor guarantees once it has run.
            if (!IsDirty)
                return;

            ConditionFilterPanel p = GetParent<ConditionFilterPanel>();
            System.Drawing.Rectangle content = ContentBounds;
            Element el1 = this.Children[0];
            el1.SetFlags(ElementFlags.CenterHorizontally, true);
            // The drop-down takes half of the larger of the preferred and available width. For
            // example with PreferredWidth 180 and 150 available, it gets 90 and the editor the
            // remaining 60.
            el1.Width = Math.Max(p.PreferredWidth, content.Width) / 2;
            el1.Layout(graphics);

            Element el2 = this.Children[1]; // if operator editor is visible.
            // If several editors sit in the row, the last visible one is laid out; ShowEditor
            // normally leaves only one.
            for (int childCount = 2; childCount < this.Children.Count; childCount++)
                if (this.Children[childCount].Visible)
                    el2 = this.Children[childCount];
            el2.SetFlags(ElementFlags.CenterHorizontally, true); // enable centering of item
            el2.Width = content.Width - el1.Width;
            el2.Layout(graphics);

            Size size = new System.Drawing.Size(content.Width, Math.Max(el1.Height, el2.Height));
            Point org = content.Location;
            // Each part is centered vertically in the taller row. For example heights 20 and 26
            // give a row of 26, so the drop-down is offset by 3 and the editor by 0.
            int yOffset1 = ((size.Height - el2.Height) / 2) + org.Y;
            int yOffset2 = ((size.Height - el1.Height) / 2) + org.Y;
            // Right-to-left places the editor first and the drop-down after it.
            if (RightToLeft)
            {
                el2.Location = new Point(org.X, yOffset1);
                el1.Location = new Point(org.X + el2.Width, yOffset2);
            }
            else
            {
                el1.Location = new Point(org.X, yOffset2);
                el2.Location = new Point(org.X + el1.Width, yOffset1);
            }
            SizeToContent(graphics, false, size);
            SetDirty(false);
        }

        internal bool HasDroppedDownEditor
        {
            get
            {
                return __Element != null && __Element.DroppedDown;
            }
        }

        internal void SetEditorEnabled(bool e, bool focus = false)
        {
            if (__Element == null)
                return;
            __Element.Enabled = e;
            // Focus is given only when asked and the host is visible, so hidden editors never take
            // focus.
            if (focus && __Element.Visible)
                __Element.Control.Focus();
        }

        internal void HideEditor()
        {
            if (__Element == null)
                return;
            __Element.Visible = false;
        }

        internal void ShowEditor(ConditionValueEditorWrapper Element)
        {
            // Only wrappers created by this panel can be shown; any other is ignored.
            if (!ConditionValueEditors.ContainsKey(Element))
                return;
            __Element = ConditionValueEditors[Element];
            // Keeps the operator drop-down and replaces whatever editor was there with the new
            // host.
            var cons = Children[0];
            Children.Clear();
            Children.Add(cons);
            Children.Add((Element)__Element);
            // Styles saved by ApplyEditorStyles are applied to each host when shown, so editors
            // created after styling match the theme.
            if (_t != null && _s != null)
                __Element.Initialize(_t, _s);
            __Element.Visible = true;
            __Element.Control.Focus();
        }

        internal ConditionValueEditorWrapper CreateTextEditor(System.Windows.Forms.Control editor, Type dataType)
        {
            EmptyDropDownHost f = new EmptyDropDownHost()
            {
                AutoHeight = true,
                Style = new Style() { VerticalAlignment = Alignment.Spread, HorizontalAlignment = Alignment.Spread }
            };

            // Caller controls lose their padding, margin and auto-size so the host element
            // controls their bounds.
            editor.Padding = System.Windows.Forms.Padding.Empty;
            editor.Margin = System.Windows.Forms.Padding.Empty;
            editor.AutoSize = false;
            f.Control = editor;

            ConditionValueEditorWrapper element = new ConditionValueEditorWrapper(f.Control, dataType);
            ConditionValueEditors.Add(element, f);
            return element;
        }

        internal ConditionValueEditorWrapper CreateDateEditor()
        {
            DateEditorPanel dt = new DateEditorPanel(_grid);
            // The picker accepts the full DateTime range.
            dt.MinimumDate = DateTime.MinValue;
            dt.MaximumDate = DateTime.MaxValue;
            dt.SetText(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern); // default date format

            var element = new ConditionValueEditorWrapper(dt.Control, typeof(DateTime));
            ConditionValueEditors.Add(element, dt);
            return element;
        }

        internal ConditionValueEditorWrapper CreateEditorForType(Type ctrl_type)
        {
            // Every non-date type, string included, uses a text editor element; the wrapper keeps
            // the requested type.
            TextEditorElement tf = new TextEditorElement(_grid);

            ConditionValueEditorWrapper element = new ConditionValueEditorWrapper(tf.Control, ctrl_type);
            ConditionValueEditors.Add(element, tf);
            return element;
        }


        StyleSheet _t;
        StyleManager _s;

        internal void ApplyEditorStyles(StyleSheet styleTheme, StyleManager styles)
        {
            _t = styleTheme;
            _s = styles;
            // Styles the current host right away, so an editor must already be shown; later hosts
            // pick up the saved styles in ShowEditor.
            __Element.Initialize(styleTheme, styles);
        }
    }
}
