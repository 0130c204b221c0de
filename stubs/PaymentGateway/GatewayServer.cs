// Stands in for the Ifthenpay, Easypay and SIBS payment gateways: their HTTP APIs served on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PaymentGateway
{
    public class GatewayServer : IDisposable
    {
        public const string EasypayEntity = "10611";

        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        private readonly HttpListener _listener = new HttpListener();
        private readonly Thread _thread;
        private readonly object _lock = new object();
        private readonly List<EasypaySingle> _singles = new List<EasypaySingle>();
        private readonly List<SibsTransaction> _sibsTransactions = new List<SibsTransaction>();
        private readonly List<PinpayLink> _links = new List<PinpayLink>();
        private readonly List<MultibancoPayment> _multibancoPayments = new List<MultibancoPayment>();
        private int _sequence;

        public GatewayServer(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            BaseUrl = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            _thread = new Thread(Listen) { IsBackground = true, Name = "PaymentGateway" };
            _thread.Start();
        }

        public string BaseUrl { get; }

        public bool PayReference(string entity, string reference, decimal amount)
        {
            lock (_lock)
            {
                var now = DateTime.Now;
                var single = _singles.FirstOrDefault(s => s.Entity == entity && s.Reference == reference && s.PaidAt == null);
                if (single != null)
                {
                    if (single.Value != amount)
                    {
                        return false;
                    }

                    single.PaidAt = now;
                    return true;
                }

                var sibs = _sibsTransactions.FirstOrDefault(t => t.Entity == entity && t.Reference == reference && t.PaidAt == null);
                if (sibs != null)
                {
                    if (sibs.Amount != amount || now > sibs.FinalDatetime)
                    {
                        return false;
                    }

                    sibs.PaidAt = now;
                    return true;
                }

                if (_singles.Any(s => s.Entity == entity) || _sibsTransactions.Any(t => t.Entity == entity))
                {
                    return false;
                }

                _multibancoPayments.Add(new MultibancoPayment { Id = (++_sequence).ToString(CultureInfo.InvariantCulture), Entity = entity, Reference = reference, Amount = amount, PaidAt = now });
                return true;
            }
        }

        public bool PayOrder(string orderId)
        {
            lock (_lock)
            {
                var link = _links.LastOrDefault(l => l.OrderId == orderId);
                if (link == null || link.Expired || link.PaidAt != null || DateTime.Today > link.Validity)
                {
                    return false;
                }

                link.PaidAt = DateTime.Now;
                return true;
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                try
                {
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }

                    Reply answer;
                    lock (_lock)
                    {
                        answer = Route(context.Request, body);
                    }

                    var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer.Body));
                    context.Response.StatusCode = answer.Status;
                    context.Response.ContentType = "application/json; charset=utf-8";
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                catch (Exception ex)
                {
                    context.Response.StatusCode = 500;
                    var bytes = Encoding.UTF8.GetBytes(ex.Message);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                finally
                {
                    context.Response.Close();
                }
            }
        }

        private Reply Route(HttpListenerRequest request, string body)
        {
            var segments = request.Url.AbsolutePath.Trim('/').Split('/');
            var count = segments.Length;
            string Last(int back) => count > back ? segments[count - 1 - back].ToLowerInvariant() : string.Empty;
            var verb = request.HttpMethod.ToUpperInvariant();

            if (verb == "POST" && Last(0) == "single")
            {
                return CreateSingle(request, body);
            }

            if (verb == "GET" && Last(1) == "single")
            {
                return ReadSingle(request, segments[count - 1]);
            }

            if (verb == "POST" && Last(0) == "read" && Last(1) == "payments")
            {
                return ReadPinpayPayments(body);
            }

            if (verb == "POST" && Last(0) == "payments")
            {
                return CreateSibsTransaction(request, body);
            }

            if (verb == "POST" && Last(0) == "generate" && Last(1) == "service-reference" && Last(3) == "payments")
            {
                return GenerateSibsReference(request, segments[count - 3]);
            }

            if (verb == "GET" && Last(0) == "status" && Last(2) == "payments")
            {
                return ReadSibsStatus(request, segments[count - 2]);
            }

            if (verb == "GET" && Last(0) == "getpaymentsjsonv2")
            {
                return ReadMultibancoPayments(request);
            }

            if (verb == "POST" && Last(0) == "audit-expiration" && Last(2) == "pinpay")
            {
                return ExpirePinpayLink(segments[count - 2], body);
            }

            if (verb == "POST" && Last(1) == "pinpay")
            {
                return CreatePinpayLink(segments[count - 1], body);
            }

            return new Reply(404, new { message = "Not found: " + verb + " " + request.Url.AbsolutePath });
        }

        #region Easypay

        private Reply CreateSingle(HttpListenerRequest request, string body)
        {
            var accountId = request.Headers["AccountId"];
            if (string.IsNullOrEmpty(accountId) || string.IsNullOrEmpty(request.Headers["ApiKey"]))
            {
                return EasypayError(401, "Invalid AccountId or ApiKey");
            }

            var json = JObject.Parse(body);
            var value = json.Value<decimal?>("value") ?? 0m;
            if (value <= 0m)
            {
                return EasypayError(400, "value must be greater than 0");
            }

            if (!string.Equals(json.Value<string>("method"), "mb", StringComparison.OrdinalIgnoreCase))
            {
                return EasypayError(400, "method not supported: " + json.Value<string>("method"));
            }

            var single = new EasypaySingle
            {
                Id = Guid.NewGuid().ToString(),
                AccountId = accountId,
                Type = json.Value<string>("type"),
                Key = json.Value<string>("key"),
                Currency = json.Value<string>("currency"),
                ExpirationTime = json.Value<string>("expiration_time"),
                Customer = json["customer"] as JObject ?? new JObject(),
                Value = value,
                Entity = EasypayEntity,
                Reference = ifmb.Ifmb.GetPaymentRef(EasypayEntity, "1", ++_sequence, value.ToString(CultureInfo.InvariantCulture)),
                CreatedAt = DateTime.Now
            };
            single.Customer["id"] = Guid.NewGuid().ToString();
            _singles.Add(single);

            return new Reply(201, new
            {
                status = "ok",
                message = new[] { "Your request was successfully created" },
                id = single.Id,
                method = new { type = "MB", status = "PENDING", entity = single.Entity, reference = single.Reference },
                customer = new { id = single.Customer.Value<string>("id") }
            });
        }

        private Reply ReadSingle(HttpListenerRequest request, string id)
        {
            var single = _singles.FirstOrDefault(s => s.Id == id && s.AccountId == request.Headers["AccountId"]);
            if (single == null || string.IsNullOrEmpty(request.Headers["ApiKey"]))
            {
                return EasypayError(404, "Single payment not found");
            }

            var transactions = new List<object>();
            if (single.PaidAt != null)
            {
                transactions.Add(new
                {
                    id = Guid.NewGuid().ToString(),
                    key = single.Key,
                    date = single.PaidAt.Value.ToString(DateFormat, CultureInfo.InvariantCulture),
                    values = new { requested = single.Value, paid = single.Value, fixed_fee = 0m, variable_fee = 0m, tax = 0m, transfer = single.Value },
                    method = "MB"
                });
            }

            return new Reply(200, new
            {
                id = single.Id,
                type = single.Type,
                key = single.Key,
                expiration_time = single.ExpirationTime,
                customer = single.Customer,
                method = new { type = "MB", status = single.PaidAt == null ? "PENDING" : "SUCCESS", entity = single.Entity, reference = single.Reference },
                currency = single.Currency,
                value = single.Value,
                transactions,
                created_at = single.CreatedAt.ToString(DateFormat, CultureInfo.InvariantCulture),
                payment_status = single.PaidAt == null ? "pending" : "paid",
                paid_at = single.PaidAt?.ToString(DateFormat, CultureInfo.InvariantCulture)
            });
        }

        private static Reply EasypayError(int status, string message)
        {
            return new Reply(status, new { status = "error", message = new[] { message } });
        }

        #endregion

        #region SIBS

        private Reply CreateSibsTransaction(HttpListenerRequest request, string body)
        {
            var clientId = request.Headers["X-IBM-Client-Id"];
            var token = Credential(request, "Bearer");
            if (string.IsNullOrEmpty(clientId) || string.IsNullOrEmpty(token))
            {
                return SibsError(401, "E0401", "Unauthorized");
            }

            var json = JObject.Parse(body);
            var terminalId = json.SelectToken("merchant.terminalId")?.Value<int>() ?? 0;
            var amount = json.SelectToken("transaction.amount.value")?.Value<decimal>() ?? 0m;
            var entity = json.SelectToken("transaction.paymentReference.entity")?.Value<string>();
            var finalDatetime = json.SelectToken("transaction.paymentReference.finalDatetime")?.Value<DateTime>() ?? DateTime.Now.AddDays(1);
            if (terminalId == 0 || amount <= 0m || string.IsNullOrEmpty(entity))
            {
                return SibsError(400, "E0400", "Invalid merchant, amount or entity");
            }

            var transaction = new SibsTransaction
            {
                Id = "s2" + Guid.NewGuid().ToString("N").Substring(0, 18),
                Signature = Convert.ToBase64String(Guid.NewGuid().ToByteArray()),
                ClientId = clientId,
                Token = token,
                TerminalId = terminalId,
                MerchantTransactionId = json.SelectToken("merchant.merchantTransactionId")?.Value<string>(),
                Amount = amount,
                Currency = json.SelectToken("transaction.amount.currency")?.Value<string>(),
                Entity = entity,
                InitialDatetime = DateTime.Now,
                FinalDatetime = finalDatetime
            };
            _sibsTransactions.Add(transaction);

            return new Reply(200, new
            {
                amount = SibsAmount(transaction),
                merchant = SibsMerchant(transaction),
                transactionID = transaction.Id,
                transactionSignature = transaction.Signature,
                formContext = Convert.ToBase64String(Encoding.UTF8.GetBytes(transaction.Id)),
                expiry = transaction.FinalDatetime,
                tokenList = new object[0],
                paymentMethodList = new[] { "REFERENCE" },
                execution = SibsExecution(),
                returnStatus = SibsSuccess()
            });
        }

        private Reply GenerateSibsReference(HttpListenerRequest request, string id)
        {
            var transaction = _sibsTransactions.FirstOrDefault(t => t.Id == id);
            if (transaction == null || transaction.Signature != Credential(request, "Digest") || transaction.ClientId != request.Headers["X-IBM-Client-Id"])
            {
                return SibsError(401, "E0401", "Unauthorized");
            }

            if (transaction.Reference == null)
            {
                try
                {
                    transaction.Reference = ifmb.Ifmb.GetPaymentRef(transaction.Entity, "9", ++_sequence, transaction.Amount.ToString(CultureInfo.InvariantCulture));
                }
                catch (ArgumentException ex)
                {
                    return SibsError(400, "E0400", "Invalid reference data: " + ex.Message);
                }
            }

            return new Reply(200, new
            {
                transactionID = transaction.Id,
                paymentReference = SibsReference(transaction),
                execution = SibsExecution(),
                paymentStatus = "Pending",
                returnStatus = SibsSuccess()
            });
        }

        private Reply ReadSibsStatus(HttpListenerRequest request, string id)
        {
            var transaction = _sibsTransactions.FirstOrDefault(t => t.Id == id);
            if (transaction == null || transaction.Token != Credential(request, "Bearer") || transaction.ClientId != request.Headers["X-IBM-Client-Id"])
            {
                return SibsError(404, "E0404", "Transaction not found");
            }

            return new Reply(200, new
            {
                merchant = SibsMerchant(transaction),
                transactionID = transaction.Id,
                amount = SibsAmount(transaction),
                paymentType = "PREF",
                paymentStatus = transaction.PaidAt != null ? "Success" : "Pending",
                paymentReference = transaction.Reference != null ? SibsReference(transaction) : null,
                paymentMethod = "REFERENCE",
                execution = SibsExecution(),
                returnStatus = SibsSuccess()
            });
        }

        private static string Credential(HttpListenerRequest request, string scheme)
        {
            var authorization = request.Headers["Authorization"] ?? string.Empty;
            return authorization.StartsWith(scheme + " ", StringComparison.OrdinalIgnoreCase) ? authorization.Substring(scheme.Length + 1).Trim() : null;
        }

        private static object SibsAmount(SibsTransaction transaction)
        {
            return new { value = transaction.Amount, currency = transaction.Currency };
        }

        private static object SibsMerchant(SibsTransaction transaction)
        {
            return new { terminalId = transaction.TerminalId, channel = "web", merchantTransactionId = transaction.MerchantTransactionId };
        }

        private static object SibsReference(SibsTransaction transaction)
        {
            var status = transaction.PaidAt != null ? "PAID" : DateTime.Now > transaction.FinalDatetime ? "EXPIRED" : "UNPAID";
            return new
            {
                initialDatetime = transaction.InitialDatetime,
                finalDatetime = transaction.FinalDatetime,
                maxAmount = SibsAmount(transaction),
                minAmount = SibsAmount(transaction),
                entity = transaction.Entity,
                amount = SibsAmount(transaction),
                paymentEntity = transaction.Entity,
                reference = transaction.Reference,
                status
            };
        }

        private static object SibsExecution()
        {
            return new { startTime = DateTime.Now, endTime = DateTime.Now };
        }

        private static object SibsSuccess()
        {
            return new { statusCode = "000", statusMsg = "Success", statusDescription = "Success" };
        }

        private static Reply SibsError(int status, string code, string message)
        {
            return new Reply(status, new { returnStatus = new { statusCode = code, statusMsg = message, statusDescription = message } });
        }

        #endregion

        #region Ifthenpay

        private Reply ReadMultibancoPayments(HttpListenerRequest request)
        {
            var query = request.QueryString;
            if (string.IsNullOrEmpty(query["chavebackoffice"]))
            {
                return new Reply(200, new[] { new { CodigoErro = "1", MensagemErro = "Chave de backoffice inválida" } });
            }

            var entities = (query["entities"] ?? string.Empty).Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            var subEntity = query["subEntity"];
            var reference = query["reference"];
            decimal.TryParse(query["valor"], NumberStyles.Number, CultureInfo.InvariantCulture, out var value);

            var payments = _multibancoPayments
                .Where(p => entities.Contains(p.Entity))
                .Where(p => string.IsNullOrEmpty(subEntity) || p.Reference.StartsWith(subEntity))
                .Where(p => string.IsNullOrEmpty(reference) || p.Reference == reference)
                .Where(p => value == 0m || p.Amount == value)
                .Select(p => new
                {
                    Entidade = p.Entity,
                    Referencia = p.Reference,
                    Valor = p.Amount.ToString("F2", CultureInfo.InvariantCulture),
                    Id = p.Id,
                    DtHrPagamento = p.PaidAt.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture),
                    Processamento = p.PaidAt.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture),
                    Terminal = "ATM",
                    Tarifa = "0.00",
                    ValorLiquido = p.Amount.ToString("F2", CultureInfo.InvariantCulture),
                    CodigoErro = "0",
                    MensagemErro = "Sucesso"
                })
                .ToList<object>();

            if (payments.Count == 0)
            {
                payments.Add(new { CodigoErro = "2", MensagemErro = "Não foram encontrados pagamentos" });
            }

            return new Reply(200, payments);
        }

        private Reply CreatePinpayLink(string gatewayKey, string body)
        {
            var json = JObject.Parse(body);
            var orderId = json.Value<string>("orderId");
            decimal.TryParse(json.Value<string>("amount"), NumberStyles.Number, CultureInfo.InvariantCulture, out var amount);
            if (string.IsNullOrEmpty(orderId) || amount <= 0m)
            {
                return new Reply(400, new { Message = "orderId and amount are required", Status = "-1" });
            }

            var validity = json.Value<string>("validity");
            var link = new PinpayLink
            {
                GatewayKey = gatewayKey,
                OrderId = orderId,
                Amount = amount,
                PinCode = (++_sequence).ToString("D6", CultureInfo.InvariantCulture) + Guid.NewGuid().ToString("N").Substring(0, 6),
                Validity = validity != null ? DateTime.ParseExact(validity, "yyyyMMdd", CultureInfo.InvariantCulture) : DateTime.Today.AddDays(1)
            };
            link.Url = BaseUrl + "pinpay/" + link.PinCode;
            _links.Add(link);

            return new Reply(200, new { PinCode = link.PinCode, RedirectUrl = link.Url, PinpayUrl = link.Url, Message = "Success", Status = "0" });
        }

        private Reply ExpirePinpayLink(string gatewayKey, string body)
        {
            var url = JObject.Parse(body).Value<string>("paymentUrl");
            var link = _links.FirstOrDefault(l => l.GatewayKey == gatewayKey && l.Url == url);
            if (link == null)
            {
                return new Reply(404, new { Message = "Payment url not found", Status = "-1" });
            }

            link.Expired = link.PaidAt == null;
            return new Reply(200, new { Message = link.Expired ? "Expired" : "Paid", Status = "0" });
        }

        private Reply ReadPinpayPayments(string body)
        {
            var json = JObject.Parse(body);
            if (string.IsNullOrEmpty(json.Value<string>("backofficekey")))
            {
                return new Reply(401, new { status = 401, message = "Invalid backoffice key", payments = new object[0] });
            }

            var orderId = json.Value<string>("orderId");
            var amountText = json.Value<string>("amount");
            decimal.TryParse(amountText, NumberStyles.Number, CultureInfo.InvariantCulture, out var amount);

            var payments = _links
                .Where(l => l.PaidAt != null)
                .Where(l => string.IsNullOrEmpty(orderId) || l.OrderId == orderId)
                .Where(l => string.IsNullOrEmpty(amountText) || l.Amount == amount)
                .Select(l => new
                {
                    amount = l.Amount,
                    entity = string.Empty,
                    fee = 0m,
                    netAmount = l.Amount,
                    orderId = l.OrderId,
                    paymentDate = l.PaidAt.Value.ToString(DateFormat, CultureInfo.InvariantCulture),
                    procDate = l.PaidAt.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                    reference = l.PinCode,
                    requestId = l.PinCode,
                    subEntity = string.Empty,
                    terminal = "Pinpay"
                })
                .ToList();

            return new Reply(200, new { status = 200, message = "OK", payments });
        }

        #endregion

        private class Reply
        {
            public Reply(int status, object body)
            {
                Status = status;
                Body = body;
            }

            public int Status { get; }

            public object Body { get; }
        }

        private class EasypaySingle
        {
            public string Id;
            public string AccountId;
            public string Type;
            public string Key;
            public string Currency;
            public string ExpirationTime;
            public JObject Customer;
            public decimal Value;
            public string Entity;
            public string Reference;
            public DateTime CreatedAt;
            public DateTime? PaidAt;
        }

        private class SibsTransaction
        {
            public string Id;
            public string Signature;
            public string ClientId;
            public string Token;
            public int TerminalId;
            public string MerchantTransactionId;
            public decimal Amount;
            public string Currency;
            public string Entity;
            public string Reference;
            public DateTime InitialDatetime;
            public DateTime FinalDatetime;
            public DateTime? PaidAt;
        }

        private class PinpayLink
        {
            public string GatewayKey;
            public string OrderId;
            public decimal Amount;
            public string PinCode;
            public string Url;
            public DateTime Validity;
            public bool Expired;
            public DateTime? PaidAt;
        }

        private class MultibancoPayment
        {
            public string Id;
            public string Entity;
            public string Reference;
            public decimal Amount;
            public DateTime PaidAt;
        }
    }
}
