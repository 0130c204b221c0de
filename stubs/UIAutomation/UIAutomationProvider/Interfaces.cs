// Stand-in for the UI Automation provider interfaces of UIAutomationProvider, which Mono does not ship.
using System.Windows.Automation;

namespace System.Windows.Automation.Provider
{
    public enum NavigateDirection
    {
        Parent,
        NextSibling,
        PreviousSibling,
        FirstChild,
        LastChild
    }

    [Flags]
    public enum ProviderOptions
    {
        ClientSideProvider = 1,
        ServerSideProvider = 2,
        NonClientAreaProvider = 4,
        OverrideProvider = 8,
        ProviderOwnsSetFocus = 16,
        UseComThreading = 32
    }

    public interface IRawElementProviderSimple
    {
        ProviderOptions ProviderOptions { get; }

        IRawElementProviderSimple HostRawElementProvider { get; }

        object GetPatternProvider(int patternId);

        object GetPropertyValue(int propertyId);
    }

    public interface IRawElementProviderFragment : IRawElementProviderSimple
    {
        Rect BoundingRectangle { get; }

        IRawElementProviderFragmentRoot FragmentRoot { get; }

        IRawElementProviderFragment Navigate(NavigateDirection direction);

        int[] GetRuntimeId();

        IRawElementProviderSimple[] GetEmbeddedFragmentRoots();

        void SetFocus();
    }

    public interface IRawElementProviderFragmentRoot : IRawElementProviderFragment
    {
        IRawElementProviderFragment ElementProviderFromPoint(double x, double y);

        IRawElementProviderFragment GetFocus();
    }

    public interface IInvokeProvider
    {
        void Invoke();
    }

    public interface IScrollItemProvider
    {
        void ScrollIntoView();
    }

    public interface IToggleProvider
    {
        ToggleState ToggleState { get; }

        void Toggle();
    }

    public interface IValueProvider
    {
        string Value { get; }

        bool IsReadOnly { get; }

        void SetValue(string value);
    }

    public interface IScrollProvider
    {
        double HorizontalScrollPercent { get; }

        double VerticalScrollPercent { get; }

        double HorizontalViewSize { get; }

        double VerticalViewSize { get; }

        bool HorizontallyScrollable { get; }

        bool VerticallyScrollable { get; }

        void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount);

        void SetScrollPercent(double horizontalPercent, double verticalPercent);
    }
}
