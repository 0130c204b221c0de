namespace TelbeLio.Enums
{
    public enum PayState : byte
    {
        Submetido = 1,
        Processado = 2,
        Cancelado = 3
    }
}
