/*
 * Connects point-of-sale documents to the Ifthenpay payment-by-link API: it creates a payment
 * request for a transaction, later checks whether that order was paid, and can ask the gateway to
 * expire a link. Each public call first picks one gateway configuration from App.MyPBLIfthenpay,
 * either per workstation or the first entry when App.Settings.PBL.SingleConfiguration is set. It
 * then builds a JSON body, posts it through HTTPUtility.EXECUTE and turns the outcome into a
 * result tuple. Shared private helpers normalise the endpoint, derive order ids, validity dates
 * and descriptions, and reduce raw HTTP or exception text to a short message or an error code.
 */
using Newtonsoft.Json;
using S50cBO22;
using S50cCore22;
using SmartFramework.Sage50c.Interfaces;
using SmartFramework.Sage50c.Utilities;
using TelbeLio.Helpers;
using TelbeLio.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using VBA;

namespace TelbeLio.Providers.PBL
{
	public class PBLIfthenpay : Machines.IPBL
	{
		/// <summary>
		/// Host application services used for logging, debug mode, workstation lookup and message
		/// boxes; set only by the two-argument constructor.
		/// </summary>
		private readonly ISmartApp smartApp;

		/// <summary>
		/// Caption used for every message box this class shows.
		/// </summary>
		private string msgTitle;

		private string title = "LBL_Title";

		// ============================================================
		//  CONSTRUCTORS
		// ============================================================

		public PBLIfthenpay( ISmartApp smartApp, string msgTitle )
		{
			this.smartApp = smartApp;
			MsgTitle = msgTitle;
		}

		/// <summary>
		/// Reads App.MyPBLIfthenpay and discards the value; smartApp is not assigned here, so the
		/// request methods rely on the other constructor.
		/// </summary>
		public PBLIfthenpay() { var _ = App.MyPBLIfthenpay; }

		// ============================================================
		//  PROPERTIES
		// ============================================================

		public string MsgTitle
		{
			get => msgTitle;
			set => msgTitle = value;
		}

		public string Title
		{
			get => title;
			set => title = value;
		}

		// ============================================================
		//  REQUEST PAYMENT
		// ============================================================

		/// <summary>
		/// Calls the Ifthenpay API to create a payment request.
		/// Returns the reference data and payment URL(s).
		/// </summary>
		public Tuple<bool, string, PBLReference> RequestPayment(
			double transactionAmount,
			object transaction,
			bool showMessages = true )
		{
			// Result, error text and reference are declared outside the try so the catch block can
			// set them and a single return covers both paths.
			bool result = false;
			PBLReference reference = null;
			string errMessage = string.Empty;

			try
			{
				// ----------------------------------------------------
				// Resolve gateway configuration
				// ----------------------------------------------------
				PBLIfthenpayGridModel cfg;

				// With per-workstation configuration the entry whose WorkstationID equals this
				// workstation's id as text is used; a null list or no match leaves cfg null and
				// fails below.
				if( !App.Settings.PBL.SingleConfiguration )
					cfg = App.MyPBLIfthenpay?.FirstOrDefault( x =>
						x.WorkstationID == smartApp.Engine.SystemSettings.WorkstationInfo.WorkstationID.ToString() );
				else
					cfg = App.MyPBLIfthenpay?.FirstOrDefault();

				if( cfg == null || string.IsNullOrWhiteSpace( cfg.GatewayKey ) )
					throw new Exception( "ERR_NoGatewayKey" );

				// The key is appended to the URL path, so a slash inside it would change the path;
				// such keys are rejected before any request is sent.
				string gatewayKey = cfg.GatewayKey.Trim();

				if( gatewayKey.IndexOf( '/' ) >= 0 )
					throw new Exception( "ERR_InvalidGatewayKeyFormat" );

				// ----------------------------------------------------
				// Build request body
				// ----------------------------------------------------
				ItemTransaction doc = ( ItemTransaction )transaction;

				string orderId = GetOrderId( doc );
				string validityDate = GetValidityDate( doc );
				string anti_phishing_key = GetAntiPhishingKey( cfg );
				// Formats with two decimals and a dot regardless of the machine culture, e.g. 12.5
				// becomes "12.50".
				string amount = transactionAmount.ToString( "F2",
					System.Globalization.CultureInfo.InvariantCulture );
				string descr = GetDescription( doc );

				// Optional keys — only included when non-empty.
				var reqBody = new Dictionary<string, object>
				{
					{ "orderId",     orderId },
					{ "amount",      amount },
					{ "description", descr },
					{ "lang",        string.IsNullOrEmpty( App.Settings.PBL.Lang ) ? "pt" : App.Settings.PBL.Lang }
				};

				// Optional fields are added only when they have a value, so the gateway never
				// receives empty strings for them.
				if( !string.IsNullOrEmpty( anti_phishing_key ) )
					reqBody[ "anti_phishing_key" ] = anti_phishing_key;

				// GetValidityDate returns a "yyyyMMdd" string, which is sent as the integer with
				// the same digits.
				if( !string.IsNullOrEmpty( validityDate ) )
					reqBody[ "validity" ] = Convert.ToInt32( validityDate );

				if( App.Settings.PBL.SingleUseLink )
					reqBody[ "payMethod" ] = "val";

				if( !string.IsNullOrEmpty( App.Settings.PBL.SelectedMethod ) )
					reqBody[ "methodSelected" ] = App.Settings.PBL.SelectedMethod;

				// ----------------------------------------------------
				// Make API call
				// ----------------------------------------------------
				string url = NormalizeIfthenEndpointBaseUrl( App.Settings.PBL.Ifthenpay.Endpoint ) + gatewayKey;
				string body = JsonConvert.SerializeObject( reqBody );

				if( smartApp.Debug )
					smartApp.Logger.Info( "Ifthenpay API POST → " + SecureLogHelper.MaskSensitive(url) + "\r\nBody: " + SecureLogHelper.MaskSensitive(body) );

				// Two-minute timeout; the typed response, HTTP status text and raw body all come
				// back through out parameters.
				bool executeResult = HTTPUtility.EXECUTE<PBLIfthenpayCreateResponse>(
					url, string.Empty, "POST", body,
					new Dictionary<string, string>(), out PBLIfthenpayCreateResponse apiResponse,
					out string statusCode, out string rawResponse,
					httpMethod: "POST", timeout: 120000,
					protocol: SecurityProtocolType.SystemDefault );

				if( smartApp.Debug )
				{
					var dump = JsonConvert.SerializeObject( apiResponse );
					smartApp.Logger.Info( $"Ifthenpay API Response ← {SecureLogHelper.MaskSensitive(dump)}\r\nHTTP: {statusCode} - BODY: {rawResponse}" );
				}

				// A call counts as successful only if it returned true, deserialised, and carried
				// at least one of PIN code, redirect URL or pinpay URL.
				if( !executeResult || apiResponse == null || ( string.IsNullOrEmpty( apiResponse.PinCode ) &&
					string.IsNullOrEmpty( apiResponse.RedirectUrl ) &&
					string.IsNullOrEmpty( apiResponse.PinpayUrl ) ) )
				{
					errMessage = BuildUserFacingApiError( statusCode, rawResponse, url );
					throw new Exception( errMessage );
				}

				// The order id sent in the request is stored so RequestPaymentStatus can later
				// match payments against it.
				reference = new PBLReference()
				{
					OrderId = orderId,
					PinCode = apiResponse.PinCode,
					RedirectUrl = apiResponse.RedirectUrl,
					PinpayUrl = apiResponse.PinpayUrl,
					Amount = transactionAmount
				};

				result = true;
			}
			catch( Exception ex )
			{
				smartApp.Logger.Error( $"Error requesting Ifthenpay payment:\r\n{ex}" );
				// Picks the text returned to the caller and shown to the user; see
				// RefineUserFacingErrorMessage for when the exception message replaces errMessage.
				errMessage = RefineUserFacingErrorMessage( ex, errMessage );

				if( showMessages )
					smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice( "ERR_RequestPayment" + errMessage, VbMsgBoxStyle.vbExclamation, MsgTitle );

				result = false;
			}

			// On failure the reference stays null and the tuple's first item is false.
			return Tuple.Create( result, errMessage, reference );
		}

		/// <summary>
		/// Consults the gateway for confirmed payments matching the request orderId and amount.
		/// </summary>
		public Tuple<bool, string, DateTime?> RequestPaymentStatus( PBLReference reference, decimal amount )
		{
			bool result = false;
			string errMessage = string.Empty;
			DateTime? paymentDate = null;

			try
			{
				// Validation failures return an error code directly and, unlike exceptions, show
				// no message box.
				if( reference == null || string.IsNullOrWhiteSpace( reference.OrderId ) )
					return Tuple.Create( false, "ERR_RequestPaymentStatus_NoOrderId", ( DateTime? )null );

				PBLIfthenpayGridModel cfg = !App.Settings.PBL.SingleConfiguration ?
					App.MyPBLIfthenpay?.FirstOrDefault( x =>
						x.WorkstationID == smartApp.Engine.SystemSettings.WorkstationInfo.WorkstationID.ToString() ) :
					App.MyPBLIfthenpay?.FirstOrDefault();

				if( cfg == null )
					return Tuple.Create( false, "ERR_NoGatewayKey", ( DateTime? )null );

				if( string.IsNullOrWhiteSpace( cfg.BackOfficeKey ) )
					return Tuple.Create( false, "ERR_ConsultPayment_NoBackOfficeKey", ( DateTime? )null );

				// The amount is formatted the same way as in RequestPayment so the gateway filter
				// compares like with like.
				string amountConsole = amount.ToString( "F2", CultureInfo.InvariantCulture );
				string orderIdParam = reference.OrderId.Trim();

				string paymentsEndpoint = App.Settings.PBL.Ifthenpay.PaymentsReadEndpoint;

				PBLIfthenpayPaymentsReadResponse lista = ExecPaymentsListRequest(
					paymentsEndpoint, cfg.BackOfficeKey.Trim(), orderIdParam, amountConsole,
					out string httpCode, out string httpBody, out bool httpOk );

				// Some integrations return success but an empty "Payments" array when query params narrow the result too far
				if( httpOk && lista != null &&
					( lista.Status == 0 || lista.Status == 200 ) &&
					( lista.Payments == null || lista.Payments.Count == 0 ) )
				{
					lista = ExecPaymentsListRequest(
						paymentsEndpoint, cfg.BackOfficeKey.Trim(), orderIdParam, null,
						out httpCode, out httpBody, out httpOk );
				}

				// Checked after the possible retry, so it reflects whichever call ran last.
				if( !httpOk )
				{
					string detail = BuildUserFacingApiError( httpCode, httpBody, paymentsEndpoint );
					return Tuple.Create( false, string.IsNullOrWhiteSpace( detail ) ?
						"ERR_ConsultPayment_ApiGeneral" : detail, ( DateTime? )null );
				}

				if( lista == null )
					return Tuple.Create( false, "ERR_ConsultPayment_EmptyResponse", ( DateTime? )null );

				// Statuses 0 and 200 are both treated as success; any other status uses the
				// gateway's message or a code with the number.
				if( lista.Status != 0 && lista.Status != 200 )
				{
					string msg = string.IsNullOrWhiteSpace( lista.Message ) ?
						string.Format( "ERR_ConsultPayment_StatusDetail {0}", lista.Status ) : lista.Message;
					return Tuple.Create( false, msg, ( DateTime? )null );
				}

				var payments = lista.Payments ?? new List<PBLIfthenpayPaymentItem>();

				// Same order id as the request + amount that counts as paid (integrated multibanco can have
				// slight cent rounding differences vs the requested gross).
				var paid = payments
					.Where( c => !string.IsNullOrEmpty( c.OrderId ) &&
						string.Equals( c.OrderId.Trim(), orderIdParam, StringComparison.OrdinalIgnoreCase ) &&
						AmountsMatchPaidGross( amount, c.Amount ) )
					.OrderByDescending( c => c.PaymentDateValue ?? DateTime.MinValue )
					.FirstOrDefault();

				// Runs only when no matching payment was found, so any hit here is for the same
				// order with an amount outside tolerance; it is returned as a mismatch together
				// with its payment date.
				if( paid == null && payments.Count > 0 )
				{
					// Fallback: a payment for the same order id with a different amount is reported as a mismatch
					paid = payments
						.Where( c => !string.IsNullOrEmpty( c.OrderId ) &&
							string.Equals( c.OrderId.Trim(), orderIdParam, StringComparison.OrdinalIgnoreCase ) )
						.OrderByDescending( c => c.PaymentDateValue ?? DateTime.MinValue )
						.FirstOrDefault();

					if( paid != null && !AmountsMatchPaidGross( amount, paid.Amount ) )
					{
						return Tuple.Create( false, "ERR_ConsultPayment_AmountMismatch (" + amountConsole + " / " +
							paid.Amount.ToString( CultureInfo.InvariantCulture ) + ")", paid.PaymentDateValue );
					}
				}

				// No payments or none for this order id means the order is reported as not paid.
				if( paid == null )
					return Tuple.Create( false, "ERR_ConsultPayment_NotPaid", ( DateTime? )null );

				result = true;
				paymentDate = paid.PaymentDateValue;
			}
			catch( Exception ex )
			{
				// Logs the method name, inner exception message and stack, then shows the message
				// and returns the exception text as the error.
				var caller = System.Reflection.MethodBase.GetCurrentMethod();
				var msg = caller.DeclaringType.Name + "." + caller.Name + " > " + ex.Message +
					"\r\nInner: " + ( ex.InnerException != null ? ex.InnerException.Message : string.Empty ) +
					"\r\nStack: " + ex.StackTrace + ".";
				smartApp.Logger.Error( msg );
				smartApp.Engine.CoreGlobalSettings.MsgBoxFrontOffice( "ERR_RequestPaymentStatus" + ex.Message, VbMsgBoxStyle.vbOKOnly, MsgTitle );

				return Tuple.Create( false, ex.Message, ( DateTime? )null );
			}

			return Tuple.Create( result, errMessage, paymentDate );
		}

		/// <summary>
		/// Posts one payments-read query with the back-office key; every other filter key is sent
		/// as JSON null, and a null amountConsole removes the amount filter too. httpOk is the
		/// EXECUTE result and the typed response may be null.
		/// </summary>
		private PBLIfthenpayPaymentsReadResponse ExecPaymentsListRequest(
			string endpoint, string backOfficeKey, string orderId, string amountConsole,
			out string httpCode, out string httpBody, out bool httpOk )
		{
			string body = JsonConvert.SerializeObject( new Dictionary<string, object>
			{
				{ "backofficekey", backOfficeKey },
				{ "orderId",       orderId },
				{ "amount",        amountConsole },
				{ "method",        null },
				{ "pageRows",      null },
				{ "pageNo",        null },
				{ "sortOrder",     null },
				{ "fromDate",      null },
				{ "toDate",        null },
				{ "key",           null },
				{ "status",        null }
			} );

			if( smartApp.Debug )
				smartApp.Logger.Info( "Ifthenpay API POST → " + SecureLogHelper.MaskSensitive(endpoint) + "\r\nBody: " + SecureLogHelper.MaskSensitive(body) );

			httpOk = HTTPUtility.EXECUTE<PBLIfthenpayPaymentsReadResponse>(
				endpoint, string.Empty, "POST", body,
				new Dictionary<string, string>(), out PBLIfthenpayPaymentsReadResponse resp,
				out httpCode, out httpBody,
				httpMethod: "POST", timeout: 60000,
				protocol: SecurityProtocolType.SystemDefault );

			if( smartApp.Debug )
			{
				var dump = JsonConvert.SerializeObject( resp );
				smartApp.Logger.Info( $"Ifthenpay API Response ← {SecureLogHelper.MaskSensitive(dump)}\r\nHTTP: {httpCode} - BODY: {httpBody}" );
			}

			return resp;
		}

		/// <summary>
		/// Accepts a difference of up to two cents between the reported and the requested gross.
		/// A whole-number reported amount is also compared as a value in cents (divided by 100).
		/// </summary>
		private static bool AmountsMatchPaidGross( decimal requestedGross, decimal reportedAmount )
		{
			// Example: requested 10.00 with reported 10.02 matches directly; reported 1000 fails
			// this test but, being whole, is read as 10.00 below and matches.
			if( Math.Abs( reportedAmount - requestedGross ) <= 0.02m )
				return true;

			// Only whole numbers are retried as cents, so 10.5 against a requested 0.105 is never
			// tried.
			if( reportedAmount == Math.Truncate( reportedAmount ) )
			{
				if( Math.Abs( reportedAmount / 100m - requestedGross ) <= 0.02m )
					return true;
			}

			return false;
		}

		// ============================================================
		//  REQUEST CANCEL
		// ============================================================

		/// <summary>
		/// Audits the expiration of a payment reference on the Ifthenpay API.
		/// </summary>
		public void RequestCancel( PBLReference reference )
		{
			try
			{
				// Nothing is sent without a PaymentUrl; this method never shows a message and
				// never throws to its caller.
				if( reference == null || string.IsNullOrEmpty( reference.PaymentUrl ) ) return;

				PBLIfthenpayGridModel cfg = !App.Settings.PBL.SingleConfiguration ?
					App.MyPBLIfthenpay?.FirstOrDefault( x => x.WorkstationID == smartApp.Engine.SystemSettings.WorkstationInfo.WorkstationID.ToString() ) :
					App.MyPBLIfthenpay?.FirstOrDefault();

				if( cfg == null || string.IsNullOrWhiteSpace( cfg.GatewayKey ) ) return;

				string gatewayKey = cfg.GatewayKey.Trim();
				// The expiration call goes to the same base URL and gateway key as payment
				// creation, with "/audit-expiration" appended.
				string url = NormalizeIfthenEndpointBaseUrl( App.Settings.PBL.Ifthenpay.Endpoint ) + gatewayKey + "/audit-expiration";

				string body = JsonConvert.SerializeObject( new { paymentUrl = reference.PaymentUrl } );

				// The returned flag and response are only logged in debug mode; errors are logged
				// and otherwise ignored.
				bool result = HTTPUtility.EXECUTE<PBLIfthenpayStatusResponse>(
					url, string.Empty, "POST", body,
					new Dictionary<string, string>(), out PBLIfthenpayStatusResponse statusResponse,
					out string statusCode, out string rawResponse,
					httpMethod: "POST", timeout: 60000,
					protocol: SecurityProtocolType.SystemDefault );

				if( smartApp.Debug )
				{
					var dump = JsonConvert.SerializeObject( statusResponse );
					smartApp.Logger.Info( $"Ifthenpay API Response ← {SecureLogHelper.MaskSensitive(dump)}\r\nHTTP: {statusCode} - BODY: {rawResponse}" );
				}
			}
			catch( Exception ex )
			{
				smartApp.Logger.Error( "Ifthenpay RequestCancel error: " + ex.Message );
			}
		}

		// ============================================================
		//  PRIVATE HELPERS
		// ============================================================

		/// <summary>
		/// Appends trailing slash; falls back to the default endpoint when empty or not an ifthenpay.com address.
		/// </summary>
		private static string NormalizeIfthenEndpointBaseUrl( string endpoint )
		{
			// An empty endpoint or one not containing "ifthenpay.com" falls back to the default
			// base URL.
			if( string.IsNullOrWhiteSpace( endpoint ) )
				return "https://api.ifthenpay.com/";

			endpoint = endpoint.Trim();

			if( endpoint.IndexOf( "ifthenpay.com", StringComparison.OrdinalIgnoreCase ) < 0 )
				return "https://api.ifthenpay.com/";

			// The trailing slash ensures a gateway key appended afterwards forms its own path
			// segment.
			if( !endpoint.EndsWith( "/" ) )
				return endpoint + "/";

			return endpoint;
		}

		/// <summary>
		/// Keeps the current message unless it holds HTTP/URL diagnostics; otherwise derives one from the exception.
		/// </summary>
		private static string RefineUserFacingErrorMessage( Exception ex, string current )
		{
			if( !string.IsNullOrWhiteSpace( current ) &&
				current.IndexOf( "https://", StringComparison.OrdinalIgnoreCase ) < 0 &&
				current.IndexOf( "HTTP:", StringComparison.OrdinalIgnoreCase ) < 0 )
				return current;

			string message = ex?.Message ?? string.Empty;
			// The full ex.ToString() is checked too, so markers found in inner exceptions or stack
			// text still map to the generic communication code.
			if( LooksLikeApiAuthOrNetworkFailure( message ) || LooksLikeApiAuthOrNetworkFailure( ex?.ToString() ?? string.Empty ) )
				return "ERR_ApiCommunication";

			string cleaned = ExtractReadableMessage( message );
			if( string.IsNullOrWhiteSpace( cleaned ) )
				return "ERR_ApiGenericFallback";

			// Long texts are cut to 280 characters plus "...", at most 283 characters.
			if( cleaned.Length > 280 )
				cleaned = cleaned.Substring( 0, 280 ) + "...";

			return cleaned;
		}

		/// <summary>
		/// Converts gateway text or odd exception messages into a short, user-facing string.
		/// Authentication or network failures are replaced with a generic message.
		/// </summary>
		private static string BuildUserFacingApiError( string httpCode, string rawResponse, string requestUrl )
		{
			// Status and body are tested together, so a marker in either one triggers the generic
			// auth/network code.
			string candidate = ( ( httpCode ?? string.Empty ) + " " + ( rawResponse ?? string.Empty ) ).Trim();
			if( LooksLikeApiAuthOrNetworkFailure( candidate ) )
				return "ERR_ApiAuthOrNetwork";

			if( string.IsNullOrWhiteSpace( rawResponse ) && string.IsNullOrWhiteSpace( httpCode ) )
				return "ERR_ApiEmptyResponse";

			// Any occurrence of "401" in the body, or either credential phrase, maps to the
			// invalid-credentials code; this runs only after the generic check above did not
			// match.
			if( !string.IsNullOrEmpty( rawResponse ) &&
				( rawResponse.IndexOf( "401", StringComparison.OrdinalIgnoreCase ) >= 0 ||
				  rawResponse.IndexOf( "Credenciais MB", StringComparison.OrdinalIgnoreCase ) >= 0 ||
				  rawResponse.IndexOf( "Credenciais de acesso não são válidas", StringComparison.OrdinalIgnoreCase ) >= 0 ) )
				return "ERR_ApiInvalidCredentials";

			// The body is preferred; the status text is used only when nothing readable is left
			// from the body.
			string msg = ExtractReadableMessage( rawResponse );
			if( string.IsNullOrWhiteSpace( msg ) )
				msg = ExtractReadableMessage( httpCode );

			if( string.IsNullOrWhiteSpace( msg ) )
				return "ERR_ApiGenericFallback";

			if( msg.Length > 280 )
				msg = msg.Substring( 0, 280 ) + "...";

			return msg;
		}

		/// <summary>
		/// Case-insensitive substring checks for 401/403 status phrases, the service's web address
		/// or a timeout; null or empty text is never a match.
		/// </summary>
		private static bool LooksLikeApiAuthOrNetworkFailure( string text )
		{
			if( string.IsNullOrEmpty( text ) )
				return false;
			if( text.IndexOf( "401 Unauthorized", StringComparison.OrdinalIgnoreCase ) >= 0 )
				return true;
			if( text.IndexOf( "403 Forbidden", StringComparison.OrdinalIgnoreCase ) >= 0 )
				return true;
			if( text.IndexOf( "https://www.ifthenpay.com", StringComparison.OrdinalIgnoreCase ) >= 0 )
				return true;
			return text.IndexOf( "timed out", StringComparison.OrdinalIgnoreCase ) >= 0;
		}

		private static string ExtractReadableMessage( string s )
		{
			if( string.IsNullOrWhiteSpace( s ) )
				return string.Empty;

			string t = s.Trim();

			int urlPos = t.IndexOf( "https://", StringComparison.OrdinalIgnoreCase );
			if( urlPos >= 0 )
				t = t.Substring( 0, urlPos ).Trim().TrimEnd( '.', ' ' );

			int msgPos = t.IndexOf( "Message", StringComparison.OrdinalIgnoreCase );
			if( msgPos >= 0 )
			{
				int colonPos = t.IndexOf( ':', msgPos );
				if( colonPos > msgPos && colonPos + 1 < t.Length )
					t = t.Substring( colonPos + 1 ).Trim();
			}

			int httpPos = t.IndexOf( " - HTTP:", StringComparison.OrdinalIgnoreCase );
			if( httpPos >= 0 )
				t = t.Substring( 0, httpPos ).Trim().TrimEnd( '.', ' ' );

			return t.Trim().TrimStart( '.', ' ' );
		}

		private static string GetOrderId( ItemTransaction doc )
		{
			// Random mode takes the first 12 hex digits of a new GUID in upper case, so ids differ
			// on each request for the same document.
			if( App.Settings.PBL.RandomRefs )
			{
				var guid = Guid.NewGuid();
				return guid.ToString( "N" ).Substring( 0, 12 ).ToUpperInvariant();
			}

			int transDocNumber = Convert.ToInt32( doc.TransDocNumber );
			string docNumStr = transDocNumber.ToString( CultureInfo.InvariantCulture );

			// Document code, serial and number joined with non-alphanumerics removed, e.g. "FT",
			// "A" and 123 give "FTA123".
			string raw = doc.TransDocument + doc.TransSerial + docNumStr;
			raw = new string( ( raw ?? string.Empty ).Where( c => char.IsLetterOrDigit( c ) ).ToArray() );

			// Only the rightmost 15 characters are kept, so the document number survives when the
			// prefix is long.
			if( raw.Length > 15 )
				raw = raw.Substring( raw.Length - 15 );

			// Use directly the alphanumeric string for OrderId
			if( !string.IsNullOrEmpty( raw ) )
				return raw;

			// Reached only when nothing alphanumeric remained, falling back to the plain number.
			return docNumStr;
		}

		private string GetValidityDate( ItemTransaction doc )
		{
			if( App.Settings.PBL.TypeValidityATMReference == Enums.TypeValidityATMReference.Date ) //do NOT use by durration
			{
				// A deferred payment date on the document sets the validity; otherwise it is one
				// year from today.
				if( doc.DeferredPaymentDate > DateTime.MinValue )
					return doc.DeferredPaymentDate.ToString( "yyyyMMdd", CultureInfo.InvariantCulture );

				return DateTime.Today.AddYears( 1 ).ToString( "yyyyMMdd", CultureInfo.InvariantCulture );
			}
			else
			{
				// Duration mode adds LimitReferenceDate days to today, or 365 when that setting is
				// zero or negative.
				int days = App.Settings.PBL.LimitReferenceDate > 0 ? App.Settings.PBL.LimitReferenceDate : 365;
				return DateTime.Today.AddDays( days ).ToString( "yyyyMMdd", CultureInfo.InvariantCulture );
			}
		}

		/// <summary>
		/// Joins the configured keys with ";" and ends with ";", e.g. MB WAY key K1 and Multibanco
		/// key K2 give "mbway:K1;mb:K2;"; the entity pair is added only when both entity and
		/// sub-entity are set, and an empty string means the field is omitted.
		/// </summary>
		private static string GetAntiPhishingKey( PBLIfthenpayGridModel cfg )
		{
			var parts = new System.Collections.Generic.List<string>();
			if( !string.IsNullOrEmpty( cfg.MBWayGatewayKey ) )
				parts.Add( "mbway:" + cfg.MBWayGatewayKey );
			if( !string.IsNullOrEmpty( cfg.MultibancoEntity ) )
				if( !string.IsNullOrEmpty( cfg.MultibancoSubEntity ) )
					parts.Add( cfg.MultibancoEntity + "-" + cfg.MultibancoSubEntity );  // separator inside multibanco
			if( !string.IsNullOrEmpty( cfg.MultibancoGatewayKey ) )
				parts.Add( "mb:" + cfg.MultibancoGatewayKey );
			if( parts.Count == 0 ) return string.Empty;
			return string.Join( ";", parts ) + ";";
		}

		private static string GetDescription( ItemTransaction doc )
		{
			// Document code, serial and number followed by a fixed suffix, truncated to at most
			// 200 characters.
			string desc = string.Format( "{0} {1} {2} - Sage 50", doc.TransDocument, doc.TransSerial, Convert.ToInt32( doc.TransDocNumber ) );
			// Limit to 200 chars
			if( desc.Length > 200 ) desc = desc.Substring( 0, 200 );
			return desc;
		}
    }
}
