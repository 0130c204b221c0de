using System.Drawing;

namespace C1.Win.CoditionalFormatting
{
    public interface IItemStyle
    {
        Color BackColor { get; }

        Color BorderColor { get; }

        Color ForeColor { get; }

        FontStyle FontStyle { get; }

        ContentAlignment TextAlignment { get; }

        Image Icon { get; }

        Image GetHistogramImage(Rectangle bounds);
    }
}
