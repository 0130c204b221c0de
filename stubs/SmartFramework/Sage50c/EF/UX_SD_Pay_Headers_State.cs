// Stands in for the maker's SmartFramework (SmartFramework.Sage50c.EF entity UX_SD_Pay_Headers_State as a plain class).

namespace SmartFramework.Sage50c.EF
{
    public class UX_SD_Pay_Headers_State
    {
        public byte id { get; set; }

        public string desig { get; set; }
    }
}
