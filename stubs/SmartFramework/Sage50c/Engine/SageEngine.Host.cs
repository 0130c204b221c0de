// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Engine: the host objects the engine wraps).
using S50cCore22;
using S50cData22;
using S50cSys22;

namespace SmartFramework.Sage50c.Engine
{
    public partial class SageEngine
    {
        public CoreGlobalSettings CoreGlobalSettings { get; } = new CoreGlobalSettings();

        public DataManager DataManager { get; } = new DataManager();

        public SystemSettings SystemSettings { get; } = new SystemSettings();
    }
}
