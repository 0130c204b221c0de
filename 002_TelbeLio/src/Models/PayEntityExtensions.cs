using System.Collections.Generic;
using System.Linq;
using SmartFramework.Sage50c.EF;
using SmartFramework.Sage50c.EF.Enums;

namespace TelbeLio.Models
{
    public static class PayEntityExtensions
    {
        extension(UX_SD_Pay_Headers header)
        {
            public string DossierType_Role => header.UX_SD_Pay_Headers_Type_ID == (int)UX_SD_Pay_Headers_Type.DD ? null : SdpAbstractDossier.Fox_PaymentText;

            public string DNota => "F";

            public int? LineID => null;

            public string Status => header.Active ? "E" : "A";

            public List<UX_SD_Pay_Headers_Lines> UX_SD_Pay_Headers_Lines => header.UX_SD_Pay_Details.Select(detail => new UX_SD_Pay_Headers_Lines
            {
                Counter = detail.ID,
                DNota = header.DNota,
                VLiquido = detail.DueAmount,
                Customer = new SmartFramework.Sage50c.EF.Customer { CustomerID = detail.PartyID },
                UX_SD_Pay_Checks = new List<UX_SD_Pay_Checks> { new UX_SD_Pay_Checks { UX_SD_Pay_Headers = header } }
            }).ToList();
        }

        extension(SmartFramework.Sage50c.EF.Customer customer)
        {
            public double CustomerUID => customer.CustomerID;
        }
    }
}
