/*
 * Hosts a column filter editor in a borderless drop-down form anchored to a rectangle on the grid,
 * and applies the grid's filters when the form closes with an OK result. Show asks the filter for
 * its editor, initializes and styles it, measures the editor and button strip before docking them
 * into the panel, and then opens the form. Apply, Clear, Enter, Escape, Cancel and losing focus
 * all end in Close. OnFormClosing then calls the grid's ApplyFilters only when DialogResult is OK
 * and the form had been activated, and it repaints the grid in every case.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Shows a form for editing the value conditions of the <see cref="IC1ColumnFilterEditor"/> object for the <see cref="C1.Win.FlexGrid.C1FlexGridBase"/> control.
    /// </summary>
    internal class FilterEditorForm : C1.Framework.DropDownFormBase
    {
        #region Filter Buttons
        /// <summary>
        /// Gets the filter buttons.
        /// </summary>
        /// <value>The filter buttons.</value>
        internal FilterButtonsView FilterButtons { get { return _filterButtons; } }
        #endregion

        #region Construction
        /// <summary>
        /// Constructs a new instance of the FilterEditorFormClass.
        /// </summary>
        /// <param name="owner">The client object that uses this class to display drop-down or popup forms as part of its UI.</param>
        /// <param name="grid"> The owner <see cref="C1.Win.FlexGrid.C1FlexGridBase"/> of the filter editor.</param>
        public FilterEditorForm(C1.Framework.IDropDownOwner owner, C1FlexGrid grid)
            : base(owner)
        {
            // The grid is kept as the owner for styles, right-to-left settings, filter application
            // and repainting.
            _owner = grid;
            InitializeComponent();

            // KeyPreview lets this form's OnKeyDown see Escape, Enter and Alt before the focused
            // editor control does.
            KeyPreview = true;

            _filterButtons = new FilterButtonsView(grid);
            // These handlers are removed again in Dispose.
            _filterButtons.ApplyButton.Click += new EventHandler(_btnApplyFilter_Click);
            _filterButtons.ClearButton.Click += new EventHandler(_btnClearFilter_Click);
            _filterButtons.CancelButton.Click += new EventHandler(_btnCancel_Click);

            PlainBorders = true;
            FormSizingMode = C1.Framework.FormSizingMode.AdjustPosition;
            FormBorderStyle = FormBorderStyle.None;
            Focusable = true;

            // A null theme means neither the theme reader in Show nor the editors' ApplyTheme
            // calls are used.
            _gridTheme = grid.CustomPaintState;
        }

        /// <summary>
        /// Gets the size of the form.
        /// </summary>
        /// <returns></returns>
        protected override Size GetContentSize()
        {
            // Before Show has set an editor, or when the editor is not a control, the current size
            // is returned unchanged.
            if (_editor is Control)
            {
                int w = Math.Max(Width, Math.Max(_editorControlPreferredSize.Width, _filterButtonsPanelPreferredSize.Width));
                // For example, with Height 300, an editor 250 high, buttons 40 high and a panel
                // vertical padding of 8, the sum is 250 + 40 + 16 = 306, so h is 306.
                int h = Math.Max(Height, _editorControlPreferredSize.Height + _filterButtonsPanelPreferredSize.Height + 2 * _panel.Padding.Vertical);
                // Setting MinimumSize keeps the form from shrinking below the measured content
                // later.
                MinimumSize = new Size(w, h);

                return new Size(w, h);
            }
            else
                return Size;
        }

        /// <summary>
        /// Applies the style.
        /// </summary>
        /// <param name="style">The style.</param>
        public override void ApplyStyle(C1.Win.Themes.BaseStyle style, int dpi)
        {
            
        }

        #region ** ApplyStyle
        /// <summary>
        /// Styles the form from the grid's FilterEditor cell style and passes the same style
        /// sources to the buttons and to the editor. The editor is matched by concrete type, and
        /// only the first matching type is styled.
        /// </summary>
        internal void ApplyStyle()
        {
            _owner.ScrollTrackEnabled.ApplyCellStyle(_owner.Styles.FilterEditor, false);
            C1.Framework.Style style = _owner.ScrollTrackEnabled.GetStyle("Form");
            BorderColor = style.BorderColor;
            // A back color that is not fully opaque is ignored, so the form keeps its current
            // background.
            if (style.BackColor.A == 255)
                BackColor = style.BackColor;
            Font = style.Font;
            Corners = style.Corners;
            Padding = style.Padding;
            _filterButtons.ApplyStyles(_owner.ScrollTipsEnabled, _owner.ScrollTrackEnabled);

            ColumnFilterEditor columnFilterEditor = _editor as ColumnFilterEditor;
            if (columnFilterEditor != null)
            {
                columnFilterEditor.ApplyStyle(_owner.ScrollTipsEnabled, _owner.ScrollTrackEnabled);
                if (_gridTheme != null)
                    columnFilterEditor.ApplyTheme(_gridTheme);
                return;
            }
            ConditionFilterEditor conditionFilterEditor = _editor as ConditionFilterEditor;
            if (conditionFilterEditor != null)
            {
                conditionFilterEditor.ApplyStyle(_owner.ScrollTipsEnabled, _owner.ScrollTrackEnabled);
                if (_gridTheme != null)
                    conditionFilterEditor.ApplyTheme(_gridTheme);
                return;
            }
            ValueFilterEditor valueFilterEditor = _editor as ValueFilterEditor;
            if (valueFilterEditor != null)
            {
                valueFilterEditor.ApplyStyle(_owner.ScrollTipsEnabled, _owner.ScrollTrackEnabled);
                if (_gridTheme != null)
                    valueFilterEditor.ApplyTheme(_gridTheme);
                return;
            }
        }
        #endregion

        /// <summary>
        /// Gets the owner bounds.
        /// </summary>
        /// <returns></returns>
        protected override Rectangle GetOwnerBounds()
        {
            // The base drop-down logic positions the form from this rectangle, which is the opener
            // bounds saved by Show.
            return _bounds;
        }

        #endregion

        #region Show Form
        /// <summary>
        /// Gets a value indicating whether form closed.
        /// </summary>
        internal bool IsClosed { get; private set; } = true;

        /// <summary>
		/// Opens the dropdown showing a ValueFilterEditor or ConditionFilterEditor on it according 
		/// to the type of <paramref name="filter"/>.
		/// The return value can be used by caller to apply the filter to the column.
		/// </summary>
		/// <param name="columnIndex">The index of the column.</param>
		/// <param name="rc">The bounds of the opener.</param>
		/// <param name="filter">The filter that represents the value filter or condition filter information</param>
		/// <returns>Cancel if the filter has no editor, otherwise OK.</returns>
		public DialogResult Show(int columnIndex, Rectangle rc, IC1ColumnFilter filter)
        {
            // The bounds are stored first because opening the form reads them through
            // GetOwnerBounds.
            _bounds = rc;

            RightToLeft = _owner.RightToLeft;
            RightToLeftLayout = RightToLeft == RightToLeft.Yes;

            // The button captions are localized for the grid's language on every Show, so a change
            // of grid language shows up the next time the form opens.
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Localization.Strings), _filterButtons, typeof(FilterEditorForm), Localization.Strings.GetCultureForLanguage(_owner));

            _filter = filter;
            _editor = filter.GetEditor();
            // When a filter has no editor, the form is not opened and Cancel tells the caller
            // there is nothing to apply.
            if (_editor == null)
                return DialogResult.Cancel;

            // The editor must be initialized for the column and filter before it is themed, styled
            // and measured.
            _editor.Initialize(_owner, columnIndex, filter);
            var ctlEditor = _editor as Control;

            if (_gridTheme != null)
            {
                var vEv = new ReflectiveThemeReader(_gridTheme);
                vEv.ApplyThemeToControlTree(this);
                vEv.ApplyThemeToControlTree(ctlEditor);
            }

            ApplyStyle();

            _filterButtons.LayoutButtons();
            // Both preferred sizes are read before docking, because Fill and Bottom docking would
            // resize the controls. GetContentSize uses these sizes.
            _filterButtonsPanelPreferredSize = _filterButtons.Size;
            ctlEditor.PerformLayout();
            _editorControlPreferredSize = ctlEditor.Size;

            ctlEditor.Dock = DockStyle.Fill;
            _panel.Controls.Add(ctlEditor);
            // WinForms docks later-added controls first, so adding the bottom-docked buttons after
            // the filled editor leaves the editor only the space above them.
            _filterButtons.Dock = DockStyle.Bottom;
            _panel.Controls.Add(_filterButtons);

            OpenForm();

            ((Control)_editor).Focus();
            return DialogResult.OK;
        }

        private Rectangle _bounds;
        #endregion

        #region Window Messages
        protected override void OnFontChanged(EventArgs e)
        {
            // The buttons get the form's font explicitly, so a font from ApplyStyle reaches them.
            _filterButtons.Font = Font;
            base.OnFontChanged(e);
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            // Activation marks the form as open, which OnFormClosing requires before it applies
            // filters.
            IsClosed = false;
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);

            // Pressing the middle mouse button, an editor that asks to stay open, or a
            // right-to-left layout change in progress each keep the form open.
            if (!_editor.KeepFormOpen && _closeOnDeactivation && MouseButtons != MouseButtons.Middle)
            {
                // Close is posted with BeginInvoke, so it runs after the deactivation message has
                // been handled.
                BeginInvoke(new Action(() => Close()));
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            // Apply and Clear set DialogResult to OK, while Cancel sets it to Cancel. The form
            // also has to have been activated and not yet closed.
            if (!e.Cancel && DialogResult == DialogResult.OK && !IsClosed)
            {
                _owner.ApplyFilters();
            }

            // The grid is repainted whether or not filters were applied.
            _owner.Invalidate();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            IsClosed = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Handled)
                return;

            switch (e.KeyCode)
            {
                case Keys.Escape:
                    Close();
                    break;

                case Keys.Enter:
                    // Enter takes the same path as the Apply button, including validation.
                    _btnApplyFilter_Click(this, EventArgs.Empty);
                    break;

                case Keys.Menu:
                    // Pressing Alt turns on hotkey underlines in the buttons and the editor.
                    UpdateEditorsHotKeyPrefix(HotkeyPrefix.Show);
                    break;
            }
        }

        /// <summary>
        /// Arrow keys are reported as input keys, so they reach key handling instead of moving
        /// focus between controls.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
             switch (keyData)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }

            return base.IsInputKey(keyData);
        }

        protected override void OnRightToLeftLayoutChanged(EventArgs e)
        {
            // The flag is cleared during the base call, so OnDeactivate does not close the form
            // while the layout change is processed.
            _closeOnDeactivation = false;
            base.OnRightToLeftLayoutChanged(e);
            _closeOnDeactivation = true;
        }
        #endregion

        #region Button Event Handlers
        private void _btnApplyFilter_Click(object sender, EventArgs e)
        {
            // When validation of the focused control fails, the form stays open and nothing is
            // applied.
            if (Validate())
            {
                // The editor first writes its changes into the filter, and the OK result then
                // makes OnFormClosing apply filters on the grid.
                _editor.ApplyChanges();
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void _btnClearFilter_Click(object sender, EventArgs e)
        {
            // The filter is reset, and the OK result still makes the grid apply filters again,
            // which removes this column's filtering.
            _filter.Reset();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void _btnCancel_Click(object sender, EventArgs e)
        {
            // A Cancel result keeps OnFormClosing from applying filters, so edits that were never
            // applied have no effect.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Exposes the base ClosingUp flag.
        /// </summary>
        internal bool IsCancelClosing { get { return ClosingUp; } set { ClosingUp = value; } }
        #endregion

        /// <summary>
        /// Sets visible hotkey prefixes on the buttons and on a column or condition editor. A value
        /// filter editor gets no call here.
        /// </summary>
        private void UpdateEditorsHotKeyPrefix(HotkeyPrefix hotkeyPrefix)
        {
            _filterButtons.SetHotkeyPrefix(HotkeyPrefix.Show);
            var columnFilterEditor = _editor as ColumnFilterEditor;
            if (columnFilterEditor != null)
            {
                columnFilterEditor.UpdateHotkeyPrefix(HotkeyPrefix.Show);
                return;
            }
            var conditionFilterEditor = _editor as ConditionFilterEditor;
            if (conditionFilterEditor != null)
            {
                conditionFilterEditor.UpdateHotkeyPrefix(HotkeyPrefix.Show);
            }
        }

        #region Disposer
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_filterButtons != null)
                {
                    // Removing with new delegate instances works because delegates compare equal
                    // by target and method.
                    _filterButtons.ApplyButton.Click -= new EventHandler(_btnApplyFilter_Click);
                    _filterButtons.ClearButton.Click -= new EventHandler(_btnClearFilter_Click);
                    _filterButtons.CancelButton.Click -= new EventHandler(_btnCancel_Click);
                    _filterButtons.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region IContainer components and InitializeComponent
        private IContainer components;

        private IC1ColumnFilter _filter;
        private IC1ColumnFilterEditor _editor;
        private C1FlexGridBase _owner;
        private Panel _panel;
        private FilterButtonsView _filterButtons;
        private object _gridTheme;
        /// <summary>
        /// The buttons' size, measured in Show after LayoutButtons and before docking.
        /// </summary>
        private System.Drawing.Size _filterButtonsPanelPreferredSize;
        /// <summary>
        /// The editor's size, measured in Show after PerformLayout and before docking.
        /// </summary>
        private System.Drawing.Size _editorControlPreferredSize;
        /// <summary>
        /// Turned off only while a right-to-left layout change runs.
        /// </summary>
        private bool _closeOnDeactivation = true;

        /// <summary>
        /// Builds a panel that fills the form and sets the form's base properties. Manual start
        /// position leaves placement to the drop-down base logic, and MaximumSize caps the form at
        /// 550 by 550.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterEditorForm));
            
            _panel = new Panel();
            SuspendLayout();
            
            //
            // _panel
            //
            _panel.Dock = DockStyle.Fill;
            //
            // FilterEditorForm
            //
            AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSize = true;
            Controls.Add(_panel);

            ClientSize = new System.Drawing.Size(150, 300);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Margin = new Padding(2);
            MaximumSize = new Size(550, 550);
            Name = "FilterEditorForm";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
