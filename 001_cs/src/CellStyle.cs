using System;
using System.ComponentModel;
using System.Drawing;
using CFG = C1.Win.FlexGrid;
using System.Collections;
using System.Globalization;
using System.Security.Permissions;
using System.Windows.Forms;
using C1.Win.FlexGrid.Util;
using C1.Win.FlexGrid.Localization;
using C1.Win.FlexGrid.Util.Styles;
using System.Drawing.Design;
using System.Drawing.Printing;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Defines how cells are drawn.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[RefreshProperties(RefreshProperties.Repaint)]
	[Editor(typeof(CellStyleEditor), typeof(UITypeEditor))]
	public partial class CellStyle
	{
		// wrap internal for vs integration
		internal Style InnerStyle;

		/// <summary>
		/// Initializes a new instance of the CellStyle class with the specified underlying style.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CellStyle(Style style)
		{
			this.InnerStyle = style;
		}

		internal bool IsDirty
		{
			get { return this.InnerStyle.IsSuspended; }
			set { this.InnerStyle.IsSuspended = value; }
		}

		/// <summary>
		/// Creates a copy of this CellStyle.
		/// </summary>
		/// <returns>A copy of this CellStyle.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CellStyle Clone()
		{
			return new CellStyle(this.InnerStyle.DeepClone(true));
		}

		// methods for CSS (StyleString), UIEditor (BuildString), and Exporter
		/// <summary>
		/// Gets or sets the style name.
		/// </summary>
		[C1Description("CS.Name", "Gets or sets the style name.")]
		[Browsable(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string Name
		{
			get
			{
				string sName = this.InnerStyle.GetName();
				if (string.IsNullOrEmpty(sName) || sName.StartsWith("{"))
					return null;
				return sName;
			}
			set
			{
				if (CellStyleCollection.IsValidName(value) == false || InnerStyle.TryRename(value) == false)
					throw new ArgumentException(Strings.Errors.InvalidOrDuplicateStyleName);
			}
		}

		/// <summary>
		/// Gets or sets the background color.
		/// </summary>
		[C1Description("CS.BackColor", "Gets or sets the background color.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(typeof(Color), "Window")]
		[Browsable(true)]
		public Color BackColor
		{
			get { return this.GetColor("BackColor"); }
			set { this.SetColor("BackColor", value); }
		}

		/// <summary>
		/// Gets or sets the foreground color.
		/// </summary>
		[C1Description("CS.ForeColor", "Gets or sets the foreground color.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(typeof(Color), "WindowText")]
		[Browsable(true)]
		public Color ForeColor
		{
			get { return this.GetColor("ForeColor"); }
			set { this.SetColor("ForeColor", value); }
		}

		/// <summary>
		/// Gets or sets the background color of found text.
		/// </summary>
		[C1Description("CS.SearchBackColor", "Gets or sets the background color of found text.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(typeof(Color), "Yellow")]
		[Browsable(true)]
		public Color SearchBackColor
		{
			get { return this.GetColor("SearchBackColor"); }
			set { this.SetColor("SearchBackColor", value); }
		}

		/// <summary>
		/// Gets or sets the font.
		/// </summary>
		[C1Description("CS.Font", "Gets or sets the font.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(true)]
		public Font Font
		{
			get { return (Font)this.InnerStyle.GetAttribute("Font"); }
			set { this.InnerStyle.SetAttribute("Font", value, true); }
		}

		/// <summary>
		/// Determines if the Font property has to be reset, by returning true if the property has been changed by the user since the last time it was reset. 
		/// </summary>
		/// <returns>True if the Font property has been changed since the last time it was reset; otherwise, false.</returns>
		protected internal bool ShouldSerializeFont()
		{
			return this.InnerStyle.HasAttribute("Font");
		}

		/// <summary>
		/// Resets Font property.
		/// </summary>
		protected internal void ResetFont()
		{
			this.InnerStyle.RemoveAttribute("Font");
		}

		/// <summary>
		/// Gets or sets the spacing between cell content and its edges, in pixels.
		/// </summary>
		[C1Description("CS.Margins", "Gets or sets the spacing between cell content and its edges, in pixels.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(true)]
		public Margins Margins
		{
			get { return (Margins)this.InnerStyle.GetAttribute("Padding"); }
			set { this.InnerStyle.SetAttribute("Padding", value, true); }
		}

		/// <summary>
		/// Gets or sets whether strings should automatically wrap.
		/// </summary>
		[C1Description("CS.WordWrap", "Gets or sets whether strings should automatically wrap.")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(true)]
		public bool WordWrap
		{
			get { return (bool)this.InnerStyle.GetAttribute("Wrap"); }
			set { this.InnerStyle.SetAttribute("Wrap", value, true); }
		}

		/// <summary>
		/// Gets or sets how long strings are trimmed to fit the cell.
		/// </summary>
		[C1Description("CS.Trimming", "Gets or sets how long strings are trimmed to fit the cell.")]
		[DefaultValue(StringTrimming.None)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(true)]
		public StringTrimming Trimming
		{
			get { return (StringTrimming)this.InnerStyle.GetAttribute("Trimming"); }
			set { this.InnerStyle.SetAttribute("Trimming", value, true); }
		}

		/// <summary>
		/// Gets or sets the text alignment.
		/// </summary>
		[C1Description("CS.TextAlign", "Gets or sets the text alignment.")]
		[DefaultValue(TextAlignEnum.GeneralCenter)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(true)]
		public TextAlignEnum TextAlign
		{
			get
			{
				ViewMode horz = (ViewMode)this.InnerStyle.GetAttribute("AlignHorz");
				ScrollMode vert = (ScrollMode)this.InnerStyle.GetAttribute("AlignVert");
				for (int n = 0; n < _al.Length; n++)
					if (_al[n].HorzAlign == horz && _al[n].VertAlign == vert) return (TextAlignEnum)_al[n].TextAlign2;
				return TextAlignEnum.GeneralCenter;
			}
			set
			{
				for (int n = 0; n < _al.Length; n++)
				{
					if ((TextAlignEnum)_al[n].TextAlign2 == value)
					{
						this.InnerStyle.SetAttribute("AlignHorz", _al[n].HorzAlign, true);
						this.InnerStyle.SetAttribute("AlignVert", _al[n].VertAlign, true);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the 3D effect used to paint text.
		/// </summary>
		[C1Description("CS.TextEffect", "Gets or sets the 3D effect used to paint text.")]
		[DefaultValue(TextEffectEnum.Flat)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(true)]
		public TextEffectEnum TextEffect
		{
			get { return (TextEffectEnum)this.InnerStyle.GetAttribute("TextEffect"); }
			set { this.InnerStyle.SetAttribute("TextEffect", (LinkMode)value, true); }
		}

		/// <summary>
		/// Gets or sets the text direction.
		/// </summary>
		[C1Description("CS.TextDirection", "Gets or sets the text direction.")]
		[DefaultValue(TextDirectionEnum.Normal)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(true)]
		public TextDirectionEnum TextDirection
		{
			get { return (TextDirectionEnum)this.InnerStyle.GetAttribute("Direction"); }
			set { this.InnerStyle.SetAttribute("Direction", (SelectMode)value, true); }
		}

		/// <summary>
		/// Gets or sets the image alignment.
		/// </summary>
		[C1Description("CS.ImageAlign", "Gets or sets the image alignment.")]
		[DefaultValue(ImageAlignEnum.LeftCenter)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(true)]
		public ImageAlignEnum ImageAlign
		{
			get { return (ImageAlignEnum)this.InnerStyle.GetAttribute("AlignImage"); }
			set { this.InnerStyle.SetAttribute("AlignImage", (DataKind)value, true); }
		}

		/// <summary>
		/// Gets or sets the space between images and text in a cell, in pixels.
		/// </summary>
		[C1Description("CS.ImageSpacing", "Gets or sets the space between images and text in a cell, in pixels.")]
		[DefaultValue(2)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(true)]
		public int ImageSpacing
		{
			get { return (int)this.InnerStyle.GetAttribute("Spacing"); }
			set { this.InnerStyle.SetAttribute("Spacing", value, true); }
		}

		/// <summary>
		/// Gets or sets whether to show images, text, or both.
		/// </summary>
		[C1Description("CS.Display", "Gets or sets whether to show images, text, or both.")]
		[DefaultValue(DisplayEnum.Stack)]
		[Browsable(true)]
		public DisplayEnum Display
		{
			get { return (DisplayEnum)this.InnerStyle.GetAttribute("Display"); }
			set { this.InnerStyle.SetAttribute("Display", (ZoomLevel)value, true); }
		}

		/// <summary>
		/// Gets or sets the format string used to display values.
		/// </summary>
		[C1Description("CS.Format", "Gets or sets the format string used to display values.")]
		[DefaultValue("")]
		[Browsable(true)]
		[Editor(typeof(C1.Design.C1FormatStringUITypeEditor), typeof(UITypeEditor))]
		public string Format
		{
			get { return (string)this.InnerStyle.GetAttribute("Format"); }
			set { this.InnerStyle.SetAttribute("Format", value ?? string.Empty, true); }
		}

        /// <summary>
        /// Gets or sets the mask string used to edit values.
        /// </summary>
        [C1Description("CS.EditMask", "Gets or sets the mask string used to edit values.")]
		[DefaultValue("")]
		[Browsable(true)]
		[Editor(typeof(InputMaskNoPromptEditor), typeof(UITypeEditor))]
		public string EditMask
		{
			get { return (string)this.InnerStyle.GetAttribute("EditMask"); }
            set { this.InnerStyle.SetAttribute("EditMask", value ?? string.Empty, true); }
		}

		/// <summary>
		/// Gets or sets a pipe-delimited list of valid values.
		/// </summary>
		[C1Description("CS.ComboList", "Gets or sets a pipe-delimited list of valid values.")]
		[Browsable(true)]
		public string ComboList
		{
			get { return (string)this.InnerStyle.GetAttribute("ComboList"); }
            set { this.InnerStyle.SetAttribute("ComboList", value ?? string.Empty, true); }
        }

		/// <summary>
		/// Gets or sets the IDictionary used to map cell values to images.
		/// </summary>
		[Browsable(false)]
		public IDictionary ImageMap
		{
			get { return this.InnerStyle.GetAttribute("ImageMap") as IDictionary; }
			set { this.InnerStyle.SetAttribute("ImageMap", value, true); }
		}

		/// <summary>
		/// Gets or sets the IDictionary used to map cell values to displayed values.
		/// </summary>
		[Browsable(false)]
		public IDictionary DataMap
		{
			get { return this.InnerStyle.GetAttribute("DataMap") as IDictionary; }
			set { this.InnerStyle.SetAttribute("DataMap", value, true); }
		}

		/// <summary>
		/// Gets or sets the data type of values in the column(s) to which this style is applied.
		/// </summary>
		[Browsable(false)]
		public Type DataType
		{
			get 
			{
				Type t = (Type)this.InnerStyle.GetAttribute("DataType");
				return (t == typeof(object)) ? null : t; 
			}
			set 
			{
				if (value == null)
					value = typeof(object);
				this.InnerStyle.SetAttribute("DataType", value, true);
			}
		}

		/// <summary>
		/// Gets the CellBorder object associated with this style.
		/// </summary>
		[C1Description("CS.Border", "Gets the CellBorder object associated with this style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Browsable(true)]
		public CFG.CellBorder Border
		{
			get { return new CFG.CellBorder(this.InnerStyle); }
		}

		/// <summary>
		/// Gets or sets the custom editor used to edit cells that have this style.
		/// </summary>
		[C1Description("CS.Editor", "Gets or sets the custom editor used to edit cells that have this style.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Control Editor
		{
			get { return this.InnerStyle.GetAttribute("Editor") as Control; }
			set 
			{ 
				this.InnerStyle.SetAttribute("Editor", value, true);
				if (this.Editor != null && this.Editor.TopLevelControl != null) 
                {
					this.Editor.Visible = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets an object containing user-defined information about this style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public object UserData
		{
			get { return this.InnerStyle.GetAttribute("UserData"); }
			set { this.InnerStyle.SetAttribute("UserData", value, true); }
		}

		/// <summary>
		/// Gets or sets image that is painted on background of the all cells, to which this style is assigned.
		/// </summary>
		[DefaultValue(null)]
		[Editor(typeof(System.Drawing.Design.BitmapEditor), typeof(UITypeEditor))]
		public Image BackgroundImage 
		{ 
			get { return (Image)this.InnerStyle.GetAttribute("BackImage"); }
			set 
			{ 
				if (value != null)
					this.InnerStyle.SetAttribute("BackImage", value, true);
				else
					this.InnerStyle.RemoveAttribute("BackImage");
			}
		}

		/// <summary>
		/// Gets or sets layout style of the background image.
		/// </summary>
		[DefaultValue(ImageAlignEnum.Hide)]
		public ImageAlignEnum BackgroundImageLayout 
		{ 
			get { return (ImageAlignEnum)this.InnerStyle.GetAttribute("BackImageLayout"); }
			set { this.InnerStyle.SetAttribute("BackImageLayout", (DataKind)value, true); }
		}

		/// <summary>
		/// Gets or sets the elements that are defined for this style.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StyleElementFlags DefinedElements
		{
			get
			{
				StyleElementFlags flags = StyleElementFlags.None;
				if (this.InnerStyle.HasAttribute("Font"))
					flags |= StyleElementFlags.Font;
				if (this.InnerStyle.HasAttribute("BackColor"))
					flags |= StyleElementFlags.BackColor;
				if (this.InnerStyle.HasAttribute("ForeColor"))
					flags |= StyleElementFlags.ForeColor;
				if (this.InnerStyle.HasAttribute("SearchBackColor"))
					flags |= StyleElementFlags.SearchBackColor;
				if (this.InnerStyle.HasAttribute("Padding"))
					flags |= StyleElementFlags.Margins;
				if (this.InnerStyle.HasAttribute("Border"))
					flags |= StyleElementFlags.Border;
				if (this.InnerStyle.HasAttribute("AlignHorz"))
					flags |= StyleElementFlags.TextAlign;
				if (this.InnerStyle.HasAttribute("AlignVert"))
					flags |= StyleElementFlags.TextAlign;
				if (this.InnerStyle.HasAttribute("TextEffect"))
					flags |= StyleElementFlags.TextEffect;
				if (this.InnerStyle.HasAttribute("Direction"))
					flags |= StyleElementFlags.TextDirection;
				if (this.InnerStyle.HasAttribute("AlignImage"))
					flags |= StyleElementFlags.ImageAlign;
				if (this.InnerStyle.HasAttribute("Spacing"))
					flags |= StyleElementFlags.ImageSpacing;
				if (this.InnerStyle.HasAttribute("Trimming"))
					flags |= StyleElementFlags.Trimming;
				if (this.InnerStyle.HasAttribute("Wrap"))
					flags |= StyleElementFlags.WordWrap;
				if (this.InnerStyle.HasAttribute("Display"))
					flags |= StyleElementFlags.Display;
				if (this.InnerStyle.HasAttribute("Format"))
					flags |= StyleElementFlags.Format;
                if (this.InnerStyle.HasAttribute("EditMask"))
					flags |= StyleElementFlags.EditMask;
				if (this.InnerStyle.HasAttribute("ComboList"))
					flags |= StyleElementFlags.ComboList;
				if (this.InnerStyle.HasAttribute("ImageMap"))
					flags |= StyleElementFlags.ImageMap;
				if (this.InnerStyle.HasAttribute("DataType"))
					flags |= StyleElementFlags.DataType;
				if (this.InnerStyle.HasAttribute("DataMap"))
					flags |= StyleElementFlags.DataMap;
				if (this.InnerStyle.HasAttribute("Editor"))
					flags |= StyleElementFlags.Editor;
				if (this.InnerStyle.HasAttribute("UserData"))
					flags |= StyleElementFlags.UserData;
				if (this.InnerStyle.HasAttribute("BackImage"))
					flags |= StyleElementFlags.BackgroundImage;
				if (this.InnerStyle.HasAttribute("BackImageLayout"))
					flags |= StyleElementFlags.BackgroundImageLayout;

				return flags;
			}
			set
			{
				this.Clear((StyleElementFlags)(~(int)value));
			}
		}

		/// <summary>
		/// Clears the elements of style values specified by the flags.
		/// </summary>
		/// <param name="flags">The StyleElementFlags values that indicate what elements to clear.</param>
		public void Clear(StyleElementFlags flags)
		{
			if (flags == StyleElementFlags.All)
			{
				Clear();
				return;
			}

			if ((flags & StyleElementFlags.Font) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("Font");
			if ((flags & StyleElementFlags.BackColor) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("BackColor");
			if ((flags & StyleElementFlags.ForeColor) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("ForeColor");
			if ((flags & StyleElementFlags.SearchBackColor) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("SearchBackColor");
			if ((flags & StyleElementFlags.Margins) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("Padding");
			if ((flags & StyleElementFlags.Border) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("Border");
			if ((flags & StyleElementFlags.TextEffect) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("TextEffect");
			if ((flags & StyleElementFlags.TextDirection) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("Direction");
			if ((flags & StyleElementFlags.ImageAlign) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("AlignImage");
			if ((flags & StyleElementFlags.ImageSpacing) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("Spacing");
			if ((flags & StyleElementFlags.Trimming) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("Trimming");
			if ((flags & StyleElementFlags.WordWrap) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("Wrap");
			if ((flags & StyleElementFlags.TextAlign) != StyleElementFlags.None)
			{
				this.InnerStyle.RemoveAttribute("AlignHorz");
				this.InnerStyle.RemoveAttribute("AlignVert");
			}
			if ((flags & StyleElementFlags.Display) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("Display");
			if ((flags & StyleElementFlags.Format) != StyleElementFlags.None)
			{
				this.InnerStyle.RemoveAttribute("Format");
                this.InnerStyle.RemoveAttribute("FormatStr");
            }
            if ((flags & StyleElementFlags.EditMask) != StyleElementFlags.None)
                this.InnerStyle.RemoveAttribute("EditMask");
			if ((flags & StyleElementFlags.ComboList) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("ComboList");
			if ((flags & StyleElementFlags.ImageMap) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("ImageMap");
			if ((flags & StyleElementFlags.DataType) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("DataType");
			if ((flags & StyleElementFlags.DataMap) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("DataMap");
			if ((flags & StyleElementFlags.Editor) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("Editor");
			if ((flags & StyleElementFlags.UserData) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("UserData");
			if ((flags & StyleElementFlags.BackgroundImage) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("BackImage");
			if ((flags & StyleElementFlags.BackgroundImageLayout) != StyleElementFlags.None)
				this.InnerStyle.RemoveAttribute("BackImageLayout");
		}

		/// <summary>
		/// Clears all the style elements with attribute values previously set on the CellStyle.
		/// </summary>
		public void Clear()
		{
			// need to clear ALL attributes so that we can clear from here
			this.InnerStyle.Clear(true);
		}

		/// <summary>
		/// Merges non-NULL elements from the specified style into this style.
		/// </summary>
		/// <param name="sourceStyle">A style that contains properties to be applied to this style.</param>
		public void MergeWith(CellStyle sourceStyle)
		{
			this.InnerStyle.CopyAttributesFrom(sourceStyle.InnerStyle, true, false);
		}

		/// <summary>
		/// Builds a string containing the elements defined on this style.
		/// </summary>
		/// <returns>A string that contains style elements.</returns>
		public string BuildString()
		{
			StyleElementFlags styleElements = this.DefinedElements;
			return this.BuildString(styleElements);
		}

		/// <summary>
		/// Builds a string containing the specified elements.
		/// </summary>
		/// <param name="elements">The elements to save.</param>
		/// <returns>A string that contains specified style elements.</returns>
		public string BuildString(StyleElementFlags elements)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			if((elements & StyleElementFlags.Display)!=StyleElementFlags.None)
				sb.AppendFormat(CultureInfo.InvariantCulture, "Display:{0};", Util.Types.ToString(this.Display));
			if ((elements & StyleElementFlags.Format) != StyleElementFlags.None && this.Format.Length > 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "Format:{0};", Types.EncodeCSSValue(this.Format));
            if ((elements & StyleElementFlags.EditMask)!=StyleElementFlags.None && this.EditMask.Length > 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "EditMask:{0};", Types.EncodeCSSValue(this.EditMask));
			if ((elements & StyleElementFlags.ComboList)!=StyleElementFlags.None && this.ComboList.Length > 0)
				sb.AppendFormat(CultureInfo.InvariantCulture, "ComboList:{0};", Types.EncodeCSSValue(this.ComboList));
			if ((elements & StyleElementFlags.DataType)!=StyleElementFlags.None && this.DataType != null)
				sb.AppendFormat(CultureInfo.InvariantCulture, "DataType:{0};", Types.ToString(this.DataType));
			if((elements & StyleElementFlags.Font)!=StyleElementFlags.None && this.ShouldSerializeFont())
				sb.AppendFormat(CultureInfo.InvariantCulture, "Font:{0};", Types.ToString(this.Font));
			if((elements & StyleElementFlags.BackColor)!=StyleElementFlags.None)
				sb.AppendFormat(CultureInfo.InvariantCulture, "BackColor:{0};", Types.ToString(this.BackColor));
			if((elements & StyleElementFlags.ForeColor)!=StyleElementFlags.None)
				sb.AppendFormat(CultureInfo.InvariantCulture, "ForeColor:{0};", Types.ToString(this.ForeColor));
			if((elements & StyleElementFlags.SearchBackColor)!=StyleElementFlags.None)
				sb.AppendFormat(CultureInfo.InvariantCulture, "SearchBackColor:{0};", Types.ToString(this.SearchBackColor));
			if((elements & StyleElementFlags.Margins)!=StyleElementFlags.None)
				sb.AppendFormat(CultureInfo.InvariantCulture, "Margins:{0};", Types.ToString(this.Margins));
			if((elements & StyleElementFlags.TextAlign)!=StyleElementFlags.None)
				sb.AppendFormat(CultureInfo.InvariantCulture, "TextAlign:{0};", Types.ToString(this.TextAlign));
			if((elements & StyleElementFlags.TextEffect)!=StyleElementFlags.None)
				sb.AppendFormat(CultureInfo.InvariantCulture, "TextEffect:{0};", Types.ToString(this.TextEffect));
			if((elements & StyleElementFlags.TextDirection)!=StyleElementFlags.None)
				sb.AppendFormat(CultureInfo.InvariantCulture, "TextDirection:{0};", Types.ToString(this.TextDirection));
			if((elements & StyleElementFlags.ImageAlign)!=StyleElementFlags.None)
				sb.AppendFormat(CultureInfo.InvariantCulture, "ImageAlign:{0};", Types.ToString(this.ImageAlign));
			if((elements & StyleElementFlags.ImageSpacing)!=StyleElementFlags.None)
				sb.AppendFormat(CultureInfo.InvariantCulture, "ImageSpacing:{0};", Types.ToString(this.ImageSpacing));
			if((elements & StyleElementFlags.Trimming)!=StyleElementFlags.None)
				sb.AppendFormat(CultureInfo.InvariantCulture, "Trimming:{0};", Types.ToString(this.Trimming));
			if((elements & StyleElementFlags.WordWrap)!=StyleElementFlags.None)
				sb.AppendFormat(CultureInfo.InvariantCulture, "WordWrap:{0};", Types.ToString(this.WordWrap));
			if((elements & StyleElementFlags.Border)!=StyleElementFlags.None)
			{
				CFG.CellBorder cb = this.Border;
				sb.AppendFormat(CultureInfo.InvariantCulture, "Border:{0},{1},{2},{3};", 
					Types.ToString(cb.Style), cb.Width, Types.ToString(cb.Color), Types.ToString(cb.Direction));
				sb.AppendFormat(CultureInfo.InvariantCulture, "BorderHorz:{0},{1};", cb.HorizontalWidth, Types.ToString(cb.HorizontalColor));
				sb.AppendFormat(CultureInfo.InvariantCulture, "BorderVert:{0},{1};", cb.VerticalWidth, Types.ToString(cb.VerticalColor));
			}
			if ((elements & StyleElementFlags.BackgroundImage) != StyleElementFlags.None && this.BackgroundImage != null)
				sb.AppendFormat(CultureInfo.InvariantCulture, "BackgroundImage:{0};", Types.ToString(this.BackgroundImage));
			if ((elements & StyleElementFlags.BackgroundImageLayout) != StyleElementFlags.None)
				sb.AppendFormat(CultureInfo.InvariantCulture, "BackgroundImageLayout:{0};", Types.ToString(this.BackgroundImageLayout));
			return sb.ToString();
		}

		/// <summary>
		/// Initializes the style with the settings in the given string.
		/// </summary>
		/// <param name="str">String containing settings.</param>
		public bool ParseString(string str)
		{
			if (str != null && str.Length > 0)
			{
				// "Style:{font:8pt Tahoma;color:Fuchsia;background-color:Yellow;background-image:image3.jpg;textalign:general}",
				// "style:font: 8pt Tahoma;align:left;color:blue;background:#FFFFCC",
				//"FONT:10pt TimesNewRoman;TextAlign:GeneralCenter;align:general;BackColor:Gold;Format:'$'#,##0.00;align:right"
				try
				{
					string val;

					// font
					val = Util.Types.GetCSSValue(str, "Font");
					if(val!=null)
						this.Font = (Font)Util.Types.FromString(val, typeof(Font));

					// BackColor
					val = Util.Types.GetCSSValue(str, "BackColor");
					if(val!=null)
						this.BackColor = (Color)Util.Types.FromString(val, typeof(Color));

					// ForeColor
					val = Util.Types.GetCSSValue(str, "ForeColor");
					if(val!=null)
						this.ForeColor = (Color)Util.Types.FromString(val, typeof(Color));

					// SearchBackColor
					val = Util.Types.GetCSSValue(str, "SearchBackColor");
					if(val!=null)
						this.SearchBackColor = (Color)Util.Types.FromString(val, typeof(Color));

					// margins
					val = Util.Types.GetCSSValue(str, "Margins");
					if (val != null)
						this.Margins = (Margins)Util.Types.FromString(val, typeof(Margins));

					// ImageAlign
					val = Util.Types.GetCSSValue(str, "ImageAlign");
					if(val!=null)
						this.ImageAlign = (ImageAlignEnum)Util.Types.FromString(val, typeof(ImageAlignEnum));

					// ImageSpacing
					val = Util.Types.GetCSSValue(str, "ImageSpacing");
					if(val!=null)
						this.ImageSpacing = (int)Util.Types.FromString(val, typeof(int));

					// TextEffect
					val = Util.Types.GetCSSValue(str, "TextEffect");
					if (val != null)
						this.TextEffect = (TextEffectEnum)Util.Types.FromString(val, typeof(TextEffectEnum));

					// TextDirection
					val = Util.Types.GetCSSValue(str, "TextDirection");
					if(val!=null)
						this.TextDirection = (TextDirectionEnum)Util.Types.FromString(val, typeof(TextDirectionEnum));

					// TextAlign
					val = Util.Types.GetCSSValue(str, "TextAlign");
					if(val!=null)
						this.TextAlign = (TextAlignEnum)Util.Types.FromString(val, typeof(TextAlignEnum));

					// Trimming
					val = Util.Types.GetCSSValue(str, "Trimming");
					if (val != null)
						this.Trimming = (StringTrimming)Util.Types.FromString(val, typeof(StringTrimming));

					// WordWrap
					val = Util.Types.GetCSSValue(str, "WordWrap");
					if(val!=null)
						this.WordWrap = (bool)Util.Types.FromString(val, typeof(bool));

					// Border
					val = Util.Types.GetCSSValue(str, "Border");
					if(val!=null)
					{
						string[] ss = val.Split(',');
						string clr = string.Empty; 
						if(ss.Length==4)
							clr = ss[2];
						if(ss.Length==6)
							clr = ss[2] + "," + ss[3] + "," + ss[4];
						if(ss.Length==7)
							clr = ss[2] + "," + ss[3] + "," + ss[4] + "," + ss[5];
						CFG.CellBorder cb = this.Border;
						cb.Style = (BorderStyleEnum)Util.Types.FromString(ss[0], typeof(BorderStyleEnum));
						cb.Width = (int)Util.Types.FromString(ss[1], typeof(int));
						cb.Color = (Color)Util.Types.FromString(clr, typeof(Color));
						cb.Direction = (BorderDirEnum)Util.Types.FromString(ss[ss.Length-1], typeof(BorderDirEnum));

						val = Util.Types.GetCSSValue(str, "BorderHorz");
						if(val!=null)
						{
							ss = val.Split(',');
							cb.HorizontalWidth = (int)Util.Types.FromString(ss[0], typeof(int));
							clr = string.Empty; 
							if(ss.Length==2)
								clr = ss[1];
							if(ss.Length==4)
								clr = ss[1] + "," + ss[2] + "," + ss[3];
							if(ss.Length==5)
								clr = ss[1] + "," + ss[2] + "," + ss[3] + "," + ss[4];
							cb.HorizontalColor = (Color)Util.Types.FromString(clr, typeof(Color));
						}

						val = Util.Types.GetCSSValue(str, "BorderVert");
						if(val!=null)
						{
							ss = val.Split(',');
							cb.VerticalWidth = (int)Util.Types.FromString(ss[0], typeof(int));
							clr = string.Empty; 
							if(ss.Length==2)
								clr = ss[1];
							if(ss.Length==4)
								clr = ss[1] + "," + ss[2] + "," + ss[3];
							if(ss.Length==5)
								clr = ss[1] + "," + ss[2] + "," + ss[3] + "," + ss[4];
							cb.VerticalColor = (Color)Util.Types.FromString(clr, typeof(Color));
						}
					}

					// style
					val = Util.Types.GetCSSValue(str, "Display");
					if(val!=null)
						this.Display = (DisplayEnum)Util.Types.FromString(val, typeof(DisplayEnum));

					// Format
					val = Util.Types.GetCSSValue(str, "Format");
					if(val!=null)
						this.Format = val;

                    // EditMask
                    val = Util.Types.GetCSSValue(str, "EditMask");
					if(val!=null)
						this.EditMask = val;

					val = Util.Types.GetCSSValue(str, "ComboList");
					if(val!=null)
						this.ComboList = val;

					val = Util.Types.GetCSSValue(str, "DataType");
					if(val!=null)
						this.DataType = (Type)Util.Types.FromString(val, typeof(Type));

					// BackgroundImage
					val = Util.Types.GetCSSValue(str, "BackgroundImage");
					if (val != null)
						this.BackgroundImage = (Image)Util.Types.FromString(val, typeof(Image));

					// BackgroundImageLayout
					val = Util.Types.GetCSSValue(str, "BackgroundImageLayout");
					if (val != null)
						this.BackgroundImageLayout = (ImageAlignEnum)Util.Types.FromString(val, typeof(ImageAlignEnum));
				}
				catch (Exception)
				{
					return false;
				}
			}
			return true;
		}
		private void SetColor(string att, Color c)
		{
			if(c.Equals(SystemColors.Control))
				c = GetNearestColor(c);
			var b = c.IsSystemColor ? SystemBrushes.FromSystemColor(c) : new SolidBrush(c);
			this.InnerStyle.SetAttribute(att, b, true);
		}

		private Color GetColor(string sAtt)
		{
			Color c = ((SolidBrush)this.InnerStyle.GetAttribute(sAtt)).Color;
			if (c == GetNearestColor(SystemColors.Control))
				c = SystemColors.Control;
			return c;
		}
		private Color GetNearestColor(Color cl)
		{
			if (cl.A == 255)
				return cl;
			var perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			perm.Assert();
			using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
				return graphics.GetNearestColor(cl);
		}

		// this is for CellStyle render methods below
		/// <summary>
		/// Displays the style with given text in the specified rectangle using the specified graphics.
		/// </summary>
		/// <param name="g">A Graphics used to display the style.</param>
		/// <param name="rc">A Rectangle used to display the style.</param>
		/// <param name="str">A String that contains cell text.</param>
		/// <param name="img">An Image to display.</param>
		/// <param name="flags">Additional draw parameters.</param>
		public void Render(Graphics g, Rectangle rc, string str, Image img, DrawCellFlags flags, DrawColorMode colorMode = DrawColorMode.Color)
		{
			this.InnerStyle.DrawStyledContent(g, rc, str, img, (OptionFlags)flags, colorMode, null);
		}

		/// <summary>
		/// Displays the style with given text in the specified rectangle using the specified graphics.
		/// </summary>
		/// <param name="g">A Graphics used to display the style.</param>
		/// <param name="rc">A Rectangle used to display the style.</param>
		/// <param name="str">A String that contains cell text.</param>
		/// <param name="img">An Image to display.</param>
		public void Render(Graphics g, Rectangle rc, string str, Image img, DrawColorMode colorMode = DrawColorMode.Color)
		{
			this.InnerStyle.DrawStyledContent(g, rc, str, img, OptionFlags.All, colorMode, null);
		}

		/// <summary>
		/// Displays the style with given text in the specified rectangle using the specified graphics.
		/// </summary>
		/// <param name="g">A Graphics used to display the style.</param>
		/// <param name="rc">A Rectangle used to display the style.</param>
		/// <param name="str">A String that contains cell text.</param>
		public void Render(Graphics g, Rectangle rc, string str, DrawColorMode colorMode = DrawColorMode.Color)
		{
			this.InnerStyle.DrawStyledContent(g, rc, str, null, OptionFlags.All, colorMode, null);
		}

		/// <summary>
		/// Displays the style with given image in the specified rectangle using the specified graphics.
		/// </summary>
		/// <param name="g">A Graphics used to display the style.</param>
		/// <param name="rc">A Rectangle used to display the style.</param>
		/// <param name="img">An Image to display.</param>
		public void Render(Graphics g, Rectangle rc, Image img, DrawColorMode colorMode = DrawColorMode.Color)
		{
			this.InnerStyle.DrawStyledContent(g, rc, null, img, OptionFlags.All, colorMode, null);
		}

		/// <summary>
		/// Gets the StringFormat object used to draw the string.
		/// </summary>
		[Browsable(false)]
		public StringFormat StringFormat
		{
			get { return this.InnerStyle.GetStringFormat(); }
		}
		/// <summary>
		/// Gets the rectangle for the content, considering this style's border
		/// and padding.
		/// </summary>
		/// <param name="rc">Rectangle with the outer limits.</param>
		/// <returns>Rectangle with the content area.</returns>
		public Rectangle GetContentRectangle(Rectangle rc)
		{
			return this.InnerStyle.GetBounds(rc);
		}

		/// <summary>
		/// Gets the rectangle that would be used to draw text with this style in
		/// a given cell, considering this style's border and padding.
		/// </summary>
		/// <param name="rc">Base rectangle.</param>
		/// <param name="img">Image associated with the cell (optional).</param>
		/// <param name="checkImage">Checkbox image (optional)</param>
		/// <returns>Text rectangle.</returns>
		public Rectangle GetTextRectangle(Rectangle rc, Image img, Image checkImage = null)
		{
			// consider border
			rc = this.GetContentRectangle(rc);

			// consider padding
			Margins margins = (Margins)this.InnerStyle.GetAttribute("Padding");
			rc = StyleContext.InnerRect(rc, margins, this.InnerStyle.GetContext().m_rtl);

			return this.InnerStyle.GetFittedBounds(rc, img, checkImage);
		}

		/// <summary>
		/// Gets the rectangle that would be used to draw an image or check box
		/// with this style in a given cell, considering this style's border.
		/// </summary>
		/// <param name="rc">Base rectangle.</param>
		/// <param name="img">Image associated with the cell (optional).</param>
		/// <param name="checkImage">Checkbox image (optional)</param>
		/// <returns>Image or check box rectangle.</returns>
		public Rectangle GetImageRectangle(Rectangle rc, Image img, Image checkImage = null)
		{
			// consider border
			rc = this.GetContentRectangle(rc);

			return this.InnerStyle.GetContentBounds(rc, img, checkImage);
		}

		#region ** conversion

		internal ContentAlignment GetContentAlignment(Control flex, string datatype)
		{
			switch (this.TextAlign)
			{
				case TextAlignEnum.CenterBottom:
					return ContentAlignment.BottomCenter;
				case TextAlignEnum.CenterCenter:
					return ContentAlignment.MiddleCenter;
				case TextAlignEnum.CenterTop:
					return ContentAlignment.TopCenter;
				case TextAlignEnum.LeftBottom:
					return ContentAlignment.BottomLeft;
				case TextAlignEnum.LeftCenter:
					return ContentAlignment.MiddleLeft;
				case TextAlignEnum.LeftTop:
					return ContentAlignment.TopLeft;
				case TextAlignEnum.RightBottom:
					return ContentAlignment.BottomRight;
				case TextAlignEnum.RightCenter:
					return ContentAlignment.MiddleRight;
				case TextAlignEnum.RightTop:
					return ContentAlignment.TopRight;
				case TextAlignEnum.GeneralTop:
				case TextAlignEnum.GeneralCenter:
				case TextAlignEnum.GeneralBottom:
					bool bNum = Types.IsNumeric(this.DataType) || Types.IsNumeric(datatype);
					bool right = (flex.RightToLeft == RightToLeft.Yes);
					switch (this.TextAlign)
					{
						case TextAlignEnum.GeneralBottom:
							if (right == false)
								return (bNum ? ContentAlignment.BottomRight : ContentAlignment.BottomLeft);
							else
								return (ContentAlignment.BottomLeft);
						case TextAlignEnum.GeneralCenter:
							if (right == false)
								return (bNum ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft);
							else
								return (ContentAlignment.MiddleLeft);
						case TextAlignEnum.GeneralTop:
							if (right == false)
								return (bNum ? ContentAlignment.TopRight : ContentAlignment.TopLeft);
							else
								return (ContentAlignment.TopLeft);
					}
					break;
			}
			return ContentAlignment.TopLeft;
		}

		private struct TextAlignMapping
		{
			internal TextAlignEnum TextAlign2;
			internal ViewMode HorzAlign;
			internal ScrollMode VertAlign;
			internal TextAlignMapping(TextAlignEnum val, ViewMode horz, ScrollMode vert)
			{
				TextAlign2 = val;
				HorzAlign = horz;
				VertAlign = vert;
			}
		}
		private static TextAlignMapping[] _al =
        {
            new TextAlignMapping(TextAlignEnum.LeftTop, ViewMode.Tree, ScrollMode.Pixel),
            new TextAlignMapping(TextAlignEnum.LeftCenter, ViewMode.Tree, ScrollMode.Line),
            new TextAlignMapping(TextAlignEnum.LeftBottom, ViewMode.Tree, ScrollMode.Page),
            new TextAlignMapping(TextAlignEnum.CenterTop, ViewMode.Outline, ScrollMode.Pixel),
            new TextAlignMapping(TextAlignEnum.CenterCenter, ViewMode.Outline, ScrollMode.Line),
            new TextAlignMapping(TextAlignEnum.CenterBottom, ViewMode.Outline, ScrollMode.Page),
            new TextAlignMapping(TextAlignEnum.RightTop, ViewMode.Preview, ScrollMode.Pixel),
            new TextAlignMapping(TextAlignEnum.RightCenter, ViewMode.Preview, ScrollMode.Line),
            new TextAlignMapping(TextAlignEnum.RightBottom, ViewMode.Preview, ScrollMode.Page),
            new TextAlignMapping(TextAlignEnum.GeneralTop, ViewMode.Grid, ScrollMode.Pixel),
            new TextAlignMapping(TextAlignEnum.GeneralCenter, ViewMode.Grid, ScrollMode.Line),
            new TextAlignMapping(TextAlignEnum.GeneralBottom, ViewMode.Grid, ScrollMode.Page)
        };

		internal Brush BackBrush
		{
			get 
			{
				return this.InnerStyle.GetAttribute("BackColor") as Brush;
			}
		}

		#endregion

		internal Brush BorderBrush
		{
			get 
			{
				BorderAttribute border = (BorderAttribute)this.InnerStyle.GetAttribute("Border"); 
				return border.BorderBrush;
			}
		}

		/// <summary>
		/// Gets the style underlying this CellStyle.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Style Style
		{
			get 
			{
				return this.InnerStyle;
			}
		}

        /// <summary>
        /// Determines whether the specified Object is equal to the current CellStyle. 
        /// </summary>
        /// <param name="o">The Object to compare with the current CellStyle.</param>
        /// <returns>
        /// true if the specified Object is equal to the current CellStyle; otherwise, false.
        /// </returns>
        public override bool Equals(object o)
		{
			CellStyle s = o as CellStyle;
			if(s != null && s.InnerStyle == this.InnerStyle)
				return true;
			return false;
		}

		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		/// <returns>A hash code for the current CellStyle.</returns>
		public override int GetHashCode()
		{
			return this.InnerStyle.GetHashCode();
		}
	}
}
