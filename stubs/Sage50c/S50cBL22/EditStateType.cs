// Stands in for the Sage 50c edit states of a child window (S50cBL22.EditStateType)
namespace S50cBL22
{
    public enum EditStateType
    {
        vbNoEdit = 0,
        vbEditOne = 1
    }
}
