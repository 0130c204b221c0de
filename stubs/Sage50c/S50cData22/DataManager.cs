// Stands in for the Sage 50c data manager (S50cData22.DataManager): the main provider and the database status events
namespace S50cData22
{
    public class DataManager
    {
        public DataManager()
        {
            MainProvider = new DataProvider();
            Events = new DataManagerEvents();
        }

        public DataProvider MainProvider { get; }

        public DataManagerEvents Events { get; }
    }
}
