// Stands in for the VB6 runtime's window states (VBRUN.FormWindowStateConstants)
namespace VBRUN
{
    public enum FormWindowStateConstants
    {
        vbNormal = 0,
        vbMinimized = 1,
        vbMaximized = 2
    }
}
