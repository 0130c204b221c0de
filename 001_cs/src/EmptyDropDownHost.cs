using System.Drawing;
using System.Windows.Forms;
using C1.Framework;

// a simple editor element based on top of the ControlHostElement hosting
// a single control to be decorated and hosted on the element
internal class EmptyDropDownHost : ControlHostElement, IEditorHost
{
    #region ** implementations of IEditorHost interface

    // signal that the underlying control is "dropped down"
    public bool DroppedDown => false;

    // apply style tree
    public void Initialize(StyleSheet theme, StyleManager config)
    {
        // update visual elements
        //
        ApplyStyle();

        // update actual control
        //
        UpdateControlBounds();
    }

    // layout method to handle resizing the grid cell.
    // force control bounds to match element bounds when resizing
    // the grid cell.
    public override void Layout(Graphics g)
    {
        if (!IsDirty) return;
        UpdateControlBounds();
        if (Control.Height != Height || Control.Width != Width)
        {
            this.SetWidth(Control.Width);
            this.SetHeight(Control.Height);
        }

        base.Layout(g);
    }

    #endregion

    public EmptyDropDownHost() { }

    #region ** implementation of the IEditorHost interface

    Control IEditorHost.Control { get { return Control; } set { Control = value; } }
    bool IEditorHost.Enabled { get { return Enabled; } set { Enabled = value; } }
    bool IEditorHost.Visible { get { return Visible; } set { Visible = value; } }

    #endregion
}
