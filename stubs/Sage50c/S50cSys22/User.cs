// Stands in for the Sage 50c signed-in user (S50cSys22.User)
namespace S50cSys22
{
    public interface _User
    {
        string SystemUserGUID { get; }
    }

    public class User : _User
    {
        public int UserID { get; set; } = 1;

        public string Name { get; set; } = "Admin";

        public string SystemUserGUID { get; set; } = "00000000-0000-0000-0000-000000000001";
    }
}
