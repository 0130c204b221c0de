// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.Interfaces.IUITransaction, the host's UI manager a child window works with).
namespace SmartFramework.Sage50c.Interfaces
{
    public interface IUITransaction
    {
    }
}
