using System.Collections.Generic;
using TelbeLio.Models.Grid;

namespace TelbeLio.Models
{
    public class ShowResultGridObj
    {
        public double ClientID { get; set; }
        public string Client { get; set; }
        public bool Success { get; set; }
        public string Document { get; set; }
        public string DocumentsList { get; set; }
        public decimal Value { get; set; }
        public string Receipt { get; set; }
        public string StatusMessage { get; set; }
        public List<GridObjDetail> Documents { get; set; } = new List<GridObjDetail>();
    }
}
