/*
 * Wraps a GridConditionFilterEditor element in a light view control and forwards keyboard input,
 * mnemonics, the filter-editor interface calls, hotkey prefix, style and theme to that element.
 * The control's only job is hosting. Its starting size comes from a logical size scaled to the
 * screen's DPI.
 */
namespace C1.Win.FlexGrid
{
    [System.ComponentModel.ToolboxItem(false)]
    public class ConditionFilterEditor : C1.Framework.XViewLight, IC1ColumnFilterEditor
    {
        private GridConditionFilterEditor _conditionFilterEditor;

        public ConditionFilterEditor()
        {
            _conditionFilterEditor = new GridConditionFilterEditor();

            Element = _conditionFilterEditor;
            // 150x270 logical units are scaled to device pixels, so at 192 DPI the editor starts
            // at 300x540.
            Size = DefaultViewSize;
            HandleElementFocus = true;
        }

        /// <summary>
        /// Keys go straight to the element and the base handler is not called, so this control
        /// raises no KeyPress, KeyDown or KeyUp events of its own.
        /// </summary>
        protected override void OnKeyPress(global::System.Windows.Forms.KeyPressEventArgs e)
        {
            _conditionFilterEditor.OnKeyPress(e);
        }

        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            _conditionFilterEditor.OnKeyDown(e);
        }

        protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
        {
            _conditionFilterEditor.OnKeyUp(e);
        }

        void IC1ColumnFilterEditor.Initialize(C1FlexGridBase grid, int columnIndex, IC1ColumnFilter filter)
        {
            ((IC1ColumnFilterEditor)_conditionFilterEditor).Initialize(grid, columnIndex, filter);
        }

        void IC1ColumnFilterEditor.ApplyChanges()
        {
            ((IC1ColumnFilterEditor)_conditionFilterEditor).ApplyChanges();
        }

        bool IC1ColumnFilterEditor.KeepFormOpen
        {
            get { return ((IC1ColumnFilterEditor)_conditionFilterEditor).KeepFormOpen; }
        }

        internal System.Drawing.Size DefaultViewSize
        {
            get { return LogicalToDeviceUnits(new System.Drawing.Size(150, 270)); }
        }

        internal GridConditionFilterEditor EditorElement
        {
            get { return _conditionFilterEditor; }
        }

        protected override bool ProcessMnemonic(char charCode)
        {
            // The element searches its own captions for the mnemonic; a true result tells WinForms
            // the key was handled.
            return _conditionFilterEditor.FindMnemonics(charCode);
        }

        internal void UpdateHotkeyPrefix(System.Drawing.Text.HotkeyPrefix hotkeyPrefix)
        {
            _conditionFilterEditor.HotkeyPrefix = hotkeyPrefix;
        }

        internal void ApplyStyle(global::StyleSheet styleSet, global::StyleManager colorSet)
        {
            _conditionFilterEditor.ApplyStyle(styleSet, colorSet);
            // After styling, the width shrinks or grows to the element's minimum, which the tabbed
            // host then uses when it sizes itself.
            Width = _conditionFilterEditor.GetMinimumWidth();
        }

        internal void ApplyTheme(object theme)
        {
            _conditionFilterEditor.ApplyTheme(theme);
        }
    }
}
