/*
 * Extends the base grid with cell merging, theme application and a font that can follow the theme.
 * GetMergedRange computes merged ranges on demand. It picks a strategy from the cell's merge mode:
 * runs of equal values, text spilling into empty neighbours, node rows, or user-defined ranges.
 * Each result is cached in a sparse row/column table under every cell it covers. Drawing, hit
 * testing, editing, selection, hover, invalidation and auto-sizing overrides ask GetMergedRange
 * first and act on the whole range, usually deferring to the base grid when merging is off for the
 * cell. OnGridChanged and the AllowMerging setters clear the cache when data, layout or styles
 * change, so ranges are recomputed on next use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Win.FlexGrid.Design;
using C1.Win.FlexGrid.Localization;
using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.Util.Styles;
using ScrollableControl = C1.Win.FlexGrid.Util.BaseControls.ScrollableControl;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Represents a full-featured data grid with outline trees, cell merging, and many other advanced features.
    /// </summary>
    [LicenseProvider(typeof(WinFormsLicenseProvider))]
    [Designer(typeof(GridDesigner))]
    [ToolboxBitmap(typeof(C1FlexGrid), "C1FlexGrid.png")]
    [Docking(DockingBehavior.Ask)]
    [ComVisible(true)]
    [C1Description("C1FlexGrid", "Represents a full-featured data grid with outline trees, cell merging, and many other advanced features.")]
    public class C1FlexGrid : C1FlexGridBase
    {
        #region Control(Fields)

        AllowMergingEnum _allowMerging; // don't merge by default

        /// <summary>
        /// When left at Default, fixed cells follow AllowMerging; GetAllowMerging returns this
        /// value only for fixed cells and only when it is not Default.
        /// </summary>
        AllowMergingEnum _allowMergingFixed = AllowMergingEnum.Default;
        /// <summary>
        /// Backing field for MergedRanges, created lazily by that property. ComputeMergedRange
        /// reads it only in Custom mode and treats null as having no user ranges, so every cell
        /// stays single.
        /// </summary>
        internal CellRangeCollection mergedRanges;
        /// <summary>
        /// Cache of computed merged ranges keyed by Point(column, row), where every cell of a range
        /// maps to the same CellRange. It is emptied by the AllowMerging setters, by OnGridChanged,
        /// and by GetMergedRange when a cached entry is stale or clips to nothing.
        /// </summary>
        IDictionary _ht = new PointDictionary();
        /// <summary>
        /// _baseFont holds an explicitly set font, with null meaning the inherited font.
        /// _themeBaseFont holds the Normal-style font taken from the active theme, so ResetFont and
        /// ShouldSerializeFont can compare against it.
        /// </summary>
        Font _baseFont, _themeBaseFont;

        internal new CellTipPopup ScrollPositionCache
        {
            get { return ay; }
        }
        #endregion

        #region Initialize

        /// <summary>
        /// Initializes a new instance of the C1FlexGrid class.
        /// </summary>
        public C1FlexGrid()
        {
            WinFormsLicenseProvider.HasLicense(typeof(C1FlexGrid));
            m_d();
        }

        /// <summary>
        /// Drops the theme font. If the grid is still showing that theme font, the font is reset
        /// too, and since ResetFont then assigns the now-null theme font, Font falls back to the
        /// inherited one. A font set differently from the theme is left in place.
        /// </summary>
        void ResetDefaultFont()
        {
            if (object.Equals(Font, _themeBaseFont))
            {
                _themeBaseFont = null;
                ResetFont();
            }
            else
            {
                _themeBaseFont = null;
            }
        }

        /// <summary>
        /// Restores the displayed default row and column sizes to the configured defaults; used
        /// when the theme is removed.
        /// </summary>
        void ResetParams()
        {
            Rows.DefaultSizeDisplay = Rows.DefaultSize;
            Cols.DefaultSizeDisplay = Cols.DefaultSize;
        }
        #endregion

        #region Theme
        /// <summary>
        /// Occurs when a theme is changed and before the default properties are applied from theme file.
        /// </summary>
        /// <param name="newTheme"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void OnBeforeThemeApplied(object newTheme)
        {
        }
        /// <summary>
        /// Occurs when a theme is applied for this instance of the widget.
        /// </summary>
        /// <param name="newTheme"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ThemeChanged(object newTheme)
        {
            // The hook runs before CustomPaintState changes, so overrides still see the previous
            // theme in that property.
            OnBeforeThemeApplied(newTheme);

            // CustomPaintState holds the active theme object, and null means no theme; the Font
            // members, ShowColumnPicker and RefreshPickerTheme all read it.
            CustomPaintState = newTheme;

            ThemedContextMenu contextMenu = ContextMenuStrip as ThemedContextMenu;

            // Removing a theme: every themed part is restored to its non-themed state, and the
            // method returns before anything is read from a theme.
            if (newTheme == null)
            {
                if (ThemeScrollBars != null)
                    ThemeScrollBars.ResetScrollBarsStyle();

                // Scroll bar annotations need the themed scroll bars, so these are switched back
                // on and the annotations refreshed right after the style reset.
                if (ScrollBarAnnotationsInfo.Enabled)
                {
                    ThemeScrollBars.Use = true;
                    UpdateScrollBarAnnotations(true, true);
                }

                UpdateScrollSize(true);

                contextMenu?.ResetColors();

                ResetParams();

                ColumnPickerView?.ResetStyles();

                // This is the same fallback color the themed path passes to m_ar when the theme
                // has no Fixed ForeColor.
                m_ar(SystemColors.WindowText);

                ResetDefaultFont();

                //after initialize cell styles we have to reset visual style
                var tmpUseComatibleTextRendering = UseCompatibleTextRendering;
                // Styles.m_f is called with the current VisualStyle; UseCompatibleTextRendering is
                // saved around the call and written back afterwards, so that setting survives it.
                Styles.m_f(VisualStyle);
                UseCompatibleTextRendering = tmpUseComatibleTextRendering;

                // With no theme, the grid is left in Custom visual style.
                VisualStyle = VisualStyle.Custom;

                Styles.c?.m_r();
                Glyphs?.m_g();

                ScrollTrackEnabled.m_e();

                return;
            }

            // All theme values below are read through this reader by backslash-separated key
            // paths; each Get call takes the default to use when the key is absent.
            var c1xml = new ReflectiveThemeReader(CustomPaintState);

            // The string from Styles.m_a and the key/DataMap pairs from Styles.m_b are captured
            // before Styles.m_f runs and re-applied after it. The string is parsed back into
            // Styles, and each DataMap is assigned again to the style with the same key.
            string themeDefaultStylesTree = Styles.m_a(true, true);
            var themeStyles = Styles.m_b();

            //after initialize cell styles we have to reset visual style
            var useCompatibleTextRendering = UseCompatibleTextRendering;
            Styles.m_f(VisualStyle);
            UseCompatibleTextRendering = useCompatibleTextRendering;

            // If the theme names a built-in visual style, that style is applied and the per-style
            // theme entries further down are not read, because of the early return below.
            VisualStyle vs = c1xml.GetEnum("C1FlexGrid\\VisualStyle", VisualStyle.Custom);
            if (vs != VisualStyle)
            {
                VisualStyle = vs;
            }

            if (!string.IsNullOrEmpty(themeDefaultStylesTree))
            {
                Styles.ParseString(themeDefaultStylesTree);
            }

            foreach (var kvp in themeStyles)
            {
                Styles[kvp.Key].DataMap = kvp.Value;
            }

            // Only the Custom visual style takes colors, borders, fonts and the remaining settings
            // from the theme file.
            if (vs != VisualStyle.Custom)
            {
                return;
            }

            Styles.c?.m_r();
            Glyphs?.m_g();

            // Each named style reads keys under its own prefix. ApplyCellStyle writes only what
            // the theme defines, so the rest keep the values produced by Styles.m_f and the parsed
            // string.
            ApplyCellStyle(Styles[CellStyleEnum.Normal], c1xml, "C1FlexGrid\\Styles\\Normal");
            ApplyCellStyle(Styles[CellStyleEnum.Alternate], c1xml, "C1FlexGrid\\Styles\\Alternate");
            ApplyCellStyle(Styles[CellStyleEnum.Hover], c1xml, "C1FlexGrid\\Styles\\Hover");
            ApplyCellStyle(Styles[CellStyleEnum.Fixed], c1xml, "C1FlexGrid\\Styles\\Fixed");
            ApplyCellStyle(Styles[CellStyleEnum.Highlight], c1xml, "C1FlexGrid\\Styles\\Highlight");
            ApplyCellStyle(Styles[CellStyleEnum.Focus], c1xml, "C1FlexGrid\\Styles\\Focus");
            ApplyCellStyle(Styles[CellStyleEnum.Editor], c1xml, "C1FlexGrid\\Styles\\Editor");
            ApplyCellStyle(Styles[CellStyleEnum.Search], c1xml, "C1FlexGrid\\Styles\\Search");
            ApplyCellStyle(Styles[CellStyleEnum.Frozen], c1xml, "C1FlexGrid\\Styles\\Frozen");
            ApplyCellStyle(Styles[CellStyleEnum.FrozenAlternate], c1xml, "C1FlexGrid\\Styles\\FrozenAlternate");
            ApplyCellStyle(Styles[CellStyleEnum.NewRow], c1xml, "C1FlexGrid\\Styles\\NewRow");
            ApplyCellStyle(Styles[CellStyleEnum.EmptyArea], c1xml, "C1FlexGrid\\Styles\\EmptyArea");
            ApplyCellStyle(Styles[CellStyleEnum.SelectedColumnHeader], c1xml, "C1FlexGrid\\Styles\\SelectedColumnHeader");
            ApplyCellStyle(Styles[CellStyleEnum.SelectedRowHeader], c1xml, "C1FlexGrid\\Styles\\SelectedRowHeader");
            ApplyCellStyle(Styles[CellStyleEnum.GrandTotal], c1xml, "C1FlexGrid\\Styles\\GrandTotal");
            ApplyCellStyle(Styles[CellStyleEnum.Subtotal0], c1xml, "C1FlexGrid\\Styles\\Subtotal0");
            ApplyCellStyle(Styles[CellStyleEnum.Subtotal1], c1xml, "C1FlexGrid\\Styles\\Subtotal1");
            ApplyCellStyle(Styles[CellStyleEnum.Subtotal2], c1xml, "C1FlexGrid\\Styles\\Subtotal2");
            ApplyCellStyle(Styles[CellStyleEnum.Subtotal3], c1xml, "C1FlexGrid\\Styles\\Subtotal3");
            ApplyCellStyle(Styles[CellStyleEnum.Subtotal4], c1xml, "C1FlexGrid\\Styles\\Subtotal4");
            ApplyCellStyle(Styles[CellStyleEnum.Subtotal5], c1xml, "C1FlexGrid\\Styles\\Subtotal5");
            ApplyCellStyle(Styles[CellStyleEnum.FilterEditor], c1xml, "C1FlexGrid\\Styles\\FilterEditor");

            // Footer is applied like the other styles, then gets a second font pass: without an
            // explicit Footer font in the theme, GetMergedFont combines any partial font keys
            // under that path with the footer's current font.
            var footer = Styles[CellStyleEnum.Footer];
            var keyPrefix = "C1FlexGrid\\Styles\\Footer";
            ApplyCellStyle(footer, c1xml, keyPrefix);

            keyPrefix += "\\Font";

            if (!c1xml.HasValue(keyPrefix))
                footer.Font = c1xml.GetMergedFont(keyPrefix, footer.Font);

            // The Normal font becomes the theme base font used by Font, ResetFont and
            // ShouldSerializeFont. Without an explicit value, the font is reset first, and a
            // merged font is kept as the theme font only when it differs from the footer font;
            // otherwise _themeBaseFont stays null after ResetDefaultFont.
            var normalStyleFont = "C1FlexGrid\\Styles\\Normal\\Font";

            if (c1xml.HasValue(normalStyleFont))
            {
                _themeBaseFont = c1xml.GetFont(normalStyleFont);
            }
            else
            {
                ResetDefaultFont();
                Font themeBaseFont = c1xml.GetMergedFont(normalStyleFont, footer.Font);

                if (!object.Equals(themeBaseFont, footer.Font))
                {
                    _themeBaseFont = themeBaseFont;
                }
            }

            // IconsStyle changes only when the theme defines it; an absent key keeps the current
            // setting.
            if (c1xml.HasValue("C1FlexGrid\\IconsStyle"))
            {
                IconsStyle = c1xml.GetEnum<IconsStyle>("C1FlexGrid\\IconsStyle", IconsStyle.Default);
            }

            // Marquee settings are always written. Missing keys fall back to fixed defaults: no
            // padding, transparent padding color, inside border, no border mode, black, and width
            // 1.
            MarqueeStyle.BackgroundPadding = c1xml.GetThickness("C1FlexGrid\\MarqueeStyle\\BackgroundPadding", Padding.Empty);
            MarqueeStyle.BackgroundPaddingColor = c1xml.GetColor("C1FlexGrid\\MarqueeStyle\\BackgroundPaddingColor", Color.Transparent);
            MarqueeStyle.BorderAlign = c1xml.GetEnum("C1FlexGrid\\MarqueeStyle\\BorderAlign", BorderAlign.Inside);
            MarqueeStyle.BorderMode = c1xml.GetEnum("C1FlexGrid\\MarqueeStyle\\BorderMode", MarqueeBorderMode.None);
            MarqueeStyle.Color = c1xml.GetColor("C1FlexGrid\\MarqueeStyle\\Color", Color.Black);
            MarqueeStyle.Width = c1xml.GetInt("C1FlexGrid\\MarqueeStyle\\Width", 1);

            // Applying filter options style
            ScrollTrackEnabled.m_k(c1xml, Styles[CellStyleEnum.FilterEditor]);

            // Tree indent, line color and line style are always written, falling back to 13, dark
            // gray and dotted when the theme omits them.
            Tree.Indent = c1xml.GetInt("C1FlexGrid\\Tree\\Indent", 13);
            Tree.LineColor = c1xml.GetColor("C1FlexGrid\\Tree\\LineColor", Color.DarkGray);
            Tree.LineStyle = c1xml.GetEnum("C1FlexGrid\\Tree\\LineStyle", DashStyle.Dot);
            // Both node images are read before Tree.Style is touched and assigned after it. A
            // missing image clears any previous one, because the default passed is null.
            Image nodeImageCollapsed = c1xml.GetImage("C1FlexGrid\\Tree\\NodeImageCollapsed", null);
            Image nodeImageExpanded = c1xml.GetImage("C1FlexGrid\\Tree\\NodeImageExpanded", null);

            if (c1xml.HasValue("C1FlexGrid\\Tree\\Style"))
            {
                Tree.Style = (TreeStyleFlags)c1xml.GetEnum("C1FlexGrid\\Tree\\Style", TreeStyleFlags.Simple);
            }

            Tree.NodeImageCollapsed = nodeImageCollapsed;

            Tree.NodeImageExpanded = nodeImageExpanded;

            // DBCursorColor is cleared when the theme lacks it, so a color from an earlier theme
            // does not remain.
            if (c1xml.HasValue("C1FlexGrid\\ImageColors\\DBCursorColor"))
            {
                DBCursorColor = c1xml.GetColor("C1FlexGrid\\ImageColors\\DBCursorColor");
            }
            else
            {
                DBCursorColor = null;
            }

            if (c1xml.HasValue("C1FlexGrid\\FocusRect"))
            {
                FocusRect = c1xml.GetEnum("C1FlexGrid\\FocusRect", FocusRectEnum.Light);
            }

            DataStore.p_c.ThemeChanged(newTheme);

            // Columns receive the raw theme object rather than the reader built above.
            Cols.ThemeChanged(newTheme);

            // Forced scroll bars are themed as forced only in the directions ScrollBars enables:
            // vertical for Vertical or Both, horizontal for Horizontal or Both.
            // UpdateScrollPosition runs right after the style is applied.
            if (ThemeScrollBars != null)
            {
                ThemeScrollBars.ApplyScrollBarsStyle(newTheme, "BaseThemeProperties\\ScrollBars",
                    ((ScrollableControl)this).ForceScrollBars && (ScrollBars == ScrollBars.Vertical || ScrollBars == ScrollBars.Both),
                    ((ScrollableControl)this).ForceScrollBars && (ScrollBars == ScrollBars.Horizontal || ScrollBars == ScrollBars.Both));
                UpdateScrollPosition();
            }

            if (ScrollBarAnnotationsInfo.Enabled)
            {
                UpdateScrollBarAnnotations(true, true);
            }

            // The column context menu is recolored only when ContextMenuStrip is a
            // ThemedContextMenu; otherwise contextMenu is null and the call is skipped.
            contextMenu?.LoadColors(newTheme, "C1FlexGrid\\ColumnContextMenu");

            ColumnPickerView?.ApplyTheme(newTheme);

            // Passes the Fixed style fore color, or SystemColors.WindowText when the key is
            // absent, matching the value used when the theme is removed.
            m_ar(c1xml.GetColor("C1FlexGrid\\Styles\\Fixed\\ForeColor", SystemColors.WindowText));
        }

        /// <summary>
        /// Displays the column picker form on the screen.
        /// </summary>
        public override void ShowColumnPicker()
        {
            // Passes the active theme to m_h, which may be null when no theme is set.
            m_h(CustomPaintState);
        }

        internal override void RefreshPickerTheme(object themeObject = null)
        {
            // A caller that passes no theme gets the current one; null goes on only when no theme
            // is active either.
            base.RefreshPickerTheme(themeObject ?? CustomPaintState);
        }

        /// <summary>
        /// Copies one style's settings from the theme. Every property is guarded by HasValue, so
        /// missing keys leave the style as it was. The font is the exception: it is reset and then
        /// merged with partial keys when no explicit font is given.
        /// </summary>
        void ApplyCellStyle(CellStyle style, ReflectiveThemeReader c1xml, string keyPrefix)
        {
            // Only a solid theme brush maps to BackColor; any other brush type makes the cast
            // yield null and leaves BackColor unchanged.
            var bgBrush = c1xml.GetBackgroundBrush(keyPrefix + "\\Background", null) as ThemeSolidBrush;
            if (bgBrush != null)
            {
                style.BackColor = bgBrush.Color;
            }

            // Theme files older than Version11 keep image settings under Background, with separate
            // alignment and scaling keys; newer files store BackImage and BackImageLayout directly
            // under the style.
            if (c1xml.FormatVersion < ThemeVersions.Version11)
            {
                if (c1xml.HasValue(keyPrefix + "\\Background\\BackImage"))
                {
                    style.BackgroundImage = c1xml.GetImage(keyPrefix + "\\Background\\BackImage");
                }

                // alignmentApplied starts as whether the key exists and is set back to false for
                // an unrecognized name, so scaling is consulted only when no valid alignment was
                // found.
                bool alignmentApplied = c1xml.HasValue(keyPrefix + "\\Background\\BackImageAlignment");

                if (alignmentApplied)
                {
                    string s = c1xml.GetEnumStrOrDefault(keyPrefix + "\\Background\\BackImageAlignment", null);

                    switch (s)
                    {
                        case "LeftTop":
                            style.BackgroundImageLayout = ImageAlignEnum.LeftTop;
                            break;
                        case "CenterTop":
                            style.BackgroundImageLayout = ImageAlignEnum.CenterTop;
                            break;
                        case "RightTop":
                            style.BackgroundImageLayout = ImageAlignEnum.RightTop;
                            break;
                        case "LeftCenter":
                            style.BackgroundImageLayout = ImageAlignEnum.LeftCenter;
                            break;
                        case "CenterCenter":
                            style.BackgroundImageLayout = ImageAlignEnum.CenterCenter;
                            break;
                        case "RightCenter":
                            style.BackgroundImageLayout = ImageAlignEnum.RightCenter;
                            break;
                        case "LeftBottom":
                            style.BackgroundImageLayout = ImageAlignEnum.LeftBottom;
                            break;
                        case "CenterBottom":
                            style.BackgroundImageLayout = ImageAlignEnum.CenterBottom;
                            break;
                        case "RightBottom":
                            style.BackgroundImageLayout = ImageAlignEnum.RightBottom;
                            break;
                        default:
                            alignmentApplied = false;
                            break;
                    }
                }

                // Scaling modes with no matching ImageAlignEnum value (Clip, Hide,
                // TileStretchHorizontal, TileStretchVertical, Scale) all become Hide. An
                // unrecognized string leaves the layout unchanged.
                if (!alignmentApplied && c1xml.HasValue(keyPrefix + "\\Background\\BackImageScaling"))
                {
                    string s = c1xml.GetEnumStrOrDefault(keyPrefix + "\\Background\\BackImageScaling", null);

                    switch (s)
                    {
                        case "Stretch":
                            style.BackgroundImageLayout = ImageAlignEnum.Stretch;
                            break;
                        case "Tile":
                            style.BackgroundImageLayout = ImageAlignEnum.Tile;
                            break;
                        case "TileStretch":
                            style.BackgroundImageLayout = ImageAlignEnum.TileStretch;
                            break;
                        case "Clip":
                        case "Hide":
                        case "TileStretchHorizontal":
                        case "TileStretchVertical":
                        case "Scale":
                            style.BackgroundImageLayout = ImageAlignEnum.Hide;
                            break;
                    }
                }
            }
            else
            {
                if (c1xml.HasValue(keyPrefix + "\\BackImage"))
                {
                    style.BackgroundImage = c1xml.GetImage(keyPrefix + "\\BackImage");
                }

                if (c1xml.HasValue(keyPrefix + "\\BackImageLayout"))
                {
                    style.BackgroundImageLayout = c1xml.GetEnum(keyPrefix + "\\BackImageLayout", ImageAlignEnum.LeftTop);
                }
            }

            if (c1xml.HasValue(keyPrefix + "\\Border\\Color"))
            {
                style.Border.Color = c1xml.GetColor(keyPrefix + "\\Border\\Color");
            }

            if (c1xml.HasValue(keyPrefix + "\\Border\\Direction"))
            {
                style.Border.Direction = c1xml.GetEnum(keyPrefix + "\\Border\\Direction", BorderDirEnum.Both);
            }

            if (c1xml.HasValue(keyPrefix + "\\Border\\Style"))
            {
                style.Border.Style = c1xml.GetEnum(keyPrefix + "\\Border\\Style", BorderStyleEnum.Flat);
            }

            // Negative widths from the theme are clamped to zero: for example -3 becomes 0, while
            // 2 stays 2. The same clamp applies to the horizontal and vertical widths below.
            if (c1xml.HasValue(keyPrefix + "\\Border\\Width"))
            {
                var width = c1xml.GetInt(keyPrefix + "\\Border\\Width");
                style.Border.Width = Math.Max(0, width);
            }

            if (c1xml.HasValue(keyPrefix + "\\Border\\HorizontalWidth"))
            {
                var width = c1xml.GetInt(keyPrefix + "\\Border\\HorizontalWidth");
                style.Border.HorizontalWidth = Math.Max(0, width);
            }

            if (c1xml.HasValue(keyPrefix + "\\Border\\VerticalWidth"))
            {
                var width = c1xml.GetInt(keyPrefix + "\\Border\\VerticalWidth");
                style.Border.VerticalWidth = Math.Max(0, width);
            }

            if (c1xml.HasValue(keyPrefix + "\\Border\\HorizontalColor"))
            {
                style.Border.HorizontalColor = c1xml.GetColor(keyPrefix + "\\Border\\HorizontalColor");
            }

            if (c1xml.HasValue(keyPrefix + "\\Border\\VerticalColor"))
            {
                style.Border.VerticalColor = c1xml.GetColor(keyPrefix + "\\Border\\VerticalColor");
            }

            if (c1xml.HasValue(keyPrefix + "\\Display"))
            {
                style.Display = c1xml.GetEnum(keyPrefix + "\\Display", DisplayEnum.Stack);
            }

            // Without an explicit font, the style font is reset and then merged with any partial
            // font keys; it is reassigned only if the merge produced a different font.
            var fontKey = keyPrefix + "\\Font";
            if (c1xml.HasValue(fontKey))
            {
                style.Font = c1xml.GetFont(fontKey);
            }
            else
            {
                style.ResetFont();
                Font fnt = c1xml.GetMergedFont(fontKey, style.Font);

                if (!object.Equals(fnt, style.Font))
                {
                    style.Font = fnt;
                }
            }

            if (c1xml.HasValue(keyPrefix + "\\ForeColor"))
            {
                style.ForeColor = c1xml.GetColor(keyPrefix + "\\ForeColor");
            }

            if (c1xml.HasValue(keyPrefix + "\\ImageAlign"))
            {
                style.ImageAlign = c1xml.GetEnum(keyPrefix + "\\ImageAlign", ImageAlignEnum.LeftCenter);
            }

            if (c1xml.HasValue(keyPrefix + "\\ImageSpacing"))
            {
                style.ImageSpacing = c1xml.GetInt(keyPrefix + "\\ImageSpacing");
            }

            if (c1xml.HasValue(keyPrefix + "\\Margins"))
            {
                // Thickness is mapped to Margins by side name, because the Margins constructor
                // takes left, right, top, bottom in that order.
                var m = c1xml.GetThickness(keyPrefix + "\\Margins");
                style.Margins = new Margins(m.Left, m.Right, m.Top, m.Bottom);
            }

            if (c1xml.HasValue(keyPrefix + "\\SearchBackColor"))
            {
                style.SearchBackColor = c1xml.GetColor(keyPrefix + "\\SearchBackColor");
            }

            if (c1xml.HasValue(keyPrefix + "\\TextAlign"))
            {
                style.TextAlign = c1xml.GetEnum(keyPrefix + "\\TextAlign", TextAlignEnum.GeneralCenter);
            }

            if (c1xml.HasValue(keyPrefix + "\\TextDirection"))
            {
                style.TextDirection = c1xml.GetEnum(keyPrefix + "\\TextDirection", TextDirectionEnum.Normal);
            }

            if (c1xml.HasValue(keyPrefix + "\\TextEffect"))
            {
                style.TextEffect = c1xml.GetEnum(keyPrefix + "\\TextEffect", TextEffectEnum.Flat);
            }

            if (c1xml.HasValue(keyPrefix + "\\Trimming"))
            {
                style.Trimming = c1xml.GetEnum(keyPrefix + "\\Trimming", StringTrimming.None);
            }

            if (c1xml.HasValue(keyPrefix + "\\WordWrap"))
            {
                style.WordWrap = c1xml.GetBool(keyPrefix + "\\WordWrap");
            }
        }
        #endregion

        #region Font

        /// <summary>
        /// Gets or sets the font used to display text in the control.
        /// </summary>
        public override System.Drawing.Font Font
        {
            // An explicitly set font wins; null falls through to the base control's font.
            get
            {
                return _baseFont ?? base.Font;
            }
            set
            {
                // OnFontChanged is raised only when the stored font actually changes, compared
                // with object.Equals, so assigning an equal font raises nothing.
                if (!object.Equals(_baseFont, value))
                {
                    _baseFont = value;
                    OnFontChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Resets the font used to display text in the grid.
        /// </summary>
        public override void ResetFont()
        {
            // After the base reset, the grid returns to the theme font when a theme is active, or
            // to null (the inherited font) otherwise.
            base.ResetFont();

            Font = (CustomPaintState != null) ? _themeBaseFont : null;
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="Font"/> property should be persisted in code.
        /// </summary>
        /// <returns>true if the Font property should be persisted; otherwise, false.</returns>
        protected bool ShouldSerializeFont()
        {
            // With a theme active, only a font that differs from the theme font is persisted;
            // without a theme, any explicitly set font is.
            if (CustomPaintState != null)
            {
                return !object.Equals(_baseFont, _themeBaseFont);
            }

            return _baseFont != null;
        }
        #endregion

        #region AllowMerging

        /// <summary>
        /// Gets or sets how cells should be merged.
        /// </summary>
        [C1Description("AllowMerging", "Gets or sets how cells should be merged.")]
        [Browsable(true), DefaultValue(AllowMergingEnum.None), C1Category("Behavior")]
        public AllowMergingEnum AllowMerging
        {
            get
            {
                return _allowMerging;
            }

            set
            {
                // Default only has meaning for AllowMergingFixed, where it means follow this
                // property; here it is stored as None.
                if (value == AllowMergingEnum.Default)
                    value = AllowMergingEnum.None;

                // The range cache is cleared even when the value does not change, so assigning the
                // same mode still forces ranges to be recomputed.
                _ht.Clear();

                if (_allowMerging != value)
                {
                    _allowMerging = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets how non-scrollable cells should be merged.
        /// </summary>
        [C1Description("AllowMergingFixed", "Gets or sets how non-scrollable cells should be merged.")]
        [Browsable(true), DefaultValue(AllowMergingEnum.Default), C1Category("Behavior")]
        public AllowMergingEnum AllowMergingFixed
        {
            get { return _allowMergingFixed; }
            set
            {
                // Cleared unconditionally, as in AllowMerging. Switching this away from Default
                // changes which mode GetAllowMerging reports for fixed cells.
                _ht.Clear();
                if (_allowMergingFixed != value)
                {
                    _allowMergingFixed = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns the merged range that contains the given coordinates.
        /// </summary>
        /// <param name="row">The row index of the cell.</param>
        /// <param name="col">The column index of the cell.</param>
        /// <param name="clip">True to restrict the returned range to be fully visible on the screen.</param>
        /// <returns>A <see cref="C1.Win.FlexGrid.CellRange"/> that contains the given coordinates.</returns>
        /// <remarks><para>The merged range of a cell is always the same as the cell itself if <see cref="C1.Win.FlexGrid.C1FlexGrid.AllowMerging"/> is set to <b>AllowMergingEnum.None</b>.</para>
        /// <para>The returned range is always a valid range (range.IsValid is true)</para></remarks>
        public virtual CellRange GetMergedRange(int row, int col, bool clip)
        {
            // check for mergeable cell
            AllowMergingEnum allowMerging = GetAllowMerging(row, col);
            // Shortcut that bypasses the cache. Unless DataStore.p_e.m_p returns true for the
            // cell, a cell whose mode is None, or for which DataStore.m_f returns true, is
            // returned as its own range.
            if (!DataStore.p_e.m_p(row, col))
            {
                if (allowMerging == AllowMergingEnum.None)
                    return new CellRange(DataStore, row, col);
                if (DataStore.m_f(row, col))
                    return new CellRange(DataStore, row, col);
            }

            // check storage for cached values
            CellRange rg;
            // The cache key is Point(col, row), matching PointDictionary's layout of X as column
            // and Y as row.
            Point pt = new Point(col, row);
            object o = _ht[pt];
            if (o != null)
            {
                rg = (CellRange)o;
                // check for cleared storage
                if (!ReferenceEquals(rg.a, DataStore))
                {
                    // A stale entry empties the whole cache, not just this cell, and only this
                    // cell's key is refilled; other cells of the new range are cached when they
                    // are queried.
                    _ht.Clear();
                    rg = ComputeMergedRange(row, col);
                    _ht[pt] = rg;
                }
            }
            else
            {
                // find the range and cache it
                rg = ComputeMergedRange(row, col);
                // Storing the range under every covered cell lets a later query for any of them
                // hit the cache. For example, a range of rows 4..6 and columns 2..3 writes six
                // entries, and a query for (5, 3) finds it without recomputing.
                for (int ri = rg.r1; ri <= rg.r2; ri++)
                    for (int ci = rg.c1; ci <= rg.c2; ci++)
                        _ht[new Point(ci, ri)] = rg;
            }

            // restrict returned range to visible range
            if (clip && allowMerging != AllowMergingEnum.Spill &&
                allowMerging != AllowMergingEnum.Nodes &&
                allowMerging != AllowMergingEnum.Custom)
            {
                // Only the scrollable part is clipped. A range starting below Fixed + Frozen rows
                // is cut to TopRow..BottomRow, and one starting right of the frozen columns to
                // LeftCol..RightCol; rows 2..40 with TopRow 10 and BottomRow 25 become 10..25. A
                // -1 bound skips that side, and Spill, Nodes and Custom ranges are never clipped.
                if (rg.r1 >= Rows.Fixed + Rows.Frozen)
                {
                    if (TopRow > -1)
                        rg.r1 = Math.Max(rg.r1, TopRow);
                    if (BottomRow > -1)
                        rg.r2 = Math.Min(rg.r2, BottomRow);
                }
                if (rg.c1 >= Cols.Fixed + Cols.Frozen)
                {
                    if (LeftCol > -1)
                        rg.c1 = Math.Max(rg.c1, LeftCol);
                    if (RightCol > -1)
                        rg.c2 = Math.Min(rg.c2, RightCol);
                }
            }

            // return cached range
            if (!rg.IsValid)
            {
                // This could mean that we have restricted the range so much that the cached one is invalid. Just return a valid one.

                _ht.Clear();
                // The cache was emptied just before, so the entry that clipped to nothing is
                // recomputed on the next query instead of being served again.
                rg = new CellRange(DataStore, row, col);
            }

            return rg;
        }

        /// <summary>
        /// Returns the merged range that contains the given coordinates.
        /// </summary>
        /// <param name="row">The row index of the cell.</param>
        /// <param name="col">The column index of the cell.</param>
        /// <returns>A <see cref="C1.Win.FlexGrid.CellRange"/> that contains the given coordinates.</returns>
        /// <remarks><para>The merged range of a cell is always the same as the cell itself if <see cref="C1.Win.FlexGrid.C1FlexGrid.AllowMerging"/> is set to <b>AllowMergingEnum.None</b>.</para>
        /// <para>The returned range is always a valid range (range.IsValid is true)</para></remarks>
        public CellRange GetMergedRange(int row, int col)
        {
            // Unclipped form: returns the full merged range even where parts of it lie outside the
            // visible area.
            return GetMergedRange(row, col, false);
        }

        // compute merged range at the current time
        CellRange ComputeMergedRange(int r, int c)
        {
            // initial range contains the cell
            CellRange rg = new CellRange(DataStore, r, c);

            // When DataStore.p_e.m_p is true for the cell, the range comes from DataStore.p_e.m_u
            // and no merge mode is consulted.
            if (DataStore.p_e.m_p(r, c))
                return DataStore.p_e.m_u(r, c);

            // check for mergeable cell
            if (!rg.IsValid || (!IsMergingAllowedInColumn(r, c) && !IsMergingAllowedInRow(r, c)))
                return rg;

            // get the merge range
            AllowMergingEnum allowMerging = GetAllowMerging(r, c);
            // Custom mode uses only the user ranges in MergedRanges; a cell not covered by one, or
            // a grid with no collection, stays single.
            if (allowMerging == AllowMergingEnum.Custom)
            {
                if (mergedRanges != null)
                    rg = mergedRanges.m_b(r, c).GetValueOrDefault(rg);
                return rg;
            }
            // Spill and Nodes both look for text spilling into this cell from the left; only Spill
            // also lets this cell's own text spill to the right.
            if (allowMerging == AllowMergingEnum.Spill)
                return GetSpillRange(rg, true);
            if (allowMerging == AllowMergingEnum.Nodes)
                return GetSpillRange(rg, false);
            // FixedOnly merges values only where DataStore.m_i returns true for the cell;
            // elsewhere the cell stays single.
            if (allowMerging == AllowMergingEnum.FixedOnly && !DataStore.m_i(r, c))
                return rg;

            // The remaining modes merge runs of equal values: first down the column, then across
            // the row if the column pass left a single row.
            return GetMergedRange(rg, true, true);
        }

        /// <summary>Gets an <see cref="CellRangeCollection"/> that represents the merged ranges in this C1FlexGrid.</summary>
        [Browsable(false)]
        public CellRangeCollection MergedRanges
        {
            get
            {
                // Created on first access, so the getter never returns null; Clear depends on
                // that.
                if (mergedRanges == null)
                    mergedRanges = new CellRangeCollection(this);
                return mergedRanges;
            }
        }

        // get cached range only
        bool GetCachedRange(int r, int c, out CellRange rg)
        {
            // Reads without computing. It returns true for cells needing no merging (the same
            // shortcut as GetMergedRange) or already cached, and false with CellRange.b otherwise.
            // Neighbour checks use false to decide that they must compute the neighbour's range
            // themselves.
            AllowMergingEnum allowMerging = GetAllowMerging(r, c);
            if (!DataStore.p_e.m_p(r, c))
            {
                if (allowMerging == AllowMergingEnum.None || DataStore.m_f(r, c))
                {
                    rg = new CellRange(DataStore, r, c);
                    return true;
                }
            }

            Point pt = new Point(c, r);
            object o = _ht[pt];
            if (o == null)
            {
                rg = CellRange.b;
                return false;
            }
            rg = (CellRange)o;
            return true;
        }

        // get this cell merged range and update related cells
        CellRange GetMergedRange(CellRange cr, bool extendRows, bool extendCols)
        {
            // handle empty cells only
            int r = cr.r1;
            int c = cr.c1;
            var data = GetData(r, c);

            // Empty cells (no value, image or checkbox) never merge unless CustomComparer is set;
            // the single cell is returned unchanged.
            if (CustomComparer == null && IsEmpty(data, r, c)) //If we have custom comparer, empty cells might be meaningful and needed
            {
                return cr; // just one cell
            }

            // extend range if needed
            var rowCollection = Rows;

            // The vertical pass needs column merging for the cell, a non-node row, and extendRows.
            // GetRangeVertical also stops at node rows, so outline nodes always split a column
            // run.
            if ((IsMergingAllowedInColumn(r, c) && !rowCollection[cr.r1].IsNode) && extendRows)
            {
                // The vertical search never crosses the fixed, frozen and scrollable bands. With
                // Rows.Fixed 1 and Rows.Frozen 2, a cell in row 2 searches only rows 1..2, while a
                // cell in row 5 searches from row 3 to the last row. When restricted, the search
                // is narrowed further to the left neighbour's rows.
                int freeze = rowCollection.Fixed;
                int nonScFreeze = freeze + rowCollection.Frozen;
                int r1 = 0;
                int r2 = rowCollection.Count - 1;

                CellRange leftCell = CellRange.b;
                // With RestrictCols or RestrictAll, a cell may merge vertically only within the
                // rows its left neighbour merged over. Column Cols.Fixed is excluded because it
                // has no restricting neighbour.
                bool mergedToLeft = c > 0 && c != Cols.Fixed && IsRestrictingCols(r, c);
                // Only a cached left range is used here. If none is cached, leftCell stays
                // CellRange.b, and after the search the run is checked against a freshly computed
                // left range.
                if (mergedToLeft && GetCachedRange(r, c - 1, out leftCell))
                {
                    r1 = leftCell.r1;
                    r2 = leftCell.r2;
                }

                // A left neighbour merged over a single row forbids any vertical merge here. With
                // the full-height defaults, r1 equals r2 only when the grid has a single row.
                if (r1 == r2)
                {
                    cr = new CellRange(DataStore, r, c);
                }
                else
                {
                    // depending on the position of the original range,
                    // we have to consider more rows in the search area:
                    if (r < freeze)// fixed row
                        cr = GetRangeVertical(cr, Math.Max(0, r1), Math.Min(freeze - 1, r2), data);
                    else if (r < nonScFreeze)// non scrollable rows
                        cr = GetRangeVertical(cr, Math.Max(freeze, r1), Math.Min(nonScFreeze - 1, r2), data);
                    else// scrollable rows
                        cr = GetRangeVertical(cr, Math.Max(nonScFreeze, r1), Math.Min(rowCollection.Count - 1, r2), data);

                    // update left neighbours
                    if (mergedToLeft && !leftCell.IsValid && cr.r2 > cr.r1)
                    {
                        // resize left neighbours to match
                        var leftKey = new CellRange(DataStore, r, c - 1);
                        // The left neighbour is computed with extendCols false, so the call cannot
                        // come back across the row into this cell. The vertical run is then cut to
                        // the neighbour's rows: a run of rows 3..8 beside a left range of 4..6
                        // becomes 4..6.
                        var leftRg = GetMergedRange(leftKey, true, false);
                        if (cr.r1 < leftRg.r1) cr.r1 = leftRg.r1;
                        if (cr.r2 > leftRg.r2) cr.r2 = leftRg.r2;
                    }
                }
            }

            // always extend empty rows
            if (cr.r1 == cr.r2 && IsMergingAllowedInRow(r, c) && extendCols)
            {
                // The horizontal pass runs only when the vertical pass left a single row, so
                // ranges built here grow in one direction only. Columns are banded like rows, and
                // RestrictRows or RestrictAll limits the search to the columns of the range in the
                // row above.
                int freeze = Cols.Fixed;
                int nonScFreeze = freeze + Cols.Frozen;
                int c1 = 0;
                int c2 = Cols.Count - 1;

                CellRange upperCell = CellRange.b;
                // Row Rows.Fixed is the first non-fixed row and has no restricting row above it.
                bool mergedToUp = r > 0 && r != Rows.Fixed && IsRestrictingDrag(r, c);
                if (mergedToUp && GetCachedRange(r - 1, c, out upperCell))
                {
                    c1 = upperCell.c1;
                    c2 = upperCell.c2;
                }

                // When the row above covers just one column, this cell cannot merge across, and
                // the assignment leaves the range at its single column.
                if (c1 == c2)
                {
                    cr.c2 = cr.c1;
                }
                else
                {
                    // depending on the position of the original range,
                    // we have to consider more cols in the search area:
                    if (c < freeze)// fixed cols
                        cr = GetRangeHorizontal(cr,
                            Math.Max(0, c1), Math.Min(freeze - 1, c2), data);
                    else if (c < nonScFreeze)// non scrollable cols
                        cr = GetRangeHorizontal(cr,
                            Math.Max(freeze, c1), Math.Min(nonScFreeze - 1, c2), data);
                    else// scrollable cols
                        cr = GetRangeHorizontal(cr,
                            Math.Max(nonScFreeze, c1), Math.Min(Cols.Count - 1, c2), data);

                    // update up neighbours
                    if (mergedToUp && !upperCell.IsValid && cr.c2 > cr.c1)
                    {
                        // Unlike the left-neighbour case, the row above is resolved through the
                        // public GetMergedRange, which reads and fills the cache; the horizontal
                        // run is then cut to that range's columns.
                        var upRg = GetMergedRange(r - 1, c);
                        if (cr.c1 < upRg.c1) cr.c1 = upRg.c1;
                        if (cr.c2 > upRg.c2) cr.c2 = upRg.c2;
                    }
                }
            }

            // return combined range
            return cr;
        }

        // extend the range up and down while the cells hold the same data
        CellRange GetRangeVertical(CellRange cr, int top, int bottom, object data)
        {
            RowCollection rows = Rows;
            // Grows r1 upward and r2 downward one row at a time, stopping at the band limits, at
            // node rows, and at the first cell that IsEqual rejects. Values A, A, B in rows 4..6,
            // starting from row 4, give rows 4..5.
            while (cr.r1 > top && !rows[cr.r1 - 1].IsNode && IsEqual(cr.r1 - 1, cr.c1, data))
                cr.r1--;
            while (cr.r2 < bottom && !rows[cr.r2 + 1].IsNode && IsEqual(cr.r2 + 1, cr.c1, data))
                cr.r2++;
            return cr;
        }

        // extend the range left and right while the cells hold the same data
        CellRange GetRangeHorizontal(CellRange cr, int left, int right, object data)
        {
            // Each equal neighbour has its own vertical merge computed with extendCols false. A
            // neighbour that spans several rows ends the run, so a horizontal run never takes in
            // part of a vertical block.
            while (cr.c1 > left && IsEqual(cr.r1, cr.c1 - 1, data))
            {
                CellRange leftRg = GetCellRange(cr.r1, cr.c1 - 1);
                leftRg = GetMergedRange(leftRg, true, false);
                if (leftRg.r1 != leftRg.r2)
                    break;
                cr.c1--;
            }
            // The same rule applies while growing to the right.
            while (cr.c2 < right && IsEqual(cr.r1, cr.c2 + 1, data))
            {
                CellRange rightRg = GetCellRange(cr.r1, cr.c2 + 1);
                rightRg = GetMergedRange(rightRg, true, false);
                if (rightRg.r1 != rightRg.r2)
                    break;
                cr.c2++;
            }
            return cr;
        }

        /// <summary>
        /// First checks whether an empty run to the left ends at a cell whose text reaches this
        /// one, and returns that range if so. Otherwise Spill lets this cell spill its own text
        /// rightward, and Nodes keeps the cell single.
        /// </summary>
        CellRange GetSpillRange(CellRange rg, bool spill)
        {
            CellRange leftRg = SpillCell(rg, true, true);
            if (leftRg.ContainsCol(rg.c1) && leftRg != rg)
                return leftRg;
            if (spill)
                return SpillCell(rg, true, false);
            return rg;
        }

        // spill the cell text into empty neighbouring cells
        CellRange SpillCell(CellRange rg, bool measure, bool toLeft)
        {
            int row = rg.r1;
            int col = rg.c1;
            ColumnCollection cols = Cols;

            // An empty cell recurses into its neighbour in the search direction and adopts the
            // neighbour's range only if it reaches back over this column. Leftward recursion never
            // crosses the Fixed or Fixed + Frozen boundaries, rightward recursion starts only from
            // scrollable columns, and hidden neighbours end the search.
            if (IsEmpty(row, col))
            {
                if (toLeft && col > 0 && col != cols.Fixed && col != cols.Fixed + cols.Frozen && cols[col - 1].Visible)
                {
                    CellRange leftRg = GetCellRange(row, col - 1);
                    leftRg = SpillCell(leftRg, measure, true);
                    if (!leftRg.ContainsCol(col))
                        return rg;
                    return leftRg;
                }
                if (!toLeft && col < cols.Count - 1 && col >= cols.Fixed && col >= cols.Fixed + cols.Frozen && cols[col + 1].Visible)
                {
                    CellRange rightRg = GetCellRange(row, col + 1);
                    rightRg = SpillCell(rightRg, measure, false);
                    if (!rightRg.ContainsCol(col))
                        return rg;
                    return rightRg;
                }
            }

            // Hidden columns neither spill their own text nor receive spilled text.
            if (!cols[col].Visible)
                return rg;

            // Alignment is read from the AlignHorz attribute of the style from DataStore.m_bs and
            // cast to ViewMode as it stands. Preview spills leftward and other values rightward;
            // in Nodes mode Preview does not spill at all.
            Style style = DataStore.m_bs(row, col);
            ViewMode align = (ViewMode)style.GetAttribute("AlignHorz");
            if (AllowMerging == AllowMergingEnum.Nodes && align == ViewMode.Preview)
                return rg;

            object data = GetData(row, col);
            // Numeric values with Grid or Preview alignment never spill.
            if (align == ViewMode.Grid || align == ViewMode.Preview)
            {
                if (data != null)
                {
                    Type type = data.GetType();
                    if (type != null && Types.IsNumeric(type))
                        return rg;
                }
            }

            // limit is the last column a rightward spill may reach, or the lowest a leftward
            // (Preview) spill may reach; it is narrowed to Fixed - 1 for fixed columns and Fixed +
            // Frozen - 1 for frozen ones. With Fixed 1, Frozen 2 and 10 columns, a scrollable cell
            // may spill to column 9 but a frozen cell only to column 2.
            int limit = align == ViewMode.Preview ? cols.Fixed + cols.Frozen : cols.Count - 1;
            if (col < cols.Fixed)
                limit = cols.Fixed - 1;
            else if (col < cols.Fixed + cols.Frozen)
                limit = cols.Fixed + cols.Frozen - 1;

            // Nothing spills if the cell already sits at the limit, or if its first neighbour in
            // the spill direction holds something.
            if (align == ViewMode.Preview && (col <= limit || !IsEmpty(row, col - 1)) ||
                align != ViewMode.Preview && (col >= limit || !IsEmpty(row, col + 1)))
                return rg;

            // Without measuring, needed stays int.MaxValue, so the range takes in every empty
            // neighbour up to the limit. When measuring, the text width plus, for unlocked rows,
            // DataStore.p_a.m_i(col) sets how far to go.
            int needed = int.MaxValue;
            if (measure)
            {
                using (Graphics g = CreateGraphics())
                {
                    Image img;
                    CheckEnum check;
                    string text = GetDataDisplay(row, col, out img, out check);
                    needed = style.MeasureText(g, text, img);
                }
                if (!((RowCol)Rows[row]).IsLocked)
                    needed += DataStore.p_a.m_i(col);
            }

            // Adds neighbour widths until the text fits, stopping at a non-empty cell. Width 50
            // with needed 120 and two empty 40-pixel neighbours gives 90, then 130, so three
            // columns. rg.c records the direction (Unsorted leftward, Descending rightward);
            // SetDataEdit, StartEditing and DrawCell read it to find the text cell.
            int width = cols[col].WidthDisplay;
            if (align == ViewMode.Preview)
            {
                while (width < needed && rg.c1 > limit)
                {
                    if (!IsEmpty(row, rg.c1 - 1))
                        return rg;
                    rg.c1--;
                    width += cols[rg.c1].WidthDisplay;
                    rg.c = SortMode.Unsorted;
                }
            }
            else
            {
                while (width < needed && rg.c2 < limit)
                {
                    if (!IsEmpty(row, rg.c2 + 1))
                        return rg;
                    rg.c2++;
                    width += cols[rg.c2].WidthDisplay;
                    rg.c = SortMode.Descending;
                }
            }
            return rg;
        }

        /// <summary>
        /// Clears the grid contents and the merged ranges.
        /// </summary>
        public override void Clear()
        {
            // MergedRanges creates the collection on demand, so user-defined ranges are always
            // cleared along with the data.
            base.Clear();
            if (MergedRanges != null)
                MergedRanges.Clear();
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override int GetHeaderThemeState(int row, int col)
        {
            // For merging cells, returns 2 when HoverCell lies anywhere inside the merged range
            // and 1 otherwise, so the whole merged header shares one state. HoverCell stores the
            // column in X and the row in Y.
            if (!IsMergingAllowed(row, col))
                return base.GetHeaderThemeState(row, col);

            CellRange rg = GetMergedRange(row, col);
            if (!rg.Contains(HoverCell.Y, HoverCell.X))
                return 1;
            return 2;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal override bool GetCellGlyphs(int row, int col, Rectangle rc, out Image glyph1, out Image glyph2, out Image glyph3, out Image glyph4, out Image glyph5, out Image glyph6)
        {
            // Glyphs are looked up at the bottom row and first column of the merged range. For a
            // range spanning columns, glyph2 to glyph4 are dropped unless DataRefresh.p_c is true
            // and DataRefresh.kvs accepts the range rows; the result then depends on glyph1 alone.
            CellRange rg = GetMergedRange(row, col, false);
            bool result = base.GetCellGlyphs(rg.r2, rg.c1, rc, out glyph1, out glyph2, out glyph3, out glyph4, out glyph5, out glyph6);
            if (rg.c1 != rg.c2)
            {
                if (!DataRefresh.p_c || !DataRefresh.kvs(rg.r1, rg.r2))
                {
                    glyph4 = null;
                    glyph3 = null;
                    glyph2 = null;
                    result = glyph1 != null;
                }
            }
            return result;
        }

        internal override Image GetCursorGlyph(int row, int col, ref Rectangle rc, Image glyph)
        {
            // In column 0 of a grid with fixed columns, the data cursor glyph is shown for every
            // cell whose merged range contains the current Row, so a merged header still marks it.
            // The cell must also be wider than 12 pixels.
            if (glyph == null && col == 0 && Cols.Fixed > 0 && dbCursorEnabled && rc.Width > 12)
            {
                if (GetMergedRange(row, col).ContainsRow(Row))
                    glyph = GetGlyph(row, col, ref rc, GlyphEnum.DBCursor, true);
            }
            return glyph;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override bool SetDataEdit(int row, int col, object data, bool coerce)
        {
            if (!IsMergingAllowed(row, col))
                return base.SetDataEdit(row, col, data, coerce);

            // The value is written to every cell of the merged range, so the cells stay equal and
            // remain merged after the edit.
            CellRange rg = GetMergedRange(row, col, false);
            switch (GetAllowMerging(row, col))
            {
                // A spill range covers empty cells, so only the cell holding the text is written:
                // c2 when the range grew leftward (Unsorted), c1 otherwise. Nodes ranges write
                // only their first column.
                case AllowMergingEnum.Spill:
                    if (rg.c == SortMode.Unsorted)
                        rg.c1 = rg.c2;
                    else
                        rg.c2 = rg.c1;
                    break;
                case AllowMergingEnum.Nodes:
                    rg.c2 = rg.c1;
                    break;
            }
            // NormalizeEmpty runs before the write, so every cell of the range receives the same
            // normalized value.
            data = NormalizeEmpty(data);
            return base.SetData(rg, data, coerce);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override void SetCellCheckEdit(int row, int col, CheckEnum check)
        {
            if (!IsMergingAllowed(row, col))
            {
                base.SetCellCheckEdit(row, col, check);
                return;
            }

            // Checkbox cells store their state as data, so the edit goes through SetDataEdit.
            // TSGrayed writes null, Checked or TSChecked write true, and any other state writes
            // false.
            if (IsCellCheckBox(row, col))
            {
                if (check == CheckEnum.TSGrayed)
                {
                    SetDataEdit(row, col, null, true);
                    return;
                }
                bool isChecked = check == CheckEnum.Checked || check == CheckEnum.TSChecked;
                SetDataEdit(row, col, isChecked, true);
                return;
            }

            // Other cells get the check state on every cell of the merged range; when AllowMerging
            // is Spill or Nodes, only the range's first column is used.
            CellRange rg = GetMergedRange(row, col, false);
            if (_allowMerging == AllowMergingEnum.Spill || _allowMerging == AllowMergingEnum.Nodes)
                rg.c2 = rg.c1;

            for (row = rg.r1; row <= rg.r2; row++)
            {
                for (col = rg.c1; col <= rg.c2; col++)
                {
                    DataStore.m_by(row, col, check);
                }
            }
        }

        /// <summary>
        /// Invalidates the given range, including the merged ranges that intersect it.
        /// </summary>
        public override void Invalidate(CellRange rg)
        {
            // Nothing is invalidated while an update is pending, meaning UpdateDepth is above
            // zero.
            if (((ScrollableControl)this).UpdateDepth > 0)
                return;

            bool inFooter = false;
            Rectangle rc = Rectangle.Empty;
            // When Footers.p_a has entries and the range's pixel rectangle intersects
            // Footers.m_a(), that rectangle is invalidated directly and merging is not considered.
            if (rg.IsValid && Footers.p_a.Count > 0)
            {
                Rectangle footerRect = Footers.m_a();
                rc = GetCellRectDisplay(rg.r1, rg.c1);
                if (!rg.IsSingleCell)
                    rc = Rectangle.Union(rc, GetCellRectDisplay(rg.r2, rg.c2));
                inFooter = footerRect.IntersectsWith(rc);
            }
            if (inFooter)
            {
                ((Control)this).Invalidate(rc);
                return;
            }

            // Invalid ranges, and ranges whose two corner cells both have merge mode None, go to
            // the base invalidation.
            if (!rg.IsValid || !IsMergingRange(rg))
            {
                base.Invalidate(rg);
                return;
            }

            rg.Normalize();

            // lastFixedRow and lastFixedCol end the fixed plus frozen rows and columns. The range
            // is split into four parts: the fixed corner, the row and column header strips along
            // SelectionRange, and SelectionRange itself. Each part is expanded to whole merged
            // ranges and invalidated separately, so a merged cell partly inside the range repaints
            // entirely.
            int lastFixedRow = -1;
            if (Rows != null)
                lastFixedRow = Rows.Fixed + Rows.Frozen - 1;
            int lastFixedCol = -1;
            if (Cols != null)
                lastFixedCol = Cols.Fixed + Cols.Frozen - 1;

            CellRange fixedArea = GetCellRange(0, 0, lastFixedRow, lastFixedCol);
            CellRange fixedPart = ExpandToMergedRanges(fixedArea, rg);
            CellRange rowHeaderArea = GetCellRange(SelectionRange.TopRow, 0, SelectionRange.BottomRow, lastFixedCol);
            CellRange rowHeaderPart = ExpandToMergedRanges(rowHeaderArea, rg);
            CellRange colHeaderArea = GetCellRange(0, SelectionRange.LeftCol, lastFixedRow, SelectionRange.RightCol);
            CellRange colHeaderPart = ExpandToMergedRanges(colHeaderArea, rg);
            CellRange scrollablePart = ExpandToMergedRanges(SelectionRange, rg);

            if (fixedPart.IsValid)
                base.Invalidate(fixedPart);
            if (rowHeaderPart.IsValid)
                base.Invalidate(rowHeaderPart);
            if (colHeaderPart.IsValid)
                base.Invalidate(colHeaderPart);
            if (scrollablePart.IsValid)
                base.Invalidate(scrollablePart);
        }

        // intersect the range with an area and grow it to cover the merged ranges on its edges
        CellRange ExpandToMergedRanges(CellRange area, CellRange rg)
        {
            // Probes merged ranges at the first and last column of each row, then at the first and
            // last row of each column, folding each into result with m_e. The loops read the
            // bounds of result after every step, so edges that move are probed from their new
            // position. An invalid result from m_g is returned as is.
            CellRange result = rg.m_g(area);
            if (result.IsValid)
            {
                for (int r = result.TopRow; r <= result.BottomRow; r++)
                {
                    result = result.m_e(GetMergedRange(r, result.c1, true));
                    if (result.c1 != result.c2)
                        result = result.m_e(GetMergedRange(r, result.c2, true));
                }
                for (int c = result.LeftCol; c <= result.RightCol; c++)
                {
                    result = result.m_e(GetMergedRange(result.r1, c, true));
                    if (result.r1 != result.r2)
                        result = result.m_e(GetMergedRange(result.r2, c, true));
                }
            }
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override Rectangle GetCellRectDisplay(int row, int col, bool clipHorz, bool clipVert)
        {
            // Negative coordinates skip merging entirely and go straight to the base rectangle.
            if (row < 0 || col < 0)
                return base.GetCellRectDisplay(row, col, clipHorz, clipVert);
            if (!IsMergingAllowed(row, col))
                return base.GetCellRectDisplay(row, col, clipHorz, clipVert);

            // Clipping to the visible area is requested when either clip flag is set; a merged
            // result is the union of the range's first and last cell rectangles.
            CellRange rg = GetMergedRange(row, col, clipHorz | clipVert);
            if (rg.IsSingleCell)
                return base.GetCellRectDisplay(row, col, clipHorz, clipVert);

            Rectangle rc1 = base.GetCellRectDisplay(rg.r1, rg.c1, clipHorz, clipVert);
            Rectangle rc2 = base.GetCellRectDisplay(rg.r2, rg.c2, clipHorz, clipVert);
            return Rectangle.Union(rc1, rc2);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override Rectangle GetCellRectEditor(int row, int col)
        {
            if (IsMergingAllowed(row, col))
            {
                // The editor is positioned from the top-left cell of the clipped merged range, so
                // it sits on the visible part of the range.
                CellRange rg = GetMergedRange(row, col, true);
                row = rg.TopRow;
                col = rg.LeftCol;
            }
            return base.GetCellRectEditor(row, col);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override bool StartEditing(int row, int col, char key, bool force)
        {
            // Editing starts on the cell that holds the value: the range's first row and, for a
            // leftward spill (rg.c Unsorted), its last column, otherwise its first. The redirect
            // is skipped when CellEditorHelper.m_e returns ItemState.Cancelled.
            if (IsMergingAllowed(row, col) && CellEditorHelper.m_e(row, col) != ItemState.Cancelled)
            {
                CellRange rg = GetMergedRange(row, col, false);
                row = rg.r1;
                col = rg.c == SortMode.Unsorted ? rg.c2 : rg.c1;
            }
            return base.StartEditing(row, col, key, force);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override bool StartEditing(int row, int col, Point ptMouse, bool dblClick)
        {
            // Same redirection as the key-based overload, applied to mouse-started editing.
            if (IsMergingAllowed(row, col) && CellEditorHelper.m_e(row, col) != ItemState.Cancelled)
            {
                CellRange rg = GetMergedRange(row, col, false);
                row = rg.r1;
                col = rg.c == SortMode.Unsorted ? rg.c2 : rg.c1;
            }
            return base.StartEditing(row, col, ptMouse, dblClick);
        }

        /// <summary>
        /// Gets a value indicating whether the cell, or its merged range, contains the cursor.
        /// </summary>
        public override bool IsCellCursor(int row, int col)
        {
            // For merging cells, the cursor flag is true when any cell of the merged range reports
            // the cursor.
            if (!IsMergingAllowed(row, col))
                return base.IsCellCursor(row, col);

            bool selected, cursor;
            GetSelectionFlags(row, col, out selected, out cursor);
            return cursor;
        }

        /// <summary>
        /// Gets a value indicating whether the cell, or its merged range, is highlighted.
        /// </summary>
        public override bool IsCellHighlighted(int row, int col)
        {
            // Checks run in order: design mode, then disabled highlighting, then cells for which
            // DataStore.m_i is true, all returning false before the merged range is scanned. The
            // cursor cell is also left unhighlighted while a focus rectangle shows with focus, or
            // while an editor is open.
            if (DesignMode)
                return false;
            if (!IsMergingAllowed(row, col))
                return base.IsCellHighlighted(row, col);
            if (HighLight == HighLightEnum.Never)
                return false;
            if (HighLight == HighLightEnum.WithFocus && !ContainsFocus)
                return false;
            if (DataStore.m_i(row, col))
                return false;

            bool selected, cursor;
            GetSelectionFlags(row, col, out selected, out cursor);
            if (cursor)
            {
                if (FocusRect != FocusRectEnum.None && Focused)
                    return false;
                if (Editor != null)
                    return false;
            }
            return selected;
        }

        /// <summary>
        /// Gets a value indicating whether the cell, or its merged range, is under the mouse.
        /// </summary>
        public override bool IsCellHovered(int row, int col)
        {
            if (DesignMode || row < 0 || col < 0)
                return false;
            if (!IsMergingAllowed(row, col))
                return base.IsCellHovered(row, col);

            // A merged range containing the cell being edited is never reported as hovered.
            CellRange rg = GetMergedRange(row, col, true);
            if (Editor != null && rg.ContainsRow(CellEditorHelper.p_b) && rg.ContainsCol(CellEditorHelper.p_c))
                return false;

            bool selected, cursor, hovered;
            GetSelectionFlags(row, col, out selected, out cursor, out hovered);
            return hovered;
        }

        internal override void UpdateHover(int row, int col)
        {
            // Hovered ranges are recorded in base.ScrollPositionCache. A negative coordinate
            // clears them, and a move within an already recorded range returns early, so nothing
            // is repainted.
            if (DesignMode || HoverMode == HoverMode.None)
                return;
            if (row < 0 || col < 0)
            {
                ClearHoverRanges();
                return;
            }
            if (!IsMergingAllowed(row, col))
            {
                base.UpdateHover(row, col);
                return;
            }
            if (IsHoveredRange(row, col))
                return;

            ClearHoverRanges();
            // currentHoverMode records the mode under which the ranges below are collected.
            currentHoverMode = DataStore.p_m;

            CellRange rg;
            switch (DataStore.p_m)
            {
                // Cell mode records the clipped merged range. Row mode records the fixed and
                // frozen part of the row as one range, then each visible scrollable column's
                // merged range in that row; Column mode does the same for the fixed and frozen
                // rows of the column and each visible scrollable row.
                case HoverMode.Cell:
                    rg = GetMergedRange(row, col, true);
                    Invalidate(rg);
                    base.ScrollPositionCache.Add(rg);
                    break;
                case HoverMode.Row:
                    rg = GetCellRange(row, 0, row, Cols.Fixed + Cols.Frozen - 1);
                    Invalidate(rg);
                    base.ScrollPositionCache.Add(rg);
                    int leftCol = LeftCol;
                    if (leftCol >= 0)
                        InvalidateHoverRanges(Cols, leftCol, RightCol, row, -1);
                    break;
                case HoverMode.Column:
                    rg = GetCellRange(0, col, Rows.Fixed + Rows.Frozen - 1, col);
                    Invalidate(rg);
                    base.ScrollPositionCache.Add(rg);
                    int topRow = TopRow;
                    if (topRow >= 0)
                        InvalidateHoverRanges(Rows, topRow, BottomRow, -1, col);
                    break;
            }
        }

        internal void InvalidateHoverRanges(RowColCollection items, int first, int last, int row = -1, int col = -1)
        {
            // row < 0 means the loop index is the row and the column is fixed; col < 0 means the
            // reverse. The Contains check stops a merged range that covers several indexes from
            // being invalidated and recorded more than once.
            for (int i = first; i <= last; i++)
            {
                if (items[i].IsVisible)
                {
                    CellRange rg = GetMergedRange(row < 0 ? i : row, col < 0 ? i : col, true);
                    if (!base.ScrollPositionCache.Contains(rg))
                    {
                        Invalidate(rg);
                        base.ScrollPositionCache.Add(rg);
                    }
                }
            }
        }

        internal bool IsHoveredRange(int row, int col)
        {
            // Cell mode: any recorded range containing the cell. Row mode: a single-row range on
            // this row, or a taller merged range covering it when the row equals r1 of the first
            // recorded single-row range. Column mode mirrors this with columns.
            foreach (CellRange rg in base.ScrollPositionCache)
            {
                if (DataStore.p_m == HoverMode.Cell && rg.Contains(row, col))
                    return true;
                if (DataStore.p_m == HoverMode.Row && rg.IsSingleRow && rg.ContainsRow(row))
                    return true;
                if (DataStore.p_m == HoverMode.Row && !rg.IsSingleRow && rg.ContainsRow(row) &&
                    row == base.ScrollPositionCache.FirstOrDefault(x => x.IsSingleRow).r1)
                    return true;
                if (DataStore.p_m == HoverMode.Column && rg.IsSingleColumn && rg.ContainsCol(col))
                    return true;
                if (DataStore.p_m == HoverMode.Column && !rg.IsSingleColumn && rg.ContainsCol(col) &&
                    col == base.ScrollPositionCache.FirstOrDefault(x => x.IsSingleColumn).c1)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether the header cell, or its merged range, belongs to a selected column.
        /// </summary>
        public override bool IsCellSelectedColumnHeader(int row, int col)
        {
            if (!IsMergingAllowed(row, col))
                return base.IsCellSelectedColumnHeader(row, col);

            // Only fixed rows qualify. The header counts as selected when any column of its merged
            // range lies in any range yielded by m_ab.
            if (row < Rows.Fixed)
            {
                foreach (CellRange sel in m_ab())
                {
                    CellRange rg = GetMergedRange(row, col);
                    for (int c = rg.c1; c <= rg.c2; c++)
                    {
                        if (sel.ContainsCol(c))
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gets a value indicating whether the header cell, or its merged range, belongs to a selected row.
        /// </summary>
        public override bool IsCellSelectedRowHeader(int row, int col)
        {
            if (!IsMergingAllowed(row, col))
                return base.IsCellSelectedRowHeader(row, col);

            // Mirror of the column case: only fixed columns qualify, and each row of the merged
            // range is checked against every range from m_ab.
            if (col < Cols.Fixed)
            {
                foreach (CellRange sel in m_ab())
                {
                    CellRange rg = GetMergedRange(row, col);
                    for (int r = rg.r1; r <= rg.r2; r++)
                    {
                        if (sel.ContainsRow(r))
                            return true;
                    }
                }
            }
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override int CheckNodeChildren(int row, int col, int level)
        {
            if (!IsMergingAllowed(row, col))
                return base.CheckNodeChildren(row, col, level);

            // Child checks for a merged node use the range's bottom row instead of the requested
            // row.
            CellRange rg = GetMergedRange(row, col, false);
            return base.CheckNodeChildren(rg.r2, col, level);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void DrawRow(PaintEventArgs e, int row, DrawColorMode colorMode)
        {
            // An empty column collection draws nothing. The base row drawing is used when there is
            // no merging at all (AllowMerging None and AllowMergingFixed None or Default) and for
            // new rows outside the selection.
            if (Cols.Count == 0)
                return;

            if (AllowMerging == AllowMergingEnum.None &&
                (AllowMergingFixed == AllowMergingEnum.None || AllowMergingFixed == AllowMergingEnum.Default))
            {
                base.DrawRow(e, row, colorMode);
                return;
            }

            if (Rows[row].IsNew && !Selection.ContainsRow(row))
            {
                base.DrawRow(e, row, colorMode);
                return;
            }

            // The row rectangle from DataStore.m_bi is shifted by the scroll offset for scrollable
            // rows, along X when Transposed and along Y otherwise; a row with no height is not
            // drawn.
            Rectangle rc = DataStore.m_bi(row, 0);
            int frozenRows = Rows.Fixed + Rows.Frozen;
            bool scrollable = row >= frozenRows;
            if (scrollable && Transposed)
                rc.X = rc.X + ScrollPosition.X;
            else if (scrollable && !Transposed)
                rc.Y = rc.Y + ScrollPosition.Y;

            if (rc.Height <= 0)
                return;

            // draw the scrollable cells
            Region clip = e.Graphics.Clip;
            // Scrollable cells are drawn first under a clip limited to the scrollable area, then
            // the original clip is restored. DrawCell returns the last column it covered, so a
            // range drawn at column 3 and spanning to 5 lets the loop resume at column 6.
            e.Graphics.IntersectClip(BuildScrollableRectangle(!Transposed ? 1 : 0, Transposed ? 1 : 0));
            int leftCol = LeftCol;
            int rightCol = RightCol;
            if (leftCol > -1 && rightCol > -1)
            {
                for (int col = leftCol; col <= rightCol; col++)
                    col = DrawCell(e, row, col, colorMode);
            }
            e.Graphics.Clip = clip;
            clip.Dispose();

            // draw the fixed and frozen cells
            Brush background = BackgroundBrush;
            // BackgroundBrush is set to null while fixed and frozen cells are drawn, and restored
            // afterwards.
            if (background != null)
                BackgroundBrush = null;

            int frozenCols = Cols.Fixed + Cols.Frozen;
            for (int col = 0; col < frozenCols; col++)
                col = DrawCell(e, row, col, colorMode);

            BackgroundBrush = background;
        }

        /// <summary>
        /// Tells DrawCell how to paint a merging cell. drawDefault requests ordinary single-cell
        /// drawing. A nextCol of 0 or more means skip to that column, because the range is drawn
        /// elsewhere or is out of view. Otherwise bounds is the rectangle for the whole range.
        /// </summary>
        internal Rectangle GetMergedDrawBounds(int row, int col, Graphics g, out CellRange range, out bool drawDefault, out int nextCol)
        {
            Rectangle bounds = Rectangle.Empty;
            drawDefault = false;
            nextCol = -1;
            range = GetMergedRange(row, col, false);
            bool merged = !range.IsSingleCell;
            // Hidden leading rows and columns (DisplaySize 0) are dropped so the range is anchored
            // at its first visible cell; trimmed records whether that happened.
            bool trimmed = false;

            // skip hidden rows and columns at the start of the range
            while (range.r1 < range.r2 && ((RowCol)Rows[range.r1]).DisplaySize == 0)
            {
                range.r1++;
                trimmed = true;
            }
            while (range.c1 < range.c2 && Cols[range.c1].DisplaySize == 0)
            {
                range.c1++;
                trimmed = true;
            }

            // Default drawing is used for locked rows and for ranges that are a single cell after
            // trimming. Merged spill ranges and node rows in Nodes mode are the exceptions and
            // keep their range.
            if (range.IsSingleCell && (!merged || merged && AllowMerging != AllowMergingEnum.Spill && (!Rows[row].IsNode || AllowMerging != AllowMergingEnum.Nodes)) ||
                ((RowCol)Rows[row]).IsLocked)
            {
                drawDefault = true;
                return bounds;
            }

            // the range is drawn with its first visible cell
            if (row > range.r1 && (row > TopRow || row > 0 && row < Rows.Fixed))
            {
                // A later row of the range is skipped when it is past TopRow, or inside the fixed
                // rows after row 0. The range is therefore painted from its first row, or from the
                // first visible scrollable row once its top has scrolled away; columns follow the
                // same rule with LeftCol.
                nextCol = range.c2;
                return bounds;
            }
            if (col > range.c1 && (col > LeftCol || col > 0 && col < Cols.Fixed))
            {
                nextCol = range.c2;
                return bounds;
            }

            int frozen = Rows.Fixed + Rows.Frozen;
            // Clipping is vertical only when the range starts in the fixed or frozen rows and ends
            // in the scrollable ones. Horizontal clipping follows the same rule, except that spill
            // ranges are never clipped horizontally.
            bool clipVert = range.r2 > range.r1 && range.r1 < frozen && !(range.r2 < frozen);
            bool spill = AllowMerging == AllowMergingEnum.Nodes || AllowMerging == AllowMergingEnum.Spill;
            frozen = Cols.Fixed + Cols.Frozen;
            bool clipHorz = !spill && range.c2 > range.c1 && range.c1 < frozen && !(range.c2 < frozen);

            // Spill ranges are recomputed without trimming, so hidden leading columns stay part of
            // the drawn width.
            if (trimmed && spill)
                range = GetMergedRange(row, col, false);

            Rectangle rc1 = base.GetCellRectDisplay(range.r1, range.c1, clipHorz, clipVert);
            Rectangle rc2 = base.GetCellRectDisplay(range.r2, range.c2, clipHorz, clipVert);
            bounds = Rectangle.Union(rc1, rc2);

            Rectangle client = ClientRectangle;
            // Ranges that lie right of the client area, outside the clip, have zero size, or miss
            // the scrolled region return nextCol so the caller skips them; bounds is still filled
            // in.
            if (bounds.Left > client.Right)
            {
                nextCol = range.c2;
                return bounds;
            }
            if (!g.IsVisible(bounds) || bounds.Width == 0 || bounds.Height == 0)
            {
                nextCol = range.c2;
                return bounds;
            }
            if (!IntersectsScrolledRegion(bounds))
            {
                nextCol = range.c2;
                return bounds;
            }
            return bounds;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override int DrawCell(PaintEventArgs e, int row, int col, DrawColorMode colorMode)
        {
            if (!IsMergingAllowed(row, col))
                return base.DrawCell(e, row, col, colorMode);

            CellRange range;
            bool drawDefault;
            int nextCol;
            Rectangle bounds = GetMergedDrawBounds(row, col, e.Graphics, out range, out drawDefault, out nextCol);
            if (drawDefault)
                return base.DrawCell(e, row, col, colorMode);
            if (nextCol >= 0)
                return nextCol;

            // Text, image and style come from the cell holding the value (the last column for a
            // leftward spill), while the bounds cover the whole range.
            row = range.r1;
            col = range.c == SortMode.Unsorted ? range.c2 : range.c1;

            Image img;
            CheckEnum check;
            string text = GetDataDisplay(row, col, out img, out check);
            Style style = GetCellStyle(row, col);
            IList<CharacterRange> highlights = GetSearchHighlightRanges(text, row, col);
            DrawCellContent(e.Graphics, row, col, style, bounds, text, highlights, img, check, null, colorMode);
            // Frozen edges are drawn using the range's bottom-right cell.
            DrawFrozenEdges(e.Graphics, range.r2, range.c2, bounds, colorMode);

            // For fixed and frozen columns, the drawn rectangle is removed from the clip so later
            // painting in the same pass cannot overwrite it.
            if (col < Cols.Fixed + Cols.Frozen)
                e.Graphics.ExcludeClip(bounds);

            // Returning c2 lets DrawRow continue after the range.
            return range.c2;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override void DrawCellImage(Graphics g, int row, int col, Rectangle rcBounds, DrawColorMode colorMode)
        {
            if (!IsMergingAllowed(row, col))
            {
                base.DrawCellImage(g, row, col, rcBounds, colorMode);
                return;
            }

            CellRange rg = GetMergedRange(row, col, false);
            // Leading invisible rows and columns are skipped, and the image is drawn only when
            // called for the range's first visible cell, so each merged range is rendered once.
            while (rg.r1 < rg.r2 && !Rows[rg.r1].Visible)
                rg.r1++;
            while (rg.c1 < rg.c2 && !Cols[rg.c1].Visible)
                rg.c1++;

            if (rg.r1 < row || rg.c1 < col)
                return;

            // The target rectangle spans the range in DataStore.m_bi coordinates, is cut to
            // rcBounds, and is mirrored for right-to-left layout: with rcBounds width 500, X 20
            // and width 100 become X 380.
            Rectangle rc = DataStore.m_bi(rg.r1, rg.c1);
            if (rg.r2 > rg.r1 || rg.c2 > rg.c1)
                rc = Rectangle.Union(rc, DataStore.m_bi(rg.r2, rg.c2));
            rc.Intersect(rcBounds);
            if (rc.Width == 0)
                return;

            if (((ScrollableControl)this).IsRightToLeft)
                rc.X = rcBounds.Width - rc.Width - rc.X;

            Image img;
            CheckEnum check;
            // Text comes from the requested cell, while style and drawing position come from the
            // range's first visible cell.
            string text = GetDataDisplay(row, col, out img, out check);
            Style style = GetCellStyle(rg.r1, rg.c1);
            IList<CharacterRange> highlights = GetSearchHighlightRanges(text, row, col);
            DrawCellContent(g, rg.r1, rg.c1, style, rc, text, highlights, img, check, null, colorMode);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override void MoveSelection(MoveCursorEnum move, bool extend)
        {
            if (_allowMerging == AllowMergingEnum.None)
            {
                base.MoveSelection(move, extend);
                return;
            }

            // Starts from the anchor (r1, c1), or when extending from the moving end (r2, c2), of
            // the range returned by RequestedScrollPosition.m_m. The start is pushed to the merged
            // range's edge in the direction of travel, so one key press leaves the range: in rows
            // 4..7, CellDown from row 4 continues from row 7.
            CellRange sel = RequestedScrollPosition.m_m();
            int row = extend ? sel.r2 : sel.r1;
            int col = extend ? sel.c2 : sel.c1;
            CellRange rg = GetMergedRange(row, col, false);

            switch (move)
            {
                case MoveCursorEnum.CellUp:
                    row = rg.r1;
                    break;
                case MoveCursorEnum.CellDown:
                    row = rg.r2;
                    break;
                case MoveCursorEnum.CellPrev:
                    col = rg.c1;
                    break;
                case MoveCursorEnum.CellLeft:
                    col = rg.c1;
                    break;
                case MoveCursorEnum.CellRight:
                    col = rg.c2;
                    break;
                case MoveCursorEnum.CellNext:
                    col = rg.c2;
                    break;
            }
            MoveSelection(move, extend, row, col);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override void AutoSizeCols(Graphics g, int row1, int col1, int row2, int col2, int extra, AutoSizeFlags flags)
        {
            // The base sizing is used only when AllowMerging is None and AllowMergingFixed is
            // Default.
            if (_allowMerging == AllowMergingEnum.None && _allowMergingFixed == AllowMergingEnum.Default)
            {
                base.AutoSizeCols(g, row1, col1, row2, col2, extra, flags);
                return;
            }

            bool ignoreHidden = (flags & AutoSizeFlags.IgnoreHidden) != 0;
            bool ignoreMerged = (flags & AutoSizeFlags.IgnoreMerged) != 0;
            bool sameSize = (flags & AutoSizeFlags.SameSize) != 0;
            // width carries the candidate size. With SameSize it is not reset between columns, so
            // each column starts from the previous result.
            int width = -1;
            int maxHeight = 0;
            int maxSymbol = 0;

            for (int col = col1; col <= col2; col++)
            {
                Column column = Cols[col];
                // For tree columns drawn with the ButtonBar or Columns style, the starting width
                // is the tree indent plus Tree.Indent minus extra; adding extra later gives
                // exactly indent + Tree.Indent.
                int indent = Tree.m_i(col);
                if (indent > 0)
                {
                    if ((Tree.Style & TreeStyleFlags.ButtonBar) != 0 || (Tree.Style & TreeStyleFlags.Columns) != 0)
                        width = indent + Tree.Indent - extra;
                }

                // CalculateCellWidth adds room for the sort glyph in header rows, and the scroll
                // bar width in other rows of editable columns with a combo list or DataMap.
                int sortWidth = 0;
                if (column.AllowSorting && ShowSortPosition != ShowSortPositionEnum.None)
                    sortWidth = Glyphs[GlyphEnum.Ascending, IconsStyle].Width;

                int comboWidth = column.AllowEditing && (!string.IsNullOrEmpty(column.ComboList) || column.DataMap != null)
                    ? SystemInformation.VerticalScrollBarWidth : 0;

                int maxRow = -1;
                int maxCol = -1;
                // The first pass measures each row quickly to find the largest cell. In transposed
                // mode heights are compared instead, with ties broken by the larger symbolRight; a
                // full tie moves the choice to the later row.
                for (int row = row1; row <= row2; row++)
                {
                    int symbolRight = 0;
                    int size = Transposed
                        ? CalculateCellHeight(g, row, col, ignoreHidden, ignoreMerged, true, out symbolRight)
                        : CalculateCellWidth(g, true, row, col, !((RowCol)Rows[row]).IsLocked ? indent : 0, comboWidth, sortWidth, ignoreHidden, ignoreMerged);

                    if (!Transposed && size > width)
                    {
                        width = size;
                        maxRow = row;
                        maxCol = col;
                    }
                    else if (Transposed && size > 0 && (size > maxHeight || size == maxHeight && symbolRight > maxSymbol))
                    {
                        maxHeight = size;
                        maxSymbol = symbolRight;
                        maxRow = row;
                        maxCol = col;
                    }
                    else if (Transposed && size > 0 && size == maxHeight && symbolRight == maxSymbol)
                    {
                        maxRow = row;
                        maxCol = col;
                    }
                }

                // measure the widest cell precisely
                if (maxRow > -1 && maxCol > -1)
                {
                    // Only the winning cell is measured again with the precise, non-fast path, and
                    // that result becomes the width.
                    int symbolRight;
                    width = Transposed
                        ? CalculateCellHeight(g, maxRow, maxCol, ignoreHidden, ignoreMerged, false, out symbolRight)
                        : CalculateCellWidth(g, false, maxRow, maxCol, !((RowCol)Rows[maxRow]).IsLocked ? indent : 0, comboWidth, sortWidth, ignoreHidden, ignoreMerged);
                }

                // Each column is sized on its own unless SameSize is set; then, after the loop,
                // the final width is applied to every column in the span.
                if (!sameSize && width > -1)
                {
                    Cols[col].Width = width + extra;
                    width = -1;
                }
            }

            if (sameSize && width > -1)
            {
                for (int col = col1; col <= col2; col++)
                    Cols[col].Width = width + extra;
            }

            // InternalGetCellData filled styleCache during measuring; emptying it here makes later
            // style changes visible.
            styleCache.Clear();
        }

        // measure the width of a cell, sharing the width of a merged range among its columns
        int CalculateCellWidth(Graphics g, bool fast, int row, int col, int indent, int comboWidth, int sortWidth, bool ignoreHidden, bool ignoreMerged)
        {
            // Returns -1, meaning no contribution, for missing rows, rows hidden when ignoreHidden
            // is set, and empty cells.
            int count = Rows.Count;
            if (count == 0 || row >= count)
                return -1;
            if (ignoreHidden && Rows[row].HeightDisplay == 0)
                return -1;

            Image img;
            Style style;
            string text;
            if (InternalGetCellData(g, row, col, out style, out text, out img))
                return -1;

            int width = style.MeasureWrapped(g, fast, text, img);

            // When IsSelectionActive is true and the cell has error text, the width of its error
            // glyph is added.
            if (IsSelectionActive && GetErrorText(row, col) != null)
            {
                Rectangle rc = Rectangle.Empty;
                Image errorImage = GetErrorGlyph(row, col, ref rc, false);
                if (errorImage == null)
                    errorImage = GetGlyph(row, col, ref rc, GlyphEnum.ErrorInfo, false);
                if (errorImage != null)
                    width += errorImage.Width;
            }

            // A merged range's width is shared by its columns that are neither hidden (unless
            // ignoreHidden) nor empty in every row, and the last visible column gets the
            // remainder. Width 101 over three columns, one of them empty, gives cells = 2 and
            // share 50, so one column asks for 50 and the last visible for 51. With ignoreMerged,
            // merged cells do not count.
            if (IsMergingAllowed(row, col))
            {
                CellRange rg = GetMergedRange(row, col, false);
                if (ignoreMerged && !rg.IsSingleCell)
                    return -1;

                int hidden = 0;
                int lastVisible = 0;
                int empty = 0;
                for (int c = rg.c1; c <= rg.c2; c++)
                {
                    if (!Cols[c].IsVisible && !ignoreHidden)
                        hidden++;
                    else if (Cols[c].IsVisible)
                        lastVisible = c;

                    bool allEmpty = true;
                    for (int r = rg.r1; r <= rg.r2; r++)
                    {
                        if (!IsEmptyCell(g, r, c) && (!ignoreHidden || Rows[r].HeightDisplay > 0))
                        {
                            allEmpty = false;
                            break;
                        }
                    }
                    if (allEmpty)
                        empty++;
                }

                int cells = rg.c2 - rg.c1 - hidden - empty + 1;
                if (cells == 0)
                    return -1;

                int share = width / cells;
                if (col == lastVisible)
                    width = share + width % cells;
                else
                    width = share;
            }

            // Tree indent, then the sort glyph width (fixed rows) or combo button width (other
            // rows), are added after sharing.
            width += indent;
            width += row < Rows.Fixed ? sortWidth : comboWidth;
            return width;
        }

        /// <summary>
        /// Calculates the height of a cell, sharing the height of a merged range among its rows.
        /// </summary>
        protected override int CalculateCellHeight(Graphics g, int row, int col, bool skipHidden, bool skipMerged, bool measureSymbol, out int symbolRight)
        {
            // Mirror of CalculateCellWidth for rows: the base version is used when AllowMerging is
            // None, and -1 means the cell does not contribute.
            if (_allowMerging == AllowMergingEnum.None)
                return base.CalculateCellHeight(g, row, col, skipHidden, skipMerged, measureSymbol, out symbolRight);

            symbolRight = 0;
            int count = Cols.Count;
            if (count == 0 || col >= count)
                return -1;
            if (skipHidden && Cols[col].WidthDisplay == 0)
                return -1;

            string text;
            Image img;
            Style style;
            if (InternalGetCellData(g, row, col, out style, out text, out img))
                return -1;

            // A non-negative single-line height ends measuring early, before the merged-range
            // sharing below.
            int singleLine = MeasureSingleLineHeight(text, img, style, g);
            if (singleLine >= 0)
                return singleLine;

            // Lines are measured within the cell's display width minus the tree indent, which is
            // zero for locked rows.
            int indent = !((RowCol)Rows[row]).IsLocked ? Tree.m_i(col) : 0;
            Rectangle rc = GetCellRectDisplay(row, col, false, false);
            int width = rc.Width - indent;
            int height = style.MeasureLines(g, width, text, img, measureSymbol, out symbolRight);

            if (!IsMergingAllowed(row, col))
                return height;

            CellRange rg = GetMergedRange(row, col, false);
            if (skipMerged && !rg.IsSingleCell)
                return -1;

            int hidden = 0;
            int lastVisible = 0;
            int empty = 0;
            for (int r = rg.r1; r <= rg.r2; r++)
            {
                if (!Rows[r].IsVisible && !skipHidden)
                    hidden++;
                else if (Rows[r].IsVisible)
                    lastVisible = r;

                bool allEmpty = true;
                for (int c = rg.c1; c <= rg.c2; c++)
                {
                    if (!IsEmptyCell(g, r, c) && (!skipHidden || Cols[c].WidthDisplay > 0))
                    {
                        allEmpty = false;
                        break;
                    }
                }
                if (allEmpty)
                    empty++;
            }

            // The height is split over the visible, non-empty rows of the range, and the last
            // visible row gets the remainder. Height 45 over rows 2..4 with row 3 empty gives
            // cells = 2 and share 22, so row 2 asks for 22 and row 4 for 23.
            int cells = rg.r2 - rg.r1 - hidden - empty + 1;
            if (cells == 0)
                return -1;

            int share = height / cells;
            if (row == lastVisible)
                height = share + height % cells;
            else
                height = share;
            return height;
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override void OnGridChanged(object sender, GridChangedEventArgs e)
        {
            // Structural changes and full repaints drop every cached merged range and repaint.
            switch (e.GridChangedType)
            {
                case GridChangedTypeEnum.GridChanged:
                case GridChangedTypeEnum.LayoutChanged:
                case GridChangedTypeEnum.RepaintGrid:
                case GridChangedTypeEnum.RowMoved:
                case GridChangedTypeEnum.RowAdded:
                case GridChangedTypeEnum.RowRemoved:
                case GridChangedTypeEnum.ColMoved:
                case GridChangedTypeEnum.ColAdded:
                case GridChangedTypeEnum.ColRemoved:
                    _ht.Clear();
                    Invalidate();
                    break;
                // After a style is applied the cache is cleared, but a repaint is requested only
                // in Spill mode.
                case GridChangedTypeEnum.StyleApplied:
                    _ht.Clear();
                    if (AllowMerging == AllowMergingEnum.Spill)
                        Invalidate();
                    break;
                // While owner-draw events are being raised, style changes leave the cache and the
                // view untouched.
                case GridChangedTypeEnum.StyleChanged:
                    if (IsRaisingOwnerDraw)
                        break;
                    _ht.Clear();
                    if (AllowMerging != AllowMergingEnum.None)
                        Invalidate();
                    break;
                // A cell change is ignored when merging does not apply to that cell, except in
                // Spill, Nodes and Custom modes, where every cell change clears the cache and
                // repaints.
                case GridChangedTypeEnum.CellChanged:
                    if (AllowMerging != AllowMergingEnum.Spill && AllowMerging != AllowMergingEnum.Nodes &&
                        AllowMerging != AllowMergingEnum.Custom && e.StartRow > -1 && e.StartColumn > -1 &&
                        !IsMergingAllowed(e.StartRow, e.StartColumn))
                        break;
                    _ht.Clear();
                    Invalidate();
                    break;
                // ExpressionsAllowed calls DataStore.p_c.m_a only when the expression binding has
                // no Target yet.
                case GridChangedTypeEnum.ExpressionsAllowed:
                    if (((ExpressionBinding)DataStore.p_c).Target != null)
                        break;
                    DataStore.p_c.m_a();
                    break;
                case GridChangedTypeEnum.ExpressionChanged:
                    if (e.StartColumn < 0)
                        break;
                    DataStore.p_c.m_e(Cols[e.StartColumn]);
                    break;
                case GridChangedTypeEnum.GroupExpressionChanged:
                    if (e.StartColumn < 0)
                        break;
                    UpdateGrouping();
                    break;
                // Selection, collapse, scroll-into-view and range-repaint notifications leave the
                // cache untouched.
                case GridChangedTypeEnum.RepaintRange:
                case GridChangedTypeEnum.Update:
                case GridChangedTypeEnum.BeforeCollapse:
                case GridChangedTypeEnum.AfterCollapse:
                case GridChangedTypeEnum.EnsureVisible:
                case GridChangedTypeEnum.Select:
                case GridChangedTypeEnum.RowSelected:
                case GridChangedTypeEnum.ColSelected:
                case GridChangedTypeEnum.BeforeSelChange:
                case GridChangedTypeEnum.AfterSelChange:
                    break;
                default:
                    _ht.Clear();
                    Invalidate();
                    break;
            }
            // The base handler runs for every change type, after the cache work.
            base.OnGridChanged(sender, e);
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void OnScroll(ScrollBars sb)
        {
            // When UseScrollWindow is set, this override finds merged ranges cut by the edge of
            // the band left after the scroll and invalidates them whole. Nothing happens when no
            // merged range has been cached.
            if (UseScrollWindow && Visible && Rows.Count > 0 && Cols.Count > 0)
            {
                bool hasScrollableCells = Rows.Count > Rows.Fixed && Cols.Count > Cols.Fixed;
                bool hasFixedCells = Rows.Fixed > 0 || Cols.Fixed > 0;
                // Scrollable merging counts only for modes other than None and Default. Fixed
                // merging counts when AllowMergingFixed is not None and is either set explicitly
                // or follows an active scrollable mode. DataRefresh.p_b forces both checks on, and
                // _ht.Count counts cached row slots, so zero means nothing is cached.
                bool mergeScrollable = _allowMerging != AllowMergingEnum.None && _allowMerging != AllowMergingEnum.Default;
                bool mergeFixed = _allowMergingFixed != AllowMergingEnum.None && (_allowMergingFixed != AllowMergingEnum.Default || mergeScrollable);
                bool invalidateScrollable = hasScrollableCells && _ht.Count > 0 && (DataRefresh.p_b || mergeScrollable);
                bool invalidateFixed = hasFixedCells && _ht.Count > 0 && (DataRefresh.p_b || mergeFixed);
                bool hasDetails = hasScrollableCells && RowDetailProvider != null;

                if (invalidateScrollable || invalidateFixed || hasDetails)
                {
                    Rectangle scrollRect = ((ScrollableControl)this).ScrollWindowRectangle;
                    if (scrollRect.IsEmpty)
                        scrollRect = ScrollableRectangle;

                    if (invalidateScrollable || invalidateFixed)
                    {
                        if (sb == ScrollBars.Horizontal || sb == ScrollBars.Both)
                        {
                            // delta is the horizontal move measured from ScrollPositionCache, and
                            // the band is narrowed on one side by it: delta 30 moves right in by
                            // 30, while delta -30 moves left in by 30.
                            int delta = ((ScrollableControl)this).ScrollPositionCache.X - ScrollPosition.X;
                            int left = scrollRect.Left;
                            int right = scrollRect.Right;
                            if (delta > 0)
                                right -= delta;
                            else
                                left -= delta;

                            // Locates the visible rows and the columns at the band's edges, with
                            // the axes swapped when Transposed; any -1 result falls back to the
                            // first or last index of the grid.
                            int firstRow = Transposed ? GetColumnAt(0, true) : GetRowAt(0, true, false);
                            int lastRow = Transposed ? GetColumnAt(ClientRectangle.Bottom, true) : GetRowAt(ClientRectangle.Bottom, true, true);
                            int firstCol = Transposed ? GetRowAt(left, true, false) : GetColumnAt(left, true);
                            int lastCol = Transposed ? GetRowAt(right, true, true) : GetColumnAt(right, true);
                            if (firstRow < 0)
                                firstRow = 0;
                            if (lastRow < 0)
                                lastRow = Transposed ? Cols.Count - 1 : Rows.Count - 1;
                            if (firstCol < 0)
                                firstCol = 0;
                            if (lastCol < 0)
                                lastCol = Transposed ? Rows.Count - 1 : Cols.Count - 1;

                            // firstFull and lastFull are the first and last columns lying entirely
                            // inside the band, so a range extending past either of them is cut by
                            // the band edge.
                            int firstFull = firstCol;
                            if ((Transposed ? Rows[firstCol].Top : Cols[firstCol].Left) < left - ScrollPosition.X)
                                firstFull++;
                            int lastFull = lastCol;
                            if ((Transposed ? Rows[lastCol].Bottom : Cols[lastCol].Right) > right - ScrollPosition.X)
                                lastFull--;

                            // When only scrollable ranges are checked, indexes are raised to the
                            // first non-fixed row and column; when only fixed ranges are checked,
                            // rows are limited to the fixed rows.
                            if (!invalidateFixed)
                            {
                                firstRow = Math.Max(firstRow, Transposed ? Cols.Fixed : Rows.Fixed);
                                lastRow = Math.Max(lastRow, Transposed ? Cols.Fixed : Rows.Fixed);
                                firstCol = Math.Max(firstCol, Transposed ? Rows.Fixed : Cols.Fixed);
                                lastCol = Math.Max(lastCol, Transposed ? Rows.Fixed : Cols.Fixed);
                            }
                            else if (!invalidateScrollable)
                            {
                                int lastFixed = Math.Max(0, Transposed ? Cols.Fixed - 1 : Rows.Fixed - 1);
                                firstRow = Math.Min(firstRow, lastFixed);
                                lastRow = Math.Min(lastRow, lastFixed);
                            }

                            // For each visible row, the merged ranges at the band's first and last
                            // columns are invalidated whenever they reach beyond the fully visible
                            // columns.
                            for (int i = firstRow; i <= lastRow; i++)
                            {
                                bool visible = Transposed ? Cols[i].IsVisible : Rows[i].IsVisible;
                                if (visible && Transposed)
                                    InvalidateIfRowsCut(firstCol, i, firstFull, lastFull);
                                else if (visible && !Transposed)
                                    InvalidateIfColsCut(i, firstCol, firstFull, lastFull);

                                if (visible && Transposed && lastCol != firstCol)
                                    InvalidateIfRowsCut(lastCol, i, firstFull, lastFull);
                                else if (visible && !Transposed && lastCol != firstCol)
                                    InvalidateIfColsCut(i, lastCol, firstFull, lastFull);
                            }
                        }
                    }

                    // Vertical scrolling repeats the same steps with rows and columns exchanged.
                    if (sb == ScrollBars.Vertical || sb == ScrollBars.Both)
                    {
                        int delta = ((ScrollableControl)this).ScrollPositionCache.Y - ScrollPosition.Y;
                        int top = scrollRect.Top;
                        int bottom = scrollRect.Bottom;
                        if (delta > 0)
                            bottom -= delta;
                        else
                            top -= delta;

                        int firstCol = Transposed ? GetRowAt(0, true, false) : GetColumnAt(0, true);
                        int lastCol = Transposed ? GetRowAt(ClientRectangle.Right, true, false) : GetColumnAt(ClientRectangle.Right, true);
                        int firstRow = Transposed ? GetColumnAt(top, true) : GetRowAt(top, true, false);
                        int lastRow = Transposed ? GetColumnAt(bottom, true) : GetRowAt(bottom, true, true);
                        if (firstRow < 0)
                            firstRow = 0;
                        if (lastRow < 0)
                            lastRow = Transposed ? Cols.Count - 1 : Rows.Count - 1;
                        if (firstCol < 0)
                            firstCol = 0;
                        if (lastCol < 0)
                            lastCol = Transposed ? Rows.Count - 1 : Cols.Count - 1;

                        int firstFull = firstRow;
                        if ((Transposed ? Cols[firstRow].Left : Rows[firstRow].Top) < top - ScrollPosition.Y)
                            firstFull++;
                        int lastFull = lastRow;
                        if ((Transposed ? Cols[lastRow].Right : Rows[lastRow].Bottom) > bottom - ScrollPosition.Y)
                            lastFull--;

                        if (!invalidateFixed)
                        {
                            firstRow = Math.Max(firstRow, Transposed ? Cols.Fixed : Rows.Fixed);
                            lastRow = Math.Max(lastRow, Transposed ? Cols.Fixed : Rows.Fixed);
                            firstCol = Math.Max(firstCol, Transposed ? Rows.Fixed : Cols.Fixed);
                            lastCol = Math.Max(lastCol, Transposed ? Rows.Fixed : Cols.Fixed);
                        }

                        if (invalidateScrollable || invalidateFixed)
                        {
                            for (int i = firstCol; i <= lastCol; i++)
                            {
                                bool visible = Transposed ? Rows[i].IsVisible : Cols[i].IsVisible;
                                if (visible && Transposed)
                                    InvalidateIfColsCut(i, firstRow, firstFull, lastFull);
                                else if (visible && !Transposed)
                                    InvalidateIfRowsCut(firstRow, i, firstFull, lastFull);

                                if (visible && Transposed && lastRow != firstRow)
                                    InvalidateIfColsCut(i, lastRow, firstFull, lastFull);
                                else if (visible && !Transposed && lastRow != firstRow)
                                    InvalidateIfRowsCut(lastRow, i, firstFull, lastFull);
                            }
                        }

                        // Each visible DetailRow in the band is invalidated twice, at its
                        // rectangle offset by +delta and by -delta. The band bounds are adjusted
                        // the opposite way from the merged-range check.
                        if (hasDetails)
                        {
                            top = scrollRect.Top;
                            bottom = scrollRect.Bottom;
                            if (delta > 0)
                                top -= delta;
                            else
                                bottom -= delta;

                            firstRow = Math.Max(GetRowAt(top, true, false), Rows.Fixed);
                            lastRow = Math.Min(GetRowAt(bottom, true, true), Rows.Count - 1);
                            for (int r = firstRow; r <= lastRow; r++)
                            {
                                Row detailRow = Rows[r];
                                if (detailRow.IsVisible && detailRow is DetailRow)
                                {
                                    Rectangle rowRect = Rectangle.Union(GetCellRectDisplay(r, firstCol), GetCellRectDisplay(r, lastCol));
                                    Rectangle rc = rowRect;
                                    rc.Offset(0, delta);
                                    AddInvalidatedRegion(rc);
                                    rc = rowRect;
                                    rc.Offset(0, -delta);
                                    AddInvalidatedRegion(rc);
                                }
                            }
                        }
                    }
                }
            }
            // The base scroll handling runs in every case, after any invalidation.
            base.OnScroll(sb);
        }

        void InvalidateIfRowsCut(int row, int col, int firstRow, int lastRow)
        {
            // Invalidates the whole merged range at the cell when it reaches above firstRow or
            // below lastRow, that is, when the band edge cuts through it.
            CellRange rg = GetMergedRange(row, col, false);
            if (rg.IsValid && (rg.r1 < firstRow || rg.r2 > lastRow))
                Invalidate(rg);
        }

        void InvalidateIfColsCut(int row, int col, int firstCol, int lastCol)
        {
            // Same test as InvalidateIfRowsCut, applied to columns.
            CellRange rg = GetMergedRange(row, col, false);
            if (rg.IsValid && (rg.c1 < firstCol || rg.c2 > lastCol))
                Invalidate(rg);
        }

        AllowMergingEnum GetAllowMerging(int row, int col)
        {
            // Fixed cells use AllowMergingFixed unless it is Default; every other cell uses
            // AllowMerging.
            if (!IsCellFixed(row, col) || _allowMergingFixed == AllowMergingEnum.Default)
                return _allowMerging;
            return _allowMergingFixed;
        }

        bool IsMergingRange(CellRange rg)
        {
            // A range counts as merging when either its top-left or its bottom-right cell has a
            // mode other than None.
            return GetAllowMerging(rg.r1, rg.c1) != AllowMergingEnum.None ||
                   GetAllowMerging(rg.r2, rg.c2) != AllowMergingEnum.None;
        }

        bool IsMergingAllowedInColumn(int row, int col)
        {
            AllowMergingEnum allowMerging = GetAllowMerging(row, col);
            // Spill and Nodes never merge down a column, Custom always may, and the other modes
            // need the column's AllowMerging. With RestrictCols or RestrictAll the column to the
            // left must also allow it, checked recursively down to column Cols.Fixed.
            if (allowMerging == AllowMergingEnum.Spill || allowMerging == AllowMergingEnum.Nodes)
                return false;
            if (allowMerging == AllowMergingEnum.Custom)
                return true;
            if (!Cols[col].AllowMerging)
                return false;
            if (col > Cols.Fixed && IsRestrictingCols(row, col) && !IsMergingAllowedInColumn(row, col - 1))
                return false;
            return true;
        }

        bool IsMergingAllowedInRow(int row, int col)
        {
            AllowMergingEnum allowMerging = GetAllowMerging(row, col);
            // Spill and Custom always allow row merging; Nodes allows it on node rows or rows with
            // AllowMerging set; other modes need the row's AllowMerging.
            if (allowMerging == AllowMergingEnum.Spill || allowMerging == AllowMergingEnum.Custom)
                return true;
            if (allowMerging == AllowMergingEnum.Nodes)
                return Rows[row].IsNode || Rows[row].AllowMerging;
            return Rows[row].AllowMerging;
        }

        private bool IsMergingAllowed(int row, int col)
        {
            // Gate used by most overrides. It returns true when DataStore.p_e.m_p is true, false
            // for None, true for Spill and Custom, true only on node rows for Nodes, and otherwise
            // whether the row's or the column's AllowMerging is set.
            if (DataStore.p_e.m_p(row, col))
                return true;

            AllowMergingEnum allowMerging = GetAllowMerging(row, col);

            if (allowMerging == AllowMergingEnum.None)
                return false;
            else if (allowMerging == AllowMergingEnum.Spill)
                return true;
            else if (allowMerging == AllowMergingEnum.Nodes)
                return Rows[row].IsNode;
            else if (allowMerging == AllowMergingEnum.Custom)
                return true;
            else
                return Rows[row].AllowMerging || Cols[col].AllowMerging;
        }

        private bool IsEqual(int row, int col, object value)
        {
            // Equality used to grow ranges. When DataStore.q is set, it means its Compare returns
            // 0. Otherwise an empty cell matches nothing, and values of different runtime types
            // never match, so int 1 and long 1 do not merge; IComparable values use CompareTo and
            // the rest Equals.
            object o = GetData(row, col);
            if (DataStore.q != null)
                return DataStore.q.Compare(o, value) == 0;
            if (IsEmpty(o, row, col) || GetValueType(value) != GetValueType(o))
                return false;

            if (!(value is System.IComparable) || o == null)
                return object.Equals(value, o);

            return ((System.IComparable)value).CompareTo(o) == 0;
        }

        private Type GetValueType(object value)
        {
            if (value == null)
                return null;

            return value.GetType();
        }

        private bool IsRestrictingDrag(int row, int col)
        {
            // RestrictRows and RestrictAll make horizontal merging follow the columns of the range
            // in the row above.
            AllowMergingEnum allowMerging = GetAllowMerging(row, col);
            return (allowMerging == AllowMergingEnum.RestrictRows || allowMerging == AllowMergingEnum.RestrictAll);
        }

        private bool IsRestrictingCols(int row, int col)
        {
            // RestrictCols and RestrictAll make vertical merging follow the rows of the range in
            // the column to the left.
            AllowMergingEnum allowMerging = GetAllowMerging(row, col);
            return (allowMerging == AllowMergingEnum.RestrictCols || allowMerging == AllowMergingEnum.RestrictAll);
        }

        private void GetSelectionFlags(int row, int col, out bool selected, out bool cursor)
        {
            bool hovered;
            // Overload for callers that do not need the hover flag.
            GetSelectionFlags(row, col, out selected, out cursor, out hovered);
        }

        void GetSelectionFlags(int row, int col, out bool selected, out bool cursor, out bool hovered)
        {
            // Scans every cell of the unclipped merged range and stops once all three flags are
            // set. A range counts as selected, cursor or hovered if any one of its cells does,
            // judged by DataStore.m_n, DataStore.m_p and DataStore.m_o against HoverCell.
            selected = false;
            cursor = false;
            hovered = false;
            // get cell range
            CellRange rg = GetMergedRange(row, col, false);

            // check any cell of the range
            for (int r = rg.r1; r <= rg.r2; r++)
            {
                for (int c = rg.c1; c <= rg.c2; c++)
                {
                    if (DataStore.m_n(r, c))
                        selected = true;
                    if (DataStore.m_p(r, c))
                        cursor = true;
                    if (DataStore.m_o(r, c, HoverCell.Y, HoverCell.X))
                        hovered = true;
                    if (selected && cursor && hovered) break;
                }
                if (selected && cursor && hovered) break;
            }
        }
        private bool IsEmpty(object o)
        {
            // Null, DBNull and zero-length strings are empty; a string of spaces is not.
            if (o == null || o == System.DBNull.Value)
                return true;
            if (o is string && ((string)o).Length == 0)
                return true;
            return false;
        }

        bool IsEmpty(int row, int col)
        {
            object o = GetData(row, col);
            return IsEmpty(o, row, col);
        }
        private bool IsEmpty(object o, int row, int col)
        {
            // A cell with no value still counts as filled when it shows an image or a checkbox, so
            // such cells block spilling and value merging.
            if (!IsEmpty(o))
                return false;

            if (GetCellImage(row, col) != null)
                return false;

            if (IsCellCheckBox(row, col))
                return false;

            return true;
        }

        private bool IsEmptyCell(Graphics g, int row, int col)
        {
            Style cs;
            string s;
            Image img;
            // Unlike IsEmpty, this goes by what is actually displayed, after formatting and owner
            // draw.
            return InternalGetCellData(g, row, col, out cs, out s, out img);
        }

        /// <summary>
        /// Gets the style, text and image to display for a cell; returns true if the cell shows neither text nor image.
        /// </summary>
        private bool InternalGetCellData(Graphics g, int r, int c, out Style cstyle, out string text, out Image img)
        {
            // get data
            CheckEnum ce;
            // Formatted text and image come from GetDataDisplay; the check state is kept for the
            // glyph fallback at the end.
            text = GetDataDisplay(r, c, out img, out ce);

            // Styles are cached per (row, col) in styleCache while an auto-size pass runs;
            // AutoSizeCols empties it afterwards.
            Tuple<int, int> key = Tuple.Create(r, c);

            // get cell style for owner draw
            if (!styleCache.ContainsKey(key))
            {
                cstyle = GetCellStyle(r, c);
                styleCache.Add(key, cstyle);
            }
            else
            {
                cstyle = styleCache[key];
            }

            // Owner draw and item formatting handlers receive a new CellStyle built from the
            // cached style, and their text, image and display style replace the local values; the
            // cached entry itself is not reassigned.
            bool ownerDraw = DrawModeSetting == DrawModeEnum.OwnerDraw || GetRenderer() != null;

            // handle owner-draw grids
            if (ownerDraw || HasItemFormatting)
            {

                // create event args
                CellStyle odNew = new CellStyle(cstyle);
                OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs((C1FlexGridBase)this, g, r, c, odNew, Rectangle.Empty, text, img, DrawColorMode.Color);

                // raise the OwnerDrawCell event
                if (ownerDraw)
                    RaiseOwnerDraw(e);
                // Item formatting runs only if the owner-draw handler did not mark the event
                // handled.
                if (HasItemFormatting && !e.Handled)
                    RaiseOwnerDrawItemFormatting(e);

                // get properties from event
                text = e.Text;
                img = e.Image;
                cstyle = e.StyleDisplay;
            }

            // apply check picture
            if (img == null && ce != CheckEnum.None)
            {
                // A check state with no image uses the check glyph as the image, so a checkbox
                // cell never counts as empty.
                img = GetCheckGlyph(ce, cstyle);
            }

            // we have data if we have either text or image
            return img == null && (text == null || text.Length == 0);
        }
        #endregion

        #region PointDictionary

        // sparse table of merged ranges keyed by cell coordinates (X = column, Y = row)
        internal class PointDictionary : ArrayList, IDictionary
        {
            /// <summary>
            /// Rows are lazily created ArrayLists held inside this ArrayList, indexed by Y and then
            /// by X. Reads outside the stored area, or with negative coordinates, return null.
            /// </summary>
            object IDictionary.this[object key]
            {
                get
                {
                    Point pt = (Point)key;
                    if (pt.Y >= Count || pt.Y < 0)
                        return null;
                    ArrayList row = this[pt.Y] as ArrayList;
                    if (row == null || pt.X >= row.Count || pt.X < 0)
                        return null;
                    return row[pt.X];
                }
                set
                {
                    Point pt = (Point)key;
                    // Negative coordinates are ignored on write. Writing grows the outer list with
                    // null rows and the inner list with null slots: storing at X 3, Y 2 in an
                    // empty table creates rows 0..2, allocates only row 2, and gives it four
                    // slots.
                    if (pt.X < 0 || pt.Y < 0)
                        return;
                    while (pt.Y >= Count)
                        Add(null);
                    ArrayList row = (ArrayList)this[pt.Y];
                    if (row == null)
                        this[pt.Y] = row = new ArrayList();
                    while (pt.X >= row.Count)
                        row.Add(null);
                    row[pt.X] = value;
                }
            }

            /// <summary>
            /// Add overwrites like the indexer, so adding a duplicate key does not throw.
            /// </summary>
            void IDictionary.Add(object key, object value)
            {
                ((IDictionary)this)[key] = value;
            }

            /// <summary>
            /// A key whose slot holds null counts as absent.
            /// </summary>
            bool IDictionary.Contains(object key)
            {
                return ((IDictionary)this)[key] != null;
            }

            /// <summary>
            /// Removal and key or value enumeration throw NotSupportedException. The table is
            /// emptied only as a whole through ArrayList.Clear, and its Count counts row slots, not
            /// ranges.
            /// </summary>
            void IDictionary.Remove(object key)
            {
                throw new NotSupportedException();
            }

            bool IDictionary.IsFixedSize
            {
                get { return false; }
            }

            bool IDictionary.IsReadOnly
            {
                get { return false; }
            }

            ICollection IDictionary.Keys
            {
                get { throw new NotSupportedException(); }
            }

            ICollection IDictionary.Values
            {
                get { throw new NotSupportedException(); }
            }

            IDictionaryEnumerator IDictionary.GetEnumerator()
            {
                throw new NotSupportedException();
            }
        }
        #endregion
    }
}
