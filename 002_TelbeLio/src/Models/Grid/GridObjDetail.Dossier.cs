namespace TelbeLio.Models.Grid
{
    public partial class GridObjDetail
    {
        public string TaxRegimeCode { get; set; }

        public int DocumentID => Id;

        public string TryNumber { get; set; }

        public int UX_SD_Pay_Headers_Type_ID { get; set; }

        public string Xml { get; set; }

        public string TransSerialDestination { get; set; }

        public string TransDocumentDestination { get; set; }

        public long? TransDocNumberDestination { get; set; }
    }
}
