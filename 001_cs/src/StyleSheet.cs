/*
 * Builds and owns a named set of C1.Framework styles for the filter UI's parts: form, tabs, list
 * and dropdown items, buttons, split buttons, text editors and radio buttons. The constructor
 * fills the set once through InitializeStyles, which sets only spacing, borders, corners,
 * alignment and word wrap; no colors or fonts are set here, and ColumnFilterView.ApplyTheme is one
 * place that copies them in from a StyleManager. GetStyle and GetOrCreateStyle return the stored
 * instances themselves, so a change one caller makes is seen by every later caller of that name,
 * until Dispose disposes and drops them all.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
internal class StyleSheet : IDisposable
{
	/// <summary>
	/// Keyed by style name with the default, case-sensitive string comparer; each name maps to a
	/// single Style instance.
	/// </summary>
	private readonly Dictionary<string, C1.Framework.Style> _styles = new Dictionary<string, C1.Framework.Style>();

	/// <summary>
	/// Lets Dispose run its cleanup once however often it is called.
	/// </summary>
	private bool _disposed;

	/// <summary>
	/// All styles exist once construction finishes, so GetStyle works at once for every name
	/// InitializeStyles creates.
	/// </summary>
	internal StyleSheet()
	{
		InitializeStyles();
	}

	private void InitializeStyles()
	{
		// Each GetOrCreateStyle call returns the stored style for its name, so the settings below
		// apply to the shared instance.
		var cstyle = GetOrCreateStyle("Form");
		cstyle.Corners = C1.Framework.Corners.Empty;
		cstyle.Padding = (C1.Framework.Thickness)StandardPadding;
		var cstyle2 = GetOrCreateStyle("FilterButtonsArea");
		cstyle2.HorizontalAlignment = C1.Framework.Alignment.Stretch;
		cstyle2.VerticalAlignment = C1.Framework.Alignment.Center;
		cstyle2.Padding = (C1.Framework.Thickness)AreaPadding;
		cstyle2.Corners = C1.Framework.Corners.Empty;
		// The default, hot and pressed button styles get identical border, corners, padding,
		// margins and centering here, so moving between those states changes no button size.
		var cstyle3 = GetOrCreateStyle("ButtonDefault");
		cstyle3.Border = ButtonBorder;
		cstyle3.Corners = C1.Framework.Corners.Empty;
		cstyle3.Padding = (C1.Framework.Thickness)ButtonPadding;
		cstyle3.Margins = NoMargins;
		cstyle3.HorizontalAlignment = C1.Framework.Alignment.Center;
		cstyle3.VerticalAlignment = C1.Framework.Alignment.Center;
		var cstyle4 = GetOrCreateStyle("ButtonHot");
		cstyle4.Border = ButtonBorder;
		cstyle4.Corners = C1.Framework.Corners.Empty;
		cstyle4.Padding = (C1.Framework.Thickness)ButtonPadding;
		cstyle4.Margins = NoMargins;
		cstyle4.HorizontalAlignment = C1.Framework.Alignment.Center;
		cstyle4.VerticalAlignment = C1.Framework.Alignment.Center;
		var cstyle5 = GetOrCreateStyle("ButtonPressed");
		cstyle5.Border = ButtonBorder;
		cstyle5.Corners = C1.Framework.Corners.Empty;
		cstyle5.Padding = (C1.Framework.Thickness)ButtonPadding;
		cstyle5.Margins = NoMargins;
		cstyle5.HorizontalAlignment = C1.Framework.Alignment.Center;
		cstyle5.VerticalAlignment = C1.Framework.Alignment.Center;
		var cstyle6 = GetOrCreateStyle("IconDefault");
		cstyle6.Padding = (C1.Framework.Thickness)IconPadding;
		cstyle6.Margins = IconMargins;
		cstyle6.VerticalAlignment = C1.Framework.Alignment.Center;
		cstyle6.HorizontalAlignment = C1.Framework.Alignment.Center;
		var cstyle7 = GetOrCreateStyle("IconHot");
		cstyle7.Padding = (C1.Framework.Thickness)IconPadding;
		cstyle7.Margins = IconMargins;
		cstyle7.VerticalAlignment = C1.Framework.Alignment.Center;
		cstyle7.HorizontalAlignment = C1.Framework.Alignment.Center;
		// Default and selected tab headers share TabHeaderPadding; the selected one swaps the zero
		// border for SelectedTabBorder.
		var cstyle8 = GetOrCreateStyle("TabHeaderDefault");
		cstyle8.Corners = (C1.Framework.Corners)0;
		cstyle8.Border = new C1.Framework.Thickness(0);
		cstyle8.Padding = (C1.Framework.Thickness)TabHeaderPadding;
		cstyle8.HorizontalAlignment = C1.Framework.Alignment.Center;
		var cstyle9 = GetOrCreateStyle("TabHeaderSelected");
		cstyle9.Corners = (C1.Framework.Corners)0;
		cstyle9.Border = SelectedTabBorder;
		cstyle9.Padding = (C1.Framework.Thickness)TabHeaderPadding;
		cstyle9.HorizontalAlignment = C1.Framework.Alignment.Center;
		// ListArea, ConditionListArea and ConditionArea all use AreaPadding of 4; ConditionArea
		// also clears its border and adds ConditionMargins.
		var cstyle10 = GetOrCreateStyle("ListArea");
		cstyle10.Padding = (C1.Framework.Thickness)AreaPadding;
		// TabArea and every Dropdown style pass withOwner false, so they come from the
		// parameterless Style constructor instead of one given this sheet.
		var cstyle11 = GetOrCreateStyle("TabArea", false);
		cstyle11.Corners = (C1.Framework.Corners)0;
		cstyle11.Border = TabAreaBorder;
		cstyle11.HorizontalAlignment = C1.Framework.Alignment.Left;
		var cstyle12 = GetOrCreateStyle("ConditionListArea");
		cstyle12.Padding = (C1.Framework.Thickness)AreaPadding;
		var cstyle13 = GetOrCreateStyle("ConditionArea");
		cstyle13.Border = new C1.Framework.Thickness(0);
		cstyle13.Padding = (C1.Framework.Thickness)AreaPadding;
		cstyle13.Margins = (C1.Framework.Thickness)ConditionMargins;
		cstyle13.HorizontalAlignment = C1.Framework.Alignment.Left;
		// The three list item states match in border, corners, padding, margins and vertical
		// centering, so hover or selection changes no item size.
		var cstyle14 = GetOrCreateStyle("ListItemDefault");
		cstyle14.Border = new C1.Framework.Thickness(0);
		cstyle14.Corners = (C1.Framework.Corners)0;
		cstyle14.Padding = (C1.Framework.Thickness)ListItemPadding;
		cstyle14.VerticalAlignment = C1.Framework.Alignment.Center;
		cstyle14.Margins = (C1.Framework.Thickness)ListItemMargins;
		var cstyle15 = GetOrCreateStyle("ListItemHot");
		cstyle15.Border = new C1.Framework.Thickness(0);
		cstyle15.Corners = (C1.Framework.Corners)0;
		cstyle15.Padding = (C1.Framework.Thickness)ListItemPadding;
		cstyle15.VerticalAlignment = C1.Framework.Alignment.Center;
		cstyle15.Margins = (C1.Framework.Thickness)ListItemMargins;
		var cstyle16 = GetOrCreateStyle("ListItemSelected");
		cstyle16.Border = new C1.Framework.Thickness(0);
		cstyle16.Corners = (C1.Framework.Corners)0;
		cstyle16.Padding = (C1.Framework.Thickness)ListItemPadding;
		cstyle16.Margins = (C1.Framework.Thickness)ListItemMargins;
		cstyle16.VerticalAlignment = C1.Framework.Alignment.Center;
		// Split button states share SplitButtonMargins and left alignment, unlike the centered
		// plain buttons.
		var cstyle17 = GetOrCreateStyle("SplitButtonDefault");
		cstyle17.Border = ButtonBorder;
		cstyle17.Corners = C1.Framework.Corners.Empty;
		cstyle17.Padding = (C1.Framework.Thickness)SplitButtonPadding;
		cstyle17.Margins = SplitButtonMargins;
		cstyle17.HorizontalAlignment = C1.Framework.Alignment.Left;
		cstyle17.VerticalAlignment = C1.Framework.Alignment.Center;
		var cstyle18 = GetOrCreateStyle("SplitButtonHot");
		cstyle18.Border = ButtonBorder;
		cstyle18.Corners = C1.Framework.Corners.Empty;
		cstyle18.Padding = (C1.Framework.Thickness)SplitButtonPadding;
		cstyle18.Margins = SplitButtonMargins;
		cstyle18.HorizontalAlignment = C1.Framework.Alignment.Left;
		cstyle18.VerticalAlignment = C1.Framework.Alignment.Center;
		var cstyle19 = GetOrCreateStyle("SplitButtonPressed");
		cstyle19.Border = ButtonBorder;
		cstyle19.Corners = C1.Framework.Corners.Empty;
		cstyle19.Padding = (C1.Framework.Thickness)SplitButtonPadding;
		cstyle19.Margins = SplitButtonMargins;
		cstyle19.HorizontalAlignment = C1.Framework.Alignment.Left;
		cstyle19.VerticalAlignment = C1.Framework.Alignment.Center;
		var cstyle20 = GetOrCreateStyle("DropdownArea", false);
		cstyle20.Corners = C1.Framework.Corners.Empty;
		cstyle20.Padding = (C1.Framework.Thickness)StandardPadding;
		var cstyle21 = GetOrCreateStyle("DropdownItemDefault", false);
		cstyle21.Border = new C1.Framework.Thickness(0);
		cstyle21.Corners = (C1.Framework.Corners)0;
		cstyle21.Padding = (C1.Framework.Thickness)DropdownItemPadding;
		cstyle21.Margins = (C1.Framework.Thickness)DropdownItemMargins;
		cstyle21.VerticalAlignment = C1.Framework.Alignment.Center;
		var cstyle22 = GetOrCreateStyle("DropdownItemHot", false);
		cstyle22.Border = new C1.Framework.Thickness(0);
		cstyle22.Corners = (C1.Framework.Corners)0;
		cstyle22.Padding = (C1.Framework.Thickness)DropdownItemPadding;
		cstyle22.Margins = (C1.Framework.Thickness)DropdownItemMargins;
		var cstyle23 = GetOrCreateStyle("DropdownItemSelected", false);
		cstyle23.Border = new C1.Framework.Thickness(0);
		cstyle23.Corners = (C1.Framework.Corners)0;
		cstyle23.Padding = (C1.Framework.Thickness)DropdownItemPadding;
		cstyle23.Margins = (C1.Framework.Thickness)DropdownItemMargins;
		// The disabled dropdown item uses padding 2 on every side, against 4, 1, 4, 1 for the
		// other dropdown items.
		var cstyle24 = GetOrCreateStyle("DropdownItemDisabled", false);
		cstyle24.Border = new C1.Framework.Thickness(0);
		cstyle24.Corners = (C1.Framework.Corners)0;
		cstyle24.Padding = (C1.Framework.Thickness)DisabledItemPadding;
		cstyle24.Margins = (C1.Framework.Thickness)DisabledItemMargins;
		// Default, focused and disabled text editor styles share a border of 1, zero padding and
		// TextEditorMargins.
		var cstyle25 = GetOrCreateStyle("TextEditorDefault");
		cstyle25.Border = new C1.Framework.Thickness(1);
		cstyle25.Padding = (C1.Framework.Thickness)TextEditorPadding;
		cstyle25.Margins = TextEditorMargins;
		cstyle25.Corners = (C1.Framework.Corners)0;
		var cstyle26 = GetOrCreateStyle("TextEditorFocused");
		cstyle26.Border = new C1.Framework.Thickness(1);
		cstyle26.Padding = (C1.Framework.Thickness)TextEditorPadding;
		cstyle26.Margins = TextEditorMargins;
		cstyle26.Corners = (C1.Framework.Corners)0;
		var cstyle27 = GetOrCreateStyle("TextEditorDisabled");
		cstyle27.Border = new C1.Framework.Thickness(1);
		cstyle27.Padding = (C1.Framework.Thickness)TextEditorPadding;
		cstyle27.Margins = TextEditorMargins;
		cstyle27.Corners = (C1.Framework.Corners)0;
		// The default and checked radio button styles are set identically here.
		var cstyle28 = GetOrCreateStyle("RadioButtonDefault");
		cstyle28.Padding = (C1.Framework.Thickness)RadioButtonPadding;
		cstyle28.VerticalAlignment = C1.Framework.Alignment.Left;
		var cstyle29 = GetOrCreateStyle("RadioButtonChecked");
		cstyle29.Padding = (C1.Framework.Thickness)RadioButtonPadding;
		cstyle29.VerticalAlignment = C1.Framework.Alignment.Left;
		var cstyle30 = GetOrCreateStyle("TextLabel");
		cstyle30.Padding = (C1.Framework.Thickness)TextLabelPadding;
		// TextEditor reuses SplitButtonPadding and turns word wrap off.
		var cstyle31 = GetOrCreateStyle("TextEditor");
		cstyle31.Border = new C1.Framework.Thickness(1);
		cstyle31.HorizontalAlignment = C1.Framework.Alignment.Left;
		cstyle31.VerticalAlignment = C1.Framework.Alignment.Center;
		cstyle31.Padding = (C1.Framework.Thickness)SplitButtonPadding;
		cstyle31.Corners = (C1.Framework.Corners)0;
		cstyle31.WordWrap = false;
	}

	/// <summary>
	/// There is no fallback: an unknown name makes the Dictionary indexer throw
	/// KeyNotFoundException, while GetOrCreateStyle would add the name.
	/// </summary>
	internal C1.Framework.Style GetStyle(string name)
	{
		return this._styles[name];
	}

	internal C1.Framework.Style GetOrCreateStyle(string name, bool withOwner = true)
	{
		// A name already present returns the stored style and ignores withOwner, so the first call
		// for a name decides which constructor built it.
		if (this._styles.ContainsKey(name))
		{
			return this._styles[name];
		}
		var cstyle = withOwner ? new C1.Framework.Style(this) : new C1.Framework.Style();
		cstyle.Name = name;
		this._styles.Add(name, cstyle);
		return this._styles[name];
	}

	/// <summary>
	/// Explicit interface implementation, so it runs only through an IDisposable reference or a
	/// using statement; every stored style is disposed before the dictionary is cleared.
	/// </summary>
	void IDisposable.Dispose()
	{
		if (this._disposed)
		{
			return;
		}
		this._disposed = true;
		foreach (var style in this._styles.Values)
		{
			style.Dispose();
		}
		this._styles.Clear();
	}

	/// <summary>
	/// Each static getter here creates a new value on every call, so changing one result leaves
	/// later results untouched.
	/// </summary>
	internal static Padding StandardPadding
	{
		get
		{
			return new Padding(3);
		}
	}

	internal static Padding NoPaddingCast
	{
		get
		{
			return (Padding)new C1.Framework.Thickness(0);
		}
	}

	internal static C1.Framework.Thickness NoThickness
	{
		get
		{
			return new C1.Framework.Thickness(0);
		}
	}

	/// <summary>
	/// Used by all three plain button state styles.
	/// </summary>
	internal static Padding ButtonPadding
	{
		get
		{
			return new Padding(3);
		}
	}

	internal static C1.Framework.Thickness ButtonBorder
	{
		get
		{
			return new C1.Framework.Thickness(1);
		}
	}

	internal static C1.Framework.Thickness NoMargins
	{
		get
		{
			return new C1.Framework.Thickness(0);
		}
	}

	/// <summary>
	/// In Padding's left, top, right, bottom order only the top is 2, against 3 on the other sides.
	/// </summary>
	internal static Padding SplitButtonPadding
	{
		get
		{
			return new Padding(3, 2, 3, 3);
		}
	}

	internal static C1.Framework.Thickness SplitButtonMargins
	{
		get
		{
			return new C1.Framework.Thickness(0, 0, 5, 0);
		}
	}

	internal static Padding TextEditorPadding
	{
		get
		{
			return new Padding(0);
		}
	}

	internal static C1.Framework.Thickness TextEditorMargins
	{
		get
		{
			return new C1.Framework.Thickness(2, 1, 1, 1);
		}
	}

	internal static Padding IconPadding
	{
		get
		{
			return new Padding(0);
		}
	}

	internal static C1.Framework.Thickness IconMargins
	{
		get
		{
			return new C1.Framework.Thickness(1);
		}
	}

	internal static Padding TextLabelPadding
	{
		get
		{
			return new Padding(0, 3, 0, 3);
		}
	}

	internal static Padding RadioButtonPadding
	{
		get
		{
			return new Padding(0, 3, 3, 3);
		}
	}

	internal static Padding ListItemPadding
	{
		get
		{
			return new Padding(2, 1, 2, 1);
		}
	}

	internal static Padding ListItemMargins
	{
		get
		{
			return new Padding(1);
		}
	}

	internal static Padding DropdownItemPadding
	{
		get
		{
			return new Padding(4, 1, 4, 1);
		}
	}

	internal static Padding DropdownItemMargins
	{
		get
		{
			return new Padding(1);
		}
	}

	internal static Padding DisabledItemPadding
	{
		get
		{
			return new Padding(2);
		}
	}

	internal static Padding DisabledItemMargins
	{
		get
		{
			return new Padding(1);
		}
	}

	internal static Padding AreaPadding
	{
		get
		{
			return new Padding(4);
		}
	}

	/// <summary>
	/// Built as a Thickness, cast to Padding, and cast back to Thickness where InitializeStyles
	/// assigns ConditionArea's margins.
	/// </summary>
	internal static Padding ConditionMargins
	{
		get
		{
			return (Padding)new C1.Framework.Thickness(4);
		}
	}

	/// <summary>
	/// Left and right 5, top 7 and bottom 10, in Padding's left, top, right, bottom order.
	/// </summary>
	internal static Padding TabHeaderPadding
	{
		get
		{
			return new Padding(5, 7, 5, 10);
		}
	}

	internal static C1.Framework.Thickness SelectedTabBorder
	{
		get
		{
			return new C1.Framework.Thickness(0, 0, 0, 4);
		}
	}

	/// <summary>
	/// Same side layout as SelectedTabBorder but with thickness 1 instead of 4; InitializeStyles
	/// gives it to the TabArea style.
	/// </summary>
	internal static C1.Framework.Thickness TabAreaBorder
	{
		get
		{
			return new C1.Framework.Thickness(0, 0, 0, 1);
		}
	}
}
