/*
 * Plain data holders for one customer record and its document rows, plus a generator of random
 * sample records. ClientEmail carries customer and bank fields and owns a list of
 * ClientEmailDetail rows. GenerateDummyData fills both types with generated text and random
 * numbers and hands back a single customer with its rows. Apart from that generator, neither type
 * checks, derives or links any value; every property simply reads and writes its backing field.
 */
using S50cBO22;
using S50cDL22;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelbeLio.Models.Email
{
    /// <summary>
    /// One customer with the document rows gathered under it; the caller fills every value through
    /// the setters.
    /// </summary>
    public class ClientEmail
    {
        /// <summary>
        /// Stored as a double, while the detail row ID is an int; the generator only puts whole
        /// numbers from 1 to 9999 here.
        /// </summary>
        private double _ID;
        private string _Name;
        private string _BankSwift;
        private string _FormattedIBAN;
        private string _CustomerAuthorization;
        /// <summary>
        /// The generator never sets this, so sample records keep Email as null.
        /// </summary>
        private string _Email;
        /// <summary>
        /// Stays null until a list is assigned, because the constructor does not create one; code
        /// that adds rows must assign a list first.
        /// </summary>
        private List<ClientEmailDetail> _Details;


        /// <summary>
        /// Leaves every field at its default: null strings and list, and zero for ID.
        /// </summary>
        public ClientEmail()
        {
        }

        public double ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        public string BankSwift
        {
            get { return _BankSwift; }
            set { _BankSwift = value; }
        }
        public string FormattedIBAN
        {
            get { return _FormattedIBAN; }
            set { _FormattedIBAN = value; }
        }
        public string CustomerAuthorization
        {
            get { return _CustomerAuthorization; }
            set { _CustomerAuthorization = value; }
        }
        public string Email
        {
            get { return _Email; }
            set { _Email = value; }
        }
        public List<ClientEmailDetail> Details
        {
            get { return _Details; }
            set { _Details = value; }
        }


        /// <summary>
        /// Builds numberOfGridObjs customers, each with numberOfGridObjDetails rows, and returns
        /// only the first. For 3 and 2 it builds three customers with two rows each and returns
        /// "Customer 1" with its two rows; the other two are dropped. A count of zero or less
        /// leaves the list empty, and First then throws InvalidOperationException.
        /// </summary>
        public static ClientEmail GenerateDummyData(int numberOfGridObjs, int numberOfGridObjDetails)
        {
            List<ClientEmail> gridObjs = new List<ClientEmail>();
            // One Random serves the whole call, so every random value in the run comes from the
            // same sequence.
            Random r = new Random();

            for (int i = 0; i < numberOfGridObjs; i++)
            {
                // Name uses i + 1, giving "Customer 1", "Customer 2" and so on; the three bank and
                // authorization fields get fresh GUID strings, and Details starts as an empty
                // list.
                ClientEmail _gridObj = new ClientEmail()
                {
                    ID = r.Next(1, 10000),
                    Name = string.Format(@"Customer {0}", i + 1),
                    BankSwift = Guid.NewGuid().ToString(),
                    CustomerAuthorization = Guid.NewGuid().ToString(),
                    FormattedIBAN = Guid.NewGuid().ToString(),
                    Details = new List<ClientEmailDetail>()
                };

                for (int j = 0; j < numberOfGridObjDetails; j++)
                {
                    // Every row under one customer gets the same ID (i + 1) and the same text
                    // suffixes, so rows differ only in their random values. DocumentDate is 1 to
                    // 29 days before now and DocumentDueDate 1 to 29 days after; the "/" in the
                    // format becomes the current culture's date separator. Total is in [0, 1000)
                    // and pending and due are each in [0, 500), drawn separately, so no relation
                    // between the three is kept.
                    ClientEmailDetail _gridObjDetail = new ClientEmailDetail()
                    {
                        ID = i + 1,
                        CustomerID = r.Next(1, 10000),
                        CustomerName = string.Format(@"Customer {0}", i + 1),
                        Document = string.Format(@"Document {0}", i + 1),
                        DueDays = string.Format(@"DueDays {0}", i + 1),
                        DocumentDate = DateTime.Now.AddDays(-r.Next(1, 30)).ToString("dd/MM/yyyy"),
                        DocumentDueDate = DateTime.Now.AddDays(r.Next(1, 30)).ToString("dd/MM/yyyy"),
                        DocumentTotalAmmount = r.NextDouble() * 1000,
                        DocumentPendingAmmount = r.NextDouble() * 500,
                        DocumentDueAmmount = r.NextDouble() * 500,
                        DocumentVRef = string.Format(@"DocumentVRef {0}", i + 1),
                        DocumentComments = string.Format(@"DocumentComments {0}", i + 1),

                        Doc = string.Format(@"Doc {0}", i + 1),
                        DocSerie = string.Format(@"DocSerie {0}", i + 1),
                        DocNumber = string.Format(@"DocNumber {0}", i + 1),

                        Receipt = string.Format(@"Receipt {0}", i + 1),
                        Reference = string.Format(@"Reference {0}", i + 1),
                        TransSerial = string.Format(@"TransSerial {0}", i + 1),
                        TransDocument = string.Format(@"TransDocument {0}", i + 1),
                        TransDocNumber = r.Next(1, 10000)
                    };

                    _gridObj.Details.Add(_gridObjDetail);
                }

                gridObjs.Add(_gridObj);
            }

            // Uses LINQ First, which needs at least one customer in the list.
            return gridObjs.First();
        }

    }

    /// <summary>
    /// One document row shown under a customer; it has no link back to its ClientEmail other than
    /// the values copied into CustomerID and CustomerName.
    /// </summary>
    public class ClientEmailDetail
    {
        private int _ID;
        private double _CustomerID;
        private string _CustomerName;
        private string _Document;
        private string _DueDays;
        /// <summary>
        /// Dates are held as already formatted text, so comparing or sorting them compares strings,
        /// not dates.
        /// </summary>
        private string _DocumentDate;
        private string _DocumentDueDate;
        /// <summary>
        /// Amounts are doubles, so sums and comparisons carry binary rounding.
        /// </summary>
        private double _DocumentTotalAmmount;
        private double _DocumentPendingAmmount;
        private double _DocumentDueAmmount;
        private string _DocumentVRef;
        private string _DocumentComments;

        private string _Doc;
        private string _DocSerie;
        private string _DocNumber;
        private string _Receipt;
        private string _Reference;
        private string _TransSerial;
        private string _TransDocument;
        /// <summary>
        /// Nullable, so a row can have no transaction number; the generator's int value converts to
        /// long implicitly.
        /// </summary>
        private long? _TransDocNumber;

        public ClientEmailDetail()
        {
        }

        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }
        public double CustomerID
        {
            get { return _CustomerID; }
            set { _CustomerID = value; }
        }
        public string CustomerName
        {
            get { return _CustomerName; }
            set { _CustomerName = value; }
        }
        public string Document
        {
            get { return _Document; }
            set { _Document = value; }
        }
        public string DueDays
        {
            get { return _DueDays; }
            set { _DueDays = value; }
        }
        public string DocumentDate
        {
            get { return _DocumentDate; }
            set { _DocumentDate = value; }
        }
        public string DocumentDueDate
        {
            get { return _DocumentDueDate; }
            set { _DocumentDueDate = value; }
        }
        public double DocumentTotalAmmount
        {
            get { return _DocumentTotalAmmount; }
            set { _DocumentTotalAmmount = value; }
        }
        public double DocumentPendingAmmount
        {
            get { return _DocumentPendingAmmount; }
            set { _DocumentPendingAmmount = value; }
        }
        public double DocumentDueAmmount
        {
            get { return _DocumentDueAmmount; }
            set { _DocumentDueAmmount = value; }
        }
        public string DocumentVRef
        {
            get { return _DocumentVRef; }
            set { _DocumentVRef = value; }
        }
        public string DocumentComments
        {
            get { return _DocumentComments; }
            set { _DocumentComments = value; }
        }
        public string Doc
        {
            get { return _Doc; }
            set { _Doc = value; }
        }
        public string DocSerie
        {
            get { return _DocSerie; }
            set { _DocSerie = value; }
        }
        public string DocNumber
        {
            get { return _DocNumber; }
            set { _DocNumber = value; }
        }

        public string Receipt
        {
            get { return _Receipt; }
            set { _Receipt = value; }
        }
        public string Reference
        {
            get { return _Reference; }
            set { _Reference = value; }
        }
        public string TransSerial
        {
            get { return _TransSerial; }
            set { _TransSerial = value; }
        }
        public string TransDocument
        {
            get { return _TransDocument; }
            set { _TransDocument = value; }
        }
        public long? TransDocNumber
        {
            get { return _TransDocNumber; }
            set { _TransDocNumber = value; }
        }

    }
}
