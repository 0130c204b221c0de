// Stand-in for the UI Automation identifier types of UIAutomationTypes, which Mono does not ship.
namespace System.Windows.Automation
{
    public abstract class AutomationIdentifier
    {
        internal AutomationIdentifier(int id, string programmaticName)
        {
            Id = id;
            ProgrammaticName = programmaticName;
        }

        public int Id { get; }

        public string ProgrammaticName { get; }
    }

    public class AutomationProperty : AutomationIdentifier
    {
        internal AutomationProperty(int id, string programmaticName)
            : base(id, programmaticName)
        {
        }
    }

    public class AutomationEvent : AutomationIdentifier
    {
        internal AutomationEvent(int id, string programmaticName)
            : base(id, programmaticName)
        {
        }
    }

    public class AutomationPattern : AutomationIdentifier
    {
        internal AutomationPattern(int id, string programmaticName)
            : base(id, programmaticName)
        {
        }
    }

    public class ControlType : AutomationIdentifier
    {
        internal ControlType(int id, string programmaticName)
            : base(id, programmaticName)
        {
        }

        public static readonly ControlType CheckBox = new ControlType(50002, "ControlType.CheckBox");
        public static readonly ControlType Edit = new ControlType(50004, "ControlType.Edit");
        public static readonly ControlType ListItem = new ControlType(50007, "ControlType.ListItem");
        public static readonly ControlType Custom = new ControlType(50025, "ControlType.Custom");
        public static readonly ControlType Group = new ControlType(50026, "ControlType.Group");
        public static readonly ControlType DataGrid = new ControlType(50028, "ControlType.DataGrid");
        public static readonly ControlType DataItem = new ControlType(50029, "ControlType.DataItem");
    }
}
