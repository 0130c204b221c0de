/*
 * A Style that can switch its back and fore colors to a highlight pair and later restore the
 * colors it had before the highlight.
 */
using C1.Framework;
using System;
using System.Drawing;

internal class HighlightStyle : Style
{
    private Color savedBackColor;
    private Color savedForeColor;
    /// <summary>
    /// True only inside ApplyHighlight, so the color writes made there are not saved as the colors
    /// to restore.
    /// </summary>
    private bool applying;
    /// <summary>
    /// Stays false while the base constructor runs, so style changes raised during construction are
    /// not saved.
    /// </summary>
    private bool initialized;
    internal Color HighlightBackColor
    {
        get;
        private set;
    } = SystemColors.Highlight;
    internal Color HighlightForeColor
    {
        get;
        private set;
    } = SystemColors.HighlightText;
    internal HighlightStyle()
    {
        this.initialized = true;
    }
    internal void SetHighlightColors(Color backColor, Color foreColor)
    {
        HighlightBackColor = backColor;
        HighlightForeColor = foreColor;
    }
    protected override void OnStyleChanged(EventArgs e)
    {
        // Colors are saved only outside ApplyHighlight and after construction, so un-highlighting
        // restores the last colors set from outside.
        if (!this.applying & this.initialized)
        {
            this.savedBackColor = base.BackColor;
            this.savedForeColor = base.ForeColor;
        }
        base.OnStyleChanged(e);
    }
    internal void ApplyHighlight(bool highlight)
    {
        this.applying = true;
        if (highlight)
        {
            base.BackColor = HighlightBackColor;
            base.ForeColor = HighlightForeColor;
        }
        else
        {
            base.BackColor = this.savedBackColor;
            base.ForeColor = this.savedForeColor;
        }
        this.applying = false;
    }
}
