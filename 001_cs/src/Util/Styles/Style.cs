using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.FlexGrid.Util.Styles
{
	/// <summary>
	/// Internal class for setting and getting attributes of style elements.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public partial class Style
	{
		#region Fields

		private StyleContext context;
		private string name;
		private Style parent;
		private Hashtable attributes;
		private bool isSuspended = false;

		private Style original;
		#endregion

		#region Constructors - private
		internal Style(string name)
		{
			ValidateName(name);
			ValidateUniqueName(Context, name);
			Name = name;
		}

		private Style(StyleContext context, Style parent, Hashtable attributes = null)
		{
			ValidateContext(context);
			ValidateParent(context, parent);
			Initialize(context, parent);
			if (attributes != null)
			{
				this.attributes = attributes;
			}
		}
		#endregion

		#region Properties - private
		private StyleContext Context
		{
			get
			{
				return original == null ? context : original.Context;
			}
			set
			{
				if (original == null) context = value;
				else original.Context = value;
			}
		}

		private string Name
		{
			get
			{
				return original == null ? name : original.Name;
			}
			set
			{
				if (original == null) name = value;
				else original.name = value;
			}
		}

		private Hashtable Attributes
		{
			get
			{
				return original == null ? attributes : original.Attributes;
			}
		}

		#endregion Properties - private

		/// <summary>
		/// Internal constructor.
		/// </summary>
		internal Style(StyleContext context, string name, Style parent)
		{
			ValidateContext(context);
			ValidateName(name);
			ValidateUniqueName(context, name);
			ValidateParent(context, parent);
			Initialize(context, parent);
			Name = name;
		}

		private void Initialize(StyleContext context, Style parent)
		{
			Context = context;
			this.parent = parent;
			attributes = new Hashtable();
		}

		private void ValidateContext(StyleContext context)
		{
			if (context == null)
			{
				throw new ArgumentException("Invalid style context (null).");
			}
		}

		private void ValidateName(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentException("Invalid style name (null or empty).");
			}
		}

		private void ValidateUniqueName(StyleContext context, string name)
		{
			if (context != null && context.m_p(name))
				throw new ArgumentException("Style is already defined.", name);
		}

		private void ValidateParent(StyleContext context, Style parent)
		{
			if (parent != null && parent.GetContext() != context)
			{
				throw new ArgumentException("Invalid parent style (null or different context).");
			}
		}

		/// <summary>
		/// Returns a system-assigned number that uniquely identifies this style object.
		/// </summary>
		/// <returns>A system-assigned number that uniquely identifies this style object.</returns>
		public override int GetHashCode()
		{
			return original == null ? base.GetHashCode() : original.GetHashCode();
		}

		/// <summary>
		/// Creates a clone of this style object.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Style DeepClone(bool notify = true)
		{
			Style style = new Style(
				this.Context,
				this.parent);
			style.CopyAttributesFrom(this, notify, false);
			return style;
		}

		/// <summary>
		/// Return a hashtable of style attributes.
		/// </summary>
		/// <returns>The style attributes hashtable</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Hashtable GetAttributeHashTable()
		{
			return Attributes;
		}

		/// <summary>
		/// Return the style context.
		/// </summary>
		/// <returns>The style context</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public StyleContext GetContext()
		{
			return Context;
		}

		internal void AttachToContext(StyleContext context)
		{
			ValidateContext(context);
			ValidateUniqueName(context, this.Name);
			ValidateParent(context, this.parent);
			Context = context;
			Initialize(Context, this.parent);
		}

		/// <summary>
		/// Return the name of this style.
		/// </summary>
		/// <returns>The style name</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetName()
		{
			return Name;
		}

		/// <summary>
		/// Return the parent of this style.
		/// </summary>
		/// <returns>The parent style</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Style GetParent()
		{
			return parent;
		}

		internal bool TryRename(string newName)
		{
			bool renamed = Context.m_k(this, newName);
			if (renamed)
			{
				Name = newName;
			}
			return renamed;
		}

		// construct a proxy for an existing attribute map and parent
		internal Style(Style original, Style parent)
		{
			this.original = original;
			this.parent = parent;
		}

		/// <summary>
		/// Sets the parent of this style.
		/// </summary>
		/// <param name="parent">The new parent</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Style SetParent(Style parent, bool notify)
		{
			if (IsValidParent(parent))
			{
				this.parent = parent;
			}
			if (notify)
			{
				Context.m_g(this);
			}
			return this;
		}

		internal Style SetParentAndNotify(Style parent)
		{
			return SetParent(parent, true);
		}

		internal Style CloneShallow()
		{
			return new Style(
				this.Context,
				this.parent,
				this.Attributes);
		}

		internal bool IsValidParent(Style candidate)
		{
			if (candidate == null) return true;
			Style current = candidate;
			while (current != null)
			{
				if (current == this)
				{
					return false;
				}
				current = current.GetParent();
			}
			return true;
		}

		/// <summary>
		/// Sets an attribute for this style. At render time, the attribute
		/// will override the corresponding attribute of the parent style.
		/// </summary>
		/// <param name="name">The name identifying the attribute</param>
		/// <param name="attVal">The attribute value</param>
		public void SetAttribute(string name, object attVal, bool notify = true)
		{
			if (Context.m_n() == this && !Attributes.Contains(name))
			{
				Attributes.Add(name, attVal);
				Context.m_g(this);
				return;
			}

			if (object.Equals(attVal, Attributes[name]))
			{
				return;
			}
			// found an actual change to attribute, now override
			Attributes[name] = attVal;

			if (notify)
			{
				Context.m_g(this);
			}
		}

		/// <summary>
		/// Returns an attribute of this style. Return the attribute defined
		/// by this style, or, if not defined here, return the parent's 
		/// attribute. When there are multiple ancestors, styles at nearer
		/// removes override items at the farther parents.
		/// </summary>
		/// <param name="name">The name identifying the attribute</param>
		/// <returns>The attribute value</returns>
		public object GetAttribute(string name)
		{
			object obj = Attributes[name];
			if (obj != null)
			{
				return obj;
			}
			else if (this.parent != null)
			{
				return this.parent.GetAttribute(name);
			}
			else if (name == "Font" && !Context.c.HasAttribute("Font"))
			{
				return Context.p_b;
			}
			else
			{
				return Context.c.p_b[name];
			}
		}

		/// <summary>
		/// Determines whether attribute is defined in this style
		/// </summary>
		/// <param name="name">The name identifying the attribute</param>
		public bool HasAttribute(string name)
		{
			return Attributes.Contains(name);
		}

		internal bool HasInheritedAttribute(string name, bool includeInherited)
		{
			if (Attributes.Contains(name))
			{
				return true;
			}
			else if (includeInherited && this.parent != null)
			{
				return this.parent.HasInheritedAttribute(name, true);
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Removes the specified style attribute.
		/// </summary>
		/// <param name="name">The attribute name.</param>
		internal void RemoveAttribute(string name)
		{
			Attributes.Remove(name);
			Context.m_g(this);
		}

		/// <summary>
		/// Removes all style attributes.
		/// </summary>
		public void Clear(bool notify = true)
		{
			Attributes.Clear();
			if (notify)
			{
				Context.m_g(this);
			}
		}

		/// <summary>
		/// Return true if this style has no local attributes
		/// </summary>
		internal bool IsEmpty()
		{
			return Attributes.Count == 0;
		}

		/// <summary>
		/// Return the collection of attribute names
		/// </summary>
		internal ICollection GetAttributeNames()
		{
			return Attributes.Keys;
		}

		/// <summary>
		/// Copy attributes from another style.
		/// </summary>
		/// <param name="other">The style to copy attributes from</param>
		/// <param name="notify">True if the context should be notified after merge.</param>
		internal void CopyAttributesFrom(Style other, bool notify = true, bool deepClone = false)
		{
			foreach (object key in other.Attributes.Keys)
			{
				object value = other.Attributes[key];

				if (deepClone)
				{
					Margins margins = value as Margins;
					if (margins != null)
					{
						value = (Margins)margins.Clone();
					}
				}

				Attributes[key] = value;
			}

			if (notify)
			{
				Context.m_g(this);
			}
		}

		internal void DrawContent(Graphics gr, Rectangle rc, string str, IList<CharacterRange> ranges,
			Image img, OptionFlags flags, Sparkline sl, bool inRow = false, DrawColorMode cMode = DrawColorMode.Color, Image pImg = null)
		{
			Context.m_s(this,
				gr, rc, str, ranges,
				img, flags, sl, inRow, cMode, pImg
				);
		}

		/// <summary>
		/// Draws the content described by the parameters.
		/// </summary>
		internal void DrawStyledContent(Graphics gr, Rectangle rc, string str, Image img, OptionFlags flags, DrawColorMode cMode = DrawColorMode.Color, Image pImg = null)
		{
			DrawContent(gr, rc, str, null,
				img, flags, null, false, cMode, pImg);
		}

		internal void DrawImageContent(Graphics gr, Rectangle rc, string str, Image img, DrawColorMode cMode = DrawColorMode.Color, Image pImg = null)
		{
			DrawContent(gr, rc, str, null,
				img, OptionFlags.All, null, false, cMode, pImg);
		}

		internal void DrawTextContent(Graphics gr, Rectangle rc, string str, DrawColorMode cMode = DrawColorMode.Color, Image pImg = null)
		{
			DrawContent(gr, rc, str, null,
				null, OptionFlags.All, null, false, cMode, pImg);
		}

		internal void DrawImageOnly(Graphics gr, Rectangle rc, Image img, DrawColorMode cMode = DrawColorMode.Color, Image pImg = null)
		{
			DrawContent(gr, rc, null, null,
				img, OptionFlags.All, null, false, cMode, pImg);
		}

		/// <summary>
		/// Draws the content described by the parameters:
		/// </summary>
		/// <param name="gr">graphics object</param>
		/// <param name="rc">measuring rectangle</param>
		/// <param name="str">string</param>
		internal void PaintCell(Graphics gr, Rectangle rc, string str, Image img)
		{
			Context.m_ae(this, gr, rc, str, null, img, DrawColorMode.Color, null);
		}

		internal int MeasureWrapped(Graphics gr, bool wordWrap, string str, Image img)
		{
			return Context.m_t(this, gr, wordWrap, str, img);
		}

		internal int MeasureText(Graphics gr, string value, Image img)
		{
			return Context.m_t(this, gr, false, value, img);
		}

		internal int MeasureTextOnly(Graphics gr, string value)
		{
			return Context.m_t(this, gr, false, value, null);
		}

		internal int MeasureImage(Graphics gr, Image img)
		{
			return Context.m_t(this, gr, false, null, img);
		}

		internal int MeasureLines(Graphics gr, int width, string str, Image img,
			bool wordWrap, out int split)
		{
			return Context.m_v(this, gr, width, str, img, wordWrap, out split);
		}

		internal int MeasureWithWidth(Graphics gr, int width, string str, Image img)
		{
			return Context.m_u(this, gr, width, str, img);
		}

		internal int MeasureTextWidth(Graphics gr, int width, string str)
		{
			return Context.m_u(this, gr, width, str, null);
		}

		internal int MeasureImageWidth(Graphics gr, int width, Image img)
		{
			return Context.m_u(this, gr, width, null, img);
		}

		internal Rectangle GetBounds(Rectangle rc)
		{
			return Context.m_w(this, rc);
		}

		internal Rectangle GetContentBounds(Rectangle rc, Image img, Image img2 = null)
		{
			return Context.m_ai(this, rc, img, img2);
		}

		internal Rectangle GetFittedBounds(Rectangle rc, Image img, Image img2 = null)
		{
			return CellLayout.m_c(this, rc, img, Context.p_c, img2);
		}

		internal StringFormat GetStringFormat()
		{
			Context.m_am(this, string.Empty, false);
			return Context.e;
		}

		internal static bool AreFontsEqual(Font a, Font b)
		{
			return object.Equals(a, b);
		}

		internal bool IsSuspended
		{
			get { return isSuspended; }
			set { isSuspended = value; }
		}
	}

}
