// Stands in for the Sage 50c zone of a document's party (S50cBO22.Zone)
namespace S50cBO22
{
    public class Zone
    {
        public int ZoneID { get; set; }

        public string CountryID { get; set; }
    }
}
