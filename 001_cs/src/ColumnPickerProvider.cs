/*
 * Exposes a column picker view to UI Automation as a fragment root, and implements the vertical
 * scroll pattern over the view's scroll panel. The root's children are an optional search box
 * provider followed by one ListItemProvider per column entry. Connect fills the tree: it
 * subscribes to the view's bounds, enabled, focus and scroll events, builds the item providers in
 * the order of the view's ItemsByColumn, and raises structure and property events for each.
 * Disconnect removes those subscriptions and detaches the items. ListItemProvider calls back here
 * for sibling navigation, onscreen checks and scrolling, all answered from the shared children
 * list and the view.
 */
using C1.Framework;
using C1.Win.Accessibility;
using C1.Win.FlexGrid.ColumnPicker;
using C1.Win.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

internal class ColumnPickerProvider : IRawElementProviderFragmentRoot, IRawElementProviderFragment, IRawElementProviderSimple, IScrollProvider
{
    /// <summary>
    /// Set during Connect if the search box already has a provider, or later from
    /// OnSearchAccessibilityCreated; while null, GetFocus looks only at the items.
    /// </summary>
    private SearchBoxAutomationProvider searchBoxProvider;
    private ColumnPickerView view;
    private IRawElementProviderFragment parent;
    /// <summary>
    /// Cached enabled flag, seeded in Connect, so OnEnabledChanged can report both an old and a new
    /// value.
    /// </summary>
    private bool enabledState;
    /// <summary>
    /// Navigation order for UI Automation; once the search box provider is attached it sits at
    /// index 0, ahead of the item providers.
    /// </summary>
    private List<IRawElementProviderFragment> children;
    /// <summary>
    /// Item providers only, without the search box; used for focus lookup, offscreen refresh and
    /// Disconnect.
    /// </summary>
    private List<ListItemProvider> items;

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
            // Reading Handle on a disposed control throws, so null is returned instead of a host
            // provider.
            if (this.view.IsDisposed)
            {
                return null;
            }
            return AutomationInteropProvider.HostProviderFromHandle(this.view.Handle);
        }
    }

    public Rect BoundingRectangle
    {
        get
        {
            // An element without a parent reports empty bounds; otherwise the view's Bounds go
            // through ToScreenRectangle.
            if (this.parent == null)
            {
                return Rect.Empty;
            }
            return UiAutomationExt.ToRect(this.ToScreenRectangle(this.view.Bounds));
        }
    }

    public IRawElementProviderFragmentRoot FragmentRoot
    {
        get
        {
            return this;
        }
    }

    public double HorizontalScrollPercent
    {
        get
        {
            // -1 means no horizontal scroll position, which matches HorizontallyScrollable being
            // false.
            return -1.0;
        }
    }

    public double VerticalScrollPercent
    {
        get
        {
            // Value over Maximum as a percentage, e.g. Value 30 with Maximum 120 gives 25. With a
            // Maximum of 0 the double division gives NaN or infinity instead of throwing.
            return (double)this.view.ScrollPanel.ScrollBarVertical.Value / (double)this.view.ScrollPanel.ScrollBarVertical.Maximum * 100.0;
        }
    }

    public double HorizontalViewSize
    {
        get
        {
            return 100.0;
        }
    }

    public double VerticalViewSize
    {
        get
        {
            // Visible share of the content, e.g. a scroll panel 200 high over an items panel 800
            // high gives 25 percent.
            return (double)this.view.ScrollPanel.Height / (double)this.view.ItemsPanel.Height * 100.0;
        }
    }

    public bool HorizontallyScrollable
    {
        get
        {
            return false;
        }
    }

    public bool VerticallyScrollable
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Makes a second Connect call a no-op, so subscriptions and child providers are not
    /// duplicated.
    /// </summary>
    internal bool IsConnected
    {
        get;
        private set;
    }

    internal ColumnPickerProvider(ColumnPickerView view, IRawElementProviderFragment parent)
    {
        this.parent = parent;
        this.view = view;
        this.items = new List<ListItemProvider>();
        this.children = new List<IRawElementProviderFragment>();
    }
    internal void Connect()
    {
        if (this.IsConnected)
        {
            return;
        }
        // Seeding here means the first EnabledChanged reports the correct old value.
        this.enabledState = this.view.Enabled;
        this.view.BoundsChangedEvent += this.OnBoundsChanged;
        this.view.EnabledChanged += this.OnEnabledChanged;
        this.view.LostFocus += this.OnLostFocus;
        this.view.GotFocus += this.OnGotFocus;
        this.view.ScrollPositionChanged += this.OnScrollPositionChanged;
        // If the search box already created its provider it is attached now; otherwise attaching
        // waits for the box's AccessibilityObjectCreatedEvent.
        if (this.view.SearchPanel != null)
        {
            SearchTextBox searchBox = this.view.SearchPanel.SearchBox;
            this.searchBoxProvider = searchBox.accessibilityProvider;
            if (this.searchBoxProvider != null)
            {
                this.AttachSearchProvider(this.searchBoxProvider);
            }
            else
            {
                searchBox.AccessibilityObjectCreatedEvent += this.OnSearchAccessibilityCreated;
            }
        }
        // Indexes start at 1 and become part of each item's runtime id, so they follow
        // ItemsByColumn enumeration order.
        int i = 1;
        foreach (KeyValuePair<C1.Win.FlexGrid.Column, ColumnPickerCheckItem> item in this.view.ItemsByColumn)
        {
            ListItemProvider uIAElement = new ListItemProvider(item.Value, this, i++);
            this.items.Add(uIAElement);
            this.children.Add(uIAElement);
            UiAutomationExt.RaiseUiaEvent(this, new StructureChangedEventArgs(StructureChangeType.ChildAdded, uIAElement.GetRuntimeId()));
            UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.NameProperty, null, item.Value.Text));
        }
        // The root is announced as onscreen only after all item children are in place.
        UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsOffscreenProperty, true, false));
        this.IsConnected = true;
    }
    private void OnGotFocus(object sender, EventArgs e)
    {
        // Gaining and losing focus raise the same focus-changed event; clients then ask GetFocus
        // which element now holds focus.
        UiAutomationExt.RaiseUiaEvent(this, AutomationElementIdentifiers.AutomationFocusChangedEvent, null);
    }
    private void OnLostFocus(object sender, EventArgs e)
    {
        UiAutomationExt.RaiseUiaEvent(this, AutomationElementIdentifiers.AutomationFocusChangedEvent, null);
    }
    private void OnEnabledChanged(object sender, EventArgs e)
    {
        // The cached flag is reported as the old value and its negation as the new one, and then
        // the cache is flipped. This relies on each notification being a real change of Enabled.
        UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsEnabledProperty, this.enabledState, !this.enabledState));
        this.enabledState = !this.enabledState;
    }
    private void OnBoundsChanged(object sender, BoundsChangedEventArgs e)
    {
        UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.BoundingRectangleProperty, UiAutomationExt.ToDouble(e.OldValue), UiAutomationExt.ToDouble(this.view.RectangleToScreen(this.view.Bounds))));
    }
    private void OnSearchAccessibilityCreated(object sender, EventArgs e)
    {
        SearchTextBox searchBox = (SearchTextBox)sender;
        // Unsubscribing first means the provider is attached once even if the event fires again.
        searchBox.AccessibilityObjectCreatedEvent -= this.OnSearchAccessibilityCreated;
        this.AttachSearchProvider(searchBox.accessibilityProvider);
    }
    private void AttachSearchProvider(SearchBoxAutomationProvider provider)
    {
        this.searchBoxProvider = provider;
        // Index 0 keeps the search box first in navigation, whether it attaches before or after
        // the items were added.
        this.children.Insert(0, this.searchBoxProvider);
        UiAutomationExt.RaiseUiaEvent(this, new StructureChangedEventArgs(StructureChangeType.ChildAdded, this.searchBoxProvider.GetRuntimeId()));
        this.searchBoxProvider.SetFragmentRoot(this);
    }
    private void OnScrollPositionChanged(object sender, EventArgs e)
    {
        // Each item recomputes its visibility and raises IsOffscreen only when that state flips.
        this.items.ForEach((ListItemProvider x) =>
        {
            x.RefreshOffscreenState();
        });
    }
    internal IRawElementProviderFragment GetNextItem(IRawElementProviderFragment current)
    {
        IRawElementProviderFragment rawElementProviderFragment = current;
        // Skips up to current and returns the element after it, e.g. children [search, A, B] with
        // current A gives B. The result is null when current is last or not in the list.
        return this.children.SkipWhile((IRawElementProviderFragment x) => x != rawElementProviderFragment).Skip(1).FirstOrDefault();
    }
    internal IRawElementProviderFragment GetPreviousItem(IRawElementProviderFragment current)
    {
        IRawElementProviderFragment rawElementProviderFragment = current;
        // Returns the element just before current, and null for the first child because TakeWhile
        // then yields nothing. If current is not in the list, every child is taken and the last
        // one is returned.
        return this.children.TakeWhile((IRawElementProviderFragment x) => x != rawElementProviderFragment).LastOrDefault();
    }
    internal IRawElementProviderFragment GetFirstChild()
    {
        return this.children?.FirstOrDefault();
    }
    internal IRawElementProviderFragment GetLastChild()
    {
        return this.children?.LastOrDefault();
    }
    internal Rectangle ToScreenRectangle(Rectangle rectangle)
    {
        return this.view.RectangleToScreen(rectangle);
    }
    internal bool IsItemOnscreen(Element element)
    {
        return this.view.IsElementChecked(element, true);
    }
    internal void ScrollItemIntoView(CheckBoxButtonElement element)
    {
        this.view.HideCheckBox(element);
    }
    internal void Disconnect()
    {
        this.view.BoundsChangedEvent -= this.OnBoundsChanged;
        this.view.EnabledChanged -= this.OnEnabledChanged;
        this.view.LostFocus -= this.OnLostFocus;
        this.view.GotFocus -= this.OnGotFocus;
        this.view.ScrollPositionChanged -= this.OnScrollPositionChanged;
        if (this.view.SearchPanel != null)
        {
            // The search box provider is detached and its field cleared, so SearchTextBox builds a
            // new one on the next automation request.
            this.view.SearchPanel.SearchBox.accessibilityProvider?.DetachHandlers();
            this.view.SearchPanel.SearchBox.accessibilityProvider = null;
        }
        this.items.ForEach((ListItemProvider x) =>
        {
            x.Disconnect();
        });
        this.IsConnected = false;
    }

    public object GetPatternProvider(int patternId)
    {
        // Only the scroll pattern is offered here; any other pattern id yields null.
        if (patternId == ScrollPatternIdentifiers.Pattern.Id)
        {
            return this;
        }
        return null;
    }

    public object GetPropertyValue(int propertyId)
    {
        // The name and the Group control type are fixed, and IsEnabled follows the view live.
        // Properties not handled here return null, so UI Automation falls back to its defaults.
        if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
        {
            return "ColumnPicker";
        }
        if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
        {
            return ControlType.Group.Id;
        }
        if (propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id)
        {
            return true;
        }
        if (propertyId == AutomationElementIdentifiers.IsContentElementProperty.Id)
        {
            return true;
        }
        if (propertyId == AutomationElementIdentifiers.ClickablePointProperty.Id)
        {
            return new System.Drawing.Point(0, 0);
        }
        if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
        {
            return this.view.Enabled;
        }
        if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
        {
            return true;
        }

        return null;
    }

    public IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
    {
        double left = x;
        double top = y;
        // Hit testing walks the children in list order and returns the first whose screen bounds
        // contain the point, so the search box is checked before the items. Returns null when no
        // child contains the point.
        return this.children.FirstOrDefault((IRawElementProviderFragment z) => z.BoundingRectangle.Contains(left, top));
    }

    public IRawElementProviderFragment GetFocus()
    {
        // Search box focus is checked first, then the first item reporting focus; null when
        // nothing inside has focus.
        if (this.searchBoxProvider != null && this.searchBoxProvider.HasFocus)
        {
            return this.searchBoxProvider;
        }
        return this.items.FirstOrDefault((ListItemProvider x) => x.HasFocus);
    }

    public IRawElementProviderFragment Navigate(NavigateDirection direction)
    {
        // The root answers only parent, first child and last child; it reports no siblings.
        switch (direction)
        {
            case NavigateDirection.Parent:
                return this.parent;

            case NavigateDirection.FirstChild:
                return this.GetFirstChild();

            case NavigateDirection.LastChild:
                return this.GetLastChild();

            default:
                return null;
        }
    }

    public int[] GetRuntimeId()
    {
        return null;
    }

    public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
    {
        // All children, the search box included once attached, are reported as embedded roots.
        IRawElementProviderSimple[] array = this.children.ToArray();
        return array;
    }

    public void SetFocus()
    {
        this.view.Focus();
    }


    public void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount)
    {
        // Only the vertical amount is used and horizontal is ignored. Each step moves the scroll
        // bar Value by SmallChange or LargeChange, e.g. Value 10 with LargeChange 40 and
        // LargeIncrement gives 50.
        switch (verticalAmount)
        {
            default:
                return;

            case ScrollAmount.SmallIncrement:
                this.view.ScrollPanel.ScrollBarVertical.Value += this.view.ScrollPanel.ScrollBarVertical.SmallChange;
                return;

            case ScrollAmount.SmallDecrement:
                this.view.ScrollPanel.ScrollBarVertical.Value -= this.view.ScrollPanel.ScrollBarVertical.SmallChange;
                return;

            case ScrollAmount.LargeIncrement:
                this.view.ScrollPanel.ScrollBarVertical.Value += this.view.ScrollPanel.ScrollBarVertical.LargeChange;
                return;

            case ScrollAmount.LargeDecrement:
                this.view.ScrollPanel.ScrollBarVertical.Value -= this.view.ScrollPanel.ScrollBarVertical.LargeChange;
                return;

            case ScrollAmount.NoAmount:
                return;
        }
    }

    public void SetScrollPercent(double horizontalPercent, double verticalPercent)
    {
        this.view.SetWidth(verticalPercent);
    }
}
