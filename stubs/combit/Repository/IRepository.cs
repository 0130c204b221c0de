// Stands in for combit List & Label (combit.Reporting.Repository.IRepository): where layouts are kept.
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace combit.Reporting.Repository
{
    public interface IRepository
    {
        IEnumerable<RepositoryItem> GetAllItems();

        bool ContainsItem(string itemID);

        RepositoryItem GetItem(string itemID);

        void CreateOrUpdateItem(RepositoryItem item, string userData, Stream sourceStream);

        void LoadItem(string itemID, Stream destinationStream, CancellationToken cancelToken);

        void DeleteItem(string itemID);

        bool LockItem(string itemID);

        void UnlockItem(string itemID);
    }
}
