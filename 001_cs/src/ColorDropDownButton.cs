using System;
using System.Windows.Forms;

internal class ColorDropDownButton : ToolStripDropDownButton
{
    private ColorPicker m_btnNone;

    public event EventHandler ColorValueChanged;

    public ColorDropDownButton()
    {
        ToolStripDropDown lo = new ToolStripDropDown();
        this.DropDown = lo;

        m_btnNone = new ColorPicker();
        lo.Items.Add(m_btnNone);

        m_btnNone.ColorChanged += C1_ColorChanged;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            m_btnNone.ColorChanged -= C1_ColorChanged;
            m_btnNone.Dispose();
        }

        base.Dispose(disposing);
    }

    public System.Drawing.Color SelectedColor
    {
        get { return m_btnNone.SelectedColor; }
        set { m_btnNone.SelectedColor = value; }
    }

    private void C1_ColorChanged(object sender, EventArgs e)
    {
        OnColorChanged(EventArgs.Empty);
    }

    protected void OnColorChanged(EventArgs e)
    {
        if (ColorValueChanged != null)
        {
            ColorValueChanged(this, e);
        }
    }
}
