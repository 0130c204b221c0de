// Stands in for combit List & Label (combit.Reporting.LlProject): the kinds of report project.
namespace combit.Reporting
{
    public enum LlProject
    {
        Unknown = 0,
        Label = 1,
        List = 2,
        Card = 3
    }
}
