/*
 * Stores the gateway endpoints and the list of per-workstation credential rows, each starting at a
 * default. The two static helpers work as a pair: NeedsCredentialSeed decides whether a grid lacks
 * usable credentials, and CreatePostmanDefaultCredentials builds a prefilled row that a caller can
 * add in that case.
 */
using System.Collections.Generic;
using System.Linq;

namespace TelbeLio.Models
{
    public class PBLIfthenpaySettingsModel
    {
        public const string DefaultEndpoint = "https://api.ifthenpay.com/gateway/pinpay/";
        public const string DefaultPaymentsReadEndpoint = "https://api.ifthenpay.com/v2/payments/read";

        private string _endpoint = DefaultEndpoint;

        /// <summary>
        /// PaymentsReadEndpoint is an auto-property initialized from its constant, while Endpoint
        /// uses a backing field. Both accept any string, null included.
        /// </summary>
        public string PaymentsReadEndpoint { get; set; } = DefaultPaymentsReadEndpoint;

        private List<PBLIfthenpayGridModel> _grid = new List<PBLIfthenpayGridModel>();

        public string Endpoint
        {
            get
            {
                return _endpoint;
            }
            set
            {
                _endpoint = value;
            }
        }

        public List<PBLIfthenpayGridModel> Grid
        {
            get
            {
                return _grid;
            }
            set
            {
                _grid = value;
            }
        }

        /// <summary>
        /// Returns a new row filled with fixed literal keys, entity and sub-entity, an empty
        /// back-office key, and the given workstation id, which stays null when omitted. Each call
        /// builds a fresh instance.
        /// </summary>
        public static PBLIfthenpayGridModel CreatePostmanDefaultCredentials(string workstationId = null)
        {
            return new PBLIfthenpayGridModel
            {
                WorkstationID = workstationId,
                GatewayKey = "WJD-322199",
                MultibancoEntity = "11497",
                MultibancoSubEntity = "000",
                MultibancoGatewayKey = "KWA-280206",
                MBWayGatewayKey = "CTA-941040",
                BackOfficeKey = string.Empty
            };
        }

        public static bool NeedsCredentialSeed(IList<PBLIfthenpayGridModel> grid)
        {
            // A null grid or a grid with no rows counts as needing a seed.
            if (grid == null || grid.Count == 0)
            {
                return true;
            }

            // Otherwise a seed is needed only when every row lacks a GatewayKey. Rows with keys ""
            // and "A" return false, because one non-blank key is enough. The other keys on a row
            // are not checked.
            return grid.All(c => string.IsNullOrWhiteSpace(c.GatewayKey));
        }
}
}
