/*
 * Pairs an endpoint, preset to a fixed address through its backing field, with a grid-row list
 * that starts empty.
 */
using System.Collections.Generic;

namespace TelbeLio.Models
{
    public class IfthenpaySettingsModel
    {
        private string _Endpoint = "https://ifthenpay.com/IfmbWS/ifmbws.asmx";

        public string Endpoint { get => _Endpoint; set => _Endpoint = value; }

        public List<IfthenpayGridModel> Grid = new List<IfthenpayGridModel>();
    }
}
