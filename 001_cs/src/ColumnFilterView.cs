/*
 * Shows a horizontal row of FilterRadioButton items, one per column filter editor, and keeps one
 * of them selected. AddFilter appends an item and calls LayoutItems, which measures every item's
 * text and stores the view size in _size; DefaultSize and GetPreferredSize both return _size.
 * SelectedIndex is the shared state: focus entry and key handling read or move it, and its setter
 * checks the matching radio button. ApplyTheme and SetHotkeyPrefix push style and mnemonic
 * settings down to every item; FlexGrid is only stored and returned here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
internal class ColumnFilterView : C1.Framework.XViewLight
{
	/// <summary>
	/// Row panel assigned to Element; its Children are the items, and the casts in this class treat
	/// each child as a FilterRadioButton.
	/// </summary>
	private readonly C1.Framework.RowPanel _panel;

	private int _selectedIndex;

	/// <summary>
	/// Starts at 150 by 40 until LayoutItems measures the items; GetPreferredSize returns it
	/// whatever size is proposed.
	/// </summary>
	private Size _size = new Size(150, 40);

	private C1.Win.FlexGrid.C1FlexGridBase _flexGrid;

	public ColumnFilterView()
	{
		_panel = new C1.Framework.RowPanel(new C1.Framework.Style());
		this._panel.AutoHeight = true;
		this._panel.AutoWidth = true;
		this._panel.AutoHeight = true;
		Element = this._panel;
		HandleElementFocus = true;
		Element.ShowFocusRectangle = true;
	}

	/// <summary>
	/// Hands focus from the view to the child at SelectedIndex, so focus lands on the checked item;
	/// base is not called.
	/// </summary>
	protected override void OnGotFocus(EventArgs e)
	{
		base.Element.Children[SelectedIndex].Focus();
	}

	protected override void OnKeyDown(KeyEventArgs e)
	{
		// Tab moves one item forward and Shift+Tab one back; past either end the key stays
		// unhandled and reaches base.OnKeyDown, so focus can leave the view.
		if (e.KeyCode == Keys.Tab)
		{
			var index = SelectedIndex;
			if ((Control.ModifierKeys & Keys.Shift) == 0)
			{
				index += 1;
			}
			else
			{
				index -= 1;
			}
			if (index >= 0 && index < _panel.Children.Count)
			{
				SelectedIndex = index;
				e.Handled = true;
				return;
			}
		}
		// Right and Left need no range check because the SelectedIndex setter clamps; Right on the
		// last item leaves the index unchanged.
		if (e.KeyCode == Keys.Right)
		{
			SelectedIndex += 1;
			e.Handled = true;
			return;
		}
		if (e.KeyCode == Keys.Left)
		{
			SelectedIndex -= 1;
			e.Handled = true;
			return;
		}
		// Up and Down pass focus to the host control of the selected item.
		if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
		{
			((FilterRadioButton)_panel.Children[_selectedIndex]).HostControl.Focus();
			e.Handled = true;
			return;
		}
		base.OnKeyDown(e);
	}

	/// <summary>
	/// Reporting the arrow keys as input keys makes Windows Forms deliver them to OnKeyDown instead
	/// of using them to move focus between controls.
	/// </summary>
	protected override bool IsInputKey(Keys keyData)
	{
		switch (keyData)
		{
		case Keys.Left:
		case Keys.Up:
		case Keys.Right:
		case Keys.Down:
			return true;
		default:
			return base.IsInputKey(keyData);
		}
	}

	internal int SelectedIndex
	{
		get
		{
			return _selectedIndex;
		}
		set
		{
			// Clamps into range: with three items, 5 becomes 2 and -1 becomes 0. Setting the
			// current index again does nothing; otherwise the item at the new index is checked.
			if (value < 0)
			{
				value = 0;
			}
			if (value >= _panel.Children.Count)
			{
				value = _panel.Children.Count - 1;
			}
			if (_selectedIndex == value)
			{
				return;
			}
			_selectedIndex = value;
			((FilterRadioButton)_panel.Children[_selectedIndex]).Checked = true;
		}
	}

	internal C1.Win.FlexGrid.C1FlexGridBase FlexGrid
	{
		get
		{
			return _flexGrid;
		}
		set
		{
			_flexGrid = value;
		}
	}

	public void AddFilter(C1.Win.FlexGrid.ColumnFilterEditor editor, Control hostControl)
	{
		var item = new FilterRadioButton(editor, hostControl, this);
		this._panel.Children.Add(item);
		LayoutItems();
	}

	public C1.Framework.ElementList Items
	{
		get
		{
			return _panel.Children;
		}
	}

	protected override void OnLayout(LayoutEventArgs e)
	{
		base.OnLayout(e);
		if (Parent != null)
		{
			this._panel.Width = Parent.Width;
		}
		// Returning on zero items keeps the division below from dividing by zero.
		if (Items.Count == 0)
		{
			return;
		}
		// Integer division spreads the view width evenly: a width of 301 over 3 items gives each
		// 100.
		var w = Width / Items.Count;
		foreach (var c in this._panel.Children)
		{
			((FilterRadioButton)c).Width = w;
		}
	}

	protected override Size DefaultSize
	{
		get
		{
			return _size;
		}
	}

	public override Size GetPreferredSize(Size p)
	{
		return _size;
	}

	/// <summary>
	/// Measures every item with a graphics context from this control, widens all items to the
	/// widest text plus the child padding width, and sets _size and Size from the totals; the first
	/// child's Style stands for all children, and a null Style counts as zero.
	/// </summary>
	internal void LayoutItems()
	{
		if (Items.Count == 0)
		{
			return;
		}
		using (var graphics = CreateGraphics())
		{
			int pw, cw, sw, ph, cmh, sh;
			pw = _panel.Style.Padding.Width * Items.Count;
			cw = _panel.Children[0].Style != null ? _panel.Children[0].Style.Padding.Width : 0;
			sw = _panel.Style.Padding.Height;
			if (_panel.Children[0].Style != null)
			{
				sw += _panel.Children[0].Style.Margins.Height;
			}
			ph = _panel.Children[0].Style != null ? _panel.Children[0].Style.Padding.Height : 0;
			cmh = sh = 0;
			foreach (FilterRadioButton c in this._panel.Children)
			{
				var size = c.Measure(graphics, c.Text);
				cmh = Math.Max(cmh, size.Width);
				sh = Math.Max(sh, size.Height);
			}
			foreach (FilterRadioButton c in this._panel.Children)
			{
				c.Width = cmh + cw;
			}
			// With two items, widest text 60, child padding height 6 and panel padding width 8: pw
			// is 16, so the width is (60 + 6) * 2 + 16 = 148.
			_size.Width = (cmh + ph) * Items.Count + pw;
			_size.Height = sh + ph + sw;
			Size = _size;
		}
	}

	/// <summary>
	/// Starts from the sheet's TabArea style, takes the manager's font, and lets CopyStyle bring in
	/// the manager's colors plus any non-empty spacing; the merged sheet style becomes the panel
	/// style before each item styles itself.
	/// </summary>
	public void ApplyTheme(StyleSheet styleSheet, StyleManager styleManager)
	{
		var orgStyle = styleSheet.GetStyle("TabArea");
		var style = styleManager.GetStyle("TabArea");
		orgStyle.Font = style.Font;
		CopyStyle(orgStyle, style);
		this._panel.Style = orgStyle;
		foreach (var c in this._panel.Children)
		{
			((FilterRadioButton)c).ApplyStyleSet(styleSheet, styleManager);
		}
	}

	/// <summary>
	/// Brush and colors are copied unconditionally; padding, margins, corners, border and border
	/// edges are copied only when the source value isn't empty, so dst keeps its own values
	/// otherwise.
	/// </summary>
	private static void CopyStyle(C1.Framework.Style dst, C1.Framework.Style src)
	{
		dst.BackBrush = src.BackBrush;
		dst.ForeColor = src.ForeColor;
		dst.BorderColor = src.BorderColor;
		if (src.Padding != C1.Framework.Thickness.Empty)
		{
			dst.Padding = src.Padding;
		}
		if (src.Margins != C1.Framework.Thickness.Empty)
		{
			dst.Margins = src.Margins;
		}
		if (src.Corners != C1.Framework.Corners.Empty)
		{
			dst.Corners = src.Corners;
		}
		if (src.Border != C1.Framework.Thickness.Empty)
		{
			dst.Border = src.Border;
		}
		if (!src.BorderEdges.IsEmpty)
		{
			dst.BorderEdges = src.BorderEdges;
		}
	}

	/// <summary>
	/// Searches Element for a child whose mnemonic matches c; returning false when none matches
	/// leaves the character to the form's usual mnemonic processing.
	/// </summary>
	protected override bool ProcessMnemonic(char c)
	{
		var element = C1.Framework.Element.FindMnemonic(Element, c);
		if (element == null)
		{
			return false;
		}
		return element.HandleMnemonic();
	}

	internal void SetHotkeyPrefix(System.Drawing.Text.HotkeyPrefix p)
	{
		foreach (var c in _panel.Children)
		{
			((FilterRadioButton)c).HotkeyPrefix = p;
		}
	}
}
