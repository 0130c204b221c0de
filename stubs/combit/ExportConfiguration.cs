// Stands in for combit List & Label (combit.Reporting.ExportConfiguration): what to export, where, from which project.
namespace combit.Reporting
{
    public class ExportConfiguration
    {
        public ExportConfiguration(LlExportTarget exportTarget, string exportFile, string projectFile)
        {
            ExportTarget = exportTarget;
            ExportFile = exportFile;
            ProjectFile = projectFile;
        }

        public LlExportTarget ExportTarget { get; set; }

        public string ExportFile { get; set; }

        public string ProjectFile { get; set; }

        public bool ShowResult { get; set; }
    }
}
