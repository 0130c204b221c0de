/*
 * Adapts any WinForms control so it can act as a value editor in a condition filter. A control
 * that already implements IConditionValueEditor is called directly for values and drop-down state.
 * For other controls, the constructor looks up public instance "Value" and "DroppedDown"
 * properties once by reflection. Reads and writes then use those properties when their types fit,
 * and otherwise fall back to the control's Text, converted to the target type. The wrapped control
 * is hidden as soon as it is wrapped.
 */
using System;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Localization;
using C1.Win.Localization;
using System.Diagnostics.CodeAnalysis;

internal class ConditionValueEditorWrapper:IConditionValueEditor
{
    /// <summary>
    /// Set only when the control implements the interface; CloseDropDown does not use it.
    /// </summary>
    private IConditionValueEditor conditionValueEditor;
    private Type _type;
    private bool hasValueProperty;
    private System.Reflection.PropertyInfo propertyValue;
    private bool hasDroppedDownProperty;
    private System.Reflection.PropertyInfo propertyDroppedDown;
    private Control hostControl;
    public Control HostControl
    {
        get { return this.hostControl; }
        private set { this.hostControl = value; }
    }
	public ConditionValueEditorWrapper(Control control, Type valueType)
	{
        if (control is IConditionValueEditor)
            this.conditionValueEditor = (IConditionValueEditor)control;

        this.HostControl = control;
        this._type = valueType;
        this.propertyValue = this.HostControl.GetType().GetProperty("Value", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

        this.hasValueProperty = this.propertyValue != null;

        this.propertyDroppedDown = this.HostControl.GetType().GetProperty("DroppedDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

        // DroppedDown counts only when it is a bool, which matches the cast in IsDroppedDown.
        this.hasDroppedDownProperty = (this.propertyDroppedDown != null) && this.propertyDroppedDown.PropertyType == typeof(bool);

        this.HostControl.Visible = false;
	}

	#region IConditionValueEditor Members

	public void SetValue(object value)
	{
        if (this.conditionValueEditor != null)
        {
            this.conditionValueEditor.SetValue(value);
            return;
        }

        // The Value property is used only when it is writable and its type equals the target type
        // exactly, for example a DateTime-valued picker for a DateTime column; otherwise the value
        // is written as text, with null becoming an empty string.
        if (this.hasValueProperty && this.propertyValue.CanWrite && this.propertyValue.PropertyType == this._type)
        {
            this.propertyValue.SetValue(this.HostControl, value, null);
            return;
        }

        this.HostControl.Text = value == null ? string.Empty : value.ToString();
    }

	public object GetValue()
	{
        if (this.conditionValueEditor != null)
            return this.conditionValueEditor.GetValue();

        // Any exception from the reflected read or the text conversion is swallowed, and the raw
        // Text is returned instead.
        try
        {
            if (this.hasValueProperty && this.propertyValue.CanRead && this.propertyValue.PropertyType == this._type)
                return this.propertyValue.GetValue(this.HostControl, null);

            return this.ConvertFromText(this.HostControl.Text);
        }
        catch
        {
            return this.HostControl.Text;
        }
    }

	public bool IsDroppedDown
	{
		get
		{
			if (this.conditionValueEditor != null)
                return this.conditionValueEditor.IsDroppedDown;

            // A failing reflected read reports the editor as closed.
            try
            {
                if (this.hasDroppedDownProperty && this.propertyDroppedDown.CanRead)
                    return (bool)this.propertyDroppedDown.GetValue(this.HostControl);

                return false;
            }
            catch
            {
                return false;
            }
        }
	}

	#endregion
    public void CloseDropDown()
    {
        try
        {
            // Writing false to DroppedDown closes the list; if that write throws, the method
            // returns without doing anything else.
            if (this.hasDroppedDownProperty && this.propertyDroppedDown.CanWrite)
            {
                this.propertyDroppedDown.SetValue(HostControl, false);
                return;
            }
        }
        catch { return; }
        
        // Without a writable DroppedDown property, an Escape keystroke is sent to the active
        // window.
        System.Windows.Forms.SendKeys.Send("{ESC}");
    }

    private object ConvertFromText(string str)
    {
        // With no target type, or a target type of object, the text is returned unchanged.
        if (this._type == null || this._type == typeof(object))
            return str;

        // Empty text for a non-string type becomes DBNull rather than a failed conversion.
        if (string.IsNullOrEmpty(str) && this._type != typeof(string))
            return System.DBNull.Value;

        // Enum names are matched case-insensitively; an unknown name throws here, and GetValue
        // then returns the raw text.
        if (this._type.IsEnum)
            return System.Enum.Parse(_type, str, true);

        // Conversion uses the current culture: with an int target, "42" becomes 42, while "abc"
        // fails and is returned as the string "abc".
        try { return System.Convert.ChangeType(str, this._type); }
        catch { }
        return str;
    }
}
