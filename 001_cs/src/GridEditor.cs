/*
 * GridEditorTextBox is a multiline text box used to edit grid cells. It serves both editor
 * interfaces by forwarding to the same private methods, so the grid gets the same behaviour
 * through either one. Its static KeyDownFinishEdit decides whether a key press ends editing, and
 * EditorAdapter reuses it for any TextBoxBase. EditorAdapter wraps any Control. If the control
 * implements IEmbeddedEditor, calls go straight to it. Otherwise the C1Editor* methods are looked
 * up by reflection once, in the constructor, and each call tries the found method, ignores any
 * exception, and falls back to a default based on the control's type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using C1.Win;
using C1.Win.FlexGrid;

namespace C1.Win.FlexGrid
{

    #region GridEditorTextBox

    internal class GridEditorTextBox : AlignedTextBox, IEmbeddedEditor, IC1EmbeddedEditor
    {
        /// <summary>
        /// Owning grid, read in Initialize for the cell editor's current row and column and for
        /// that cell's display rectangle.
        /// </summary>
        C1FlexGridBase          _view;
        /// <summary>
        /// Key code from the latest OnKeyDown, read in OnKeyPress to tell the keypad decimal key
        /// apart from other keys that produce '.'.
        /// </summary>
        Keys                    _lastKey;
        /// <summary>
        /// Width subtracted from the bounds in UpdateBounds. Initialize resets it to zero and sets
        /// it only when GetShowButtonMode returns Failed.
        /// </summary>
        int                     _btnWidth;

        internal GridEditorTextBox(C1FlexGridBase view)
        {
            _view = view;
        }

        #region IEmbeddedEditor implementation
        void IEmbeddedEditor.Initialize(object value, IDictionary atts)
        {
            Initialize(value, atts);
        }

        object IEmbeddedEditor.GetValue()
        {
            return GetMaskedText();
        }

        bool IEmbeddedEditor.IsValueValid()
        {
            return HasCustomText();
        }

        void IEmbeddedEditor.UpdateBounds(Rectangle rc)
        {
            UpdateBounds(rc);
        }

        bool IEmbeddedEditor.HandleFinishEdit(System.Windows.Forms.KeyEventArgs e)
        {
            return KeyDownFinishEdit(this, e);
        }

        /// <summary>
        /// The format is ignored, and C1EditorFormat ignores its mask as well.
        /// </summary>
        void IEmbeddedEditor.SetFormat(string format)
        {
        }

        UITypeEditorEditStyle IEmbeddedEditor.GetEditStyle()
        {
            return UITypeEditorEditStyle.None;
        }

        #endregion

        #region IC1EmbeddedEditor

        void IC1EmbeddedEditor.C1EditorInitialize(object value, IDictionary atts)
        {
            Initialize(value, atts);
        }

        object IC1EmbeddedEditor.C1EditorGetValue()
        {
            return GetMaskedText();
        }

        bool IC1EmbeddedEditor.C1EditorValueIsValid()
        {
            return HasCustomText();
        }

        void IC1EmbeddedEditor.C1EditorUpdateBounds(Rectangle rc)
        {
            UpdateBounds(rc);
        }

        bool IC1EmbeddedEditor.C1EditorKeyDownFinishEdit(KeyEventArgs e)
        {
            return KeyDownFinishEdit(this, e);
        }

        string IC1EmbeddedEditor.C1EditorFormat(object value, string mask)
        {
            return value.ToString();
        }

        UITypeEditorEditStyle IC1EmbeddedEditor.C1EditorGetStyle()
        {
            return UITypeEditorEditStyle.None;
        }
        #endregion

        #region Static
        /// <summary>
        /// Shared default used when the attributes hold no Margins entry.
        /// </summary>
        static Margins _emptyMargins = new Margins(0, 0, 0, 0);

        /// <summary>
        /// Win32 edit-control messages: EM_GETLINECOUNT returns the number of lines, and
        /// EM_LINEFROMCHAR returns the zero-based line holding a character index.
        /// </summary>
        const int EM_GETLINECOUNT = 0xBA;
        const int EM_LINEFROMCHAR = 0xC9;

        /// <summary>
        /// Returns true when the key should end editing and false to let the text box handle it.
        /// Escape is also marked handled.
        /// </summary>
        internal static bool KeyDownFinishEdit(TextBoxBase ctl, KeyEventArgs e)
        {
            int len, pos, start, length;
            bool shift = ((e.Modifiers & Keys.Shift) != 0);
            Keys key = e.KeyCode;

            // adjust key value for RightToLeft text boxes
            if (ctl.RightToLeft == RightToLeft.Yes)
            {
                // adjust key by swapping left and right arrow keys
                switch (e.KeyCode)
                {
                    // After the swap, the checks below can treat Left as moving toward position 0
                    // in either reading direction.
                    case Keys.Right: key = Keys.Left; break;
                    case Keys.Left: key = Keys.Right; break;
                }
            }

            // test keys
            switch (key)
            {
                // finish editing on movement, paging keys
                case Keys.Tab:
                case Keys.Next:
                case Keys.Prior:
                    return true;

                // return: finish if no modifier keys were pressed
                case Keys.Return:
                    // With Shift, Ctrl or Alt held, Return does not finish, which leaves
                    // Alt+Return free to insert a line break in OnKeyDown.
                    return e.Modifiers == Keys.None;

                // escape: cancel edit
                case Keys.Escape:
                    e.Handled = true;
                    return true;

                // arrow keys: finish editing only when appropriate
                case Keys.Left:
                case Keys.Right:

                    // get text position(start) and selection length
                    start = ctl.SelectionStart;
                    length = ctl.SelectionLength;

                    // finish editing
                    if (!shift)
                    {
                        // everything hilited, text too short for navigation
                        if (length >= ctl.TextLength) return true;

                        // left arrow at zero position
                        if (key == Keys.Left && start == 0 && length == 0) return true;

                        // right arrow at the end
                        if (key == Keys.Right && start >= ctl.TextLength) return true;
                    }
                    // With Shift held, arrows never finish; they only extend the selection.
                    break;

                // up and down keys: finish at top or bottom lines
                case Keys.Up:
                case Keys.Down:

                    // get number of lines, current line number
                    len = C1.Util.Win.Win32.SendMessage(ctl.Handle, EM_GETLINECOUNT, IntPtr.Zero, IntPtr.Zero);
                    pos = C1.Util.Win.Win32.SendMessage(ctl.Handle, EM_LINEFROMCHAR, (IntPtr)ctl.SelectionStart, IntPtr.Zero);

                    // finish editing
                    return (key == Keys.Up) ? pos == 0 && !shift : pos >= len - 1 && !shift;
            }
            
            // regular behavior: don't finish
            return false;
        }
        #endregion

        #region Public

        // override for multi-line text boxes
        /// <summary>
        /// raises the KeyDown event
        /// </summary>
        /// <param name="e">Information about the event properties</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // remember last key pressed
            _lastKey = e.KeyCode;

            // call base class
            base.OnKeyDown(e);
            // If the base class or a handler already handled the key, the Alt+Return insertion is
            // skipped.
            if (e.Handled) return;

            // allow multiline in textbox using Alt-Enter
            if (e.KeyCode == Keys.Return && e.Alt)
            {
                // Inserts CRLF in place of the selection. Multiline is always on, so the line
                // break is kept.
                SelectedText = "\r\n";
                e.Handled = true;
            }
        }
        /// <summary>
        /// raises the KeyPress event
        /// </summary>
        /// <param name="e">Information about the event properties</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // avoid complete selection on multiline text boxes
            if (e.KeyChar == '\r' && Control.ModifierKeys == Keys.None)
            {
                // Handled before the base class runs, so a bare Enter never reaches the text. Line
                // breaks come only from Alt+Return.
                e.Handled = true;
                return;
            }

            // call base class
            base.OnKeyPress(e);
            if (e.Handled) return;

            // insert decimal point only if there is room to do so
            if (e.KeyChar == '.' && _lastKey == Keys.Decimal)
            {
                // Replaces the keypad '.' with the current culture's separator; where that
                // separator is ',', the keypad types ','. If neither condition holds, the event
                // stays unhandled.
                if (SelectionLength > 1 || TextLength < MaxLength)
                {
                    e.Handled = true;
                    SelectedText = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                }
            }
        }
        /// <summary>
        /// Determines whether the specified key is a regular input key.
        /// </summary>
        /// <param name="keyData">The key to check.</param>
        protected override bool IsInputKey(Keys keyData)
        {
            // Every key counts as an input key, so Tab, the arrows and Return reach OnKeyDown and
            // KeyDownFinishEdit instead of being taken for form navigation.
            return true;
        }
        /// <summary>
        /// raises the VisibleChanged event
        /// </summary>
        /// <param name="e">Information about the event properties</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }
        /// <summary>
        /// raises the TextChanged event
        /// </summary>
        /// <param name="e">Information about the event properties</param>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
        }
        /// <summary>
        /// initializes the TextBox
        /// </summary>
        /// <param name="value">Specifies the initial value</param>
        /// <param name="atts">Specifies a collection of attributes used to initialize the editor.</param>
        void Initialize(object value, IDictionary atts)
        {
            // get button width to discount it from bounds passed on Paint
            _btnWidth = 0;
            // The cell editor must already be placed on the cell being edited before Initialize
            // runs.
            int r = _view.cellEditor.Row, c = _view.cellEditor.Col;
            // When the mode is Failed, the whole width of the cell's display rectangle, converted
            // to editor coordinates, is stored as the button width.
            if (_view.CellEditorHelper.GetShowButtonMode(r, c) == ItemState.Failed)
            {
                Rectangle rc = _view.GetCellRectDisplay(r, c);
                rc = _view.cellEditor.DisplayBoundsToEditor(rc);
                _btnWidth = rc.Width;
            }
            
            // always multiline, for extended editing experience
            AutoSize = false;
            // Multiline is needed for the Alt+Return line breaks and for the Up/Down line tests in
            // KeyDownFinishEdit.
            Multiline = true;

            // provide default border, attributes, final size
            BorderStyle = BorderStyle.None;
            CharacterCasing = CharacterCasing.Normal;
            MaxLength = 32767;
            // Each attribute falls back to the Parent's value, so Parent must be set before
            // Initialize is called.
            Font = (Font)EditorAdapter.GetAttribute(atts, "Font", Parent.Font);
            BackColor = (Color)EditorAdapter.GetAttribute(atts, "BackColor", Parent.BackColor);
            ForeColor = (Color)EditorAdapter.GetAttribute(atts, "ForeColor", Parent.ForeColor);
            TextMargins = (Margins)EditorAdapter.GetAttribute(atts, "Margins", _emptyMargins);
            WordWrap = (bool)EditorAdapter.GetAttribute(atts, "WordWrap", true);
            TextAlignment = (ContentAlignment)EditorAdapter.GetAttribute(atts, "ContentAlignment", ContentAlignment.MiddleLeft);

            // always accept tab
            AcceptsTab = true;
            // The mask is cleared before Text is assigned and applied again only afterwards, so
            // the old mask does not act on the new text.
            MaskValue = null;

            // initialize text value
            if (value == null)
            {
                Text = string.Empty;
            }
            else
            {
                if (value is double || value is float)
                {
                    // The "r" round-trip format keeps full precision. For example, 1.0/3 is shown
                    // as 0.3333333333333333 and not as a shortened value, and the current
                    // culture's decimal separator is used.
                    Text = ((IFormattable)value).ToString("r", CultureInfo.CurrentCulture);
                }
                else
                {
                    Text = string.Empty;
                    Text = value.ToString();
                }
            }
                    
            // This call ensures that RightToLeft is only on for edit fields
            // where the cell text is not numeric.
            MaskValue = (string)EditorAdapter.GetAttribute(atts, "EditMask", null);
            // The value is reset to Inherit so it follows the parent. When that yields Yes and the
            // text is numeric, it is forced to No and Left/Right alignment is swapped, so the
            // number reads left to right but stays on the mirrored side.
            RightToLeft = RightToLeft.Inherit;
            if (RightToLeft == RightToLeft.Yes)
            {
                if (Util.Types.IsNumeric(this.Text))
                {
                    RightToLeft = RightToLeft.No;
                    switch (TextAlign)
                    {
                        case HorizontalAlignment.Left: TextAlign = HorizontalAlignment.Right; break;
                        case HorizontalAlignment.Right: TextAlign = HorizontalAlignment.Left; break;
                    }
                }
            }
        }

        // make sure we have a button's height
        void UpdateBounds(Rectangle rc)
        {
            // The button width is removed from the right of the area, and the height is raised to
            // at least DefaultSize.Height; for example, a 14-pixel cell with a default height of
            // 20 gets 20.
            rc.Width -= _btnWidth;
            if (rc.Height < DefaultSize.Height)
            {
                rc.Height = DefaultSize.Height;
            }
            // The assignment is skipped when the bounds already match.
            if (Bounds != rc)
            {
                Bounds = rc;
            }
        }

        #endregion
    }
    #endregion
}

#region Editor adapter

internal class EditorAdapter : IEmbeddedEditor, IC1EmbeddedEditor
{
    /// <summary>
    /// _ce is set only when the control itself implements IEmbeddedEditor. In that case no
    /// reflection lookups are made and all MethodInfo fields stay null.
    /// </summary>
    private readonly Control _c;
    private readonly IEmbeddedEditor _ce;
    /// <summary>
    /// Each field is null when the method is missing or has the wrong return type, and its caller
    /// then uses the fallback.
    /// </summary>
    private MethodInfo _isInit_, _gVal_, _gSty_, _vVal_, _uBounds_, _keyFinish_, _sFormat_;

    internal EditorAdapter(Control c)
    {
        _c = c;
        IEmbeddedEditor ce = _c as IEmbeddedEditor;
        if (ce != null)
        {
            _ce = ce;
        }
        else
        {
            // Methods are matched by name and exact parameter types. The empty _gVal_Type array
            // matches parameterless methods.
            _isInit_ = GetEmbeddedEditorMethod("C1EditorInitialize", typeof(void), _isIG_Type);
            _gVal_ = GetEmbeddedEditorMethod("C1EditorGetValue", typeof(object), _gVal_Type);
            _gSty_ = GetEmbeddedEditorMethod("C1EditorGetStyle", typeof(UITypeEditorEditStyle), _gVal_Type);
            _vVal_ = GetEmbeddedEditorMethod("C1EditorValueIsValid", typeof(bool), _gVal_Type);
            _uBounds_ = GetEmbeddedEditorMethod("C1EditorUpdateBounds", typeof(void), _uBounds_Type);
            _keyFinish_ = GetEmbeddedEditorMethod("C1EditorKeyDownFinishEdit", typeof(bool), _keyFinish_Type);
            _sFormat_ = GetEmbeddedEditorMethod("C1EditorFormat", typeof(string), _sFormat_Type);
        }
    }

    #region IC1EmbeddedEditor
    public void C1EditorInitialize(object value, IDictionary atts)
    {
        if (_ce != null)
        {
            _ce.Initialize(value, atts);
            return;
        }

        // Any exception from Invoke, including a TargetInvocationException raised by the editor's
        // own code, is ignored, and control falls through to setting Text.
        if (_isInit_ != null)
        {
            try
            {
                object[] __params = new object[2];
                __params[0] = value;
                __params[1] = atts;
                _isInit_.Invoke(_c, __params);
                return;
            }
            catch (Exception) { }
        }
        // Last resort: Text gets value.ToString(), or an empty string for null, and any failure is
        // ignored.
        try { _c.Text = (value != null) ? value.ToString() : string.Empty; }
        catch (Exception) { }
    }
    public object C1EditorGetValue()
    {
        if (_ce != null)
        {
            return _ce.GetValue();
        }

        if (_gVal_ != null)
        {
            try { return _gVal_.Invoke(_c, (object[])null); }
            catch (Exception) { }
        }
        // Without a working C1EditorGetValue, the value is the control's Text string, whatever the
        // cell's data type.
        return _c.Text;
    }
    public UITypeEditorEditStyle C1EditorGetStyle()
    {
        if (_ce != null)
        {
            return _ce.GetEditStyle();
        }

        if (_gSty_ != null)
        {
            try { return (UITypeEditorEditStyle)_gSty_.Invoke(_c, (object[])null); }
            catch (Exception) { }
        }
        // By default, ComboBox, DateTimePicker and UpDownBase report DropDown and all other
        // controls report None.
        return (_c is ComboBox || _c is DateTimePicker || _c is UpDownBase)
            ? UITypeEditorEditStyle.DropDown
            : UITypeEditorEditStyle.None;
    }
    public bool C1EditorValueIsValid()
    {
        if (_ce != null)
        {
            return _ce.IsValueValid();
        }

        if (_vVal_ != null)
        {
            try { return (bool)_vVal_.Invoke(_c, (object[])null); }
            catch (Exception) { }
        }
        // A control with no validity method always counts as valid.
        return true;
    }
    public void C1EditorUpdateBounds(Rectangle rc)
    {
        if (_ce != null)
        {
            _ce.UpdateBounds(rc);
            return;
        }

        if (_uBounds_ != null)
        {
            try
            {
                object[] param = new object[1];
                param[0] = (object)rc;
                _uBounds_.Invoke(_c, param);
                return;
            }
            catch (Exception) { }
        }
        // The fallback assigns Bounds directly, without GridEditorTextBox's button-width or
        // minimum-height adjustment.
        _c.Bounds = rc;
    }
    public bool C1EditorKeyDownFinishEdit(KeyEventArgs e)
    {
        if (_ce != null)
        {
            return _ce.HandleFinishEdit(e);
        }

        if (_keyFinish_ != null)
        {
            try
            {
                object[] param = new object[1];
                param[0] = (object)e;
                return (bool)_keyFinish_.Invoke(_c, param);
            }
            catch (Exception) { }
        }
        // The fallbacks are tried in order: TextBoxBase, ComboBox and DateTimePicker each get
        // their own rules. Any other control finishes on Tab, PageUp or PageDown, and also on
        // Return even with modifiers held.
        if (_c is TextBoxBase)
        {
            return GridEditorTextBox.KeyDownFinishEdit((TextBoxBase)_c, e);
        }
        if (_c is ComboBox)
        {
            return GridEditorComboBox.KeyDownFinishEdit((ComboBox)_c, e);
        }
        if (_c is DateTimePicker)
        {
            return GridEditorDatePicker.KeyDownFinishEdit((DateTimePicker)_c, e);
        }
        switch (e.KeyCode)
        {
            case Keys.Tab:
            case Keys.Return:
            case Keys.Prior:
            case Keys.Next:
                return true;
            case Keys.Escape:
                e.Handled = true;
                return true;
        }
        return false; // don't finish edit
    }
    public string C1EditorFormat(object value, string mask)
    {
        // This method does not check _ce. When _ce is set, _sFormat_ is null, so the result is
        // value.ToString().
        if (_sFormat_ != null)
        {
            try
            {
                object[] param = new object[2];
                param[0] = value;
                param[1] = mask;
                return (string)_sFormat_.Invoke(_c, param);
            }
            catch (Exception) { }
        }
        return value.ToString();
    }
    #endregion

    private static Type[] _gVal_Type = new Type[0];
    private static Type[] _isIG_Type = new Type[] { typeof(object), typeof(IDictionary) };
    private static Type[] _uBounds_Type = new Type[] { typeof(Rectangle) };
    private static Type[] _keyFinish_Type = new Type[] { typeof(KeyEventArgs) };
    private static Type[] _sFormat_Type = new Type[] { typeof(object), typeof(string) };

    private MethodInfo GetEmbeddedEditorMethod(string name, Type retType, Type[] paramTypes)
    {
        // The public method is looked up first. Failing that, the method is looked up on the
        // IC1EmbeddedEditor interface found by name, which finds explicit implementations such as
        // GridEditorTextBox's; invoking that interface method on _c dispatches to the control's
        // implementation.
        MethodInfo result = _c.GetType().GetMethod(name, paramTypes);
        if (result == null)
        {
            Type t = _c.GetType().GetInterface("IC1EmbeddedEditor");
            if (t != null)
            {
                result = t.GetMethod(name, paramTypes);
            }
            if (result == null)
            {
                return null; // editor doesn't implement interface
            }
        }
        // The return type is not checked for void-declared lookups. Other types must match
        // exactly, so a C1EditorGetValue returning string is rejected because object is required.
        if (retType != typeof(void) && result.ReturnType != retType)
        {
            return null; // wrong return type
        }
        return result;
    }

    internal static object GetAttribute(IDictionary atts, string name, object dflt)
    {
        // A null result, from a missing entry or a stored null, yields dflt.
        object att = atts[name];
        if (att == null)
        {
            return dflt;
        }
        return att;
    }

    #region IEmbeddedEditor implementation
    /// <summary>
    /// The IEmbeddedEditor members forward to their C1Editor* counterparts, so both interfaces
    /// share the same fallback chain.
    /// </summary>
    public void Initialize(object value, IDictionary atts)
    {
        C1EditorInitialize(value, atts);
    }
    public object GetValue()
    {
        return C1EditorGetValue();
    }
    public bool IsValueValid()
    {
        return C1EditorValueIsValid();
    }
    public void UpdateBounds(Rectangle rc)
    {
        C1EditorUpdateBounds(rc);
    }
    public bool HandleFinishEdit(System.Windows.Forms.KeyEventArgs e)
    {
        return C1EditorKeyDownFinishEdit(e);
    }
    /// <summary>
    /// Does nothing; the format is ignored.
    /// </summary>
    public void SetFormat(string format)
    {
    }
    public UITypeEditorEditStyle GetEditStyle()
    {
        return C1EditorGetStyle();
    }
    #endregion
}
#endregion
