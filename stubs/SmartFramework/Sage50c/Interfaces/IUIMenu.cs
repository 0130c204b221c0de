// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Interfaces.IUIMenu, the host's UI manager a child window works with).
namespace SmartFramework.Sage50c.Interfaces
{
    public interface IUIMenu
    {
    }
}
