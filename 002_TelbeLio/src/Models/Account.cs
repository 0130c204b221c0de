/*
 * Holds one identifier; Capture uses it to point at an account.
 */
namespace TelbeLio.Models
{
    public class Account
    {
        public string id { get; set; }
    }
}
