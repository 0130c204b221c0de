internal partial class CellTipPopup
{
    internal void m_c()
    {
        RequestShow();
    }

    internal void m_d()
    {
        HideTip();
    }
}
