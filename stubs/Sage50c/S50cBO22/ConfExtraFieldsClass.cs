// Stands in for the Sage 50c extra-field definition (S50cBO22.ConfExtraFieldsClass)
namespace S50cBO22
{
    public class ConfExtraFieldsClass
    {
        public double num_id { get; set; }

        public double AdditionalField { get; set; }

        public string Description { get; set; }

        public string AplyToTable { get; set; }

        public bool TextField { get; set; }

        public int TextFieldLenght { get; set; }
    }
}
