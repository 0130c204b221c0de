using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Data;
using System.Xml;
using System.IO;

using C1.Win.FlexGrid.Localization;
using C1.Util.Win;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Base class for C1FlexGrid and C1DataGrid.
	/// </summary>
	public abstract partial class C1FlexGridBase :
		C1.Win.FlexGrid.Util.BaseControls.ScrollableControl,
		MultiRow.IFlexGridMultiRow,
		ILocalizationProvider,
		C1.Win.CoditionalFormatting.IFormattableView,
		IFlexDataGrid,
		ISupportInitialize
	{
		/// <summary>
		/// Creates an image using the current contents of the grid.
		/// </summary>
		/// <param name="rg">The <see cref="CellRange"/> to include in the image.</param>
		/// <param name="emfType">The filetype for the new image.</param>
		/// <param name="colorMode">Specifies the color mode of the image.</param>
		/// <returns>An <see cref="T:System.Drawing.Image"/> containing the grid.</returns>
		public Image CreateImage(CellRange rg, System.Drawing.Imaging.EmfType emfType, DrawColorMode colorMode = DrawColorMode.Color)
		{
			Metafile img = null;

			try
			{
				// temporarily hide edges rows/columns
				BeginUpdate();
				List<int> rowIndexes = new List<int>();
				List<int> colIndexes = new List<int>();
				rg.Normalize();
				if (rg.r1 > 0 || rg.r2 < Rows.Count - 1)
				{
					for (int r = Rows.Fixed + Rows.Frozen; r <= rg.r2; r++)
						if (Rows[r].Visible && !rg.ContainsRow(r))
						{
							Rows[r].Visible = false;
							rowIndexes.Add(r);
						}
				}
				if (rg.c1 > 0 || rg.c2 < Cols.Count - 1)
				{
					for (int c = Cols.Fixed + Cols.Frozen; c <= rg.c2; c++)
						if (Cols[c].Visible && !rg.ContainsCol(c))
						{
							Cols[c].Visible = false;
							colIndexes.Add(c);
						}
				}

				// destination rectangle
				Rectangle rcBounds = new Rectangle(0, 0, Cols[rg.c2].Right, Rows[rg.r2].Bottom);
				if(rcBounds.Width == 0)
					rcBounds.Width = 1;
				if(rcBounds.Height == 0)
					rcBounds.Height = 1;

				// create the metafile
				using (Graphics rc = this.CreateGraphics())
				{					
					// resize to pixel units
					rc.PageUnit = System.Drawing.GraphicsUnit.Pixel;
					IntPtr screenDC = rc.GetHdc();
					img = new Metafile(screenDC, rcBounds, MetafileFrameUnit.Pixel, emfType);
					rc.ReleaseHdc(screenDC);
				}

				// draw row by row
				using (Graphics g = Graphics.FromImage(img))
				{
					// if cropped user border then draw base background
					Brush brushBack = Styles.Normal.BackBrush;
					if (colorMode == DrawColorMode.Grayscale)
						brushBack = CellLayout.GetGrayscaleBrush(Styles.Normal.BackBrush);
					g.FillRectangle(brushBack, rcBounds);

					BackgroundBrush = brushBack;

					// draw image
					rg.Normalize();
					for (int row = 0; row <= rg.r2; row++)
					{
						if (Rows[row].HeightDisplay > 0)
						{
							for (int col = 0; col <= rg.c2; col++)
							{
								DrawCellImage(g, row, col, rcBounds, colorMode);
							}
						}
					}
					DataStore.CellStyles.Cache.Reset();

					BackgroundBrush = null;

					if (colorMode == DrawColorMode.Grayscale)
						brushBack.Dispose();

					CellStyle style = Styles[CellStyleEnum.EmptyArea];
					if (style.Border.Style != BorderStyleEnum.None)
					{
						style.InnerStyle.DrawStyledContent(g, rcBounds, string.Empty, null, OptionFlags.Enabled, colorMode, null);
						Rectangle r = rcBounds;
						r.Width = 1;
						style.InnerStyle.DrawStyledContent(g, r, string.Empty, null, OptionFlags.Enabled, colorMode, null);
						r.X = rcBounds.Right - 1;
						style.InnerStyle.DrawStyledContent(g, r, string.Empty, null, OptionFlags.Enabled, colorMode, null);
						r = rcBounds;
						r.Height = 1;
						style.InnerStyle.DrawStyledContent(g, r, string.Empty, null, OptionFlags.Enabled, colorMode, null);
					}
				}

				// this call is required to actually save the image
				if (img != null)
				{
					byte[] md = Win32.GetMetafileData(img);
					img.Dispose();
					img = Win32.ReadMetafileFromMemory(md);
				}

				// unhide hidden rows/columns
				foreach (int r in rowIndexes)
					Rows[r].Visible = true;
				foreach (int c in colIndexes)
					Cols[c].Visible = true;
			}
			finally
			{
				EndUpdate();
			}
			return img;
		}
		
		/// <summary>
		/// Draws a grid cell into a Graphics object.
		/// </summary>
		/// <param name="g">The Graphics object where to draw the cell.</param>
		/// <param name="row">Row index of the cell.</param>
		/// <param name="col">Column index of the cell.</param>
		/// <param name="rcBounds">Boundaries rectangle in g.</param>
		protected internal virtual void DrawCellImage(Graphics g, int row, int col, Rectangle rcBounds)
		{
			DrawCellImage(g, row, col, rcBounds, DrawColorMode.Color);
		}

		/// <summary>
		/// Draws a grid cell into a Graphics object.
		/// </summary>
		/// <param name="g">The Graphics object where to draw the cell.</param>
		/// <param name="row">Row index of the cell.</param>
		/// <param name="col">Column index of the cell.</param>
		/// <param name="rcBounds">Boundaries rectangle in g.</param>
		/// <param name="colorMode">Specifies the color mode of the image.</param>
		protected internal virtual void DrawCellImage(Graphics g, int row, int col, Rectangle rcBounds, DrawColorMode colorMode)
		{
			Rectangle rc = styleSet.GetCellRectangle(row, col);
			rc.Intersect(rcBounds);
			if (rc.Width == 0 || rc.Height == 0) return;

			// RtoL - flip metafile horizontally
			if (IsRightToLeft)
				rc.X = rcBounds.Width - rc.Width - rc.X;
			
			// get display value, checkbox state, style and image
			Image img;
			CheckEnum state;
			string s = GetDataDisplay(row, col, out img, out state);
			C1.Win.FlexGrid.Util.Styles.Style style = GetCellStyle(row, col);

			// highlight search
			IList<CharacterRange> list = GetSearchHighlightRanges(s, row, col);

			// sparkline
			Sparkline sparkline = null;
			if(Cols[col].ShowSparkline)
			{
				sparkline = Cols[col].Sparkline;
				sparkline.Data = GetData(row, col);
			}

			// draw it
			DrawCellContent(g, row, col, style, rc, s, list, img, state, sparkline, colorMode);
		}
		
		#region editing

		/// <summary>
		/// Gets or sets a reference to the cell editor that is currently active.
		/// </summary>
		/// <remarks>
		/// If the Editor property is not null, the grid will use it to edit cells.
		/// This allows applications to use specialized editors to edit particular cells.
		/// </remarks>
		[C1Description("Editor", "Gets or sets a reference to the cell editor that is currently active.")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Control Editor
		{
			get { return CellEditorHelper.CurrentEditor; }
			set
			{
				if (!isColumnsDirty) throw new ApplicationException(Strings.Errors.EditorCannotBeSet);
				CellEditorHelper.CurrentEditor = value;
			}
		}
		/// <summary>
		/// Determines whether empty strings are interpreted as null values.
		/// </summary>
		/// <remarks>
		/// If the editor provides an empty string when a cell is edited and
		/// the EmptyAsNull property is set to True, the cell value is set to
		/// DBNull.Value, which represents a null value in data bound controls.
		/// </remarks>
		[C1Description("EmptyAsNull", "If True then empty strings from editor are interpreted as null values.")]
		[DefaultValue(false)]
		public bool EmptyAsNull
		{
			get { return convertEmptyToNull; }
			set
			{
				if (convertEmptyToNull != value)
				{
					convertEmptyToNull = value;
				}
			}
		}
		/// <summary>
		/// Gets or sets the list of items to be used by the drop-down editor.
		/// </summary>
		/// <remarks>
		/// <para>To use the ComboList property, set the Editor to a shared instance of an 
		/// Window's ComboBox that does not have the DropDownStyle set to Simple.</para>
		/// 
		/// <para>Then set the ComboList property with the list of items to be displayed. The
		/// items must be separated by the "|" character.</para>
		/// 
		/// <para>Finally, process the KeyDown event, and start editing when the drop down key
		/// is pressed:</para>
		/// <pre>private void flexData_KeyDown(object sender, KeyEventArgs e)
		///{
		///	// Start editing on Alt+Down
		///	if (e.KeyCode == Keys.Down &amp;&amp; e.Alt)
		///	{
		///		flexData.StartEditing();
		///		e.Handled = true;
		///	}
		///}</pre>
		/// </remarks>
		[C1Description("ComboList", "Gets or sets the list of items to be used by the drop-down editor.")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ComboList
		{
			get { return styleSet.DefaultComboList; }
			set
			{
				styleSet.DefaultComboList = (value != null && value.Length > 0) ? value : null;
			}
		}
		/// <summary>
		/// Gets or sets the input mask to use when editing cells.
		/// </summary>
		/// <remarks>
		/// <para>To apply an Editmask on cell editing, set the 
		/// <see cref="C1FlexGrid.Editor"/> property to an instance of a MaskedTextBox 
		/// component. The EditMask property is used when the control is not one of
		/// the known control types with their specific methods of setting input 
		/// masks.</para>
		/// 
		/// <para>If you set the EditMask property to null, the InputMask for special 
		/// Controls will stay the same and the InputMask for unidentified Controls 
		/// will be set to an empty string.</para>
		/// </remarks>
		[C1Description("EditMask", "Gets or sets the input mask to use when editing cells.")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Editor(typeof(InputMaskNoPromptEditor), typeof(UITypeEditor))]
		public string EditMask
		{
			get
			{
				return styleSet.DefaultEditMask;
			}
			set
			{
				styleSet.DefaultEditMask = (value != null && value.Length > 0) ? value : null;
			}
		}
		/// <summary>
		/// Starts editing a cell.
		/// </summary>
		/// <param name="row">Row index of the cell.</param>
		/// <param name="col">Column index of the cell.</param>
		/// <param name="key">The character that started editing.</param>
		/// <returns>True if editing has started, false otherwise.</returns>
		public virtual bool StartEditing(int row, int col, char key)
		{
			return StartEditing(row, col, key, true);
		}
		/// <summary>
		/// Starts editing a cell.
		/// </summary>
		/// <param name="row">Row index of the cell.</param>
		/// <param name="col">Column index of the cell.</param>
		/// <param name="key">The character that started editing.</param>
		/// <param name="ptMouse">The mouse position that started editing.</param>
		/// <returns>True if editing has started, false otherwise.</returns>
		public virtual bool StartEditing(int row, int col, char key, Point ptMouse)
		{
			return TryStartEditing(row, col, key, true, ptMouse, true);
		}
		/// <summary>
		/// Starts editing a cell.
		/// </summary>
		/// <param name="row">Row index of the cell.</param>
		/// <param name="col">Column index of the cell.</param>
		/// <returns>True if editing has started, false otherwise.</returns>
		public bool StartEditing(int row, int col)
		{
			return StartEditing(row, col, '\r', true);
		}

		/// <summary>
		/// Starts editing the current cell.
		/// </summary>
		/// <returns>True if editing has started, false otherwise.</returns>
		public bool StartEditing()
		{
			return StartEditing(Row, Col, '\r', true);
		}
		/// <summary>
		/// Closes the active editor, committing its content to the table if requested to.
		/// </summary>
		/// <returns>True if the editor was closed, false otherwise.</returns>
		public bool FinishEditing()
		{
			return FinishEditing(false);
		}
		/// <summary>
		/// Closes the active editor, committing its content to the table if requested to.
		/// </summary>
		/// <param name="cancel">Determines whether to cancel changes or commit to Table.</param>
		/// <returns>True if the editor was closed, false otherwise.</returns>
		public bool FinishEditing(bool cancel)
		{
			return CellEditorHelper != null ? CellEditorHelper.EndEdit(cancel) : false;
		}
		/// <summary>
		/// Starts editing a cell.
		/// </summary>
		/// <param name="row">Row index of the cell.</param>
		/// <param name="col">Column index of the cell.</param>
		/// <param name="key">The character that started editing.</param>
		/// <param name="force">Whether to start editing even if the cell is not editable by default.</param>
		/// <returns>True if editing has started, false otherwise.</returns>
		protected internal virtual bool StartEditing(int row, int col, char key, bool force)
		{
			return TryStartEditing(row, col, key, force, Point.Empty, false);
		}
		/// <summary>
		/// Starts editing a cell in response to a mouse action.
		/// </summary>
		/// <param name="row">Row index of the cell.</param>
		/// <param name="col">Column index of the cell.</param>
		/// <param name="ptMouse">The mouse position that started editing.</param>
		/// <param name="dblClick">Whether editing was started by a double click.</param>
		/// <returns>True if editing has started, false otherwise.</returns>
		protected internal virtual bool StartEditing(int row, int col, Point ptMouse, bool dblClick)
		{
			return TryStartEditing(row, col, '\0', false, ptMouse, dblClick);
		}
		private bool TryStartEditing(int row, int col, char key, bool force, Point ptMouse, bool dblClick)
		{
			C1FlexGrid g = this as C1FlexGrid;
			CellRange cr = new CellRange(styleSet, -2, -2);
			if (g != null)
			{
				cr = g.GetMergedRange(row, col, false);
			}

			// special handling to start editing Boolean items
			if (styleSet.GetCellDataType(row, col) == typeof(bool))
			{
				return CellEditorHelper.TryBeginEdit(row, col, key, force, ptMouse, dblClick);
			}
			else if (!IsCellSelected(row, col) && !IsCellFixed(row, col))
			{
				if (!Selection.IsSameRange(cr))
				{
					if (cr.IsValid)
					{
						Select(cr);
					}
					else
					{
						Select(row, col);
					}
				}
			}
			if (IsCellSelected(row, col) || IsCellFixed(row, col) || Selection.IsSameRange(cr))
			{
				return CellEditorHelper.TryBeginEdit(row, col, key, force, ptMouse, dblClick);
			}
			return false;
		}
		#endregion

		#region Nodes
		/// <summary>
		/// Gets or sets the options that control the appearance and behavior of the grid tree.
		/// </summary>
		/// <remarks>
		/// <para>In addition to the regular grid rows and columns, the <see cref="C1FlexGrid"/>
		/// control can display hierarchical data in a tree structure.</para>
		/// 
		/// <para>The tree structure is created by assigning level values to row headers using
		/// code similar to this:</para>
		/// <para><code>flex.Rows[row].Level = level;</code></para>
		/// 
		/// <para>The Tree property determines how the tree nodes are displayed: depth indentation,
		/// presence of collapse/expand glyphs, etc.</para>
		/// <para>The tree is displayed in the column determined by the most recently assigned
		/// tree column (see the TreeColumn property).</para>
		/// </remarks>
		[C1Description("Tree", "Controls the appearance of the grid tree (outline column).")]
		[C1Category("Layout")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridTree Tree
		{
			get
			{
				return styleSet.Tree;
			}
		}

		/// <summary>
		/// Gets the root-level Node objects in the grid.
		/// </summary>
		[Browsable(false)]
		public Node[] Nodes
		{
			get
			{
				List<Node> nodes = new List<Node>();
				foreach (Row row in Rows)
				{
					if (row.IsNode)
					{
						Node n = row.Node;
						if (n.Level == 0)
							nodes.Add(n);
					}
				}
				return nodes.ToArray();
			}
		}
		#endregion

		#region databinding

		/// <summary>
		/// Gets or sets the specific list in a data source object that the grid should display.
		/// </summary>
		/// <remarks>
		/// <para><b>DataSource</b> is a simple and convenient way to bind the flex's
		/// rows to external data arrays.</para>
		/// 
		/// <para>Set the DataSource to an instance of one of these objects:</para>
		/// <ul>
		///		<li>ADO.NET DataSet</li>
		///		<li>ADO.NET DataTable</li>
		///		<li>ADO.NET DataView</li>
		///		<li>ADO.NET DataViewManager</li>
		///		<li>ADO.NET DataRelation</li>
		///		<li>ADO.NET DataViewSettings</li>
		///		<li>Array</li>
		///		<li>ArrayList</li>
		///		<li>DataStore</li>
		///		<li>Any other object which provides a list of objects</li>
		/// </ul>
		/// 
		/// <para>You may use the DataMember property to select a specific member of 
		/// the data source, which contains enumerable data.</para>
		/// </remarks>
		[C1Description("DataMember", "Gets or sets the specific list in a DataSource object that the grid should display.")]
		[C1Category("Data"), DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))]
		public string DataMember
		{
			get { return styleSet.GetBindingMember(); }
			set { SetDataBinding(this.DataSource, value); }
		}

		/// <summary>
		/// Gets or sets the data source for the grid.
		/// </summary>
		/// <remarks>
		/// <para><b>DataSource</b> is a simple and convenient way to bind the flex's
		/// rows to external data arrays.</para>
		/// 
		/// <para>Set the DataSource to an instance of one of these objects:</para>
		/// <ul>
		///		<li>ADO.NET DataSet</li>
		///		<li>ADO.NET DataTable</li>
		///		<li>ADO.NET DataView</li>
		///		<li>ADO.NET DataViewManager</li>
		///		<li>ADO.NET DataRelation</li>
		///		<li>ADO.NET DataViewSettings</li>
		///		<li>Array</li>
		///		<li>ArrayList</li>
		///		<li>DataStore</li>
		///		<li>Any other object which provides a list of objects</li>
		/// </ul>
		/// 
		/// <para>You may use the DataMember property to select a specific member of 
		/// the data source, which contains enumerable data.</para>
		/// </remarks>
		[C1Description("DataSource", "Gets or sets the data source for the grid.")]
		[C1Category("Data"), DefaultValue(null)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[AttributeProvider(typeof(IListSource))]
		public object DataSource
		{
			get 
			{
				return styleSet==null? null : styleSet.GetDataSource(); 
			}
			set
			{
				Styles.ClearUnused();
				if (value is C1FlexGridBase || value is GridEngine)
				{
					GridEngine data = value is C1FlexGridBase ? ((C1FlexGridBase)value).styleSet : (GridEngine)value;

					// create a default data source as needed
					if (data == null) data = new GridEngine(this, 50, 10, 1, 1);

					// save old data source
					GridEngine oldSheet = styleSet;

					// detach from the old one
					if (styleSet != null)
						styleSet.GridChanged2 -= new GridChangedEventHandler(OnGridChanged);
					// save new one
					styleSet = data;

					if (styleSet != null)
					{
						// If and only if this is a new sheet then it must be initialized properly.
						if (value is C1FlexGridBase && styleSet != oldSheet)
							styleSet.AddRef();
				
						styleSet.Grid = this;
						styleSet.GridChanged2 += new GridChangedEventHandler(OnGridChanged);
					}

					// release the old sheet
					if (oldSheet != null && oldSheet != styleSet)
						oldSheet.Release();

					UpdateScrollSize(false);
					OnGridChanged(this, new GridChangedEventArgs(GridChangedTypeEnum.StyleChanged));
				}
				// bind to external data
				else SetDataBinding(value, DataMember);
			}
		}

		/// <summary>
		/// Gets a collection of GroupDescription objects that describes how items are grouped.
		/// </summary>
		/// <remarks>
		/// <para>Use this collection to describe the data columns that the grid should use to 
		/// create groups. Each group description object indicates the name of the data column or
		/// unbound column to use for grouping, and the sorting order for groups at that level.</para>
		/// 
		/// <para>The number of GroupDescription objects determines the number of grouping levels.
		/// For example, if two GroupDescription objects are added to the collection, then there 
		/// will be two grouping levels, so the items will be divided by the first group and 
		/// sub-divided on the second group.</para>
		/// </remarks>
		[C1Description("GroupDescriptions", "Gets or sets a collection of GroupDescription objects that describes how items are grouped.")]
		[C1Category("Data"), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IList<GroupDescription> GroupDescriptions
		{
			get { return groupDescriptions; }
			set
			{
				if (value != null && Transposed) Transposed = false;
				groupDescriptions = value;
				UpdateGrouping();
			}
		}

		/// <summary>
		/// Gets footers collection.
		/// </summary>
		[C1Description("Footers", "Gets the footers.")]
		[C1Category("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Footers Footers { get; private set; }
		private bool ShouldSerializeFooters()
		{
			return Footers.Descriptions.Count > 0 || Footers.Fixed;
		}


		/// <summary>
		/// Gets or sets the format string used to create group headers for each GroupDescription.
		/// </summary>
		/// <remarks>
		/// The format may contain these fields:
		/// <list type="definition">
		/// <item><term>0 or {name}</term><description>name of the grouping column defined in <see cref="GroupDescription"/></description></item>
		/// <item><term>1 or {level}</term><description>group level</description></item>
		/// <item><term>2 or {value}</term><description>grouping value (defined in <see cref="GroupDescription"/>)</description></item>
		/// <item><term>3 or {count}</term><description>the number of items in the group if Group = true; otherwise an empty string</description></item>
		/// </list>
		/// </remarks>
		[C1Description("GroupHeaderFormat", "Gets or sets the format string used to create group headers for each GroupDescription.")]
		[C1Category("Data")]
		[DefaultValue("{name}: {value} ({count} items)")]
		public string GroupHeaderFormat
		{
			get { return groupHeaderFormat; }
			set
			{
				if(value != groupHeaderFormat)
				{
					groupHeaderFormat = value;
					UpdateGrouping();
				}
			}
		}

		/// <summary>
		/// Gets or sets the string used to represent null/empty values in group headers and filter editors.
		/// </summary>
		[C1Description("NullEmptyString", "Gets or sets the string used to represent null/empty values in group headers and filter editors.")]
		[C1Category("Data")]
		[DefaultValue("(null);(empty)")]
		public string NullEmptyString
		{
			get { return string.Join(";", styleSet.FallbackTexts); }
			set { styleSet.FallbackTexts = value.Split(';'); }
		}

		/// <summary>
		/// Gets or sets a value that determines whether grouped columns should be hidden automatically.
		/// </summary>
		[C1Description("HideGroupedColumns", "Gets or sets a value that determines whether grouped columns should be hidden automatically.")]
		[C1Category("Data")]
		[DefaultValue(false)]
		public bool HideGroupedColumns
		{
			get
			{
				return isSuspended;
			}
			set
			{
				if (value != isSuspended)
				{
					isSuspended = value;
					UpdateGrouping();
				}
			}
		}

		/// <summary>
		/// Occurs before the grid is grouped based on the value of the GroupDescriptions property.
		/// </summary>
		[C1Description("BeforeGroupUpdate", "Occurs before the grid is grouped based on the value of the GroupDescriptions property.")]
		public event System.ComponentModel.CancelEventHandler BeforeGroupUpdate;
		/// <summary>
		/// Raises the BeforeGroupUpdate event.
		/// </summary>
		/// <param name="e">Cancel event arguments.</param>
		protected virtual void OnBeforeGroupUpdate(CancelEventArgs e)
		{
			if (BeforeGroupUpdate != null) BeforeGroupUpdate(this, e);
		}

		/// <summary>
		/// Occurs after the grid is grouped based on the value of the GroupDescriptions property.
		/// </summary>
		[C1Description("AfterGroupUpdate", "Occurs after the grid is grouped based on the value of the GroupDescriptions property.")]
		public event System.EventHandler AfterGroupUpdate;
		/// <summary>
		/// Raises the AfterGroupUpdate event.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnAfterGroupUpdate(System.EventArgs e)
		{
			if (AfterGroupUpdate != null) AfterGroupUpdate(this, e);
		}

		internal void UpdateGrouping()
		{
			// ignore this call while grouping, laying out footers or refreshing data
			if (ColorConverter || ThemeInfo || DataRefresh.IsActive)
				return;

			ColorConverter = true;
			try
			{
				ApplyGrouping();
			}
			finally
			{
				ColorConverter = false;
			}
			isRedrawPending = false;

			UpdateFooters();
		}

		internal void RefreshTreeRows()
		{
			if (UpdateDepth > 0 || !Tree.p_a) return;

			bool flag = false;
			foreach (Row r in Rows)
			{
				if (r.DisplaySize)
				{
					flag = false;
				}
				else if (r.IsNode)
				{
					flag = true;
				}

				if (flag) DataStore.IsInCollapsedNode(r);
			}
		}

		internal void UpdateFooters()
		{
			if (UpdateDepth > 0)
				return;

			if (ThemeInfo)
				return;
			ThemeInfo = true;

			ClearFooterRows();

			// now add footer rows
			if (Footers.Descriptions.Count > 0)
			{
				foreach (FooterDescription subt in Footers.Descriptions)
				{
					int index = styleSet.AddFooterRow(subt, subt.Caption, 1);
					int rows = Rows.Count;
					if (0 <= index && index < rows)
					{
						Row row = Rows[index];
						row.Height = subt.Position;
						Footers.FooterRows.Add(row);
					}
				}
			}

			ThemeInfo = false;
			UpdateBoundControlScroll();
		}

		internal void ClearFooterRows()
		{
			for (int i = 0; i < Footers.FooterRows.Count; i++)
			{
				if (i < Footers.Descriptions.Count)
				{
					Footers.Descriptions[i].Position = Footers.FooterRows[i].Height;
				}
				Rows.RemoveRowItem(Footers.FooterRows[i], false);
			}

			Footers.FooterRows.Clear();
		}

		private void ApplyGrouping()
		{
			if ((groupDescriptions == null) && (ResourceLocator == null))
				return;

			ClearFooterRows();

			bool groupDescriptionChanged = !(groupDescriptions == ResourceLocator);
			CancelEventArgs e = new CancelEventArgs();
			if (groupDescriptionChanged)
				OnBeforeGroupUpdate(e);
			if (e.Cancel)
				return;

			using (DeferUpdate())
			{
				IBindingListView lv = GetDataBindingList() as IBindingListView;
				CurrencyManager cm = GetCurrencyManager();

				#region if changing groups -- restore old values
				if (ResourceLocator != null)
				{
					RestoreGroupDescriptions();
					
					// remove all subtotals
					Subtotal(AggregateEnum.Clear);

					// remove customized grouping sorting (that we applied earlier)
					if (groupDescriptions == null && lv != null && lv.SupportsAdvancedSorting)
						lv.RemoveSort();

					// restore hidden group columns
					if (_usedHidden)
					{
						foreach (GroupDescription gd in ResourceLocator)
							Cols[gd.PropertyName].Visible = true;
						Tree.Column = Cols.Fixed;
					}

					RemoveOutdatedGroups();
					ResourceLocator = null;
				}
				else
				{
					SyncGroupsWithSort();
				}
				#endregion

				#region use new group/sort descriptions
				if (groupDescriptions != null)
				{
					if (lv != null && lv.SupportsAdvancedSorting && cm != null)
					{
						PropertyDescriptorCollection pdc = cm.GetItemProperties();
						List<ListSortDescription> new_sd = new List<ListSortDescription>();
						List<int> new_sc = new List<int>();
						foreach (GroupDescription gd in groupDescriptions)
						{
							PropertyDescriptor pd = pdc.Find(gd.PropertyName, false);
							if (gd.SortDirection.HasValue && pd != null)
							{
								ListSortDescription lsd = new ListSortDescription(pd, gd.SortDirection.Value);
								new_sd.Add(lsd);
								new_sc.Add(Cols.IndexOf(gd.PropertyName));
							}
						}

						// apply new group/sorting descriptions
						eventRouter.Update(new_sc, (SortFlags?)null);
						lv.ApplySort(new ListSortDescriptionCollection(new_sd.ToArray()));
					}
					else if (!styleSet.IsBound())
					{
						// sort all columns by cell values
						Sort(new GroupRowComparer(this));
						List<SortFlags> new_sf = new List<SortFlags>();
						List<int> new_sc = new List<int>();
						foreach (GroupDescription gd in GroupDescriptions)
						{
							Column c = Cols[gd.PropertyName];
							if (gd.SortDirection.HasValue && c != null)
							{
								new_sf.Add((gd.SortDirection == ListSortDirection.Ascending) ? SortFlags.Ascending : SortFlags.Descending);
								new_sc.Add(c.Index);
							}
						}

						// apply new group/sorting descriptions
						eventRouter.Update(new_sc, (SortFlags?)null);
						styleSet.SetColumnSorts(new_sf, new_sc);
					}

					_usedHidden = isSuspended;

					// hide grouped columns
					if (isSuspended)
					{
						foreach (GroupDescription gd in groupDescriptions)
						{
							if (gd.Group)
							{
								Column col = Cols[gd.PropertyName];
								if (col == null) throw new ArgumentException("Property not found: " + gd.PropertyName);
								col.Visible = false;
							}
						}
					}

					// set from where tree should start from
					if (Tree.Style != TreeStyleFlags.None)
					{
						foreach (Column c in Cols)
							if (c.Index >= Cols.Fixed && c.WidthDisplay > 0)
							{
								Tree.Column = c.Index;
								break;
							}
					}

					int level = 0;
					foreach (GroupDescription gd in groupDescriptions)
					{
						if (gd.Group)
						{
							Column gc = Cols[gd.PropertyName];
							if (gc == null) throw new ArgumentException("Property not found: " + gd.PropertyName);
							int colIndex = gc.SafeIndex;
							AddSubtotal(AggregateEnum.None, level++, colIndex, colIndex, colIndex, groupHeaderFormat, AggregateFlags.ExcludeHiddenRows, ChangeFlags.Sorting | ChangeFlags.Focus | ChangeFlags.Scrolling);
						}
					}

					if (!HasForeignGroupDescriptions())
						groupDescriptions = null;

					// remember the applied group descriptions
					ResourceLocator = groupDescriptions;
				}
				#endregion
			}

			if (groupDescriptionChanged)
				OnAfterGroupUpdate(e);
		}

		private void CollapseDetailRows()
		{
			if (detailProvider != null)
			{
				int fRows = Rows.Frozen;
				int nRows = Rows.Count;
				Rows.ResizeRows(Rows.Fixed, false, true);

				if (styleSet.IsBound())
				{
					Rows.ResizeRows(Rows.Fixed + styleSet.DataSource.CurrencyManager.Count, false, true);
				}
				else
				{
					Rows.ResizeRows(nRows, false, false);
				}

				Rows.Frozen = fRows;

				if (rowDetailsVisibility == RowDetailsVisibilityMode.VisibleWhenSelected)
				{
					CellRange r = Selection;
					for (int topRow = r.TopRow; topRow <= r.BottomRow; topRow++)
					{
						Row row = Rows[topRow];
						RowWithDetails pr = row as RowWithDetails;
						if (pr == null)
						{
							DetailRow dr = row as DetailRow;
							if (dr != null)
								pr = dr.Parent;
						}
						if (pr != null)
							pr.Collapsed = false;
					}
				}
			}
		}

		private void RefreshDetailRowsForRange(CellRange rg)
		{
			if (detailProvider != null)
			{
				RowCollection rows = Rows;
				// expand/collapse them
				if (!rg.Equals(selectionRange) && rows != null)
					for (int r = Math.Max(rg.TopRow, rows.Fixed + rows.Frozen); r <= Math.Min(rg.BottomRow, rows.Count); r++)
					{
						if (rows.Fixed <= r && r < rows.Count)
						{
							Row row = rows[r];
							if (row != null)
							{
								DetailRow dr = row as DetailRow;
								if (dr != null)
								{
									if (row.IsVisible)
									{
										if (selectionRange.ContainsRow(row.Index))
											dr.Collapse();
										else
											if (!dr.IsDetailHeightChanged())
											dr.DetailCollapse();
									}
									else
										dr.DetailCollapse();
								}
							}
						}
					}

				if (rows != null)
					for (int r = Math.Max(selectionRange.TopRow, Rows.Fixed + Rows.Frozen); r <= Math.Min(selectionRange.BottomRow, Rows.Count); r++)
					{
						if (rows.Fixed <= r && r < rows.Count)
						{
							Row row = rows[r];
							if (row != null)
							{
								DetailRow dr = row as DetailRow;
								if (dr != null)
								{
									if (row.IsVisible)
										dr.Collapse();
								}
							}
						}
					}
			}
		}

		/// <summary>
		/// Gets or sets an XML string containing the current grouping state.
		/// </summary>
		[C1Description("GroupDefinition", "Gets or sets an XML string containing the current grouping state.")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Behavior")]
		public string GroupDefinition
		{
			get
			{
				return SerializeGroupDefinition();
			}
			set 
			{
				LoadGroupDefinition(value);
			}
		}
		private string SerializeGroupDefinition()
		{
			StringBuilder sb = new StringBuilder();
			XmlWriterSettings ws = new XmlWriterSettings();
			ws.Encoding = Encoding.UTF8;
			ws.NewLineHandling = NewLineHandling.Entitize;
			ws.OmitXmlDeclaration = true;
			using (XmlWriter xw = XmlWriter.Create(sb, ws))
			{
				// get definition
				WriteGroupDescriptions(xw);
			}

			// return result
			return sb.ToString();
		}

		internal void WriteGroupDescriptions(XmlWriter xw)
		{
			// save group descriptions
			IList<GroupDescription> gds = GroupDescriptions;
			if (gds != null)
			{
				xw.WriteStartElement("GroupDescriptions");
				foreach (GroupDescription gd in gds)
				{
					xw.WriteStartElement("GroupDescription");

					// PropertyName
					string s = gd.PropertyName;
					if (!string.IsNullOrEmpty(s))
						xw.WriteAttributeString("PropertyName", s);

					// SortDirection
					ListSortDirection? ld = gd.SortDirection;
					if (ld.HasValue && ld.HasValue)
						xw.WriteAttributeString("SortDirection", ld.ToString());

					// Group
					xw.WriteAttributeString("Group", gd.Group.ToString());

					// MouseSort
					if (gd is ColumnGroupDescription)
						xw.WriteAttributeString("MouseSort", true.ToString());

					xw.WriteEndElement();
				}
				xw.WriteEndElement();
			}
		}

		private void LoadGroupDefinition(string s)
		{
			if (string.IsNullOrEmpty(s))
			{
				GroupDescriptions = null;
				return;
			}

			XmlReader xr = XmlReader.Create(new StringReader(s));
			List<GroupDescription> lgd = new List<GroupDescription>();
			// again, we can avoid using schema this way
			while (xr.Read())
			{
				if (xr.NodeType == XmlNodeType.Element && xr.Name == "GroupDescription")
				{
					// get PropertyName
					string propertyName = xr.GetAttribute("PropertyName");

					// get SortDirection
					ListSortDirection? sortDirection = null;
					string p = xr.GetAttribute("SortDirection");
					if (p != null)
						sortDirection = (ListSortDirection)Enum.Parse(typeof(ListSortDirection), p);

					// get Group
					bool group = true;
					p = xr.GetAttribute("Group");
					if (p != null)
						group = !p.ToLower().Equals("false");

					// get MouseSort
					bool mouseSort = false;
					p = xr.GetAttribute("MouseSort");
					if (!string.IsNullOrEmpty(p))
						mouseSort = (p.ToLower().Equals("true"));

					// add groups
					if (!string.IsNullOrEmpty(propertyName))
					{
						if (mouseSort)
						{
							if (sortDirection.HasValue)
							{
								lgd.Add(new ColumnGroupDescription(propertyName, sortDirection.Value));
							}
						}
						else
						{
							lgd.Add(new GroupDescription(propertyName, sortDirection, group));
						}
					}
				}	
			}

			// use group definition
			if (lgd.Count > 0)
				GroupDescriptions = lgd;
			else
				GroupDefinition = null;
		}

		private IBindingList GetDataBindingList()
		{
			return styleSet.DataSource?.BindingList;
		}

		private CurrencyManager GetCurrencyManager()
		{
			return styleSet.DataSource?.CurrencyManager;
		}

		/// <summary>
		/// Populates the rows collection using the specified data source and data member.
		/// </summary>
		/// <remarks>
		/// <para>SetDataBinding is a convenience method that binds the grid to the specified data 
		/// source and data member.
		/// </para>
		/// <para><b>SetDataBinding</b> is a simple and convenient way to bind the grid's
		/// rows to external data arrays.</para>
		/// 
		/// <para>The dataSource parameter may take any one of these values:</para>
		/// <ul>
		///		<li>ADO.NET DataSet</li>
		///		<li>ADO.NET DataTable</li>
		///		<li>ADO.NET DataView</li>
		///		<li>ADO.NET DataViewManager</li>
		///		<li>ADO.NET DataRelation</li>
		///		<li>ADO.NET DataViewSettings</li>
		///		<li>Array</li>
		///		<li>ArrayList</li>
		///		<li>DataStore</li>
		///		<li>Any other object which provides a list of objects</li>
		/// </ul>
		/// 
		/// <para>The dataMember parameter is used to specify a particular member of the data 
		/// source that contains enumerable data.</para> 
		/// </remarks>
		public void SetDataBinding(object dataSource, string dataMember)
		{
			SetDataBinding(dataSource, dataMember, false);
		}

		/// <summary>
		/// Populates the rows collection using the specified data source and data member.
		/// </summary>
		/// <param name="dataSource">The source of data for the grid.</param>
		/// <param name="dataMember">A string that specifies the table in the DataSource to be bound to the grid.</param>
		/// <param name="preserveLayout">Whether to preserve current columns layout.</param>
		public void SetDataBinding(object dataSource, string dataMember, bool preserveLayout)
		{
			bool changedSource = (dataSource != this.DataSource);
			bool changedMethember = dataMember != this.DataMember;
			bool oldPLayout = HitTestOptions;
			HitTestOptions = preserveLayout;
			styleSet.AttachDataSource(this, dataSource, dataMember);
			HitTestOptions = oldPLayout;

			if (changedSource)
				OnDataSourceChanged(EventArgs.Empty);
			if (changedMethember)
				OnDataMemberChanged(EventArgs.Empty);
			UpdateErrorAnnotations(true, true);
			OnDataBindingComplete(EventArgs.Empty);
		}

		/// <summary>
		/// Determines whether columns are automatically resized when data is loaded.
		/// </summary>
		[C1Description("AutoResize", "Gets or sets whether column widths are automatically adjusted when data is loaded.")]
		[C1Category("Data")]
		[DefaultValue(false)]
		public bool AutoResize
		{
			get { return IsCustomRendering; }
			set
			{
				IsCustomRendering = value;
			}
		}

		/// <summary>
		/// Gets or sets whether columns are automatically created when the grid is bound to a data source.
		/// </summary>
		[C1Description("AutoGenerateColumns", "Gets or sets whether columns are automatically created when the grid is bound to a data source.")]
		[C1Category("Data")]
		[DefaultValue(true)]
		public bool AutoGenerateColumns
		{
			get
			{
				return autoGenerateColumns;
			}
			set
			{
				if (value && Transposed) Transposed = false;
				autoGenerateColumns = value;
			}
		}
		#endregion

		#region aggregates

		/// <summary>
		/// Performs calculations on the cells contained in a <see cref="CellRange"/>.
		/// </summary>
		/// <remarks>
		/// <para>Use this method when you need to perform calculations on
		/// blocks of numeric data in a flex control. For example:</para>
		/// <code>flex.Rows[2][2] = flex.Aggregate(AggregateEnum.Sum, rgSubtotals);</code>
		/// </remarks>
		/// <param name="aggType">Type of aggregate to apply to the cells.</param>
		/// <param name="rg">Cell range to apply the calculations to.</param>
		/// <param name="flags"></param>
		/// <returns>The value of the aggregate function applied on the cell range.</returns>
		public double Aggregate(AggregateEnum aggType, CellRange rg, AggregateFlags flags)
		{
			if (aggType == AggregateEnum.None || aggType == AggregateEnum.Clear || aggType == AggregateEnum.Percent)
				throw new System.ArgumentException(Strings.Errors.InvalidAggregateEnumValue, "aggType");
			return (double)styleSet.GetRangeAggregate(aggType, rg, flags);
		}

		/// <summary>
		/// Performs calculations on the cells contained in a <see cref="CellRange"/>.
		/// </summary>
		/// <param name="aggType">Type of aggregate to apply to the cells.</param>
		/// <param name="topRow">Top row of the range to apply the function to.</param>
		/// <param name="leftCol">Left row of the range to apply the function to.</param>
		/// <param name="bottomRow">Bottom row of the range to apply the function to.</param>
		/// <param name="rightCol">Right column of the range to apply the function to.</param>
		/// <param name="flags"></param>
		/// <returns>The value of the aggregate function applied on the cell range.</returns>
		public double Aggregate(AggregateEnum aggType, int topRow, int leftCol, int bottomRow, int rightCol, AggregateFlags flags)
		{
			CellRange rg = new CellRange(styleSet, topRow, leftCol, bottomRow, rightCol);
			return Aggregate(aggType, rg, flags);
		}

		/// <summary>
		/// Performs calculations on the <see cref="C1FlexGrid.Selection"/> range.
		/// </summary>
		/// <param name="aggType">Type of aggregate to apply to the cells.</param>
		/// <param name="flags"></param>
		/// <returns>The value of the aggregate function applied on the <see cref="C1FlexGrid.Selection"/> range.</returns>
		public double Aggregate(AggregateEnum aggType, AggregateFlags flags)
		{
			if (SelectionMode == SelectionModeEnum.ListBox)
			{
				CellRange r = Selection;
				r.r1 = r.r2 = -1;
				return Aggregate(aggType, r, flags);
			}

			if (aggType == AggregateEnum.None || aggType == AggregateEnum.Clear || aggType == AggregateEnum.Percent)
				throw new System.ArgumentException(Strings.Errors.InvalidAggregateEnumValue, "aggType");
			return (double)styleSet.GetAggregate(aggType, GetSelectedRanges(), flags);
		}

		/// <summary>
		/// Performs calculations on the <see cref="C1FlexGrid.Selection"/> range.
		/// </summary>
		/// <param name="aggType">Type of aggregate to apply to the cells.</param>
		/// <returns>The value of the aggregate function applied on the <see cref="C1FlexGrid.Selection"/> range.</returns>
		public double Aggregate(AggregateEnum aggType)
		{
			return Aggregate(aggType, AggregateFlags.None);
		}

		/// <summary>
		/// Performs calculations on the cells contained in a <see cref="CellRange"/>.
		/// </summary>
		/// <param name="aggType">Type of aggregate to apply to the cells.</param>
		/// <param name="rg">Cell range to apply the calculations to.</param>
		public double Aggregate(AggregateEnum aggType, CellRange rg)
		{
			return Aggregate(aggType, rg, AggregateFlags.None);
		}

		/// <summary>
		/// Performs calculations on the cells contained in a <see cref="CellRange"/>.
		/// </summary>
		/// <param name="aggType">Type of aggregate to apply to the cells.</param>
		/// <param name="topRow">Top row of the range to apply the function to.</param>
		/// <param name="leftCol">Left row of the range to apply the function to.</param>
		/// <param name="bottomRow">Bottom row of the range to apply the function to.</param>
		/// <param name="rightCol">Right column of the range to apply the function to.</param>
		public double Aggregate(AggregateEnum aggType, int topRow, int leftCol, int bottomRow, int rightCol)
		{
			return Aggregate(aggType, topRow, leftCol, bottomRow, rightCol, AggregateFlags.None);
		}

		internal void AddSubtotal(AggregateEnum aggType, int level, int groupFrom, int groupTo, int totalOn, string caption, AggregateFlags options, ChangeFlags flags)
		{
			BeginUpdate();
			styleSet.CalculateSubtotals(aggType, level, groupFrom, groupTo, totalOn, caption, options, flags);
			EndUpdate();
		}

		/// <summary>
		/// Inserts rows containing subtotals over groups of cell values.
		/// </summary>
		/// <param name="aggType">Type of aggregate to apply to the cells.</param>
		/// <param name="level">Level of the outline tree where subtotals should be inserted.</param>
		/// <param name="groupFrom">Column where outline tree is created or changed.</param>
		/// <param name="groupTo">Column where subtotals should be applied.</param>
		/// <param name="totalOn">The column where subtotals are to be placed.</param>
		/// <param name="caption">Text to be used in the outline tree on subtotal rows.</param>
		/// <param name="options"></param>
		public void Subtotal(AggregateEnum aggType, int level, int groupFrom, int groupTo, int totalOn, string caption, AggregateFlags options)
		{
			AddSubtotal(aggType, level, groupFrom, groupTo, totalOn, caption, options, 
				ChangeFlags.Sorting | ChangeFlags.Scrolling);
		}

		/// <summary>
		/// Inserts rows containing subtotals over groups of cell values.
		/// </summary>
		/// <param name="aggType">Type of aggregate to apply to the cells.</param>
		/// <param name="level">Level of the outline tree where subtotals should be inserted.</param>
		/// <param name="groupFrom">Column where outline tree is created or changed.</param>
		/// <param name="groupTo">Column where subtotals should be applied.</param>
		/// <param name="totalOn">The column where subtotals are to be placed.</param>
		/// <param name="caption">Text to be used in the outline tree on subtotal rows.</param>
		public void Subtotal(AggregateEnum aggType, int level, int groupFrom, int groupTo, int totalOn, string caption)
		{
			Subtotal(aggType, level, groupFrom, groupTo, totalOn, caption, AggregateFlags.None);
		}
		#endregion
	}

}
