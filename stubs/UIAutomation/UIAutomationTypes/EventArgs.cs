// Stand-in for the UI Automation event argument types of UIAutomationTypes, which Mono does not ship.
namespace System.Windows.Automation
{
    public enum StructureChangeType
    {
        ChildAdded,
        ChildRemoved,
        ChildrenInvalidated,
        ChildrenBulkAdded,
        ChildrenBulkRemoved,
        ChildrenReordered
    }

    public enum ToggleState
    {
        Off,
        On,
        Indeterminate
    }

    public enum ScrollAmount
    {
        LargeDecrement,
        SmallDecrement,
        NoAmount,
        LargeIncrement,
        SmallIncrement
    }

    public class AutomationEventArgs : EventArgs
    {
        public AutomationEventArgs(AutomationEvent eventId)
        {
            EventId = eventId;
        }

        public AutomationEvent EventId { get; }
    }

    public sealed class AutomationPropertyChangedEventArgs : AutomationEventArgs
    {
        public AutomationPropertyChangedEventArgs(AutomationProperty property, object oldValue, object newValue)
            : base(null)
        {
            Property = property;
            OldValue = oldValue;
            NewValue = newValue;
        }

        public AutomationProperty Property { get; }

        public object OldValue { get; }

        public object NewValue { get; }
    }

    public sealed class StructureChangedEventArgs : AutomationEventArgs
    {
        private readonly int[] _runtimeId;

        public StructureChangedEventArgs(StructureChangeType structureChangeType, int[] runtimeId)
            : base(null)
        {
            StructureChangeType = structureChangeType;
            _runtimeId = runtimeId;
        }

        public StructureChangeType StructureChangeType { get; }

        public int[] GetRuntimeId()
        {
            return _runtimeId;
        }
    }
}
