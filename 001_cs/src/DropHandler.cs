using System.Windows.Forms;

internal partial class DropHandler
{
    internal void m_a(DragEventArgs e)
    {
        OnDragEnter(e);
    }

    internal void m_b(DragEventArgs e)
    {
        OnDragOver(e);
    }

    internal void m_c(DragEventArgs e)
    {
        OnDragDrop(e);
    }
}
