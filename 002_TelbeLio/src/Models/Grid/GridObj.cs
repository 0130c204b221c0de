/*
 * Builds per-customer payment-notice objects (GridObj), each holding detail documents, either from
 * random sample values or from the rows of a SQL query. The notices path runs raw SQL through the
 * Sage engine's main provider into an ADO Recordset. It copies that into a typed DataTable using
 * GetTypeFromADO, groups rows by party ID, name and email, and turns each row into a
 * GridObjDetail. When asked, it then attaches an MB payment reference to each group through
 * GenerateMBRecord, which reuses an open reference or requests and saves a new one, and removes
 * the groups it reports as skipped. The headers path only groups the query result into GridObjs
 * with empty document lists, and both SQL paths log any failure and return an empty list.
 */
using ADODB;
using Newtonsoft.Json;
using S50cBO22;
using S50cCore22;
using S50cData22;
using S50cDL22;
using S50cSys22;
using SmartFramework.Core.Models;
using SmartFramework.Core.Utilities;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Models;
using SmartFramework.Sage50c.Utilities;
using TelbeLio.Enums;
using TelbeLio.Helpers;
using TelbeLio.Providers.MB;
using TelbeLio.Providers.PBL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;

namespace TelbeLio.Models.Grid
{
    public partial class GridObj
    {
        private int _HeaderID;
        private double _CustomerID;
        private string _CustomerName;
        private string _CustomerEmail;
        private double _TotalToPay;
        private string _Process;
        private string _Xml;
        private string _State;
        private DateTime? _DocumentCreateDate;
        /// <summary>
        /// Payment reference for the customer; GenerateMBRecord can leave it null when the query
        /// lacks the required columns or nothing is pending, and the notice is still kept in that
        /// case.
        /// </summary>
        private MBReference _MBReference;
        private PBLReference _PBLReference;
        private int _UX_SD_Pay_Headers_Type_ID;
        private string _TemplateQuery;
        /// <summary>
        /// Detail documents; GenerateDataViaSQLNotices adds one per source row of the customer's
        /// group, while GenerateDataViaSQLHeaders leaves the list empty.
        /// </summary>
        private List<GridObjDetail> _Documents;
        /// <summary>
        /// Raw rows of the customer's group as they came from the query, set only by
        /// GenerateDataViaSQLNotices.
        /// </summary>
        private List<DataRow> _DataRows;

        public GridObj() { }

        public int HeaderID
        {
            get { return _HeaderID; }
            set { _HeaderID = value; }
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

        public string CustomerEmail
        {
            get { return _CustomerEmail; }
            set { _CustomerEmail = value; }
        }

        public double TotalToPay
        {
            get { return _TotalToPay; }
            set { _TotalToPay = value; }
        }

        public string Process
        {
            get { return _Process; }
            set { _Process = value; }
        }

        public string Xml
        {
            get { return _Xml; }
            set { _Xml = value; }
        }

        public string State
        {
            get { return _State; }
            set { _State = value; }
        }

        public DateTime? DocumentCreateDate
        {
            get { return _DocumentCreateDate; }
            set { _DocumentCreateDate = value; }
        }

        public MBReference MBReference
        {
            get { return _MBReference; }
            set { _MBReference = value; }
        }

        public PBLReference PBLReference
        {
            get { return _PBLReference; }
            set { _PBLReference = value; }
        }

        public int UX_SD_Pay_Headers_Type_ID
        {
            get { return _UX_SD_Pay_Headers_Type_ID; }
            set { _UX_SD_Pay_Headers_Type_ID = value; }
        }

        public string TemplateQuery
        {
            get { return _TemplateQuery; }
            set { _TemplateQuery = value; }
        }

        public List<GridObjDetail> Documents
        {
            get { return _Documents; }
            set { _Documents = value; }
        }

        public List<DataRow> DataRows
        {
            get { return _DataRows; }
            set { _DataRows = value; }
        }

        /// <summary>
        /// Builds numberOfGridObjs random customers, each with numberOfGridObjDetails random
        /// details, but returns only the first customer; First throws on an empty list, so
        /// numberOfGridObjs must be at least 1.
        /// </summary>
        public static GridObj GenerateDummyData(int numberOfGridObjs, int numberOfGridObjDetails)
        {
            List<GridObj> list = new List<GridObj>();
            Random rnd = new Random();

            for (int i = 0; i < numberOfGridObjs; i++)
            {
                GridObj gridObj = new GridObj();

                gridObj.CustomerID = rnd.Next(1, 10000);
                gridObj.CustomerName = string.Format("Cliente {0}", i + 1);
                gridObj.MBReference = new MBReference() { Entity = "11401", Reference = "000 601 491", Amount = 99.99 };
                gridObj.Documents = new List<GridObjDetail>();

                for (int k = 0; k < numberOfGridObjDetails; k++)
                {
                    GridObjDetail gridObjDetail = new GridObjDetail()
                    {
                        Id = i+1,
                        Check = true,
                        
                    };

                    gridObjDetail.CustomerID = rnd.Next(1, 10000);
                    gridObjDetail.CustomerName = string.Format("Cliente {0}", i + 1);
                    gridObjDetail.Document = string.Format("Documento {0}", i + 1);
                    gridObjDetail.DueDays = string.Format("Dias Vencidos {0}", i + 1);
                    // rnd.Next(1, 30) yields 1 to 29, so document dates fall 1 to 29 days before
                    // today and due dates 1 to 29 days after it, both as dd-MM-yyyy text.
                    gridObjDetail.DocumentDate = DateTime.Now.AddDays(-rnd.Next(1, 30)).ToString("dd-MM-yyyy");
                    gridObjDetail.DocumentDueDate = DateTime.Now.AddDays(rnd.Next(1, 30)).ToString("dd-MM-yyyy");
                    // Each amount is an independent draw: the total is in [0, 1000), and pending
                    // and due are each in [0, 500), so they need not agree with each other or with
                    // the total.
                    gridObjDetail.DocumentTotalAmmount = rnd.NextDouble() * 1000;
                    gridObjDetail.DocumentPendingAmmount = rnd.NextDouble() * 500;
                    gridObjDetail.DocumentDueAmmount = rnd.NextDouble() * 500;
                    gridObjDetail.DocumentVRef = string.Format("VRef {0}", i + 1);
                    gridObjDetail.DocumentComments = string.Format("Comments {0}", i + 1);
                    gridObjDetail.Doc = string.Format("Doc {0}", i + 1);
                    gridObjDetail.DocSerie = string.Format("DocSerie {0}", i + 1);
                    gridObjDetail.DocNumber = string.Format("DocNumber {0}", i + 1);
                    gridObjDetail.Receipt = string.Format("Receipt {0}", i + 1);
                    gridObjDetail.Reference = string.Format("Reference {0}", i + 1);
                    gridObjDetail.TransSerial = string.Format("TransSerial {0}", i + 1);
                    gridObjDetail.TransDocument = string.Format("TransDocument {0}", i + 1);
                    gridObjDetail.TransDocNumber = rnd.Next(1, 10000);
                    gridObjDetail.CashDiscountTermID = string.Format("CashDiscountTermID {0}", i + 1);
                    gridObjDetail.DiscountDaysPastDue = i + 1;
                    gridObjDetail.DiscountPercent = i + 1;
                    gridObjDetail.DiscountAmount = i + 1;
                    gridObjDetail.DocumentPendingAmmountWithDiscount = rnd.NextDouble() * 500;

                    gridObj.Documents.Add(gridObjDetail);
                }

                list.Add(gridObj);
            }

            return list.First();
        }

        /// <summary>
        /// Same generator, but it returns every customer, numbers details by k, and copies the
        /// parent's ID and name into each detail so they match; it also adds random Debit and
        /// Credit values. Zero customers gives an empty list.
        /// </summary>
        public static List<GridObj> GenerateDummyDataList(int numberOfGridObjs, int numberOfGridObjDetails)
        {
            List<GridObj> list = new List<GridObj>();
            Random rnd = new Random();

            for (int i = 0; i < numberOfGridObjs; i++)
            {
                GridObj gridObj = new GridObj();

                gridObj.CustomerID = rnd.Next(1, 10000);
                gridObj.CustomerName = string.Format("Cliente {0}", i + 1);
                gridObj.MBReference = new MBReference() { Entity = "11401", Reference = "000 601 491", Amount = 99.99 };
                gridObj.Documents = new List<GridObjDetail>();

                for (int k = 0; k < numberOfGridObjDetails; k++)
                {
                    GridObjDetail gridObjDetail = new GridObjDetail()
                    {
                        Id = k + 1,
                        Check = true,
                        CustomerID = gridObj.CustomerID,
                        CustomerName = gridObj.CustomerName,
                        Document = string.Format("Documento {0}", k + 1),
                        DueDays = string.Format("Dias Vencidos {0}", k + 1),
                        DocumentDate = DateTime.Now.AddDays(-rnd.Next(1, 30)).ToString("dd-MM-yyyy"),
                        DocumentDueDate = DateTime.Now.AddDays(rnd.Next(1, 30)).ToString("dd-MM-yyyy"),
                        DocumentTotalAmmount = rnd.NextDouble() * 1000,
                        DocumentPendingAmmount = rnd.NextDouble() * 500,
                        DocumentDueAmmount = rnd.NextDouble() * 500,
                        Debit = rnd.NextDouble() * 500,
                        Credit = rnd.NextDouble() * 500,
                        DocumentVRef = string.Format("VRef {0}", k + 1),
                        DocumentComments = string.Format("Comments {0}", k + 1),
                        Doc = string.Format("Doc {0}", k + 1),
                        DocSerie = string.Format("DocSerie {0}", k + 1),
                        DocNumber = string.Format("DocNumber {0}", k + 1),
                        TransSerial = string.Format("TransSerial {0}", k + 1),
                        TransDocument = string.Format("TransDocument {0}", k + 1),
                        TransDocNumber = rnd.Next(1, 10000),
                        CashDiscountTermID = string.Format("CashDiscountTermID {0}", k + 1),
                        DiscountDaysPastDue = k + 1,
                        DiscountPercent = k + 1,
                        DiscountAmount = k + 1,
                        DocumentPendingAmmountWithDiscount = rnd.NextDouble() * 500
                    };

                    gridObj.Documents.Add(gridObjDetail);
                }

                list.Add(gridObj);
            }

            return list;
        }

        /// <summary>
        /// Maps an ADO field type to the .NET column type for the DataTable built from a Recordset.
        /// Currency, decimal, numeric and varnumeric all become decimal, and every date or time
        /// variant becomes DateTime. Any type not listed, such as adChar or adLongVarWChar, falls
        /// to string.
        /// </summary>
        private static Type GetTypeFromADO(DataTypeEnum adoType)
        {
            switch (adoType)
            {
                case DataTypeEnum.adBigInt:
                    return typeof(long);
                case DataTypeEnum.adBoolean:
                    return typeof(bool);
                case DataTypeEnum.adBSTR:
                        return typeof(string);
                case DataTypeEnum.adCurrency:
                    return typeof(decimal);
                case DataTypeEnum.adDate:
                case DataTypeEnum.adDBDate:
                case DataTypeEnum.adDBTime:
                case DataTypeEnum.adDBTimeStamp:
                case DataTypeEnum.adFileTime:
                    return typeof(DateTime);
                case DataTypeEnum.adDecimal:
                    return typeof(decimal);
                case DataTypeEnum.adDouble:
                    return typeof(double);
                case DataTypeEnum.adGUID:
                    return typeof(Guid);
                case DataTypeEnum.adInteger:
                    return typeof(int);
                case DataTypeEnum.adNumeric:
                    return typeof(decimal);
                case DataTypeEnum.adSingle:
                    return typeof(float);
                case DataTypeEnum.adSmallInt:
                    return typeof(short);
                case DataTypeEnum.adTinyInt:
                    // adTinyInt is a signed 8-bit type, hence sbyte, while adUnsignedTinyInt below
                    // maps to byte.
                    return typeof(sbyte);
                case DataTypeEnum.adUnsignedBigInt:
                    return typeof(ulong);
                case DataTypeEnum.adUnsignedInt:
                    return typeof(uint);
                case DataTypeEnum.adUnsignedSmallInt:
                    return typeof(ushort);
                case DataTypeEnum.adUnsignedTinyInt:
                    return typeof(byte);
                case DataTypeEnum.adVarNumeric:
                    return typeof(decimal);
                case DataTypeEnum.adVarChar:
                case DataTypeEnum.adVarWChar:
                case DataTypeEnum.adWChar:
                    return typeof(string);
                default:
                    return typeof(string); // Default to string if unknown
            }
        }

        /// <summary>
        /// Overload for callers that do not need the skipped notices; it discards that list through
        /// out _.
        /// </summary>
        public static List<GridObj> GenerateDataViaSQLNotices(ISmartApp smartApp, string sql, List<MappingField> mappingFields, int numberOfGridObjs = -1, bool isTest = true, bool generateMBReference = true) => GenerateDataViaSQLNotices(smartApp, sql, mappingFields, out _, numberOfGridObjs, isTest, generateMBReference);

        /// <summary>
        /// Builds one GridObj per distinct party ID, name and email combination.
        /// mappingFields[0].Destination names the customer-name column and
        /// mappingFields[1].Destination the party-ID column, so at least two mapping fields are
        /// required. A numberOfGridObjs of -1 means no limit. isTest only matters when
        /// generateMBReference is true, where it chooses fixed references over real generation.
        /// </summary>
        public static List<GridObj> GenerateDataViaSQLNotices(ISmartApp smartApp, string sql, List<MappingField> mappingFields, out List<SkippedNotice> skippedNotices, int numberOfGridObjs = -1, bool isTest = true, bool generateMBReference = true)
        {
            List<GridObj> list = new List<GridObj>();
            skippedNotices = new List<SkippedNotice>();
            // Out parameters cannot be captured inside a lambda, so the list is also held in a
            // local that the ForEach callback below can add to; both names refer to the same list.
            List<SkippedNotice> skipped = skippedNotices;

            // A blank query returns an empty list without touching the database, and
            // skippedNotices is already empty.
            if (string.IsNullOrWhiteSpace(sql))
            {
                smartApp.Logger.Info("Generate Data: Query not provided, returning Data empty.");
                return list;
            }

            try
            {
                Recordset recordSet = null;
                SQLUtility SQLUtility = new SQLUtility(smartApp);
                // One timestamp read from the database is reused as DeferredPaymentDate for every
                // detail and is passed to GenerateMBRecord as the dossier date.
                DateTime date = SQLUtility.GetCurrentDate();

                // The query runs inside ExecuteWhileInvoke, and recordSet is assigned within the
                // callback so the result can be read after the call returns.
                smartApp.Engine.ExecuteWhileInvoke(() =>
                {
                    int recordsAffected = 0;
                    int options = -1;
                    recordSet = smartApp.Engine.DataManager.MainProvider.Execute(sql, ref recordsAffected, ref options);

                    return null;
                });

                DataTable dataTable = new DataTable();

                // Columns take the recordset field names and the types from GetTypeFromADO, so the
                // later lookups by column name depend on the query's own aliases.
                for (int i = 0; i < recordSet.Fields.Count; i++)
                {
                    DataColumn dataColumn = dataTable.Columns.Add(recordSet.Fields[i].Name, GetTypeFromADO(recordSet.Fields[i].Type));
                }

                while (!recordSet.EOF)
                {
                    DataRow row = dataTable.NewRow();
                    for (int i = 0; i < recordSet.Fields.Count; i++)
                    {
                        object value = recordSet.Fields[i].Value;
                        // If a value does not fit the column type, the cell falls back to the
                        // value's text, or to DBNull when the value is null. If that also fails,
                        // the exception reaches the outer catch and the method returns an empty
                        // list.
                        try
                        {
                            row[i] = value;
                        }
                        catch (Exception)
                        {
                            row[i] = value?.ToString() ?? (object)DBNull.Value;
                        }
                    }
                    dataTable.Rows.Add(row);
                    // MoveNext must run on every pass, or the EOF loop never ends.
                    recordSet.MoveNext();
                }

                recordSet.Close();

                // MB generation needs all four of these columns; when any is missing,
                // GenerateMBRecord clears the reference instead of requesting one.
                bool containsAllColumns = new List<string> { "Entity", "DocumentSerie", "DocumentNumber", "OpenValue" }.All(x => dataTable.Columns.Contains(x));

                // Extract data
                foreach (var group in dataTable.AsEnumerable()
                    .GroupBy(row => new
                    {
                        PartyID = row[mappingFields[1].Destination]?.ToString(),
                        CustomerName = row[mappingFields[0].Destination]?.ToString(),
                        EmailAddress = row["EmailAddress"]?.ToString()
                    }))
                {
                    Console.WriteLine($"Grupo: {group.Key}");
                    // Each group is one customer: rows with the same party ID, name and email text
                    // become the details of one GridObj. The key reads the EmailAddress column
                    // without checking for it, so a query without that column throws and the
                    // method ends with an empty list.
                    GridObj gridObj = new GridObj();

                    gridObj.CustomerID = Convert.ToDouble(group.Key.PartyID);
                    gridObj.CustomerEmail = group.Key.EmailAddress;
                    gridObj.CustomerName = group.Key.CustomerName;
                    // Fixed Entity and Reference values with no Amount; in the non-test generation
                    // path GenerateMBRecord replaces or clears them.
                    gridObj.MBReference = new MBReference()
                    {
                        Entity = "11401",
                        Reference = "000 601 491",
                    };
                    gridObj.Documents = new List<GridObjDetail>();

                    gridObj.DataRows = group.ToList();

                    foreach (var row in group)
                    {
                        // Doc and TransDocument come from Entity, DocSerie and TransSerial from
                        // DocumentSerie, and DocNumber from DocumentNumber. Both pending and due
                        // amounts come from OpenValue, and a missing optional column gives 0 or an
                        // empty string. TransDocNumber is 0 unless DocumentNumber parses as a
                        // long, so "1234" gives 1234 but "12A" gives 0. TransactionDate and
                        // DueDate are required and are formatted as dd-MM-yyyy.
                        GridObjDetail gridObjDetail = new GridObjDetail()
                        {
                            Check = true,
                            CustomerID = Convert.ToDouble(group.Key.PartyID),
                            CustomerName = group.Key.CustomerName,
                            Document = $"{row["PartyId"]}",
                            DocumentDate = Convert.ToDateTime(row["TransactionDate"]).ToString("dd-MM-yyyy") ?? "",
                            DocumentDueDate = Convert.ToDateTime(row["DueDate"]).ToString("dd-MM-yyyy") ?? "",
                            DocumentTotalAmmount = row.Table.Columns.Contains("Amount") ? Convert.ToDouble(row["Amount"]) : 0,
                            DocumentPendingAmmount = row.Table.Columns.Contains("OpenValue") ? Convert.ToDouble(row["OpenValue"]) : 0,
                            DocumentDueAmmount = row.Table.Columns.Contains("OpenValue") ? Convert.ToDouble(row["OpenValue"]) : 0,
                            Debit = row.Table.Columns.Contains("Debit") ? Convert.ToDouble(row["Debit"]) : 0,
                            Credit = row.Table.Columns.Contains("Credit") ? Convert.ToDouble(row["Credit"]) : 0,
                            DocumentVRef = row.Table.Columns.Contains("VReference") ? row["VReference"].ToString() : string.Empty,
                            Doc = row.Table.Columns.Contains("Entity") ? row["Entity"].ToString() : string.Empty,
                            DocSerie = row.Table.Columns.Contains("DocumentSerie") ? row["DocumentSerie"].ToString() : string.Empty,
                            DocNumber = row.Table.Columns.Contains("DocumentNumber") ? row["DocumentNumber"].ToString() : string.Empty,
                            TransSerial = row.Table.Columns.Contains("DocumentSerie") ? row["DocumentSerie"].ToString() : string.Empty,
                            TransDocument = row.Table.Columns.Contains("Entity") ? row["Entity"].ToString() : string.Empty,
                            TransDocNumber = long.TryParse(row.Table.Columns.Contains("DocumentNumber") ? row["DocumentNumber"].ToString() : string.Empty, out long _transDocNumber) ? _transDocNumber : 0,
                            DeferredPaymentDate = date
                        };

                        gridObj.Documents.Add(gridObjDetail);
                    }

                    list.Add(gridObj);
                }

                if (generateMBReference)
                {
                    // Limiting the list before generation means only the first numberOfGridObjs
                    // customers look up or request references; after the removal below, the final
                    // Take has nothing more to cut on this path.
                    if (numberOfGridObjs != -1)
                    {
                        list = list.Take(numberOfGridObjs).ToList();
                    }

                    list.ForEach(e =>
                    {
                        // In test mode each customer gets the fixed Entity and Reference, with
                        // Amount set to the sum of its due amounts, so details due 40 and 60 give
                        // 100. Nothing is requested or saved, and no notice is skipped.
                        if (isTest)
                        {
                            e.MBReference = new MBReference()
                            {
                                Entity = "11401",
                                Reference = "000 601 491",
                                Amount = e.Documents.Sum(d => d.DocumentDueAmmount),
                            };
                        }
                        else
                        {
                            // GenerateMBRecord returns null when the customer stays in the list,
                            // with or without a reference, and a reason text when the customer
                            // must be skipped; an exception is logged and its message is used as
                            // the reason.
                            string reasonForSkip = null;
                            try
                            {
                                reasonForSkip = GenerateMBRecord(smartApp, e, date, containsAllColumns);
                            }
                            catch (Exception ex)
                            {
                                smartApp.Logger.Error(ex, $"Error on Generate MB Record for {e.CustomerID}");
                                reasonForSkip = ex.Message;
                            }

                            if (reasonForSkip != null)
                            {
                                SkippedNotice skippedNotice = new SkippedNotice(e, reasonForSkip);
                                skipped.Add(skippedNotice);
                                smartApp.Logger.Error($"Skipped Notice: {skippedNotice}");
                            }
                        }
                    });

                    // Removes every entry that appears as the Notice of a skipped notice, so only
                    // customers kept by GenerateMBRecord remain.
                    int removedNotices = list.RemoveAll(x => skipped.Any(y => y.Notice == x));
                }                
            }
            catch (Exception ex)
            {
                // Any failure from the query onward logs and returns a new empty list;
                // skippedNotices still holds whatever was added before the failure.
                smartApp.Logger.Error(ex, "Something went wrong on the creation of grid object");
                return new List<GridObj>();
            }

            // When generateMBReference is false, this is the only place the limit is applied.
            if (numberOfGridObjs != -1)
            {
                return list.Take(numberOfGridObjs).ToList();
            }
            else
            {
                return list;
            }
        }

        /// <summary>
        /// Returns null when the customer should stay in the list and a reason text when it should
        /// be skipped. hasAllColumns is the caller's containsAllColumns flag, and date is stored
        /// with the saved dossier.
        /// </summary>
        private static string GenerateMBRecord(ISmartApp SmartApp, GridObj gridObj, DateTime date, bool hasAllColumns)
        {
            // The pending total is the sum of the details' due amounts, which came from OpenValue;
            // 25.5 and 74.5 give 100.
            double totalPendingAmount = Convert.ToDouble(gridObj.Documents.Sum(x => x.DocumentDueAmmount));

            // A missing column set or a total of 0 or less clears the reference but keeps the
            // customer, and the log says which of the two cases applied.
            if (!hasAllColumns || totalPendingAmount <= 0)
            {
                gridObj.MBReference = null;
                SmartApp.Logger.Info($"Cliente {gridObj.CustomerID} - " + (hasAllColumns ? $"O montante pendente é menor ou igual a 0. ({totalPendingAmount})" : "Não tem todas as colunas necessárias."));
                return null;
            }

            // Without an initialised MB provider, the customer is skipped with this reason.
            if (App.MB == null)
            {
                return "Fornecedor não foi iniciado corretamente";
            }

            PayHelper payHelper = new PayHelper(SmartApp);
            // Looks for an already open reference for this customer, these documents and this
            // amount before any new request is made.
            var mbReference = payHelper.FindOpenMBReference(Convert.ToInt64(gridObj.CustomerID), gridObj.Documents, totalPendingAmount);

            if (mbReference != null)
            {
                // Only the last detail is checked. When its TransDocNumber has a value and the
                // provider is MBIfthenpay, the reference the provider derives for that document
                // number and amount is compared with the one found.
                var transDocNum = gridObj.Documents.Last().TransDocNumber;
                //Confirmar se a MB que estamos sugerentes é a mesma que provem do documento selecionado
                if (transDocNum != null)
                {
                    if (App.MB is MBIfthenpay ifthenpay)
                    {
                        string _reference = ifthenpay.GetDocumentNumberReference(transDocNum.Value, totalPendingAmount);

                        if (_reference != null)
                        {
                            // Spaces are stripped from the found reference before comparing, so
                            // "123 456 789" matches "123456789". A mismatch discards the found
                            // reference so that a new one is requested, and a null from the
                            // provider leaves the found reference in place.
                            if (mbReference.Reference?.Replace(" ", string.Empty) != _reference)
                            {
                                SmartApp.Logger.Info($"Cliente {gridObj.CustomerID} - Referência já criada MB: {mbReference.Reference} mas a referência que o documento tem é {_reference}, vamos criar nova referência.");
                                mbReference = null;
                            }
                        }
                    }
                }
            }

            if (mbReference != null)
            {
                gridObj.MBReference = mbReference;
                SmartApp.Logger.Info($"Cliente {gridObj.CustomerID} - Referência encontrada {mbReference.Reference}");
                return null;
            }

            // Requesting new Reference

            #region Requesting Reference

            ItemTransaction itemTransaction = null;
            Tuple<bool, string, MBReference> response = null;
            GridObjDetail gridObjDetail = gridObj.Documents.Last();

            // The lookup and the payment request both run inside ExecuteWhileInvoke, and their
            // results come out through the captured itemTransaction and response variables.
            SmartApp.Engine.ExecuteWhileInvoke(() =>
            {
                itemTransaction = SmartApp.Engine.DSOCache.ItemTransactionProvider.GetItemTransaction(DocumentTypeEnum.HISTORIC_DOCUMENT, gridObjDetail.DocSerie, gridObjDetail.Doc, Convert.ToDouble(gridObjDetail.DocNumber));

                if (itemTransaction != null)
                {
                    response = App.MB.RequestPayment(totalPendingAmount, itemTransaction, false);
                }

                return null;
            });

            // Não foi encontrado o documento 
            if (itemTransaction == null)
            {
                // If no historic transaction matches, no payment is requested and the customer is
                // skipped, with the document key in the reason.
                return $"Não foi encontrado a transação no historico com os seguintes dados {gridObjDetail.Doc}.{gridObjDetail.DocSerie}.{gridObjDetail.DocNumber}";
            }

            // The tuple is read as success flag, message and reference; success needs Item1 true
            // and a non-empty Reference.
            if (response != null && response.Item1 && !string.IsNullOrEmpty(response.Item3?.Reference))
            {
                gridObj.MBReference = response.Item3;
                // The reference is assigned before saving, and a failed save is only logged, so
                // the customer keeps the reference and is not skipped.
                bool saveInSQL = payHelper.SaveDossie(Convert.ToInt32(gridObj.CustomerID), gridObj.Documents, date, response.Item3, $"Notices: {gridObj.CustomerName}", PayProvider.MB).Item1;

                if (!saveInSQL)
                {
                    SmartApp.Logger.Error($"Error on GridObj - GenerateDataViaSQLNotices - Cannot save payment reference {response.Item3.Reference} for custumerId {gridObj.CustomerID}");
                }

                return null;
            }
            else if (!string.IsNullOrEmpty(response?.Item2))
            {
                // A failed request that carries a message skips the customer with that message; a
                // null response or one with no message falls through to the generic reason below.
                return response.Item2;
            }

            return "Fornecedor de MB retornou null";
            #endregion;
        }

        /// <summary>
        /// Lighter variant that runs the query through DynamicSqlQueryV2 and only groups rows by
        /// the same customer key. Each GridObj gets an empty Documents list and fixed MBReference
        /// values. EmailAddress is optional here and becomes an empty string when the column is
        /// absent, and any failure returns an empty list.
        /// </summary>
        public static List<GridObj> GenerateDataViaSQLHeaders(ISmartApp smartApp, string sql, List<MappingField> mappingFields, int numberOfGridObjs = -1)
        {
            List<GridObj> list = new List<GridObj>();

            try
            {
                using (DataTable _dataTable = smartApp.SageControllers.Query.DynamicSqlQueryV2(sql))
                {
                    foreach (var group in _dataTable.AsEnumerable()
                        .GroupBy(row => new
                        {
                            PartyID = row[mappingFields[1].Destination]?.ToString(),
                            CustomerName = row[mappingFields[0].Destination]?.ToString(),
                            EmailAddress = _dataTable.Columns.Contains("EmailAddress") ? row["EmailAddress"]?.ToString() : string.Empty
                        }))
                    {
                        // HeaderID comes only from the group's first row, and other rows of the
                        // group are ignored for it; without a HeaderID column it is 0.
                        var firstRow = group.First();

                        list.Add(new GridObj()
                        {
                            HeaderID = _dataTable.Columns.Contains("HeaderID") ? Convert.ToInt32(firstRow["HeaderID"]) : 0,
                            CustomerID = Convert.ToDouble(group.Key.PartyID),
                            CustomerEmail = group.Key.EmailAddress,
                            CustomerName = group.Key.CustomerName,
                            MBReference = new MBReference()
                            {
                                Entity = "11401",
                                Reference = "000 601 491",
                                Amount = 99.99
                            },
                            Documents = new List<GridObjDetail>()
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                smartApp.Logger.Error(ex, "Something went wrong on the creation of grid object");
                return new List<GridObj>();
            }

            // -1 returns every customer; any other value keeps at most that many from the start,
            // in the order their groups first appeared in the query result.
            if (numberOfGridObjs != -1)
            {
                return list.Take(numberOfGridObjs).ToList();
            }
            else
            {
                return list;
            }
        }
    }
}
