using SmartFramework.Sage50c.EF;

namespace TelbeLio.Models
{
    public class UX_SD_Pay_Checks
    {
        public UX_SD_Pay_Headers UX_SD_Pay_Headers { get; set; }
    }
}
