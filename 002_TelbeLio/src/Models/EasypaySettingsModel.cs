using System.Collections.Generic;

namespace TelbeLio.Models
{
    public class EasypaySettingsModel
    {
        public string Endpoint { get; set; } = "https://api.prod.easypay.pt/2.0";

        public List<EasypayGridModel> Grid { get; set; } = new List<EasypayGridModel>();
    }
}
