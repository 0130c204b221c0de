// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF entity ConfExtraField as a plain class).

namespace SmartFramework.Sage50c.EF
{
    public class ConfExtraField
    {
        public int ExtraFieldID { get; set; }

        public string Description { get; set; }

        public string AplyToTable { get; set; }

        public int? DocTypeID { get; set; }

        public int? EntityTypeID { get; set; }

        public int? FieldTypeID { get; set; }

        public int? MandatoryLvl { get; set; }

        public int? TextFieldLength { get; set; }
    }
}
