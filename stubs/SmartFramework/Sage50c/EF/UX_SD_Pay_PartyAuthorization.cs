// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF entity UX_SD_Pay_PartyAuthorization as a plain class).
using System;

namespace SmartFramework.Sage50c.EF
{
    public class UX_SD_Pay_PartyAuthorization
    {
        public int PartyID { get; set; }

        public string ParticipantID { get; set; }

        public int? CompanyID { get; set; }

        public int? CompanyAccount { get; set; }

        public int? CompanyBank { get; set; }

        public bool? Active { get; set; }

        public string Status { get; set; }

        public string FirstCollect { get; set; }

        public DateTime? LastAuthorization { get; set; }

        public string LastAuthorizationResponse { get; set; }

        public string LastAuthorizationXML { get; set; }

        public DateTime? LastCancellation { get; set; }

        public string LastCancellationResponse { get; set; }

        public string LastCancellationXML { get; set; }

        public string First { get; set; }

        public string Description { get; set; }
    }
}
