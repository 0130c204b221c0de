/*
 * Presents a search text box to UI Automation as an Edit element with the Value pattern. The
 * constructor subscribes to the box's text, selection, bounds, enabled and focus events, and
 * relays each one as a UIA event. DetachHandlers removes those same handlers. SetFragmentRoot
 * links the column picker provider, which maps bounds to the screen and supplies sibling
 * navigation. Until it is set, bounds are empty and sibling navigation yields null.
 */
using System;
using System.ComponentModel;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using C1.Framework;
using C1.Win;
using C1.Win.Accessibility;

#region Class SearchBoxAutomationProvider
internal class SearchBoxAutomationProvider : IRawElementProviderFragment, IRawElementProviderSimple, IValueProvider
{
	private SearchTextBox _fullTextSearch;
	private ColumnPickerProvider _parentProvider;
	/// <summary>
	/// Seeded from the box and toggled on each EnabledChanged, so the event can report the old and
	/// new values.
	/// </summary>
	private bool _isEnabled;


	internal bool HasFocus
	{
		get
		{
			return _fullTextSearch.Focused;
		}
	}

	#region IRawElementProviderFragment members

	public System.Windows.Rect BoundingRectangle
	{
		get
		{
			if (_parentProvider == null)
				return System.Windows.Rect.Empty;
			// The parent provider maps the box's Bounds to screen coordinates.
			return _parentProvider.ToScreenRectangle(_fullTextSearch.Bounds).ToRect();
		}
	}

	public IRawElementProviderFragmentRoot FragmentRoot
	{
		get
		{
			return _parentProvider;
		}
	}
	#endregion

	#region IRawElementProviderSimple members

	public ProviderOptions ProviderOptions
	{
		get { return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading; }
	}

	public IRawElementProviderSimple HostRawElementProvider
	{
		// Null, because this is a fragment under the picker root, not a window host.
		get { return null; }
	}

	private void FullTextSearch_TextChangeRequest(object sender, EventArgs e)
	{
		UiAutomationExt.RaiseUiaEvent(this, System.Windows.Automation.TextPatternIdentifiers.TextChangedEvent, null);
	}

	private void FullTextSearch_SelectionChangeRequest(object sender, EventArgs e)
	{
		UiAutomationExt.RaiseUiaEvent(this, System.Windows.Automation.TextPatternIdentifiers.TextSelectionChangedEvent, null);
	}

	private void FullTextSearch_BoundsChanged(object sender, C1.Win.Util.BoundsChangedEventArgs e)
	{
		// The old bounds are sent as given, and the new bounds are first mapped to the screen.
		UiAutomationExt.RaiseUiaEvent(this, new System.Windows.Automation.AutomationPropertyChangedEventArgs(
			System.Windows.Automation.AutomationElementIdentifiers.BoundingRectangleProperty,
			e.OldValue.ToDouble(),
			_parentProvider.ToScreenRectangle(e.NewValue).ToDouble()
			));
	}

	private void FullTextSearch_EnabledChanged(object sender, EventArgs e)
	{
		UiAutomationExt.RaiseUiaEvent(this, new System.Windows.Automation.AutomationPropertyChangedEventArgs(
			System.Windows.Automation.AutomationElementIdentifiers.IsEnabledProperty,
			_isEnabled, !_isEnabled));
		// Toggled after raising the event, so the event carries the previous value and then the
		// new one.
		_isEnabled = !_isEnabled;
	}

	/// <summary>
	/// Focus gain comes from the search box and focus loss from its inner TextBox; both raise the
	/// same focus-changed event.
	/// </summary>
	private void FullTextSearch_GotFocus(object sender, EventArgs e)
	{
		UiAutomationExt.RaiseUiaEvent(this, System.Windows.Automation.AutomationElementIdentifiers.AutomationFocusChangedEvent, null);
	}

	private void TextBox_LostFocus(object sender, EventArgs e)
	{
		UiAutomationExt.RaiseUiaEvent(this, System.Windows.Automation.AutomationElementIdentifiers.AutomationFocusChangedEvent, null);
	}

	internal SearchBoxAutomationProvider(SearchTextBox element)
	{
		_fullTextSearch = element;
		_isEnabled = _fullTextSearch.Enabled;

		_fullTextSearch.TextChangedEvent += FullTextSearch_TextChangeRequest;
		_fullTextSearch.SelectionChangedEvent += FullTextSearch_SelectionChangeRequest;

		_fullTextSearch.BoundsChanged += FullTextSearch_BoundsChanged;
		_fullTextSearch.EnabledChanged += FullTextSearch_EnabledChanged;

		_fullTextSearch.GotFocus += FullTextSearch_GotFocus;
		_fullTextSearch.TextBox.LostFocus += TextBox_LostFocus;

		// Announces the Name ("SearchBox") once at creation, with a null old value.
		UiAutomationExt.RaiseUiaEvent(this,
			new System.Windows.Automation.AutomationPropertyChangedEventArgs(
				System.Windows.Automation.AutomationElementIdentifiers.NameProperty, null,
				GetPropertyValue(System.Windows.Automation.AutomationElementIdentifiers.NameProperty.Id)));
	}

	/// <summary>
	/// Removes exactly the handlers added in the constructor. Until this runs, the box's events
	/// keep referencing this provider.
	/// </summary>
	internal void DetachHandlers()
	{
		_fullTextSearch.TextChangedEvent -= FullTextSearch_TextChangeRequest;
		_fullTextSearch.SelectionChangedEvent -= FullTextSearch_SelectionChangeRequest;

		_fullTextSearch.BoundsChanged -= FullTextSearch_BoundsChanged;
		_fullTextSearch.EnabledChanged -= FullTextSearch_EnabledChanged;

		_fullTextSearch.GotFocus -= FullTextSearch_GotFocus;
		_fullTextSearch.TextBox.LostFocus -= TextBox_LostFocus;
	}

	internal void SetFragmentRoot(ColumnPickerProvider provider)
	{
		_parentProvider = provider;
	}

	public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
	{
		return null;
	}

	public object GetPatternProvider(int patternId)
	{
		// Only the Value pattern is supported; every other pattern id gets null.
		if (patternId == System.Windows.Automation.ValuePatternIdentifiers.Pattern.Id)
			return this;

		return null;
	}

	/// <summary>
	/// Returns fixed answers for the listed properties; any other id returns null, so UIA uses its
	/// default.
	/// </summary>
	public object GetPropertyValue(int propertyId)
	{
		if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.NameProperty.Id)
			return "SearchBox";

		if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.ControlTypeProperty.Id)
			return System.Windows.Automation.ControlType.Edit.Id;

		if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.IsContentElementProperty.Id)
			return true;

		if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.IsControlElementProperty.Id)
			return true;

		if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.BoundingRectangleProperty.Id)
			return BoundingRectangle;

		if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
			return true;

		if (propertyId == System.Windows.Automation.AutomationElementIdentifiers.IsPasswordProperty.Id)
			return false;

		return null;
	}

	public int[] GetRuntimeId()
	{
		// Every instance returns the same fixed two-element id.
		return new int[] { 3, 0 };
	}

	public IRawElementProviderFragment Navigate(System.Windows.Automation.Provider.NavigateDirection direction)
	{
		// Parent is the fragment root. Siblings come from the picker provider, and child
		// directions return null because the box exposes no children.
		switch (direction)
		{
			case System.Windows.Automation.Provider.NavigateDirection.Parent:
				return FragmentRoot;

			case System.Windows.Automation.Provider.NavigateDirection.PreviousSibling:
				return _parentProvider?.GetPreviousItem(this);

			case System.Windows.Automation.Provider.NavigateDirection.NextSibling:
				return _parentProvider?.GetNextItem(this);

			default:
				return null;
		}
	}

	public void SetFocus()
	{
		_fullTextSearch.Focus();
	}
	#endregion

	#region IValueProvider members
	public void SetValue(string value)
	{
		// The old text is kept so the ValueProperty event reports it, with the new value read back
		// after assignment.
		var oldText = _fullTextSearch.Text;
		_fullTextSearch.Text = value;
		UiAutomationExt.RaiseUiaEvent(this, new System.Windows.Automation.AutomationPropertyChangedEventArgs(
			System.Windows.Automation.ValuePatternIdentifiers.ValueProperty,
			oldText, _fullTextSearch.Text));
	}

	public string Value
	{
		get { return _fullTextSearch.Text; }
	}

	public bool IsReadOnly
	{
		// Follows the inner TextBox's ReadOnly flag.
		get { return _fullTextSearch.TextBox.ReadOnly; }
	}

	#endregion
}
#endregion
