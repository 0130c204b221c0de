using C1.Win.FlexGrid.Util.Styles;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.FlexGrid.Localization;
using C1.Design;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Represents either a row or a column in a <see cref="C1FlexGridBase"/> control.
    /// </summary>
    /// <remarks>
    /// <para>These are the common properties of both <see cref="Row"/> and <see cref="Column"/> objects.</para>
    /// </remarks>
    public abstract class RowCol
    {
        #region フィールド
        internal int Size;			// horizontal/vertical size
        internal int Position;			// top/left position
        internal int DataOrdinal;		// index in the data source
        internal ChangeFlags flags;		// bit flags
        internal RowColCollection parent;		// owner collection
        internal Style style;	// user's settings style
        internal Style fixedStyle;	// fixed cells style
        internal object userData;			// userdata
        #endregion

        /// <summary>
        /// Called by <see cref="RowCollection"/> to push changes to the grid when the state of a row does not
        /// affect the whole grid.
        /// </summary>
        public abstract void Invalidate();

        /// <summary>
        /// Row/col constructor. Developers should not create <see cref="RowCol"/> objects directly.
        /// </summary>
        protected RowCol()
        {
            Size = -1;
        }

        #region customized properties
        [C1Category("Layout")]
        [C1Description("RC.Visible", "Gets or sets whether this row or column is visible.")]
        [DefaultValue(true)]
        public virtual bool Visible
        {
            get { return (flags & ChangeFlags.Layout) == 0; }
            set
            {
                if (SetFlag(ChangeFlags.Layout, !value))
                {
                    NotifyParentChanged();
                    NotifyChange(GridChangedTypeEnum.GridChanged);
                }
            }
        }

        /// <summary>
        /// Gets whether the user has collapsed the row (nodes).
        /// </summary>
        /// <remarks>
        /// You may use this property in combination with the <see cref="Visible"/> property. Row is visible 
        /// if the <see cref="Visible"/> property is <b>true</b> and the <see cref="IsCollapsed"/> property is <b>false</b>.
        /// </remarks>
        [Browsable(false)]
        public bool IsCollapsed
        {
            get { return (flags & ChangeFlags.Grouping) != 0; }
        }

        /// <summary>
        /// Gets whether the row (node) is visible for the grid (<see cref="Visible"/> and not collapsed).
        /// </summary>
        [Browsable(false)]
        public bool IsVisible
        {
            get { return Visible && !IsCollapsed; }
        }

		[Browsable(false), DefaultValue(false)]
		public virtual bool Selected
		{
			get { return ((flags & ChangeFlags.Data) != 0); }
			set
			{
				if (SetFlag(ChangeFlags.Data, value))
					Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the user data associated with the row or column.
		/// </summary>
		/// <remarks>
		/// This field is not used by the grid, so you can store extra information on behalf of your application.
		/// For example, you could store row ID, invoice number, etc. Another popular use of this field is to
		/// store a reference to an object that is loaded in a row.
		/// </remarks>
		[Browsable(false)]
		public virtual object UserData
		{
			get { return userData; }
			set { userData = value; }
		}

		/// <summary>
		/// Gets or sets whether rows can be dragged.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RC.AllowDragging", "Gets or sets whether the user can drag this row or column with the mouse.")]
		[DefaultValue(true)]
		public virtual bool AllowDragging
		{
			get { return ((flags & ChangeFlags.Style) == 0); }
			set
			{
				SetFlag(ChangeFlags.Style, !value);
			}
		}

		/// <summary>
		/// Gets or sets whether rows can be resized.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RC.AllowResizing", "Gets or sets whether the user can resize this row or column with the mouse.")]
		[DefaultValue(true)]
		public virtual bool AllowResizing
		{
			get { return ((flags & ChangeFlags.Position) == 0); }
			set { SetFlag(ChangeFlags.Position, !value); }
		}

		/// <summary>
		/// Gets or sets whether cells on the row (or column) can be merged.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RC.AllowMerging", "Specifies whether adjacent cells with similar contents will be merged.")]
		[DefaultValue(false)]
		public virtual bool AllowMerging
		{
			get { return ((flags & ChangeFlags.Selection) != 0); }
			set
			{
				if (SetFlag(ChangeFlags.Selection, value)) // repaint whole grid:
					NotifyChange(GridChangedTypeEnum.RepaintGrid);
			}
		}

		/// <summary>
		/// Gets or sets whether the cells in this row (or column) can be edited by user.
		/// </summary>
		/// <remarks>Use <see cref="C1FlexGridBase.AllowEditing"/> property if you need to prevent editing of 
		/// the whole grid control.</remarks>
		[C1Category("Behavior")]
		[C1Description("RC.AllowEditing", "Gets or sets whether cells on this row or column can be edited by the user.")]
		[DefaultValue(true)]
		public virtual bool AllowEditing
		{
			get { return ((flags & ChangeFlags.Visibility) == 0); }
			set
			{
				if (SetFlag(ChangeFlags.Visibility, !value))
					Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the type of data stored in the row/col.
		/// </summary>
		[C1Category("Layout")]
		[C1Description("RC.DataType", "Gets or sets the type of object stored in this row or column.")]
		[RefreshProperties(RefreshProperties.Repaint),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(null)]
		[TypeConverter(typeof(GridDataTypeConverter))]
		public virtual Type DataType
		{
			get
			{
				return StyleDisplay.DataType;
			}
			set
			{
				StyleNew.DataType = value;
                if (parent != null && parent.IsLayoutSuspended)
                    return;
				ApplyDefaultAlignment(value);
				if (value == typeof(DateTime) || value == typeof(DateTime?))
					Format = "d";
				else if (Format == "d")
					Format = null;
			}
		}

		internal bool HasValueDataType()
		{
			Type type = DataType;
			if (type == null)
				return false;
			return type.IsValueType;
		}

		/// <summary>
		/// Gets or sets format used to display values.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RC.Format", "Gets or sets the format used to display values in this row or column.")]
		[Editor(typeof(C1FormatStringUITypeEditor), typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(null)]
		public string Format
		{
			get { return StyleDisplay.Format; }
			set { StyleNew.Format = value; }
		}

		/// <summary>
		/// Gets or sets a string containing the edit mask to be used when editing entries in this column.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RC.EditMask", "Gets or sets the edit mask to be used when editing entries in this row or column.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(null),
		Editor(typeof(InputMaskNoPromptEditor), typeof(UITypeEditor))]
		public string EditMask
		{
			get { return StyleDisplay.EditMask; }
			set { StyleNew.EditMask = value; }
		}

		/// <summary>
		/// Gets the index of the row or column within the <see cref="C1FlexGridBase"/>'s row/column collection.
		/// </summary>
		[Browsable(false)]
		public virtual int Index
		{
			get { return (parent == null) ? -1 : parent.ItemList.IndexOf(this); }
		}

		#region style properties

		/// <summary>
		/// Gets or sets object's scrollable cells style.
		/// </summary>
		[Browsable(false)]
		public virtual CellStyle Style
		{
			get { return (style == null) ? null : new CellStyle(style); }
			set
			{
				Style newStyle = (value == null) ? null : value.InnerStyle;
				if (newStyle == style)
					return;

				style = newStyle;
				NotifyChange(GridChangedTypeEnum.StyleApplied);
				Invalidate();
			}
		}

		/// <summary>
		/// Gets the object's <see cref="CellStyle"/>, creating it if necessary.
		/// </summary>
		[Browsable(false)]
		public virtual CellStyle StyleNew
		{
			get
			{
				if (style == null)
					if (parent != null)
						style = parent.GetDefaultStyle();
				return (style != null) ? new CellStyle(style) : null;
			}
		}

		/// <summary>
		/// Gets the <see cref="CellStyle"/> object being used to display normal cells.
		/// </summary>
		[Browsable(false)]
		public virtual CellStyle StyleDisplay
		{
			get
			{
				Style displayStyle = this.style;
				if (displayStyle == null && parent != null)
				{
					displayStyle = parent.GetCellStyle(CellStyleEnum.Normal);
					// frozen
					int index = Index;
					if (index < parent.Fixed)
						displayStyle = parent.GetCellStyle(CellStyleEnum.Fixed);
					else if (index < parent.Fixed + parent.Frozen)
					{
						if ((index - parent.Fixed) % 2 == 0)
							displayStyle = parent.GetCellStyle(CellStyleEnum.FrozenAlternate);
						else
							displayStyle = parent.GetCellStyle(CellStyleEnum.Frozen);
					}
					else if ((parent is RowCollection) &&
						(index - parent.Fixed) % 2 == 0)
						displayStyle = parent.GetCellStyle(CellStyleEnum.Alternate);
				}
				return (displayStyle != null) ? new CellStyle(displayStyle) : null;
			}
		}

		/// <summary>
		/// Gets or sets the object's Fixed <see cref="CellStyle"/>.
		/// </summary>
		[Browsable(false)]
		public virtual CellStyle StyleFixed
		{
			get { return (fixedStyle == null) ? null : new CellStyle(fixedStyle); }
			set
			{
				Style newStyle = (value == null) ? null : value.InnerStyle;
				if (newStyle == fixedStyle)
					return;

				fixedStyle = newStyle;
				NotifyChange(GridChangedTypeEnum.StyleApplied);
				Invalidate();
			}
		}

		/// <summary>
		/// Gets the object's Fixed <see cref="CellStyle"/>, creating it if necessary.
		/// </summary>
		[Browsable(false)]
		public virtual CellStyle StyleFixedNew
		{
			get
			{
				if (fixedStyle == null)
                    if (parent != null)
						fixedStyle = parent.GetDefaultStyle();
				return (fixedStyle != null) ? new CellStyle(fixedStyle) : null;
			}
		}

		/// <summary>
		/// Gets the Fixed <see cref="CellStyle"/> being used to display Fixed cells.
		/// </summary>
		[Browsable(false)]
		public virtual CellStyle StyleFixedDisplay
		{
			get
			{
				Style displayStyle = fixedStyle;
				if (displayStyle == null && parent != null)
					displayStyle = parent.GetCellStyle(CellStyleEnum.Fixed);
				return (displayStyle != null) ? new CellStyle(displayStyle) : null;
			}
		}

		#endregion end style properties

		#region delegate some style properties for convenience

		/// <summary>
		/// Gets or sets how the text should be aligned within a cell.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RC.TextAlign", "Gets or sets the alignment for text in this row or column.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(TextAlignEnum.GeneralCenter)]
		public TextAlignEnum TextAlign
		{
			get { return StyleDisplay.TextAlign; }
			set { StyleNew.TextAlign = value; }
		}

		/// <summary>
		/// Gets or sets how text should be aligned within a Fixed cell.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RC.TextAlignFixed", "Gets or sets the alignment for text in fixed cells in this row or column.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(TextAlignEnum.GeneralCenter)]
		public TextAlignEnum TextAlignFixed
		{
			get { return StyleFixedDisplay.TextAlign; }
			set { StyleFixedNew.TextAlign = value; }
		}

		/// <summary>
		/// Gets or sets the alignment of an image within the cell.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RC.ImageAlign", "Gets or sets the alignment for images in this row or column.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(ImageAlignEnum.LeftCenter)]
		public ImageAlignEnum ImageAlign
		{
			get { return StyleDisplay.ImageAlign; }
			set { StyleNew.ImageAlign = value; }
		}

		/// <summary>
		/// Gets or sets the alignment of an image within the fixed cell.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RC.ImageAlignFixed", "Gets or sets the alignment for images in fixed cells in this row or column.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(ImageAlignEnum.LeftCenter)]
		public ImageAlignEnum ImageAlignFixed
		{
			get { return StyleFixedDisplay.ImageAlign; }
			set { StyleFixedNew.ImageAlign = value; }
		}

		/// <summary>
		/// Gets or sets a collection of image objects; pointed to by a cell value, keyed by a string.
		/// </summary>
		[Browsable(false)]
		public System.Collections.IDictionary ImageMap
		{
			get { return StyleDisplay.ImageMap; }
			set { StyleNew.ImageMap = value; }
		}

		/// <summary>
		/// Gets or sets whether to display image and text (both image and text).
		/// </summary>
		[Browsable(false)]
		public bool ImageAndText
		{
			get { return StyleDisplay.Display != DisplayEnum.ImageOnly; }
			set { StyleNew.Display = value ? DisplayEnum.ImageAndText : DisplayEnum.ImageOnly; }
		}

		/// <summary>
		/// Gets or sets a collection of user settings and displayed values used in cells of this column.
		/// </summary>
		[Browsable(false)]
		public System.Collections.IDictionary DataMap
		{
			get { return StyleDisplay.DataMap; }
			set
			{
				StyleNew.DataMap = value;
				if (value != null)
				{
                    Type type = DataType;
					foreach (object obj in value.Values)
					{
						if (obj != null)
						{
							type = obj.GetType();
							break;
						}
					}
					ApplyDefaultAlignment(type);
				}
				else
				{
					ApplyDefaultAlignment(DataType);
				}
			}
		}

		/// <summary>
		/// Gets or sets a pipe delimited list of items to appear in the drop-down editor when users click on a cell.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("RC.ComboList", "Gets or sets a pipe-delimited list of items used in the list editor for this row or column.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(null)]
		public string ComboList
		{
			get { return StyleDisplay.ComboList; }
			set { StyleNew.ComboList = value; }
		}

		/// <summary>
		/// Gets or sets the editor used to edit cells on this column.
		/// </summary>
		/// <remarks>
		/// Setting this property clears <see cref="EditorName"/>.
		/// </remarks>
		[C1Category("Behavior")]
		[C1Description("RC.Editor", "Gets or sets the custom editor used to edit cells in this column.")]
		[DefaultValue(null)]
		[TypeConverter(typeof(ControlNameConverter))]
		public virtual Control Editor
		{
			get { return StyleDisplay.Editor; }
			set
			{
				StyleNew.Editor = value;
				EditorName = "";
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string EditorName { get; set; }

		#endregion

		#region methods

		/// <summary>
		/// Resets the state of the row or column to its default.
		/// </summary>
		/// <param name="clearFlags"><see cref="ClearFlags" /> enumeration to specify what has to be cleared.</param>
		[Browsable(false)]
		public virtual void Clear(ClearFlags clearFlags)
		{
			if ((clearFlags & ClearFlags.UserData) != 0)
				UserData = null;
			if ((clearFlags & ClearFlags.Style) != 0)
			{
				style = null;
				fixedStyle = null;
			}

			if ((clearFlags & ClearFlags.Content)!= 0)
			{
				flags &= ChangeFlags.Merging;
				Size = -1;
				NotifyParentChanged();
				NotifyChange(GridChangedTypeEnum.GridChanged);
			}

			Invalidate();
		}

		/// <summary>
		/// Moves the current row or column to a new position within the collection.
		/// </summary>
		/// <param name="indexNew">The new position for the row or column within the collection.</param>
		public virtual void Move(int indexNew)
		{
			if (indexNew == Index)
				return;

			if (parent == null || indexNew < 0 || indexNew >= parent.Count)
				throw new IndexOutOfRangeException();

			// Move me
			parent.ItemList.RemoveAt(Index);
			parent.ItemList.Insert(indexNew, this);
			parent.ClampFixedAndFrozen();
		}
		#endregion

		#endregion

		#region ** internal properties

		// grid control we belong to
		[Browsable(false)]
		public C1FlexGridBase Grid
		{
			get { return OwnerGrid.Grid; }
		}

		internal bool IsLocked
		{
			get { return ((flags & ChangeFlags.Formatting) != 0); }
		}

		internal bool IsReadOnly
		{
			get { return ((flags & ChangeFlags.Focus) != 0); }
		}

		// size of the row/col (negative for default size)
		internal int Size2
		{
			get { return Size; }
			set
			{
				if (Size == value)
					return;
				Size = value;
				NotifyParentChanged();
				// Size changed - mark grid as "dirty" for repaint/recalc:
				NotifyChange(GridChangedTypeEnum.GridChanged);
			}
		}

		// actual display size
		internal int DisplaySize
		{
			get
			{
				bool bVisible = Visible;
				if (!bVisible && this is Column)
				{
					// force showing hidden columns
					if (parent != null && parent.Owner.OutlineMode)
						bVisible = true;
				}
				if (!bVisible || IsCollapsed)
					return 0;

				if (parent == null)
					return Math.Max(0, Size);

				int iSize = (Size < 0) ? parent.DefaultSizeDisplay : Size;

				if (Size < 0 && parent.Fixed > 0 && this is Column && parent[0] == this)
				{
					AllowResizingEnum arEnum = Grid.AllowResizing;
					if (arEnum != AllowResizingEnum.BothUniform && arEnum != AllowResizingEnum.ColumnsUniform)
						// little hack to leave some space for the
						// fixed cells col headings
						iSize = parent.DefaultSizeDisplay / 3;
				}

				// apply caps: the stored size is not clamped,
				// only the displayed size is
				if (iSize < parent.MinSizeValue)
					iSize = parent.MinSizeValue;
				if (parent.MaxSizeValue > 0 && iSize > parent.MaxSizeValue)
					iSize = parent.MaxSizeValue;
				
				return iSize;
			}
			set
			{
				Visible = true;
				Size2 = value;
			}
		}

		// top/left position
		internal int Position2
		{
			get
			{
				if (parent == null)
					return 0;

				// Lazy re-calculation:
				if (parent.IsDirty)
					parent.Update();

				return Position;
			}
		}

		// bottom/right position
		internal int EndPosition { get { return Position2 + DisplaySize; } }

		// internal worker to set flag bits
		internal bool SetFlag(ChangeFlags flag, bool bSet)
		{
			ChangeFlags oldFlags = flags;
			if (bSet)
				flags |= flag;
			else
				flags = (ChangeFlags)unchecked((short)flags & ~(short)flag);
			if (flags == oldFlags)
				return false;	// no change

			// mark the owner collection as pending
			if (parent != null
				&& ((flag | ChangeFlags.Data) != 0))
				parent.IsSortPending = true;

			return true;
		}

		// notify the owner collection of a change
		internal void NotifyParentChanged()
		{
			if (parent != null)
				parent.ClampFixedAndFrozen();
		}

		// cause the given change to be marked
		internal void NotifyGridChange(GridChangedTypeEnum changeType, int r1, int c1, int r2, int c2)
		{
			if (parent != null)
				parent.RaiseGridChangedArea(changeType, r1, c1, r2, c2);
		}

		// cause a single cell to be marked
		internal void NotifyChangeRange(GridChangedTypeEnum changeType, int i1, int i2)
		{
			NotifyGridChange(changeType, i1, i2, i1, i2);
		}

		// cause whole grid to be marked
		internal void NotifyChange(GridChangedTypeEnum changeType)
		{
			NotifyGridChange(changeType, -1, -1, -1, -1);
		}

		// grid engine that owns the collection
		internal GridEngine OwnerGrid
		{
			get
			{
				if (parent == null)
					throw new NullReferenceException(Strings.Errors.RowColRemoved);

				if (parent.Owner == null)
					throw new NullReferenceException(Strings.Errors.RowsColsHaveNoParent);

				return parent.Owner;
			}
		}

		private void ApplyDefaultAlignment(Type type)
		{
			// set alignment for new rows
			if (type == typeof(bool) ||
				type == typeof(bool?) ||
				type == typeof(Image))
			{
				TextAlign = TextAlignEnum.LeftCenter;
				ImageAlign = ImageAlignEnum.CenterCenter;
			}
			else if (type == typeof(string)
				|| type == typeof(DateTime)
				|| type == typeof(DateTime?))
			{
				TextAlign = TextAlignEnum.LeftCenter;
			}
			else
			{
				TextAlign = TextAlignEnum.GeneralCenter;
			}
		}
		#endregion end internal properties
	}
}
