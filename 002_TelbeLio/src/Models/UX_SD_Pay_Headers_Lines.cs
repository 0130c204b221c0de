using System.Collections.Generic;
using SmartFramework.Sage50c.EF;

namespace TelbeLio.Models
{
    public class UX_SD_Pay_Headers_Lines
    {
        public int Counter { get; set; }

        public int? LineID { get; set; }

        public string DNota { get; set; }

        public decimal? VLiquido { get; set; }

        public decimal? VLiquidoME { get; set; }

        public SmartFramework.Sage50c.EF.Customer Customer { get; set; }

        public List<UX_SD_Pay_Checks> UX_SD_Pay_Checks { get; set; } = new List<UX_SD_Pay_Checks>();

        public List<UX_SD_Pay_Headers> UX_SD_Pay_Headers { get; set; } = new List<UX_SD_Pay_Headers>();

        public List<UX_SD_Pay_Headers_Lines> UX_SD_Pay_Headers_Lines1 { get; set; } = new List<UX_SD_Pay_Headers_Lines>();
    }
}
