// Stand-in for System.Windows.Automation.Provider.AutomationInteropProvider, which Mono does not ship; with no UI Automation client on the platform nothing listens.
using System.Windows.Automation;

namespace System.Windows.Automation.Provider
{
    public static class AutomationInteropProvider
    {
        public const int RootObjectId = -25;

        public static bool ClientsAreListening
        {
            get { return false; }
        }

        public static IRawElementProviderSimple HostProviderFromHandle(IntPtr hwnd)
        {
            return null;
        }

        public static IntPtr ReturnRawElementProvider(IntPtr hwnd, IntPtr wParam, IntPtr lParam, IRawElementProviderSimple el)
        {
            return IntPtr.Zero;
        }

        public static void RaiseAutomationEvent(AutomationEvent eventId, IRawElementProviderSimple provider, AutomationEventArgs e)
        {
        }

        public static void RaiseAutomationPropertyChangedEvent(IRawElementProviderSimple element, AutomationPropertyChangedEventArgs e)
        {
        }

        public static void RaiseStructureChangedEvent(IRawElementProviderSimple provider, StructureChangedEventArgs e)
        {
        }
    }
}
