// Stands in for OLE's picture object (stdole.StdPicture)
using System.Drawing;

namespace stdole
{
    public class StdPicture
    {
        public Image Image { get; set; }
    }
}
