// Stands in for combit List & Label (combit.Reporting.DataProviders.JsonDataProvider): report data given as JSON.
namespace combit.Reporting.DataProviders
{
    public class JsonDataProvider
    {
        public JsonDataProvider(string json)
        {
            Json = json;
        }

        public string Json { get; }
    }
}
