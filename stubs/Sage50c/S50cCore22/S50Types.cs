// Stands in for the Sage 50c core type holder (S50cCore22.S50Types)
namespace S50cCore22
{
    public static class S50Types
    {
    }
}
