using System;
using System.Drawing;
using System.Windows.Forms;

internal class ColorPicker : ToolStripControlHost
{
    private static readonly Color[] Palette =
    {
        Color.Black, Color.DimGray, Color.Gray, Color.DarkGray, Color.LightGray, Color.White,
        Color.DarkRed, Color.Red, Color.Orange, Color.Yellow, Color.LightYellow, Color.Gold,
        Color.DarkGreen, Color.Green, Color.LightGreen, Color.Teal, Color.Cyan, Color.LightCyan,
        Color.Navy, Color.Blue, Color.LightBlue, Color.Purple, Color.Magenta, Color.Pink
    };

    private const int Columns = 6;
    private const int Cell = 18;

    private Color _selectedColor = Color.Empty;

    public event EventHandler ColorChanged;

    public ColorPicker()
        : base(new Panel { Size = new Size(Columns * Cell + 2, (Palette.Length / Columns + 1) * Cell + 2) })
    {
        Control.Paint += OnPanelPaint;
        Control.MouseUp += OnPanelMouseUp;
    }

    public Color SelectedColor
    {
        get { return _selectedColor; }
        set
        {
            if (_selectedColor != value)
            {
                _selectedColor = value;
                Control.Invalidate();
                ColorChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    private static Rectangle CellBounds(int index)
    {
        return new Rectangle(1 + index % Columns * Cell, 1 + index / Columns * Cell, Cell - 2, Cell - 2);
    }

    private void OnPanelPaint(object sender, PaintEventArgs e)
    {
        for (int i = 0; i < Palette.Length; i++)
        {
            Rectangle r = CellBounds(i);
            using (SolidBrush brush = new SolidBrush(Palette[i]))
            {
                e.Graphics.FillRectangle(brush, r);
            }
            e.Graphics.DrawRectangle(Palette[i] == _selectedColor ? SystemPens.Highlight : SystemPens.ControlDark, r);
        }
        Rectangle none = new Rectangle(1, 1 + Palette.Length / Columns * Cell, Columns * Cell - 2, Cell - 2);
        e.Graphics.DrawRectangle(SystemPens.ControlDark, none);
        TextRenderer.DrawText(e.Graphics, "None", Control.Font, none, SystemColors.ControlText);
    }

    private void OnPanelMouseUp(object sender, MouseEventArgs e)
    {
        for (int i = 0; i < Palette.Length; i++)
        {
            if (CellBounds(i).Contains(e.Location))
            {
                SelectedColor = Palette[i];
                (Owner as ToolStripDropDown)?.Close();
                return;
            }
        }
        if (e.Y > Palette.Length / Columns * Cell)
        {
            SelectedColor = Color.Empty;
            (Owner as ToolStripDropDown)?.Close();
        }
    }
}
