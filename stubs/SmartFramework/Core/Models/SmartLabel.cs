// Stands in for the maker's SmartFramework (SmartFramework.Core.Models.SmartLabel, a request to the report gateway).
namespace SmartFramework.Core.Models
{
    public class SmartLabel
    {
        public string LayoutID { get; set; }

        public string LayoutType { get; set; }

        public string LayoutTypeV2 { get; set; }

        public string PathToLayouts { get; set; }

        public string Json { get; set; }

        public WorkToDo WorkToDo { get; set; }

        public WorkToDoExport WorkToDoExport { get; set; }

        public bool WorkToDoExportShow { get; set; }
    }
}
