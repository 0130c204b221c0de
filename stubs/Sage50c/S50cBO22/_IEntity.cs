// Stands in for the Sage 50c entity of an account transaction (S50cBO22._IEntity)
namespace S50cBO22
{
    public interface _IEntity
    {
        double PartyID { get; }
    }
}
