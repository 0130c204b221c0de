/*
 * Provides a drop-down property editor for flags enumerations. EditValue lists every nonzero
 * member of the property's enum type and checks each one whose bits are all set in the current
 * value. It shows the list through the editor service and, once the list closes, joins the checked
 * member names with ", " and converts that text back through the property's converter. The
 * ItemCheck handler rebuilds every check mark from the combined bits, so composite members stay in
 * step with their parts. Escape sets cancelFlag, and EditValue then returns the original value
 * unchanged.
 */
using System;
using System.Text;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel;

/// <summary>
/// Drop-down editor for flags enumerations.
/// </summary>
internal class FlagsEditor : UITypeEditor
{
	private CheckedListBox checkedListBox;
	private IWindowsFormsEditorService _editorService;
	/// <summary>
	/// Guards against re-entry, because SetItemChecked inside the ItemCheck handler raises
	/// ItemCheck again.
	/// </summary>
	private bool _itemsAreChecking;

	/// <summary>
	/// The cancel flag.
	/// </summary>
	private bool cancelFlag;

	/// <summary>
	/// Constructor.
	/// </summary>
	public FlagsEditor()
	{
		this.checkedListBox = new CheckedListBox();
		this.checkedListBox.BorderStyle = BorderStyle.None;
		this.checkedListBox.CheckOnClick = true;
		this.checkedListBox.ThreeDCheckBoxes = false;

        this.checkedListBox.KeyPress += new KeyPressEventHandler(checkedListBox_KeyPress);
        this.checkedListBox.ItemCheck += new ItemCheckEventHandler(checkedListBox_ItemCheck);
	}

	public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
	{
		return UITypeEditorEditStyle.DropDown;
	}

	public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
	{
		_editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

		if (_editorService == null)
		{
			return value;
		}

        checkedListBox.Items.Clear();
        var enumValues = Enum.GetValues(context.PropertyDescriptor.PropertyType);
        foreach (var ev in enumValues)
        {
            // A zero member would always look checked, since (value & 0) == 0, so it is left out;
            // an empty selection becomes "0" instead.
            if ((int)ev == 0)
                continue;
            // With value 5 (1|4), member 4 is checked because 5 & 4 = 4, member 2 is not because 5
            // & 2 = 0, and member 6 is not because 5 & 6 = 4, which is not 6.
            var checkState = (((int)value & (int)ev) == (int)ev) ? CheckState.Checked : CheckState.Unchecked;
            checkedListBox.Items.Add(ev, checkState);
        }

		// The same editor instance and list are reused, so the cancel state must be cleared before
		// each drop-down.
		cancelFlag = false;
		// Blocks until the drop-down closes, through Enter, Escape or losing focus.
		this._editorService.DropDownControl(this.checkedListBox);

		if (!cancelFlag)
		{
            System.Text.StringBuilder strValue = new System.Text.StringBuilder();

            foreach (var item in checkedListBox.CheckedItems)
            {
                if (strValue.Length > 0) strValue.Append(", ");
                strValue.Append(item.ToString());
            }

            // When nothing is checked, "0" is converted, which yields the zero value.
            var strVal = strValue.Length > 0 ? strValue.ToString() : "0";
            value = context.PropertyDescriptor.Converter.ConvertFrom(strVal);
		}

		return value;
	}

    private void checkedListBox_KeyPress(Object sender, KeyPressEventArgs e)
    {
        // close the dropdown when the user has pressed Enter (commit) or Esc (cancel)
        char ch = e.KeyChar;
        switch (ch)
        {
            case (char)(int)Keys.Enter:
                if (_editorService != null)
                    _editorService.CloseDropDown();
                break;
            case (char)(int)Keys.Escape:
                cancelFlag = true;
                if (_editorService != null)
                    _editorService.CloseDropDown();
                break;
        }
    }

    private void checkedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
    {
        if (!_itemsAreChecking)
        {
            _itemsAreChecking = true;
            // Get all checked items except the item being edited, add/remove the item being edited, and set checked state.
            int val = 0;

            for (int i = 0; i < checkedListBox.Items.Count; i++)
            {
                if (i != e.Index && checkedListBox.GetItemChecked(i))
                    val |= (int)checkedListBox.Items[i];
            }
            // With members 1, 2 and 3, checking 3 with nothing else checked gives val 3, so 1 and
            // 2 also become checked. Unchecking 1 while 3 is checked gives (2|3) & ~1 = 2, so 3 is
            // cleared and only 2 stays checked.
            val = (e.NewValue == CheckState.Checked) ? val | (int)checkedListBox.Items[e.Index] : val & ~(int)checkedListBox.Items[e.Index];
            for (int i = 0; i < checkedListBox.Items.Count; i++)
            {
                // A composite member counts as checked only when all of its bits are present in
                // val.
                bool isChecked = ((val & (int)checkedListBox.Items[i]) == (int)checkedListBox.Items[i]);
                checkedListBox.SetItemChecked(i, isChecked);
            }
            _itemsAreChecking = false;
        }
    }
}
