using System;
using System.Windows.Forms;
using C1.Framework;

// a simple editor element based on top of the TextBoxElement
internal class TextEditorElement : TextBoxElement, IEditorHost
{
    internal const string TextEditorStyleName = "TextEditor";
    private readonly C1.Win.FlexGrid.C1FlexGridBase _grid;

    public TextEditorElement(C1.Win.FlexGrid.C1FlexGridBase g)
    {
        _grid = g;
        this.AutoHeight = true;
        HitTestable = true;
        Focusable = true;
    }

    // IEditor - signal that the text editor has a combo 'dropped down'
    //
    public bool DroppedDown
    {
        get { return false; }
    }

    // set style classname and apply style tree
    public void Initialize(StyleSheet theme, StyleManager config)
    {
        this.Style = theme.GetStyle(TextEditorStyleName).Clone();

        // cook element style from default style and current theme 
        //
        Style em = config.GetStyle("TextEditorDefault");
        this.Style.Font = em.Font;
        if (em.Padding != Thickness.Empty)
            this.Style.Padding = em.Padding;
        if (em.Margins != Thickness.Empty)
            this.Style.Margins = em.Margins;
        if (em.Corners != Corners.Empty)
            this.Style.Corners = em.Corners;
        if (em.Border != 0)
            this.Style.Border = em.Border;
        ScaleToDeviceDPI(this.Style);

        // update fonts, colors
        SetDirty();
    }

    protected override bool UpdateStyle(DynamicStyle dynamicStyle, Element forElement)
    {
        // style the text component
        //
        if (dynamicStyle.Name == TextEditorStyleName)
        {
            Style em;
            string fr;
            fr = "Default";
            if (!this.Control.Enabled)
                fr = "Disabled";
            else if (this.Control.Focused)
                fr = "Focused";
            em = _grid.ScrollTrackEnabled.GetStyle(TextEditorStyleName + fr);
            dynamicStyle.BackBrushProvider = em.BackBrushProvider;
            dynamicStyle.BorderBrush = em.BorderBrush;
            dynamicStyle.ForeColor = em.ForeColor;
            dynamicStyle.Border = em.Border;
            return true;
        }
        return base.UpdateStyle(dynamicStyle, forElement);
    }

    public override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);
        if (this.Control != null)
        {
            this.Control.Focus();
        }
    }

    #region ** implementation of the IEditorHost interface

    Control IEditorHost.Control { get { return this.Control; } set { this.Control = value; } }
    bool IEditorHost.Enabled { get { return this.Enabled; } set { this.Enabled = value; } }
    bool IEditorHost.Visible { get { return this.Visible; } set { this.Visible = value; } }
    #endregion
}
