namespace TelbeLio.Interfaces
{
    public interface IMBUC
    {
        void WorkstationVisible(bool visible);
    }
}
