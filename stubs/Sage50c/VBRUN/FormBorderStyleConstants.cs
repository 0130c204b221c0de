// Stands in for the VB6 runtime's form border styles (VBRUN.FormBorderStyleConstants)
namespace VBRUN
{
    public enum FormBorderStyleConstants
    {
        vbBSNone = 0,
        vbFixedSingle = 1,
        vbSizable = 2
    }
}
