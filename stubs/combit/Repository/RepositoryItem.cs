// Stands in for combit List & Label (combit.Reporting.Repository.RepositoryItem): one layout of a repository.
using System;

namespace combit.Reporting.Repository
{
    public class RepositoryItem
    {
        public RepositoryItem(string internalID, string descriptor, string type, DateTime lastModificationUTC)
        {
            InternalID = internalID;
            Descriptor = descriptor;
            Type = type;
            LastModificationUTC = lastModificationUTC;
        }

        public string InternalID { get; }

        public string Descriptor { get; set; }

        public string Type { get; }

        public DateTime LastModificationUTC { get; set; }
    }
}
