// Stands in for combit List & Label (combit.Reporting.LlExportTarget): the export formats.
namespace combit.Reporting
{
    public enum LlExportTarget
    {
        Pdf,
        Text
    }
}
