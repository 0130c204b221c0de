/*
 * Creates payment references for a sale document with the ifmb library and asks the Ifthenpay web
 * service whether they were paid. RequestPayment picks the entity and sub-entity settings through
 * GetGrid and validates them with GetReferenceInputsError. It then builds a reference from random
 * numbers or from the document number, checks through MBHelper that it is unused, and saves it.
 * GetDocumentNumberReference computes the document-number reference without checking or saving it.
 * RequestPaymentStatus sends the configured back-office key and reference and reports the newest
 * payment record; errors are logged and shown in a front-office message box instead of being
 * thrown.
 */
using ifmb;
using Newtonsoft.Json;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Utilities;
using SmartFramework.Core.Localization;
using TelbeLio.Helpers;
using TelbeLio.Models;
using static TelbeLio.Models.IfthepayReponseModel;
using S50cBO22;
using S50cCore22;
using S50cData22;
using S50cSys22;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using SmartFramework.Core.Helpers;
using System.Xml.Serialization;

namespace TelbeLio.Providers.MB
{
    // documentacao tecnica
    // https://docs.ifthenpay.com/legacy-api-docs?api=webservice-id
    public class MBIfthenpay : TelbeLio.Machines.IMB
    {
        /// <summary>
        /// Relative path appended to App.Settings.MB.Ifthenpay.Endpoint in RequestPaymentStatus.
        /// </summary>
        const string url = "IfmbWS/WsIfmb.asmx/GetPaymentsJsonV2";
        private readonly ISmartApp _app;
        private string _msgTitle;
        private string _title = Global.IfthenpayMB;
       
        /// <summary>
        /// _app supplies logging, message boxes, the workstation id and the debug flag used by the
        /// other methods.
        /// </summary>
        public MBIfthenpay(ISmartApp smartApp, string msgTitle)
        {
            this._app = smartApp;
            MsgTitle = msgTitle;
        }

        public MBIfthenpay()
        {
            _ = App.MyMBIfthenpay;
        }
        #region atributos  

        public string MsgTitle
        {
            get { return _msgTitle; }
            set { _msgTitle = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }
        #endregion

        #region cancel & request
        public void RequestCancel()
        {
        }
        /// <summary>
        /// Returns (success, error message, reference); on any failure success is false and the
        /// reference is null. transaction must be an ItemTransaction, and any other type throws
        /// inside the try, so it is reported like other errors.
        /// </summary>
        public Tuple<bool, string, MBReference> RequestPayment(double transactionAmount, object transaction, bool showMessages = true)
        {
            var success = false;
            var errorMessage = string.Empty;
            ItemTransaction itemTransaction = null;
            IfthenpayGridModel grid = null;
            MBReference mbReference = null;
            
            try
            {
                grid = GetGrid();                

                itemTransaction = (ItemTransaction)(dynamic)transaction;

                if (grid is null)
                    throw new Exception(Global.ErrorFindingMBReferenceConfig);

                // Inputs are validated before any reference number is generated.
                var inputError = GetReferenceInputsError(grid.Entity, grid.SubEntity, transactionAmount);
                if (inputError != null)
                    throw new Exception(inputError);

                // A TransDocNumber beyond int range throws OverflowException, which is caught
                // below.
                var value = Convert.ToInt32(itemTransaction.TransDocNumber);

                if (!string.IsNullOrEmpty(App.Settings.MB.RefEFID))
                   Convert.ToInt32(App.Settings.MB.RefEFID);
                

                MBHelper helper = new MBHelper(_app);

                // calculo das referencias ifthneypays
                string reference = string.Empty;                
                int random = 0;

                if (App.Settings.MB.RandomRefs)
                {
                    var genRef = true;
                    var attempts = 0;
                    int maxAttempts = 10;
                    var randomGenerator = new Random();

                    // Stops at the first reference MBHelper reports as unused, or after ten tries;
                    // if all ten exist, genRef stays true and TryNewRef is thrown.
                    while (genRef && attempts < maxAttempts)
                    {
                        // Yields a value from 0 to Int32.MaxValue - 1.
                        random = randomGenerator.Next(Int32.MaxValue);
                        reference = GeneratePaymentReference(grid, random, transactionAmount);

                        // Works only because GeneratePaymentReference strips "#", leaving a
                        // numeric string.
                        genRef = helper.CheckRefMbExists(Convert.ToInt32(reference));

                        attempts++;
                    }

                    if (genRef)
                        throw new Exception(Global.TryNewRef);
                }
                else
                {
                    // The document number is the seed, so the same document and amount give the
                    // same reference, and a repeat is rejected with a message naming that
                    // document.
                    random = value;
                    reference = GeneratePaymentReference(grid, random, transactionAmount);

                    if (helper.CheckRefMbExists(Convert.ToInt32(reference)))
                        throw new Exception(Global.NewRefInvalid + " "
                                            + reference + " "
                                            + string.Format(Global.AlreadyExists, itemTransaction.TransDocument, itemTransaction.TransSerial, itemTransaction.TransDocNumber));
                }

                // Saved only after the uniqueness check, so later calls see it as taken.
                var res = helper.SaveMbReference(Convert.ToInt32(reference));

                mbReference = new MBReference()
                {
                    Id = reference,
                    Entity = grid.Entity,
                    Reference = reference,
                    Amount = transactionAmount
                };

                success = true;
            }
            catch (Exception e)
            {
                this._app.LogController.RegisterError(e);
                errorMessage = e.Message;
                if(showMessages) this._app.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorCreatingMBReference + "\r\n" + Global.Error + ": " + e.Message, MsgTitle: MsgTitle);
                success = false;
            }
            return Tuple.Create(success, errorMessage, mbReference);
        }

        /// <summary>
        /// Returns null in random mode, when no configuration matches, or when inputs are invalid;
        /// otherwise it returns the same reference the non-random path of RequestPayment would
        /// produce.
        /// </summary>
        public string GetDocumentNumberReference(long transDocNumber, double transactionAmount)
        {
            IfthenpayGridModel _grid = GetGrid();

            if (App.Settings.MB.RandomRefs || _grid is null)
                return null;

            var inputError = GetReferenceInputsError(_grid.Entity, _grid.SubEntity, transactionAmount);
            if (inputError != null)
                return null;

            return GeneratePaymentReference(_grid, Convert.ToInt32(transDocNumber), transactionAmount);
        }

        /// <summary>
        /// Returns null when valid, otherwise the message. Entity must be exactly 5 digits and
        /// sub-entity 1 to 3 digits after trimming. The amount, rounded to two decimals, must be
        /// above 0 and below 1,000,000: 0.004 rounds to 0.00 and is rejected. Messages quote the
        /// raw, untrimmed values.
        /// </summary>
        public static string GetReferenceInputsError(string entity, string subEntity, double amount)
        {
            var cleanEntity = entity?.Trim() ?? string.Empty;
            var cleanSubEntity = subEntity?.Trim() ?? string.Empty;

            if (cleanEntity.Length != 5 || !cleanEntity.All(char.IsDigit))
                return Global.InitialNum + entity + Global.ENTDigitMB;

            if (cleanSubEntity.Length < 1 || cleanSubEntity.Length > 3 || !cleanSubEntity.All(char.IsDigit))
                return Global.SubEntity + subEntity + Global.SubENT3DigitMB;

            var roundedAmount = Math.Round(amount, 2);
            if (roundedAmount <= 0)
                return string.Format(Global.newRefvalueError, amount);

            if (roundedAmount >= 1000000)
                return string.Format(Global.newRefSubEntityValueError, amount);

            return null;
        }

        private static string GeneratePaymentReference(IfthenpayGridModel _grid,int nr, double value)
        {
            // Trimmed to match the trimmed values that passed validation.
            return
            ifmb.Ifmb.GetPaymentRef(_grid.Entity.Trim(), _grid.SubEntity.Trim(),nr, value.ToString())
            .Replace("#", string.Empty);
        }

        private IfthenpayGridModel GetGrid()
        {
            // Without a single configuration, the entry whose WorkstationID matches this
            // workstation is used, or null if none does.
            if (!App.Settings.MB.SingleConfiguration)
            {
                return App.MyMBIfthenpay.FirstOrDefault(c => c.WorkstationID == _app.Engine.SystemSettings.WorkstationInfo.WorkstationID.ToString());
            }

            return App.MyMBIfthenpay.FirstOrDefault();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Returns (paid, error message from the service, payment date); the date is null on
        /// failure.
        /// </summary>
        public Tuple<bool, string, DateTime?> RequestPaymentStatus(MBReference reference, decimal amount)
        {
            try
            {
                string UrlApiIfthenpay = App.Settings.MB.Ifthenpay.Endpoint + url;

                // Falls back to the first configuration when none matches this workstation.
                IfthenpayGridModel request_entity = GetGrid() ?? App.MyMBIfthenpay.FirstOrDefault();
                bool debug = _app.Debug;

                // The amount's decimal comma becomes a dot, and isTest is 1 whenever the app runs
                // in debug mode.
                var data = string.Format("chavebackoffice={0}&entities={1}&subEntity={2}&reference={3}&valor={4}&isTest={5}", request_entity.BackOfficeKey, request_entity.Entity, request_entity.SubEntity, reference.Reference.Replace("#",string.Empty),amount.ToString().Replace(',','.'), Convert.ToByte(debug));

                // The back-office key is masked before logging.
                if (_app.Debug)
                    _app.Logger.Info("Ifthenpay url: " + UrlApiIfthenpay + " Data: " + data.Replace("chavebackoffice=" + request_entity.BackOfficeKey, "chavebackoffice=***"));

                var result = SmartFramework.Sage50c.Utilities.HTTPUtility.GET(UrlApiIfthenpay, data, new Dictionary<string, string>(), out var response, out var status, out var message);

                if (_app.Debug)
                    _app.Logger.Info("Ifthenpay response: " + response);

                // On a transport failure, the message from HTTPUtility is returned as the error.
                if (!result) return Tuple.Create(false, message, (DateTime?)null);

                var ifthenpayReponses = JsonConvert.DeserializeObject<List<IfthepayReponse>>(response);
                
                // When the service returns several records, the one with the latest payment date
                // wins.
                var lastRecord = ifthenpayReponses.OrderByDescending(n => n.DtHrPagamentoDate).FirstOrDefault();

                // Paid only when CodigoErro is "0".
                return Tuple.Create(lastRecord.CodigoErro == "0" , lastRecord.MensagemErro , lastRecord.DtHrPagamentoDate);

            }
            catch (Exception e)
            {
                var method = MethodBase.GetCurrentMethod();
                // Builds a log line with type and method name, the inner exception message if any,
                // and the stack trace.
                var message = method.DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name + ": Erro "
                    + e.Message + " " + (e.InnerException is null ? string.Empty : e.InnerException.Message) + " Trace: " + e.StackTrace + ".";
                _app.Logger.Error(message);

                // The message box is shown even though the error is also returned.
                this._app.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorCheckingMBReference + "\r\n" + Global.Error + ": " + e.Message, MsgTitle: MsgTitle);

                return Tuple.Create(false, e.Message, (DateTime?)null);
            }
        }
        #endregion


    }

}
