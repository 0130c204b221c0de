/*
 * Contract for anything that paints itself into a given rectangle on a Graphics surface.
 */
using System.Drawing;

internal interface IRectanglePainter
{
    void Paint(Graphics graphics, Rectangle bounds);
}
