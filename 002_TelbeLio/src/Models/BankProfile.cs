namespace TelbeLio.Models
{
    public class BankProfile
    {
        public string BankFilePath { get; set; }

        public string BodyBankFilePath { get; set; }
    }
}
