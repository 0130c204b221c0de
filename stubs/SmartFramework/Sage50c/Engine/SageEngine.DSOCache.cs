// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Engine: the host's data service objects).
using S50cDL22;

namespace SmartFramework.Sage50c.Engine
{
    public partial class SageEngine
    {
        public DSOFactory DSOCache { get; } = new DSOFactory();
    }
}
