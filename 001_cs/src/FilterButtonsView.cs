/*
 * Shows the Apply, Clear and Cancel buttons in one row panel and exposes them as ButtonElement
 * properties. ApplyStyles styles the three buttons and gives the panel the manager's
 * FilterButtonsArea style, with padding, border and alignment taken from the sheet. LayoutButtons
 * reads that panel style and the button sizes to give the buttons one width and size the view into
 * _size, so it depends on styles already being applied. Focus entry and mnemonic keys are routed
 * to the button elements.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
internal class FilterButtonsView : C1.Framework.XViewLight
{
	private readonly FilterAddButton _btnApplyFilter, _btnClearFilter, _btnCancel;

	private readonly C1.Framework.RowPanel _panel;

	private Size _size = new Size(150, 40);

	/// <summary>
	/// The same Thickness is passed to all three buttons' ApplyStyles, so their spacing matches.
	/// </summary>
	private readonly C1.Framework.Thickness _buttonSpacing = new C1.Framework.Thickness(4, 2);

	public FilterButtonsView(C1.Win.FlexGrid.C1FlexGridBase flexGrid)
	{
		// The ampersands mark the mnemonic characters A, L and C that ProcessMnemonic looks up;
		// TabIndex orders the buttons Apply, Clear, Cancel.
		_btnApplyFilter = new FilterAddButton("&Apply", flexGrid)
		{
			TabIndex = 0
		};
		_btnClearFilter = new FilterAddButton("C&lear", flexGrid)
		{
			TabIndex = 1
		};
		_btnCancel = new FilterAddButton("&Cancel", flexGrid)
		{
			TabIndex = 2
		};
		_btnApplyFilter.AutoHeight = true;
		_btnApplyFilter.AutoWidth = true;
		_btnCancel.AutoHeight = true;
		_btnCancel.AutoWidth = true;
		_btnClearFilter.AutoHeight = true;
		_btnClearFilter.AutoWidth = true;
		this._panel = new C1.Framework.RowPanel(new C1.Framework.Style());
		this._panel.Children.Add(_btnApplyFilter);
		this._panel.Children.Add(_btnClearFilter);
		this._panel.Children.Add(_btnCancel);
		this._panel.AutoWidth = true;
		this._panel.AutoHeight = true;
		Element = this._panel;
		HandleElementFocus = true;
	}

	public void ApplyStyles(StyleSheet styleSheet, StyleManager styleManager)
	{
		_btnApplyFilter.ApplyStyles(styleSheet, styleManager, _buttonSpacing);
		_btnCancel.ApplyStyles(styleSheet, styleManager, _buttonSpacing);
		_btnClearFilter.ApplyStyles(styleSheet, styleManager, _buttonSpacing);
		// Values flow from the sheet into the manager's style, and the manager's style object is
		// what the panel keeps.
		var cstyle = styleSheet.GetStyle("FilterButtonsArea");
		var cstyle2 = styleManager.GetStyle("FilterButtonsArea");
		cstyle2.Padding = cstyle.Padding;
		cstyle2.Border = cstyle.Border;
		cstyle2.HorizontalAlignment = cstyle.HorizontalAlignment;
		cstyle2.VerticalAlignment = cstyle.VerticalAlignment;
		this._panel.Style = cstyle2;
	}

	protected override Size DefaultSize
	{
		get
		{
			return _size;
		}
	}

	internal void LayoutButtons()
	{
		using (var graphics = CreateGraphics())
		{
			_btnApplyFilter.Layout(graphics);
			_btnCancel.Layout(graphics);
			_btnClearFilter.Layout(graphics);
			PerformLayout();
			// w counts the panel padding width three times; h is the larger of the panel padding
			// height and the Apply button's margin height.
			int w = _panel.Style.Padding.Width * 3, h = Math.Max(_panel.Style.Padding.Height, _btnApplyFilter.Style.Margins.Height);
			var s1 = _btnApplyFilter.Size;
			var s2 = _btnCancel.Size;
			var s3 = _btnClearFilter.Size;
			// All three buttons get the widest measured width: widths 50, 60 and 55 with panel
			// padding width 8 give 60 * 3 + 24 = 204.
			var maxw = Math.Max(s1.Width, Math.Max(s2.Width, s3.Width));
			_btnApplyFilter.Width = maxw;
			_btnCancel.Width = maxw;
			_btnClearFilter.Width = maxw;
			_size.Width = maxw * 3 + w;
			_size.Height = Math.Max(s1.Height, Math.Max(s2.Height, s3.Height)) + h;
			Size = _size;
		}
	}

	public C1.Framework.ButtonElement ApplyButton
	{
		get
		{
			return _btnApplyFilter;
		}
	}

	public C1.Framework.ButtonElement ClearButton
	{
		get
		{
			return _btnClearFilter;
		}
	}

	public C1.Framework.ButtonElement CancelButton
	{
		get
		{
			return _btnCancel;
		}
	}

	protected override void OnGotFocus(EventArgs e)
	{
		// A held Shift means focus came backwards, as with Shift+Tab, so Cancel, the last button,
		// takes focus instead of Apply.
		if ((Control.ModifierKeys & Keys.Shift) == 0)
		{
			_btnApplyFilter.Focus();
		}
		else
		{
			_btnCancel.Focus();
		}
	}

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
		_btnApplyFilter.HotkeyPrefix = p;
		_btnCancel.HotkeyPrefix = p;
		_btnClearFilter.HotkeyPrefix = p;
	}
}
