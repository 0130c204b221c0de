using System.ComponentModel;

namespace TelbeLio.Enums
{
    public enum ReservationsTypes
    {
        [Description("Invoice")]
        Invoice,
        [Description("Offer Reservation")]
        OfferReservation,
        [Description("Offer Number")]
        OfferNumber
    }
}
