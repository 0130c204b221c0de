/*
 * Represents one column entry of the picker as a UI Automation list item that acts as a check box:
 * Toggle flips the item's Checked state and ToggleState reads it back. From construction until
 * Disconnect it listens to the item's focus and enabled events and relays them as UI Automation
 * events. It also tracks an offscreen flag that the root refreshes whenever the view scrolls.
 * Sibling navigation, onscreen checks and scrolling are all delegated to the owning
 * ColumnPickerProvider.
 */
using C1.Framework;
using C1.Win.Accessibility;
using C1.Win.FlexGrid.ColumnPicker;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

internal class ListItemProvider : IRawElementProviderFragment, IRawElementProviderSimple, IToggleProvider, IScrollItemProvider
{
    private ColumnPickerProvider root;
    private ColumnPickerCheckItem item;
    private bool enabledState;
    private int index;
    /// <summary>
    /// Starts false, and RefreshOffscreenState raises an event only when the newly computed state
    /// differs from it.
    /// </summary>
    private bool isOffscreen;

    public ProviderOptions ProviderOptions
    {
        get
        {
            return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;
        }
    }
    public IRawElementProviderSimple HostRawElementProvider
    {
        get
        {
            return null;
        }
    }

    public ToggleState ToggleState
    {
        get
        {
            if (!this.item.Checked)
                return ToggleState.Off;

            return ToggleState.On;
        }
    }

    public Rect BoundingRectangle
    {
        get
        {
            // Without a host control the item cannot be mapped to screen coordinates, so its
            // bounds are empty.
            if (this.item.HostControl == null)
            {
                return Rect.Empty;
            }
            Rectangle rectangle = this.item.HostControl.RectangleToScreen(this.item.Bounds);
            return new Rect(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }
    }

    public IRawElementProviderFragmentRoot FragmentRoot
    {
        get
        {
            return this.root;
        }
    }

    internal bool HasFocus
    {
        get
        {
            return this.item.Focused;
        }
    }

    public ListItemProvider(ColumnPickerCheckItem item, ColumnPickerProvider root, int index)
    {
        this.item = item;
        this.item.FocusStateChanged += OnFocusStateChanged;
        this.enabledState = item.Enabled;
        this.item.EnabledChanged += this.OnEnabledChanged;
        // 1-based position given by the root; it forms part of the runtime id.
        this.index = index;
        this.root = root;
    }
    private void OnEnabledChanged(object sender, EventArgs e)
    {
        // Uses the same flip-and-report scheme as the root: the cached value is reported as old
        // and its negation as new.
        UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsEnabledProperty, this.enabledState, !this.enabledState));
        this.enabledState = !this.enabledState;
    }
    private void OnFocusStateChanged(object sender, EventArgs e)
    {
        UiAutomationExt.RaiseUiaEvent(this, AutomationElementIdentifiers.AutomationFocusChangedEvent, null);
    }
    internal void Disconnect()
    {
        this.item.FocusStateChanged -= OnFocusStateChanged;
        this.item.EnabledChanged -= this.OnEnabledChanged;
    }
    internal void RefreshOffscreenState()
    {
        // The root decides whether the item is onscreen by querying the view about this item.
        bool offscreen = !root.IsItemOnscreen(item);
        if (offscreen != this.isOffscreen)
        {
            UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsOffscreenProperty, this.isOffscreen, offscreen));
            this.isOffscreen = offscreen;
        }
    }

    public object GetPatternProvider(int patternId)
    {
        // This object serves both the toggle pattern and the scroll-item pattern.
        if (patternId == TogglePatternIdentifiers.Pattern.Id || patternId == ScrollItemPatternIdentifiers.Pattern.Id)
            return this;

        return null;
    }

    public object GetPropertyValue(int propertyId)
    {
        if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
        {
            return this.item.Text;
        }
        if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
        {
            // Reported as a list item whose item type is the check box control type id.
            return ControlType.ListItem.Id;
        }
        if (propertyId == AutomationElementIdentifiers.ItemTypeProperty.Id)
        {
            return ControlType.CheckBox.Id;
        }
        if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
        {
            return this.item.Enabled;
        }
        if (propertyId == AutomationElementIdentifiers.IsContentElementProperty.Id)
        {
            return true;
        }
        if (propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id)
        {
            return true;
        }
        if (propertyId == AutomationElementIdentifiers.BoundingRectangleProperty.Id)
        {
            return BoundingRectangle;
        }
        if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
        {
            return true;
        }
        if (propertyId == AutomationElementIdentifiers.IsTogglePatternAvailableProperty.Id)
        {
            return true;
        }

        return null;
    }

    public void Toggle()
    {
        // Setting Checked on the item is the only state change; ToggleState reads it back live.
        this.item.Checked = !this.item.Checked;
    }

    public IRawElementProviderFragment Navigate(NavigateDirection direction)
    {
        switch (direction)
        {
            case NavigateDirection.Parent:
                return this.FragmentRoot;

            case NavigateDirection.NextSibling:
                // Siblings come from the root's children list, so the first item's previous
                // sibling can be the search box.
                return this.root?.GetNextItem(this);

            case NavigateDirection.PreviousSibling:
                return this.root?.GetPreviousItem(this);

            default:
                return null;
        }
    }

    public int[] GetRuntimeId()
    {
        // Pairs a constant with the 1-based index, e.g. the second column gives {3, 2}. Ids stay
        // distinct only while indexes are distinct within the root.
        return new int[] { 3, this.index };
    }

    public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
    {
        return null;
    }

    public void SetFocus()
    {
        this.item.Focus();
    }

    public void ScrollIntoView()
    {
        // Scrolling is passed to the root, which acts on the view for this item.
        this.root.ScrollItemIntoView(this.item);
    }
}
