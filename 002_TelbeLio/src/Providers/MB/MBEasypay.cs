/*
 * Creates, checks and cancels payment references through the Easypay HTTP service, using account
 * credentials chosen from App.MyMBEasyPay. GetAccountAndApiKeys builds the credential dictionary
 * that each HTTP call receives. RequestPayment posts a single payment, returns entity, reference
 * and amount, and keeps the new id in _refId. RequestCancel uses that stored id, so it acts only
 * after a successful RequestPayment on the same instance. RequestPaymentStatus instead takes the
 * id from the MBReference it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using S50cBO22;
using S50cSys22;
using SmartFramework.Core.Localization;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Utilities;
using TelbeLio.Machines;
using TelbeLio.Models;
using VBA;
using Customer = TelbeLio.Models.Customer;

namespace TelbeLio.Providers.MB
{
    public class MBEasypay : IMB
    {
        #region [Declarations]

        /// <summary>
        /// Supplies the workstation id for picking a configuration, the error log and the message
        /// boxes.
        /// </summary>
        private readonly ISmartApp _context;

        private string _msgTitle;
        /// <summary>
        /// Id of the last reference this instance created. RequestPayment writes it and
        /// RequestCancel reads it.
        /// </summary>
        private string _refId = string.Empty;
        private string _title = Legend1.Get(6335);

        #endregion

        #region [Constructor]

        public MBEasypay(ISmartApp smartApp, string msgTitle)
        {
            _context = smartApp;
            MsgTitle = msgTitle;
        }

        public MBEasypay()
        {
            // Recarregar MB
            var loadMBEasyPay = App.MyMBEasyPay;
        }

        #endregion

        #region [Properties]

        public string MsgTitle { get => _msgTitle; set => _msgTitle = value; }
        public string Title { get => _title; set => _title = value; }

        #endregion

        #region [Methods]

        /// <summary>
        /// Returns an empty dictionary when no configuration matches, and callers use Count == 0 to
        /// detect that.
        /// </summary>
        private Tuple<Dictionary<string, string>> GetAccountAndApiKeys()
        {
            Dictionary<string, string> config = new Dictionary<string, string>();

            // With SingleConfiguration set, the first entry is used whatever the workstation.
            // Otherwise the entry must match this workstation's id compared as a string.
            var countMB = App.Settings.MB.SingleConfiguration ? App.MyMBEasyPay.FirstOrDefault() : App.MyMBEasyPay.FirstOrDefault(f => f.WorkstationID == _context.Engine.SystemSettings.WorkstationInfo.WorkstationID.ToString());

            if (countMB != null)
            {
                var accountId = countMB.AccountID;
                var apiKey = countMB.ApiKey;


                config.Add(Legend1.Get(5835), accountId);
                config.Add(Legend1.Get(5854), apiKey);
            }

            return Tuple.Create(config);
        }


        public Tuple<bool, string, MBReference> RequestPayment(double transactionAmount, dynamic transaction, bool showMessages = true)
        {
            MBReference reference = null;
            if (App.MyMBEasyPay == null)
            {
                return Tuple.Create(false, Legend1.Get(5867), reference);
            }

            var tupleMD = GetAccountAndApiKeys();
            // Stops before any HTTP call when no credentials were found for this workstation.
            if (tupleMD.Item1.Count == 0)
            {
                return Tuple.Create(false, Legend1.Get(5940), reference);
            }

            // Clearing the id first means a failed request cannot leave an older reference id
            // behind for RequestCancel.
            _refId = string.Empty;

            ItemTransaction txAux = transaction;
            // The same encrypted key fills both the payment key and the capture's transaction_key.
            var key = TransactionUtility.EncryptTransactionKey(transaction);

            // An empty or whitespace party name is replaced by a fixed fallback text.
            var name = string.IsNullOrWhiteSpace(((_ItemTransaction)txAux).PartyOrganizationName) ? Legend1.Get(6083) : ((_ItemTransaction)txAux).PartyOrganizationName;

            // Expiry is LimitReferenceDate days from now when that setting is positive, for
            // example 3 gives now plus 3 days, and one year from now otherwise. Capture is set two
            // minutes from now.
            var easyPaySingle = new EasyPaySingle
            {
                type = Legend1.Get(6110),
                expiration_time = (App.Settings.MB.LimitReferenceDate > 0 ? DateTime.Now.AddDays(App.Settings.MB.LimitReferenceDate) : DateTime.Now.AddYears(1)).ToString(Legend1.Get(6119)),
                customer = new Customer
                {
                    name = name,
                    email = "",
                    phone = "",
                    phone_indicative = "",
                    fiscal_number = "",
                    key = "",
                    language = Legend1.Get(6152)
                },
                currency = Legend1.Get(6157),
                key = key,
                value = transactionAmount,
                method = Legend1.Get(6164),
                capture = new Capture
                {
                    transaction_key = key,
                    capture_date = DateTime.Now.AddMinutes(2).ToString(Legend1.Get(6169)),
                    descriptive = Legend1.Get(6190)
                }
            };



            bool success = HTTPUtility.EXECUTE(App.Settings.MB.Easypay.Endpoint + Legend1.Get(6263), string.Empty, Legend1.Get(2503), JsonConvert.SerializeObject(easyPaySingle), tupleMD.Item1,
            out EasyPaySingleResponse easyPaySingleResponse, out string responseMSG, out string altResponseMSG, Legend1.Get(2512), 300000, SecurityProtocolType.SystemDefault);

            // Only entity and reference come from the response. Amount is the value that was
            // requested.
            if (success)
            {
                int idRef = !string.IsNullOrEmpty(App.Settings.MB.RefEFID) ? Convert.ToInt32(App.Settings.MB.RefEFID) : 0;

                reference = new MBReference
                {
                    Id = easyPaySingleResponse.id,
                    Entity = easyPaySingleResponse.method.entity,
                    Reference = easyPaySingleResponse.method.reference,
                    Amount = transactionAmount
                };

                // Storing the id lets a later RequestCancel delete this reference.
                _refId = Convert.ToString(easyPaySingleResponse.id);

                return Tuple.Create(true, string.Empty, reference);
            }

            RequestCancel();

            // The message box appears only when showMessages is set. Both response texts are
            // returned either way.
            if (showMessages)
            {
                _ = _context.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorCreatingMBReference + Environment.NewLine + responseMSG + Legend1.Get(6276) + altResponseMSG, VbMsgBoxStyle.OKOnly, _msgTitle);
            }
            return Tuple.Create(false, (responseMSG + Legend1.Get(6279)) + altResponseMSG, reference);

        }


        /// <summary>
        /// Returns null when App.MyMBEasyPay is null. Item1 is true only when payment_status equals
        /// one fixed value. The date item is always null.
        /// </summary>
        public Tuple<bool, string, DateTime?> RequestPaymentStatus(MBReference reference, decimal amount)
        {
            Tuple<bool, string, DateTime?> response = null;
            try
            {
                if (App.MyMBEasyPay != null)
                {
                    var tupleMD = GetAccountAndApiKeys();

                    bool success = HTTPUtility.EXECUTE(App.Settings.MB.Easypay.Endpoint + Legend1.Get(6284) + reference.Id, string.Empty, Legend1.Get(6299), "",
                                    tupleMD.Item1, out EasyPaySingleDetailResponse detailReference, out string responseMSG, out string altResponseMSG, Legend1.Get(2512), 300000, SecurityProtocolType.SystemDefault);


                    // A null detail response gives false with an empty status text.
                    response = Tuple.Create(detailReference != null && detailReference.payment_status == Legend1.Get(6306), detailReference != null ? detailReference.payment_status : string.Empty, default(DateTime?));
                }
            }
            catch (Exception ex)
            {
                _context.LogController.RegisterError(ex);
                _ = _context.Engine.CoreGlobalSettings.MsgBoxFrontOffice(Global.ErrorCheckingMBReference + Legend1.Get(6315) + Global.Error + Legend1.Get(6279) + ex.Message, VbMsgBoxStyle.OKOnly, _msgTitle);
                response = Tuple.Create(false, ex.Message, default(DateTime?));
            }
            return response;
        }

        /// <summary>
        /// Cancel MB in process
        /// </summary>
        public void RequestCancel()
        {
            var tupleMD = GetAccountAndApiKeys();
            // Does nothing when no reference id is stored or no credentials match. The result of
            // the delete call is discarded.
            if (string.IsNullOrWhiteSpace(_refId) || tupleMD.Item1.Count == 0) { return; }


            _ = HTTPUtility.EXECUTE(App.Settings.MB.Easypay.Endpoint + Legend1.Get(6284) + _refId, string.Empty, Legend1.Get(6322), string.Empty,
                tupleMD.Item1, out string response, out string responseMSG, out string altResponseMSG, string.Empty, Legend1.Get(2512), 1200, SecurityProtocolType.SystemDefault);
        }

        #endregion

    }
}
