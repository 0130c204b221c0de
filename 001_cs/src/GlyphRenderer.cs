/*
 * Paints theme-aware checkbox, tree, combo, button, header and text-box visuals. It uses Visual
 * Styles renderers when Application.RenderWithVisualStyles is true, and ControlPaint or plain GDI+
 * drawing otherwise. The two Create methods return a new bitmap on each call, owned by the caller,
 * or null when styles are off (and, for tree glyphs, when the theme lacks the element). Their
 * glyph sizes are measured once and kept in static fields, with -1 marking a size not yet
 * measured. The Draw methods paint straight onto the caller's Graphics and keep no state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Win.FlexGrid;

static internal class GlyphRenderer
{
    public static bool UseVisualStyles
    {
        get
        {
            return Application.RenderWithVisualStyles;
        }
    }

    /// <summary>
    /// A width below zero means not yet measured; once set, the size is shared by every checkbox
    /// glyph and never measured again.
    /// </summary>
    private static Size checkBoxGlyphSize = new Size(-1, -1);

    public static Image CreateCheckBoxGlyph( GlyphEnum glyph )
    {
        if (GlyphRenderer.UseVisualStyles)
        {
            if (GlyphRenderer.checkBoxGlyphSize.Width < 0)
            {
                // 13 by 13 is used if measurement is skipped; the throwaway 1 by 1 bitmap exists
                // only to obtain a Graphics for measuring.
                GlyphRenderer.checkBoxGlyphSize = new Size(13, 13);
                if (GlyphRenderer.UseVisualStyles)
                    using (Bitmap b = new Bitmap(1, 1))
                    using (Graphics g = Graphics.FromImage(b))
                        GlyphRenderer.checkBoxGlyphSize = CheckBoxRenderer.GetGlyphSize(g, CheckBoxState.CheckedNormal);
            }

            // Glyph values other than Checked, Unchecked and Grayed fall through the switch, and
            // the bitmap is returned undrawn.
            Bitmap retB = new Bitmap(GlyphRenderer.checkBoxGlyphSize.Width, GlyphRenderer.checkBoxGlyphSize.Height);
            using (Graphics g = Graphics.FromImage(retB))
            {
                switch (glyph)
                {
                    case GlyphEnum.Checked:
                        CheckBoxRenderer.DrawCheckBox(g, Point.Empty, CheckBoxState.CheckedNormal);
                        break;

                    case GlyphEnum.Unchecked:
                        CheckBoxRenderer.DrawCheckBox(g, Point.Empty, CheckBoxState.UncheckedNormal);
                        break;

                    case GlyphEnum.Grayed:
                        CheckBoxRenderer.DrawCheckBox(g, Point.Empty, CheckBoxState.MixedNormal);
                        break;
                }
            }
            return retB;
        }
        else
        {
            return null;
        }
    }

    static Size treeGlyphSize = new Size(-1, -1);

    public static Image CreateTreeGlyph(GlyphEnum glyph)
    {
        if (GlyphRenderer.UseVisualStyles)
        {
            // Collapsed maps to the Closed element, and every other glyph value maps to Opened.
            var element = glyph == GlyphEnum.Collapsed
                ? VisualStyleElement.TreeView.Glyph.Closed
                : VisualStyleElement.TreeView.Glyph.Opened;
            if (VisualStyleRenderer.IsElementDefined(element))
            {
                var vsr = new VisualStyleRenderer(element);

                // The size is measured from whichever element is drawn first and then reused for
                // both open and closed glyphs.
                if (GlyphRenderer.treeGlyphSize.Width < 0)
                {
                    using (Bitmap b = new Bitmap(1, 1))
                    using (Graphics g = Graphics.FromImage(b))
                    {
                        var size = vsr.GetPartSize(g, ThemeSizeType.True);
                        GlyphRenderer.treeGlyphSize = new Size(size.Width, size.Height);
                    }
                }

                Bitmap retB = new Bitmap(GlyphRenderer.treeGlyphSize.Width, GlyphRenderer.treeGlyphSize.Height);
                using (Graphics g = Graphics.FromImage(retB))
                {
                    var rc = new Rectangle(Point.Empty, GlyphRenderer.treeGlyphSize);
                    vsr.DrawBackground(g, rc, rc);
                }
                return retB;
            }
        }
        return null;
    }

    /// <summary>
    /// The state argument only reaches the classic ControlPaint path; the themed path always draws
    /// the Normal drop-down button, and DrawButtonFace likewise always uses the Default push-button
    /// state.
    /// </summary>
    public static void DrawComboButton( Graphics graphics, Rectangle bounds, ButtonState state )
    {
        if (GlyphRenderer.UseVisualStyles && ComboBoxRenderer.IsSupported)
        {
            ComboBoxRenderer.DrawDropDownButton(graphics, bounds, ComboBoxState.Normal);
        }
        else
        {
            ControlPaint.DrawComboButton(graphics, bounds, state);
        }
        return;
    }
    public static void DrawButtonFace( Graphics graphics, Rectangle bounds, ButtonState state)
    {
        if (GlyphRenderer.UseVisualStyles)
        {
            ButtonRenderer.DrawButton(graphics, bounds, PushButtonState.Default);
        }
        else
        {
            ControlPaint.DrawButton(graphics, bounds, state);
        }
        return;
    }
    
    /// <summary>
    /// A negative state marks a vertical header, and its magnitude selects the look: 3 is pressed,
    /// 2 is hot, anything else is normal. For example, -2 draws a hot vertical header.
    /// </summary>
    public static void DrawHeaderCell(Graphics graphics, Rectangle bounds, Brush backBrush, Border3DStyle borderStyle, int state, bool flip, bool drawLeadingEdge = false)
    {
        bool vertical = false;
        if (state < 0)
        {
            vertical = true;
            state = -state;
        }

        // True when the OS version is 6.2 or higher; it decides whether the extra edge lines are
        // drawn on normal headers.
        bool isWin81 = Environment.OSVersion.Version >= new Version(6, 2);

        if (GlyphRenderer.UseVisualStyles)
        {
            VisualStyleElement element =
                (state == 3)
                ? VisualStyleElement.Header.Item.Pressed
                : ((state == 2) ? VisualStyleElement.Header.Item.Hot : VisualStyleElement.Header.Item.Normal);

            if (VisualStyleRenderer.IsElementDefined(element))
            {
                VisualStyleRenderer vsr = new VisualStyleRenderer(element);

                // Vertical headers are drawn into a bitmap with width and height swapped, then
                // rotated a quarter turn (direction chosen by flip) and flipped. A 20 by 100
                // bounds therefore paints a 100 by 20 header that lands back as 20 by 100 at
                // bounds.Location.
                if (vertical)
                {
                    using (Bitmap temp_b = new Bitmap(bounds.Height, bounds.Width))
                    {
                        using (Graphics temp_g = Graphics.FromImage(temp_b))
                        {
                            vsr.DrawBackground(temp_g, new Rectangle(0, 0, temp_b.Width, temp_b.Height));
                            if (element == VisualStyleElement.Header.Item.Normal && isWin81)
                            {
                                using (Pen pen = new Pen(vsr.GetColor(ColorProperty.EdgeFillColor)))
                                {
                                    // The bottom line stops two pixels short of the right edge;
                                    // the leading-edge line runs down the left side of the
                                    // unrotated bitmap.
                                    temp_g.DrawLine(pen, new Point(0, temp_b.Height - 1), new Point(temp_b.Width - 2, temp_b.Height - 1));
                                    if (drawLeadingEdge)
                                    {
                                        temp_g.DrawLine(pen, new Point(0, 0), new Point(0, temp_b.Height - 1));
                                    }
                                }
                            }
                        }
                        temp_b.RotateFlip(flip ? RotateFlipType.Rotate90FlipY : RotateFlipType.Rotate270FlipY);
                        graphics.DrawImage(temp_b, bounds.Location);
                    }
                }
                else
                {
                    // Background drawing is limited to the graphics' current clip bounds,
                    // truncated to whole pixels.
                    vsr.DrawBackground(graphics, bounds, Rectangle.Truncate(graphics.ClipBounds));
                    if (element == VisualStyleElement.Header.Item.Normal && isWin81)
                    {
                        using (Pen pen = new Pen(vsr.GetColor(ColorProperty.EdgeFillColor)))
                        {
                            graphics.DrawLine(pen, new Point(bounds.X, bounds.Y + bounds.Height - 1), new Point(bounds.X + bounds.Width - 2, bounds.Y + bounds.Height - 1));
                            if (drawLeadingEdge)
                            {
                                // drawLeadingEdge adds a line along the top of the cell, which
                                // also stops two pixels short.
                                graphics.DrawLine(pen, new Point(bounds.X, bounds.Y), new Point(bounds.X + bounds.Width - 2, bounds.Y));
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Without visual styles, the cell is filled only when a brush is given, and a 3D
            // border is drawn unless the style is Adjust or the enum's default value.
            if (backBrush != null)
            {
                graphics.FillRectangle(backBrush, bounds);
            }

            if (borderStyle != Border3DStyle.Adjust && borderStyle != default(Border3DStyle))
            {
                C1.Util.Win.Win32.DrawBorder3D(graphics, bounds, borderStyle);
            }
        }

        return;
    }

    public static void DrawTextBoxBorder(Graphics graphics, Rectangle bounds, bool enabled)
    {
        if (GlyphRenderer.UseVisualStyles)
        {
            // A theme without this element gets no border at all; the classic path uses
            // WindowFrame whatever the enabled flag says.
            VisualStyleElement element = (enabled) ? VisualStyleElement.TextBox.TextEdit.Normal : VisualStyleElement.TextBox.TextEdit.Disabled;
            if (VisualStyleRenderer.IsElementDefined(element))
            {
                VisualStyleRenderer visualStyleRenderer = new VisualStyleRenderer(element);
                Color borderColor = visualStyleRenderer.GetColor(ColorProperty.BorderColor);
                ControlPaint.DrawBorder(graphics, bounds, borderColor, ButtonBorderStyle.Solid);
            }
        }
        else
        {
            ControlPaint.DrawBorder(graphics, bounds, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
        }
    }

}
