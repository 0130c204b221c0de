using System.Drawing;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;

namespace C1.Win.Accessibility
{
    internal static class UiAutomationExt
    {
        public static void RaiseUiaEvent(IRawElementProviderSimple provider, AutomationEvent automationEvent, AutomationEventArgs args)
        {
            if (provider == null || !AutomationInteropProvider.ClientsAreListening)
            {
                return;
            }
            AutomationInteropProvider.RaiseAutomationEvent(automationEvent, provider, args ?? new AutomationEventArgs(automationEvent));
        }

        public static void RaiseUiaEvent(IRawElementProviderSimple provider, AutomationPropertyChangedEventArgs args)
        {
            if (provider == null || !AutomationInteropProvider.ClientsAreListening)
            {
                return;
            }
            AutomationInteropProvider.RaiseAutomationPropertyChangedEvent(provider, args);
        }

        public static void RaiseUiaEvent(IRawElementProviderSimple provider, StructureChangedEventArgs args)
        {
            if (provider == null || !AutomationInteropProvider.ClientsAreListening)
            {
                return;
            }
            AutomationInteropProvider.RaiseStructureChangedEvent(provider, args);
        }

        public static Rect ToRect(this Rectangle rectangle)
        {
            return new Rect(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        public static double[] ToDouble(this Rectangle rectangle)
        {
            return new double[] { rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height };
        }
    }
}
