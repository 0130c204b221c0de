// Stands in for the Sage 50c customer credit limit kinds (S50cBO22.CustomerLimitType)
namespace S50cBO22
{
    public enum CustomerLimitType
    {
        climtcstmType_NO_LIMIT = 0,
        climtcstmType_HARD_LIMIT = 2
    }
}
