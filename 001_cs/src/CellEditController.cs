using System.Drawing;

internal partial class CellEditController
{
    internal int p_b
    {
        get { return EditRow; }
    }

    internal int p_c
    {
        get { return EditCol; }
    }

    internal int Row
    {
        get { return EditRow; }
    }

    internal int Col
    {
        get { return EditCol; }
    }

    internal bool WasEditing { get; set; }

    internal bool g
    {
        get { return WasEditing; }
        set { WasEditing = value; }
    }

    internal ItemState m_e(int row, int col)
    {
        return GetEditorKind(row, col);
    }

    internal ItemState GetComboList(int row, int col)
    {
        return GetEditorKind(row, col);
    }

    internal ItemState GetShowButtonMode(int row, int col)
    {
        return GetEditorKind(row, col);
    }

    internal Rectangle m_g(Rectangle rc)
    {
        return GetButtonRect(rc);
    }

    internal Rectangle DisplayBoundsToEditor(Rectangle rc)
    {
        return GetButtonRect(rc);
    }
}
