using System.Windows.Forms;

internal partial class DragStarter
{
    internal bool m_a(MouseEventArgs e)
    {
        return IsDragStart(e);
    }

    internal void m_b(MouseEventArgs e)
    {
        StartDrag(e);
    }
}
