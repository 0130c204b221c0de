/*
 * Resolves the image shown for each grid glyph in three tiers. The first tier is a per-instance
 * table of images assigned through the indexer setter. The second is a static table of themed
 * check-box and tree glyphs, built once when visual styles are on. The third is a static cache of
 * PNGs loaded from embedded resources by style folder and glyph name. The two static tables are
 * shared by every instance, and ClearCache drops both so they are rebuilt on the next request,
 * while custom images stay.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Provides access to the glyph pictures displayed along with
    /// the <see cref="GlyphEnum">Glyphs</see> internal class constants.
    /// </summary>
    public partial class GridGlyphs
    {
        /// <summary>
        /// When this is null, GetGlyph returns null and SetImage does nothing.
        /// </summary>
        private GridEngine _owner;
        /// <summary>
        /// Static resource cache keyed by folder plus glyph name, for example "Office365.Checked".
        /// </summary>
        private static Hashtable _visualIcons = new Hashtable();
        /// <summary>
        /// Themed table keyed as glyph name plus style name; null means not built yet, and empty
        /// means visual styles were off.
        /// </summary>
        private static Hashtable _themeIcons;
        /// <summary>
        /// Created only when the first non-null custom image is set.
        /// </summary>
        private Hashtable _icons;
        private object _lockObj = new object();

        internal GridGlyphs(GridEngine owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// Gets an <see cref="Image">image</see> to display that corresponds
        /// to a particular <see cref="GlyphEnum" />.
        /// </summary>
        /// <param name="glyph">One of the <see cref="GlyphEnum">GlyphEnum</see> values.</param>
        /// <param name="iconsStyle">The style of the icons.</param>
        public Image this[GlyphEnum glyph, IconsStyle iconsStyle = IconsStyle.Default]
        {
            get { return GetGlyph(glyph, iconsStyle); }
            set { SetImage(glyph, value, iconsStyle); }
        }

        private Image GetGlyph(GlyphEnum glyph, IconsStyle iconsStyle = IconsStyle.Default)
        {
            if (_owner == null)
                return null;

            // get custom image assigned to the glyph
            Image img = GetCustomImage(glyph);
            if (img != null)
                return img;

            Image imgIco = GetIconOnCache(glyph, iconsStyle);
            if (imgIco != null)
                return imgIco;

            return GetIconFromManifestResources(glyph, iconsStyle);
        }

        internal Image GetCustomImage(GlyphEnum glyph)
        {
            if (_icons != null)
                if (_icons.Contains(glyph))
                    return _icons[glyph] as Image;
            return null;
        }

        private Image GetIconOnCache(GlyphEnum glyph, IconsStyle iconsStyle = IconsStyle.Default)
        {
            InitIcons();
            if (!(_themeIcons is Hashtable icons))
                return null;

            // For example, Checked with Default gives "Checked.Default"; only five Default keys
            // are ever added, so other styles miss here and fall through to resources.
            string key = System.Enum.GetName(typeof(GlyphEnum), glyph) + "." + System.Enum.GetName(typeof(IconsStyle), iconsStyle);
            if (!icons.Contains(key))
                return null;

            return icons[key] as Image;
        }

        private void InitIcons()
        {
            // With no attached grid the table stays null, so lookups go straight to embedded
            // resources.
            if (_owner?.Grid == null) return;
            if (_themeIcons != null)
                return;
            lock (_lockObj)
            {
                // Second check inside the lock, so a table built while this call waited is not
                // replaced.
                if (_themeIcons != null)
                    return;
                // Assigned before the visual-styles test, so with styles off the table stays empty
                // and is not rebuilt on every call.
                _themeIcons = new Hashtable();

                if (!System.Windows.Forms.Application.RenderWithVisualStyles)
                    return;

                Hashtable visualIcons = _themeIcons;

                visualIcons["Checked.Default"] = GlyphRenderer.CreateCheckBoxGlyph(GlyphEnum.Checked);
                visualIcons["Unchecked.Default"] = GlyphRenderer.CreateCheckBoxGlyph(GlyphEnum.Unchecked);
                visualIcons["Grayed.Default"] = GlyphRenderer.CreateCheckBoxGlyph(GlyphEnum.Grayed);

                visualIcons["Collapsed.Default"] = GlyphRenderer.CreateTreeGlyph(GlyphEnum.Collapsed);
                visualIcons["Expanded.Default"] = GlyphRenderer.CreateTreeGlyph(GlyphEnum.Expanded);
            }
        }

        private Image GetIconFromManifestResources(GlyphEnum glyph, IconsStyle iconsStyle = IconsStyle.Default)
        {
            Image img = null;
            string iconFolder = "";
            // Any other style leaves the folder empty, so the resource name is just the glyph
            // name.
            switch (iconsStyle)
            {
                case IconsStyle.Default:
                    iconFolder = "Default.";
                    break;
                case IconsStyle.Office365:
                    iconFolder = "Office365.";
                    break;
            }

            string str = (iconFolder + glyph.ToString());
            Hashtable res = _visualIcons;
            // Cache hit is checked without the lock first; the lookup is repeated inside it before
            // loading.
            if (res != null && res.Contains(str))
            {
                img = res[str] as Image;
                if (img != null) return img;
            }

            lock (_lockObj)
            {
                if (res != null)
                {
                    if (res.Contains(str))
                    {
                        img = res[str] as Image;
                        if (img != null) return img;
                    }

                    img = new Bitmap(GridEngine.OpenResourceStream(str + ".png"));
                    // Stored so later requests for the same name reuse this bitmap instead of
                    // reopening the stream.
                    res[str] = img;
                }
            }
            return img;
        }

        internal void SetImage(GlyphEnum glyph, Image glyphImage, IconsStyle iconsStyle = IconsStyle.Default)
        {
            if (_owner == null)
                return;
            if (_icons == null && glyphImage != null)
            {
                _icons = new Hashtable();
            }

            Hashtable ht = _icons;
            // A null image removes the custom entry, letting GetGlyph fall back to the themed or
            // resource image.
            if (glyphImage != null)
            {
                ht[glyph] = glyphImage;
            }
            else if (ht != null)
            {
                if (ht.Contains(glyph))
                {
                    ht.Remove(glyph);
                }
            }
            // The owner is notified on removal as well as on assignment.
            _owner?.NotifyChanged(GridChangedTypeEnum.GridChanged);
        }

        internal void ClearCache()
        {
            lock (_lockObj)
            {
                _themeIcons = null;
                _visualIcons?.Clear();
            }
        }
    }
}
