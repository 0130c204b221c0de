/*
 * Hosts a GridValueFilterEditor element in a control so it can serve as a column filter editor.
 * The IC1ColumnFilterEditor members, focus, key events, styles and themes are all passed on to
 * that element, which does the real work.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using C1.Framework;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Represents a filter editor based on unique cell values in the column.
    /// </summary>
    [ToolboxItem(false)]
    public class ValueFilterEditor : XViewLight, IC1ColumnFilterEditor
    {
        private GridValueFilterEditor _valueFilterEditor;

        /// <summary>
        /// 150 by 200 logical units scaled to the control's DPI through LogicalToDeviceUnits.
        /// </summary>
        internal Size DefaultViewSize
        {
            get { return LogicalToDeviceUnits(new Size(150, 200)); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueFilterEditor"/> class.
        /// </summary>
        public ValueFilterEditor()
        {
            // The element must exist before it is assigned to Element and the control is sized.
            _valueFilterEditor = new GridValueFilterEditor();
            Element = _valueFilterEditor;
            Size = DefaultViewSize;
            HandleElementFocus = true;
        }

        internal GridValueFilterEditor EditorElement
        {
            get { return _valueFilterEditor; }
        }

        #region ** implement IC1ColumnFilterEditor

        // Common
        void IC1ColumnFilterEditor.Initialize(C1FlexGridBase grid, int columnIndex, IC1ColumnFilter filter)
        {
            ((IC1ColumnFilterEditor)_valueFilterEditor).Initialize(grid, columnIndex, filter);
        }
        void IC1ColumnFilterEditor.ApplyChanges()
        {
            ((IC1ColumnFilterEditor)_valueFilterEditor).ApplyChanges();
        }
        bool IC1ColumnFilterEditor.KeepFormOpen
        {
            get { return ((IC1ColumnFilterEditor)_valueFilterEditor).KeepFormOpen; }
        }

        /// <summary>
        /// Focus is moved to the hosted element, which then receives the key events forwarded
        /// below.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            _valueFilterEditor.Focus();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            _valueFilterEditor.OnKeyPress(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            _valueFilterEditor.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            _valueFilterEditor.OnKeyUp(e);
        }

        /// <summary>
        /// Marking the arrow keys as input keys keeps WinForms from using them to move focus, so
        /// they reach OnKeyDown and the element.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Looks up the element that owns the mnemonic character; returns false when none is found
        /// so normal mnemonic handling goes on.
        /// </summary>
        protected override bool ProcessMnemonic(char charCode)
        {
            var el = C1.Framework.Element.FindMnemonic(Element, charCode);
            if (el != null)
                return el.HandleMnemonic();
            return false;
        }

        #endregion

        internal void ApplyStyle(StyleSheet styleSet, StyleManager colorSet)
        {
            _valueFilterEditor.ApplyStyle(styleSet, colorSet);
        }

        internal void ApplyTheme(object theme)
        {
            _valueFilterEditor.ApplyTheme(theme);
        }
    }
}
