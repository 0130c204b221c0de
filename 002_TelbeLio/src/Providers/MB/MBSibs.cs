/*
 * Requests and checks Multibanco payment references through a SIBS HTTP API for a sales document.
 * RequestPayment picks one SibsGridModel row from App.MyMBSibs and turns it into a Settings
 * object. It then makes two calls in order: an authorization request that returns a transaction ID
 * and signature, and a generate request that must reuse that signature. RequestPaymentStatus later
 * queries the same API by the stored transaction ID. When no body is parsed, each HTTP helper puts
 * the transport status code and message into a ReturnStatus, so callers can read failures from it.
 */
namespace TelbeLio.Providers.MB
{
    using Newtonsoft.Json;
    using S50cBO22;
    using S50cCore22;
    using S50cSys22;
    using SmartFramework.Core.Localization;
    using SmartFramework.Sage50c.Interfaces;
    using SmartFramework.Sage50c.Utilities;
    using TelbeLio.Models;
    using TelbeLio.Models.SIBS;
    using TelbeLio.Providers.MB;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using VBA;

    /// <summary>
    /// Machine provider for Multibanco through SIBS. Endpoint URLs come from the global
    /// App.Settings.MB.Sibs, while the credentials come from the per-workstation grid rows.
    /// </summary>
    public class MBSibs : TelbeLio.Machines.IMB
    {
        private const string ClientIdHeader = "X-IBM-Client-Id";
        private const string AuthorizationHeader = "Authorization";
        private const string BearerScheme = "Bearer";
        /// <summary>
        /// Host application access, used for the SQL date, the workstation ID, the loggers and the
        /// front-office message boxes.
        /// </summary>
        private readonly ISmartApp smartApp;
        /// <summary>
        /// Caption passed to every message box this class shows.
        /// </summary>
        private string msgTitle;
        private string title;

        /// <summary>
        /// Constructor used when the host app is available. Title is set from a fixed lookup value
        /// and is independent of msgTitle.
        /// </summary>
        public MBSibs(ISmartApp smartApp, string msgTitle)
        {
            this.smartApp = smartApp;
            this.title = A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x1a85);
            this.MsgTitle = msgTitle;
        }

        /// <summary>
        /// Leaves smartApp and msgTitle null, so only Title is set here.
        /// </summary>
        public MBSibs()
        {
            this.title = A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x1a85);
            // Reads App.MyMBIfthenpay and discards the value, so whatever that getter does runs at
            // construction time.
            _ = App.MyMBIfthenpay;
        }

        /// <summary>
        /// First step of a payment: sends the terminal ID and the transaction and gets back the
        /// TransactionID and TransactionSignature that MultibancoReferenceGenerateRequest needs. It
        /// can return null when the helper yields no response and the status code or message is
        /// empty.
        /// </summary>
        public MultibancoAuthResponse MultibancoAuthRequest(TelbeLio.Models.SIBS.Settings settings, TelbeLio.Models.SIBS.Transaction transaction)
        {
            MultibancoAuthResponse response;
            string statusCode;
            string statusMessage;
            MultibancoAuthRequest request = new MultibancoAuthRequest {
                Merchant = new Merchant {
                    TerminalId = settings.TerminalID
                },
                Transaction = transaction
            };
            // Base endpoint plus auth path. Trim only strips outer whitespace, not any spaces
            // inside the joined URL.
            string url = (settings.Endpoint + settings.EndpointAuth).Trim();
            // Null properties are left out of the JSON, so optional transaction fields that are
            // unset are not sent at all.
            string json = JsonConvert.SerializeObject(request, new JsonSerializerSettings { 
                NullValueHandling = NullValueHandling.Ignore,
                Formatting = Formatting.Indented
            });
            string requestBody = json;
            // Client ID header plus an authorization value built from a fixed prefix and the
            // configured BearerToken. The other two request methods repeat this header set, with
            // different authorization values.
            Dictionary<string, string> headers = new Dictionary<string, string> {
                { 
                    A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x18ec),
                    settings.ClientID
                },
                { 
                    A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x190b),
                    A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x1926) + settings.BearerToken
                }
            };
            // SecurityProtocolType.SystemDefault lets the operating system choose the TLS version.
            // The timeout comes from settings.TimeOut, which CreateSettings does not set.
            bool success = HTTPUtility.EXECUTE<MultibancoAuthResponse>(url, string.Empty, A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x9c7), requestBody, headers, out response, out statusCode, out statusMessage, string.Empty, A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x9d0), settings.TimeOut, SecurityProtocolType.SystemDefault);
            // A response is synthesized only when both the status code and the message are
            // non-empty. Otherwise a null response goes back to the caller.
            if ((response == null) && (!string.IsNullOrEmpty(statusCode) && !string.IsNullOrEmpty(statusMessage)))
            {
                response = new MultibancoAuthResponse {
                    ReturnStatus = new ReturnStatus {
                        StatusCode = statusCode,
                        StatusMsg = statusMessage
                    }
                };
            }
            return response;
        }

        /// <summary>
        /// Looks up the state of a reference by the transaction ID that RequestPayment stored in
        /// MBReference.Id.
        /// </summary>
        public MultibancoReferenceCheckResponse MultibancoReferenceCheckRequest(TelbeLio.Models.SIBS.Settings settings, string transactionID)
        {
            // The check path template is appended after EndpointAuth, and a fixed placeholder in
            // it is replaced by the transaction ID. For example, a template containing the
            // placeholder once gets that one spot swapped for the ID.
            string url = (settings.Endpoint + settings.EndpointAuth + settings.EndpointMultibancoCheck.Replace(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x1935), transactionID)).Trim();
            Dictionary<string, string> headers = new Dictionary<string, string> {
                { 
                    A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x18ec),
                    settings.ClientID
                },
                { 
                    A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x190b),
                    A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x1926) + settings.BearerToken
                }
            };
            // Unlike the other two calls, this uses GET with raw JSON output and default timeout
            // and protocol, and it deserializes the result itself.
            bool success = HTTPUtility.GET(url, string.Empty, headers, out string responseJSON, out string statusCode, out string statusMessage);
            // A null body with a known status code and message is reported as a ReturnStatus
            // instead of being deserialized.
            if ((responseJSON == null) && (!string.IsNullOrEmpty(statusCode) && !string.IsNullOrEmpty(statusMessage)))
            {
                return new MultibancoReferenceCheckResponse { 
                    ReturnStatus = new ReturnStatus {
                        StatusCode = statusCode,
                        StatusMsg = statusMessage
                    }
                };
            }
            return JsonConvert.DeserializeObject<MultibancoReferenceCheckResponse>(responseJSON);
        }

        /// <summary>
        /// Second step of a payment. It needs the auth response because both the URL and the
        /// authorization header come from its TransactionID and TransactionSignature, so
        /// MultibancoAuthRequest must succeed first.
        /// </summary>
        public MultibancoReferenceGenerateResponse MultibancoReferenceGenerateRequest(TelbeLio.Models.SIBS.Settings settings, MultibancoAuthResponse responseAuth)
        {
            MultibancoReferenceGenerateResponse response;
            string statusCode;
            string statusMessage;
            // Same URL pattern as the check call, but with the generate template and the auth
            // response's transaction ID.
            string url = (settings.Endpoint + settings.EndpointAuth + settings.EndpointMultibancoGenerate.Replace(A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x1935), responseAuth.TransactionID)).Trim();
            // The authorization value here uses its own prefix plus the transaction signature
            // rather than the configured BearerToken.
            Dictionary<string, string> headers = new Dictionary<string, string> {
                { 
                    A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x18ec),
                    settings.ClientID
                },
                { 
                    A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x190b),
                    A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x1958) + responseAuth.TransactionSignature
                }
            };
            // Sends a fixed body rather than a serialized model, since everything needed is
            // already in the URL and headers.
            bool success = HTTPUtility.EXECUTE<MultibancoReferenceGenerateResponse>(url, string.Empty, A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x9c7), A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x1967), headers, out response, out statusCode, out statusMessage, A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x9d0), settings.TimeOut, SecurityProtocolType.SystemDefault);
            if ((response == null) && (!string.IsNullOrEmpty(statusCode) && !string.IsNullOrEmpty(statusMessage)))
            {
                response = new MultibancoReferenceGenerateResponse {
                    ReturnStatus = new ReturnStatus {
                        StatusCode = statusCode,
                        StatusMsg = statusMessage
                    }
                };
            }
            return response;
        }

        public void RequestCancel()
        {
        }

        /// <summary>
        /// Creates a reference for the document and returns (success, error text, reference). The
        /// reference is non-null only when success is true. Errors from the API paths are logged
        /// but not shown, and exceptions show a message box only when showMessages is true.
        /// </summary>
        public Tuple<bool, string, MBReference> RequestPayment(double transactionAmount, object transaction, bool showMessages = true)
        {
            SibsGridModel model;
            bool item = false;
            string errorMessage = string.Empty;
            MBReference reference = null;
            try
            {
                // With SingleConfiguration on, the first grid row is used whatever the
                // workstation. Otherwise the first row whose WorkstationID matches this
                // workstation is used, and none found leads to the error at the next check.
                model = App.Settings.MB.SingleConfiguration ? App.MyMBSibs.FirstOrDefault<SibsGridModel>() : App.MyMBSibs.FirstOrDefault<SibsGridModel>(new Func<SibsGridModel, bool>(this.IsCurrentWorkstation));
                // The cast throws InvalidCastException for anything that is not an
                // ItemTransaction, and that lands in the catch below.
                ItemTransaction itemTransaction = (ItemTransaction) transaction;
                if (model == null)
                {
                    errorMessage = A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x1977);
                }
                else
                {
                    // The document number becomes the transaction Description. A non-numeric
                    // TransDocNumber throws here and is caught below.
                    int docNumber = Convert.ToInt32(itemTransaction.TransDocNumber);
                    DateTime currentDate = new SQLUtility(this.smartApp).GetCurrentDate();
                    // Expiry is counted from the database date. With LimitReferenceDate = 30 it is
                    // current date plus 30 days, and with 0 or a negative value it is current date
                    // plus one year.
                    DateTime finalDatetime = (App.Settings.MB.LimitReferenceDate > 0) ? currentDate.AddDays((double) App.Settings.MB.LimitReferenceDate) : currentDate.AddYears(1);
                    if (!string.IsNullOrEmpty(App.Settings.MB.RefEFID))
                    {
                        // The parsed value is not kept, but a non-numeric RefEFID throws
                        // FormatException, which ends the request through the catch.
                        Convert.ToInt32(App.Settings.MB.RefEFID);
                    }
                    TelbeLio.Models.SIBS.Settings settings = this.CreateSettings(model);
                    TelbeLio.Models.SIBS.Transaction sibsTransaction = this.CreateTransaction(transactionAmount, itemTransaction, model, docNumber, finalDatetime);
                    MultibancoAuthResponse multibancoAuthRequest = this.MultibancoAuthRequest(settings, sibsTransaction);
                    // Generation is attempted only when the auth reply carries both an ID and a
                    // signature. Otherwise the error text uses the auth ReturnStatus, where null
                    // parts join as empty text.
                    if ((multibancoAuthRequest != null) && (!string.IsNullOrEmpty(multibancoAuthRequest.TransactionID) && !string.IsNullOrEmpty(multibancoAuthRequest.TransactionSignature)))
                    {
                        MultibancoReferenceGenerateResponse saleDoc = this.MultibancoReferenceGenerateRequest(settings, multibancoAuthRequest);
                        if (saleDoc != null)
                        {
                            // Only this one fixed status code counts as success, and even then a
                            // missing or empty reference is treated as failure.
                            if (saleDoc.ReturnStatus.StatusCode == A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x19d2))
                            {
                                string str5 = saleDoc.PaymentReference?.Reference;
                                if (!string.IsNullOrEmpty(str5))
                                {
                                    // Id keeps the SIBS transaction ID, which RequestPaymentStatus
                                    // later sends to the check endpoint. Entity comes from the
                                    // grid row, not from the API reply.
                                    reference = new MBReference {
                                        Id = multibancoAuthRequest.TransactionID,
                                        Entity = model.Entity,
                                        Reference = str5,
                                        Amount = transactionAmount
                                    };
                                    item = true;
                                }
                                else
                                {
                                    errorMessage = A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x19d9) + saleDoc.ReturnStatus.StatusCode + A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x19f2) + saleDoc.ReturnStatus.StatusMsg;
                                }
                            }
                            else
                            {
                                errorMessage = A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x19d9) + saleDoc.ReturnStatus.StatusCode + A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x19f2) + saleDoc.ReturnStatus.StatusMsg;
                            }
                        }
                        else
                        {
                            // Reached when the generate helper returned null, meaning no body and
                            // an incomplete status.
                            errorMessage = A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x1a15);
                        }
                    }
                    else
                    {
                        errorMessage = A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x19d9) + multibancoAuthRequest?.ReturnStatus?.StatusCode + A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x19f2) + multibancoAuthRequest?.ReturnStatus?.StatusMsg;
                    }
                    // Logging happens once here for every non-exception failure path, after
                    // errorMessage has been set by whichever branch ran.
                    if (!item)
                    {
                        this.smartApp.Logger.Error(errorMessage);
                    }
                }
            }
            catch (Exception exception)
            {
                this.smartApp.LogController.RegisterError(exception);
                errorMessage = exception.Message;
                if (showMessages)
                {
                    // Shown only when the caller allows messages, and the caption is MsgTitle.
                    this.smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorCreatingMBReference + A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x1a80) + Global.Error + A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x1887) + exception.Message, VbMsgBoxStyle.vbOKOnly, this.MsgTitle);
                }
                item = false;
            }
            return Tuple.Create<bool, string, MBReference>(item, errorMessage, reference);
        }

        /// <summary>
        /// Returns (paid, status text, date). The date is always null in every path here, and the
        /// default tuple is returned unchanged when the check helper gives null.
        /// </summary>
        public Tuple<bool, string, DateTime?> RequestPaymentStatus(MBReference reference, decimal amount)
        {
            SibsGridModel mbSibsConfig = null;
            Tuple<bool, string, DateTime?> item = Tuple.Create<bool, string, DateTime?>(false, string.Empty, new DateTime?());
            try
            {
                // Same row selection as RequestPayment. If no row matches, CreateSettings
                // dereferences null and the catch turns that into a false result.
                mbSibsConfig = !App.Settings.MB.SingleConfiguration ? App.MyMBSibs.FirstOrDefault<SibsGridModel>(new Func<SibsGridModel, bool>(this.IsCurrentWorkstationForStatus)) : App.MyMBSibs.FirstOrDefault<SibsGridModel>();
                TelbeLio.Models.SIBS.Settings settings = this.CreateSettings(mbSibsConfig);
                MultibancoReferenceCheckResponse referenceCheckRequest = this.MultibancoReferenceCheckRequest(settings, reference.Id);
                if (referenceCheckRequest != null)
                {
                    if (referenceCheckRequest.PaymentReference != null)
                    {
                        // True only for PaymentStatus.PAID. The status enum name is passed back as
                        // text, for example the name PAID itself.
                        item = Tuple.Create<bool, string, DateTime?>(referenceCheckRequest.PaymentReference.Status == PaymentStatus.PAID, referenceCheckRequest.PaymentReference.Status.ToString(), new DateTime?());
                    }
                    else
                    {
                        // No PaymentReference usually means the synthesized ReturnStatus from a
                        // transport failure, so its message is returned.
                        item = Tuple.Create<bool, string, DateTime?>(false, referenceCheckRequest.ReturnStatus.StatusMsg, new DateTime?());
                    }
                }
            }
            catch (Exception exception)
            {
                MethodBase currentMethod = MethodBase.GetCurrentMethod();
                // Log line with the declaring type, method name, message, inner message (or empty)
                // and stack trace, joined by fixed separators.
                string logMessage = currentMethod.DeclaringType.Name + A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x771) + MethodBase.GetCurrentMethod().Name + A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0xe79) + exception.Message + A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x72f) + ((exception.InnerException != null) ? exception.InnerException.Message : string.Empty) + A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x754) + exception.StackTrace + A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x771);
                this.smartApp.Logger.Error(logMessage);
                // Unlike RequestPayment, this always shows the box, since there is no flag to
                // suppress it.
                this.smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorCheckingMBReference + A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x10aa) + Global.Error + A.c095b87ab69ee9b7aca2a3d63e0364014.c091d491f045aab4362bafcee22b3f8f1(0x1887) + exception.Message, VbMsgBoxStyle.vbOKOnly, this.MsgTitle);
                item = Tuple.Create<bool, string, DateTime?>(false, exception.Message, new DateTime?());
            }
            return item;
        }

        /// <summary>
        /// Compares numerically, so the host's workstation ID must convert to Int32 or this throws
        /// inside the caller's try.
        /// </summary>
        private bool IsCurrentWorkstation(SibsGridModel config) => 
            (config.WorkstationID == Convert.ToInt32(this.smartApp.Engine.SystemSettings.WorkstationInfo.WorkstationID));

        /// <summary>
        /// Combines the shared endpoint paths with one row's credentials, entity and workstation.
        /// TimeOut is left at the Settings type's default.
        /// </summary>
        private TelbeLio.Models.SIBS.Settings CreateSettings(SibsGridModel config) => 
            new TelbeLio.Models.SIBS.Settings { 
                Endpoint = App.Settings.MB.Sibs.Endpoint,
                EndpointAuth = App.Settings.MB.Sibs.EndpointAuth,
                EndpointMultibancoGenerate = App.Settings.MB.Sibs.EndpointMultibancoGenerate,
                EndpointMultibancoCheck = App.Settings.MB.Sibs.EndpointMultibancoCheck,
                WorkstationID = config.WorkstationID,
                ClientID = config.ClientID,
                TerminalID = config.TerminalID,
                Entity = config.Entity,
                BearerToken = config.BearerToken
            };

        /// <summary>
        /// Same test as IsCurrentWorkstation, used by the status check.
        /// </summary>
        private bool IsCurrentWorkstationForStatus(SibsGridModel config) => 
            (config.WorkstationID == Convert.ToInt32(this.smartApp.Engine.SystemSettings.WorkstationInfo.WorkstationID));

        /// <summary>
        /// Amount, MinAmount and MaxAmount all carry the same value and the document's base
        /// currency. The double is cast to decimal, so 12.5 becomes 12.5m.
        /// </summary>
        private TelbeLio.Models.SIBS.Transaction CreateTransaction(double amount, ItemTransaction itemTransaction, SibsGridModel config, int docNumber, DateTime finalDatetime) => 
            new TelbeLio.Models.SIBS.Transaction { 
                Description = docNumber.ToString(),
                Amount = new TelbeLio.Models.SIBS.Amount { 
                    Currency = itemTransaction.BaseCurrency.CurrencyID,
                    Value = (decimal) amount
                },
                PaymentReference = new TelbeLio.Models.SIBS.PaymentReference { 
                    Entity = config.Entity,
                    FinalDatetime = finalDatetime,
                    MaxAmount = new TelbeLio.Models.SIBS.Amount { 
                        Currency = itemTransaction.BaseCurrency.CurrencyID,
                        Value = (decimal) amount
                    },
                    MinAmount = new TelbeLio.Models.SIBS.Amount { 
                        Currency = itemTransaction.BaseCurrency.CurrencyID,
                        Value = (decimal) amount
                    }
                }
            };

        /// <summary>
        /// Caption for message boxes. It is set by the two-argument constructor or by callers.
        /// </summary>
        public string MsgTitle
        {
            get => 
                this.msgTitle;
            set => 
                this.msgTitle = value;
        }

        /// <summary>
        /// Set by both constructors from the same fixed lookup value, and can be replaced later.
        /// </summary>
        public string Title
        {
            get => 
                this.title;
            set => 
                this.title = value;
        }
    }
}
