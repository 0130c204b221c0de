// Stands in for the Sage 50c document extra field (S50cSys22.ExtraField / ExtraFieldClass)
namespace S50cSys22
{
    public class ExtraField
    {
        public int ExtraFieldID { get; set; }

        public string TextAnswer { get; set; }

        public string TransSerial { get; set; }

        public string TransDocument { get; set; }

        public double TransDocNumber { get; set; }
    }

    public class ExtraFieldClass : ExtraField
    {
    }
}
