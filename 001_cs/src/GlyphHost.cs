using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Design;

internal class GlyphHost : Glyph
{
    private readonly BehaviorService _behavior;
    private readonly IComponentChangeService _changeService;
    private readonly ISelectionService _selectionService;
    private readonly GridDesigner _designer;
    private readonly Adorner _adorner;
    private readonly GlyphMouseBehavior _mouseBehavior;
    private int _hotColumn = -1;

    public GlyphHost(BehaviorService behavior, IComponentChangeService changeService, ISelectionService selectionService, GridDesigner designer, Adorner adorner)
        : base(null)
    {
        _behavior = behavior;
        _changeService = changeService;
        _selectionService = selectionService;
        _designer = designer;
        _adorner = adorner;
        _mouseBehavior = new GlyphMouseBehavior(this);
    }

    public override Behavior Behavior
    {
        get { return _mouseBehavior; }
    }

    private C1FlexGridBase Grid
    {
        get { return _designer.Control as C1FlexGridBase; }
    }

    public override Rectangle Bounds
    {
        get
        {
            C1FlexGridBase grid = Grid;
            if (grid == null || grid.Parent == null || _behavior == null)
            {
                return Rectangle.Empty;
            }
            return new Rectangle(_behavior.ControlToAdornerWindow(grid), grid.ClientSize);
        }
    }

    public override Cursor GetHitTest(Point p)
    {
        return IsGridSelected() && HeaderColumnAt(p) >= 0 ? Cursors.Hand : null;
    }

    public override void Paint(PaintEventArgs pe)
    {
    }

    internal void MouseLeave()
    {
        _hotColumn = -1;
    }

    internal void MouseMove(MouseButtons button, Point location)
    {
        _hotColumn = HeaderColumnAt(location);
    }

    internal void MouseDown(MouseButtons button, Point location)
    {
        int column = HeaderColumnAt(location);
        C1FlexGridBase grid = Grid;
        if (button != MouseButtons.Left || column < 0 || grid == null || !_designer.CanChangeComponent())
        {
            return;
        }
        grid.Col = column;
        _designer.ActionUIService.HideUI(grid);
        _designer.ActionLists.Clear();
        _designer.ActionLists.Add(new GridDesigner.ColumnActionList(_designer, grid.Cols[column]));
        _designer.ActionUIService.ShowUI(grid);
        _adorner.Invalidate();
    }

    private bool IsGridSelected()
    {
        return _selectionService != null && Grid != null && _selectionService.GetComponentSelected(Grid);
    }

    private int HeaderColumnAt(Point adornerPoint)
    {
        C1FlexGridBase grid = Grid;
        Rectangle bounds = Bounds;
        if (grid == null || !bounds.Contains(adornerPoint))
        {
            return -1;
        }
        HitTestInfo hit = grid.HitTest(adornerPoint.X - bounds.X, adornerPoint.Y - bounds.Y);
        return hit.Type == HitTestTypeEnum.ColumnHeader ? hit.Column : -1;
    }
}
