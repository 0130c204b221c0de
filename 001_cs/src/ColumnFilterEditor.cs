/*
 * A user control that puts a value editor and a conditional editor behind a tab strip, so that one
 * column filter can be edited in either style. Initialize must run first: it stores the grid and
 * filter, hands each sub-filter to its editor, sets the localized captions, theme and
 * right-to-left setting, and picks the starting tab. Each editor added as a child is registered
 * with the tab strip in OnControlAdded, and the control's size is recomputed from the largest
 * editor. ApplyChanges commits the active editor, then resets the other sub-filter so only one
 * kind of filter stays in effect.
 */
namespace C1.Win.FlexGrid
{
    [System.ComponentModel.ToolboxItem(false)]
    public class ColumnFilterEditor : System.Windows.Forms.UserControl, IC1ColumnFilterEditor
    {
        private global::ColumnFilterView _filterEditorTabs;
        private IC1ColumnFilterEditor _activeEditor;
        private C1FlexGridBase _flexGrid;
        internal System.Drawing.Size DefaultViewSize
        {
            get { return new System.Drawing.Size(150, 220) ; }
        }

        private System.Drawing.Size _defaultSize = new System.Drawing.Size(150, 220);
        public ValueFilterEditor ValueFilterEditor;
        public ConditionFilterEditor ConditionFilterEditor;

        public ColumnFilterEditor()
        {
            // Layout is suspended while the three children are docked, so it runs once at the end
            // of the constructor.
            SuspendLayout();

            _filterEditorTabs = new global::ColumnFilterView();
            _filterEditorTabs.Dock = System.Windows.Forms.DockStyle.Top;
            _filterEditorTabs.Location = new System.Drawing.Point(0, 0) ;

            ValueFilterEditor = new ValueFilterEditor();
            ValueFilterEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            ValueFilterEditor.Location = new System.Drawing.Point(0, 0) ;

            ConditionFilterEditor = new ConditionFilterEditor();
            ConditionFilterEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            ConditionFilterEditor.Location = new System.Drawing.Point(0, 0) ;

            ValueFilterEditor.Visible = false;
            ConditionFilterEditor.Visible = false;

            // Each Add goes through OnControlAdded, which ignores the tab strip and registers the
            // two editors as tabs.
            Controls.Add(_filterEditorTabs);
            Controls.Add(ValueFilterEditor);
            Controls.Add(ConditionFilterEditor);

            ResumeLayout(false);
            PerformLayout();
        }

        protected override void OnControlAdded(global::System.Windows.Forms.ControlEventArgs e)
        {
            // Controls that are not filter editors, and the tab strip itself, leave here, so no
            // ControlAdded event is raised for them and the size is not recomputed.
            if (!(e.Control is IC1ColumnFilterEditor) || e.Control is global::ColumnFilterView)
                return;

            base.OnControlAdded(e);

            if (e.Control is IC1ColumnFilterEditor)
            {
                _filterEditorTabs.AddFilter(this, e.Control);

                // WinForms docks the last control in the collection first, so moving the tab strip
                // to the last index lets it take the top edge before the Fill-docked editors take
                // the rest of the area.
                foreach (System.Windows.Forms.Control control in Controls)
                    Controls.SetChildIndex(control, 0);

                Controls.SetChildIndex(_filterEditorTabs, Controls.Count - 1);
            }

            UpdateSize();
        }

        protected override void OnControlRemoved(global::System.Windows.Forms.ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            UpdateSize();
        }

        protected override void OnLoad(global::System.EventArgs e)
        {
            // Applies the same z-order rule again before first display, then gives focus to the
            // chosen editor.
            Controls.SetChildIndex(_filterEditorTabs, Controls.Count - 1);
            ActiveControl = (System.Windows.Forms.Control)_activeEditor;
            base.OnLoad(e);
        }

        protected override void OnGotFocus(global::System.EventArgs e)
        {
            // Focus goes straight to the tab strip, and the base handler is not called.
            _filterEditorTabs.Focus();
        }

        bool IC1ColumnFilterEditor.KeepFormOpen
        {
            get
            {
                // With no active editor, the form is allowed to close.
                if (ActiveEditor == null)
                    return false;
                return ActiveEditor.KeepFormOpen;
            }
        }

        public virtual void ApplyChanges()
        {
            // Filter is set only in Initialize, so this method needs Initialize to have run.
            ActiveEditor?.ApplyChanges() ;

            // Resetting the other sub-filter keeps a single filter kind in effect; with no active
            // editor, both are reset and the column is left unfiltered.
            if (ActiveEditor == ValueFilterEditor)
                Filter.ConditionFilter.Reset();
            else if (ActiveEditor == ConditionFilterEditor)
                Filter.ValueFilter.Reset();
            else
            {
                Filter.ValueFilter.Reset();
                Filter.ConditionFilter.Reset();
            }
        }

        public virtual void Initialize(C1FlexGridBase grid, int columnIndex, IC1ColumnFilter filter)
        {
            _flexGrid = grid;
            Filter = filter as ColumnFilter;

            global::ColumnFilterManager.GetColumnDataType(grid.Cols[columnIndex]);

            IC1ColumnFilterEditor valueEditor = ValueFilterEditor;
            IC1ColumnFilterEditor conditionalEditor = ConditionFilterEditor;

            ((IC1ColumnFilterEditor)valueEditor).Initialize(grid, columnIndex, Filter.ValueFilter);
            ((IC1ColumnFilterEditor)conditionalEditor).Initialize(grid, columnIndex, Filter.ConditionFilter);

            // The fallback captions hold an ampersand, so "&Value Filter" shows V as the mnemonic
            // key.
            string valueFilterText = C1.Win.Localization.StringsManager.GetString(typeof(C1.Win.FlexGrid.Localization.Strings), "Forms.ColumnFilterEditor._valueFilter.Text", "&Value Filter", C1.Win.FlexGrid.Localization.Strings.GetCultureForLanguage(grid));
            ValueFilterEditor.Text = valueFilterText;

            string conditionalFilterText = C1.Win.Localization.StringsManager.GetString(typeof(C1.Win.FlexGrid.Localization.Strings), "Forms.ColumnFilterEditor._conditionalFilter.Text", "Con&ditional Filter", C1.Win.FlexGrid.Localization.Strings.GetCultureForLanguage(grid));
            ConditionFilterEditor.Text = conditionalFilterText;

            _filterEditorTabs.FlexGrid = grid;

            if (grid.CustomPaintState != null)
                ApplyTheme(grid.CustomPaintState);

            ApplyStyle(grid.ScrollTipsEnabled, grid.ScrollTrackEnabled);

            // An active condition filter opens on the conditional tab; when neither condition
            // matches, the value tab is chosen.
            if (Filter.ConditionFilter.IsActive)
                ActiveEditor = conditionalEditor;
            else if (Filter.ValueFilter.IsActive && Filter.ValueFilter.isDirty)
                ActiveEditor = conditionalEditor;
            else
                ActiveEditor = valueEditor;

            BorderStyle = System.Windows.Forms.BorderStyle.None;

            // The grid's reading direction is copied here and passed on to the tab strip.
            RightToLeft = grid.RightToLeft;
            _filterEditorTabs.RightToLeft = RightToLeft;

            ResumeLayout(false);
            PerformLayout();
        }

        public virtual IC1ColumnFilterEditor ActiveEditor
        {
            get
            {
                return _activeEditor;
            }
            set
            {
                // Setting the same editor again does nothing and raises no event.
                if (_activeEditor == value) return;

                bool found = false;

                // Every tab whose editor matches the value is checked, so the tab strip always
                // reflects the new choice.
                foreach (global::FilterRadioButton button in (System.Collections.ArrayList)_filterEditorTabs.Items)
                {
                    if (button.Editor == value)
                    {
                        found = true;

                        if (!button.Checked)
                            button.Checked = true;
                    }
                }

                if (found)
                {
                    // Only the two built-in editors are stored; another registered editor gets its
                    // tab checked, but the stored value becomes null.
                    if (value == ConditionFilterEditor || value == ValueFilterEditor)
                        _activeEditor = value;
                    else
                        _activeEditor = null;
                }
                else
                {
                    // A value with no matching tab clears the selection and unchecks every tab.
                    _activeEditor = null;

                    foreach (object item in (System.Collections.ArrayList)_filterEditorTabs.Items)
                        ((global::FilterRadioButton)item).Checked = false;
                }

                // The event fires on every accepted change, even when the stored editor ends up
                // null.
                if (this.ActiveEditorChanged != null)
                    this.ActiveEditorChanged(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Null until Initialize runs, and also null when the given filter is not a ColumnFilter.
        /// </summary>
        protected ColumnFilter Filter { get; private set; }

        public event System.EventHandler ActiveEditorChanged;

        internal void UpdateSize()
        {
            // Does nothing until at least one editor tab exists.
            if (_filterEditorTabs == null || ((System.Collections.ArrayList)_filterEditorTabs.Items).Count == 0)
                return;

            _filterEditorTabs.LayoutItems();

            int width = 0;
            int height = 0;

            foreach (global::FilterRadioButton button in (System.Collections.ArrayList)_filterEditorTabs.Items)
            {
                // The height is the tallest editor plus the tab strip's preferred height, and the
                // width is the wider of the widest editor and the tab strip. For example, editors
                // of 150x220 and 150x270 with a strip preferring 140x24 give 150x294.
                height = System.Math.Max(height, button.HostControl.Height);
                width = System.Math.Max(width, button.HostControl.Width);
            }

            _defaultSize.Height = height + _filterEditorTabs.PreferredSize.Height;
            _defaultSize.Width = System.Math.Max(width, _filterEditorTabs.PreferredSize.Width);

            // The size is also kept in _defaultSize, which DefaultSize returns.
            Size = _defaultSize;
        }

        protected override System.Drawing.Size DefaultSize
        {
            get
            {
                return _defaultSize;
            }
        }

        internal void UpdateHotkeyPrefix(System.Drawing.Text.HotkeyPrefix hotkeyPrefix)
        {
            // Only the tab strip and the conditional editor get the new prefix; the value editor
            // is not touched.
            _filterEditorTabs.SetHotkeyPrefix(hotkeyPrefix);
            ConditionFilterEditor.EditorElement.HotkeyPrefix = hotkeyPrefix;
        }

        internal void ApplyStyle(global::StyleSheet styleSet, global::StyleManager colorSet)
        {
            _filterEditorTabs.ApplyTheme(styleSet, colorSet);
            ConditionFilterEditor.ApplyStyle(styleSet, colorSet);
            ValueFilterEditor.ApplyStyle(styleSet, colorSet);

            // Styling can change the editors' widths (the conditional editor resets its width to
            // its minimum), so the size is recomputed afterwards.
            UpdateSize();
        }

        internal void ApplyTheme(object theme)
        {
            ConditionFilterEditor.ApplyTheme(theme);
            ValueFilterEditor.ApplyTheme(theme);
            UpdateSize();
        }
    }
}
