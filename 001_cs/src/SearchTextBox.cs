/*
 * A search text box element that hosts its own inner TextBox so the search box can answer UI
 * Automation requests with its own provider. The provider is created lazily the first time the
 * inner control's window gets the matching message. It is stored in accessibilityProvider and
 * announced through AccessibilityObjectCreatedEvent so a listener can attach it. Clearing that
 * field causes a new provider on the next request. The element also re-raises text changes and
 * inner-control selection as its own events, and passes element focus to the inner control.
 */
using C1.Framework;
using System;
using System.Windows.Automation.Provider;
using System.Windows.Forms;


internal class SearchTextBox : TextBoxElement
{
    internal SearchBoxAutomationProvider accessibilityProvider;
    /// <summary>
    /// Backing delegate; the accessors below update it by compare-and-swap, so concurrent add and
    /// remove calls do not lose handlers.
    /// </summary>
    private EventHandler TextChanged;
    internal event EventHandler TextChangedEvent
    {
        add
        {
            EventHandler eventHandler = this.TextChanged;
            EventHandler eventHandler2;
            // Retries until no other thread replaced the delegate between the read and the swap.
            do
            {
                eventHandler2 = eventHandler;
                EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.TextChanged, value2, eventHandler2);
            }
            while ((object)eventHandler != (object)eventHandler2);
        }
        remove
        {
            EventHandler eventHandler = this.TextChanged;
            EventHandler eventHandler2;
            do
            {
                eventHandler2 = eventHandler;
                EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.TextChanged, value2, eventHandler2);
            }
            while ((object)eventHandler != (object)eventHandler2);
        }
    }
    /// <summary>
    /// Raised once per provider creation, right after accessibilityProvider is set.
    /// </summary>
    private EventHandler UiaObjectCreated;
    internal event EventHandler AccessibilityObjectCreatedEvent
    {
        add
        {
            EventHandler eventHandler = this.UiaObjectCreated;
            EventHandler eventHandler2;
            do
            {
                eventHandler2 = eventHandler;
                EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.UiaObjectCreated, value2, eventHandler2);
            }
            while ((object)eventHandler != (object)eventHandler2);
        }
        remove
        {
            EventHandler eventHandler = this.UiaObjectCreated;
            EventHandler eventHandler2;
            do
            {
                eventHandler2 = eventHandler;
                EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.UiaObjectCreated, value2, eventHandler2);
            }
            while ((object)eventHandler != (object)eventHandler2);
        }
    }
    /// <summary>
    /// Raised by AccessibleTextBox after the base Select call.
    /// </summary>
    private EventHandler SelectionChanged;
    internal event EventHandler SelectionChangedEvent
    {
        add
        {
            EventHandler eventHandler = this.SelectionChanged;
            EventHandler eventHandler2;
            do
            {
                eventHandler2 = eventHandler;
                EventHandler value2 = (EventHandler)Delegate.Combine(eventHandler2, value);
                eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.SelectionChanged, value2, eventHandler2);
            }
            while ((object)eventHandler != (object)eventHandler2);
        }
        remove
        {
            EventHandler eventHandler = this.SelectionChanged;
            EventHandler eventHandler2;
            do
            {
                eventHandler2 = eventHandler;
                EventHandler value2 = (EventHandler)Delegate.Remove(eventHandler2, value);
                eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.SelectionChanged, value2, eventHandler2);
            }
            while ((object)eventHandler != (object)eventHandler2);
        }
    }
    protected override TextBox CreateTextBoxControl()
    {
        // Factory override, so the element wraps AccessibleTextBox instead of a plain text box.
        return new AccessibleTextBox(this);
    }
    public override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
        this.TextChanged?.Invoke(this, e);
    }
    public override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        // Moves keyboard focus to the inner control, but only once its handle exists and it is not
        // already focused.
        if (base.Control.IsHandleCreated && !base.Control.Focused)
        {
            base.Control?.Focus();
        }
    }
    private class AccessibleTextBox : TextBoxElement.TextBoxWithTabHandling
    {
        private SearchTextBox owner;
        internal AccessibleTextBox(SearchTextBox owner)
        {
            this.owner = owner;
        }
        protected override void Select(bool directed, bool forward)
        {
            base.Select(directed, forward);
            this.owner.SelectionChanged?.Invoke(this.owner, EventArgs.Empty);
        }
        protected override void WndProc(ref Message m)
        {
            // Only this window message with this object id gets the custom provider. All other
            // messages, and every message in design mode, go through normal handling.
            if (m.Msg == 61 && m.LParam == (IntPtr)(-25) && !base.DesignMode)
            {
                // Created once and reused until ColumnPickerProvider.Disconnect clears the field.
                if ((object)this.owner.accessibilityProvider == null)
                {
                    this.owner.accessibilityProvider = new SearchBoxAutomationProvider(this.owner);
                    this.owner.UiaObjectCreated?.Invoke(this.owner, EventArgs.Empty);
                }
                // Returns the provider for this window without calling base, so the default
                // accessibility object is not used for this request.
                m.Result = AutomationInteropProvider.ReturnRawElementProvider(base.Handle, m.WParam, m.LParam, (IRawElementProviderSimple)this.owner.accessibilityProvider);
                return;
            }
            base.WndProc(ref m);
        }
    }
}
