/// <summary>
/// Glyph handling designer mouse events.
/// </summary>
internal class GlyphMouseBehavior : System.Windows.Forms.Design.Behavior.Behavior
{
    /// <summary>
    /// Receives the leave, move and down events that this behavior forwards.
    /// </summary>
    private GlyphHost host;

    internal GlyphMouseBehavior(GlyphHost host)
    {
        this.host = host;
    }

    public override bool OnMouseLeave(System.Windows.Forms.Design.Behavior.Glyph g)
    {
        // The host is told first; the base call's return value is what goes back to the designer.
        this.host.MouseLeave();
        return base.OnMouseLeave(g);
    }

    public override bool OnMouseMove(System.Windows.Forms.Design.Behavior.Glyph g, System.Windows.Forms.MouseButtons button, System.Drawing.Point mouseLoc)
    {
        this.host.MouseMove(button, mouseLoc);
        return base.OnMouseMove(g, button, mouseLoc);
    }

    public override bool OnMouseDown(System.Windows.Forms.Design.Behavior.Glyph g, System.Windows.Forms.MouseButtons button, System.Drawing.Point mouseLoc)
    {
        // Only mouse down is forwarded among the button events; release and click are not handled
        // here.
        this.host.MouseDown(button, mouseLoc);
        return base.OnMouseDown(g, button, mouseLoc);
    }
}
