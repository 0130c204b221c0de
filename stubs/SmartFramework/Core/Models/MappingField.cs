// Stands in for the maker's SmartFramework (SmartFramework.Core.Models.MappingField).
namespace SmartFramework.Core.Models
{
    public class MappingField
    {
        public string Source { get; set; }

        public string SourceField { get; set; }

        public string Destination { get; set; }

        public string AspectNameFrom { get; set; }

        public string AspectNameTo { get; set; }

        public string AspectCaption { get; set; }

        public string Value { get; set; }
    }
}
