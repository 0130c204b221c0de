// Stands in for the Sage 50c party of a current-account transaction (S50cBO22.GenericEntity / GenericEntityClass)
namespace S50cBO22
{
    public class GenericEntity
    {
        private double _partyID;

        public _IEntity Entity { get; set; }

        public AccountTypes AccountType { get; set; }

        public double PartyID
        {
            get
            {
                return Entity?.PartyID ?? _partyID;
            }
            set
            {
                _partyID = value;
            }
        }
    }

    public class GenericEntityClass : GenericEntity
    {
    }
}
