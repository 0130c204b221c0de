// Stands in for the maker's SmartFramework (SmartFramework.Core.Interfaces.IUC, a settings user control).
namespace SmartFramework.Core.Interfaces
{
    public interface IUC<T>
    {
        T Save();

        bool Verify();
    }
}
