using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using C1.Win.FlexGrid.Util.BaseControls;
using C1.Win.FlexGrid.Util.Styles;
using System.Drawing.Design;
using C1.Win.CoditionalFormatting;
using C1.Win.FlexGrid.MultiRow;
using System.ComponentModel.DataAnnotations;
using C1.Win.FlexGrid.Localization;

namespace C1.Win.FlexGrid
{
	public abstract partial class C1FlexGridBase : Util.BaseControls.ScrollableControl, IFlexGridMultiRow, ILocalizationProvider, IFormattableView, IFlexDataGrid, ISupportInitialize
	{
		#region set/get methods

		/// <summary>
		/// Sets the given range to the defined value.
		///	</summary>
		///	<remarks>
		/// If the value is incompatible with the column then if coerce is true it will be fixed otherwise an exception is thrown.
		/// </remarks>
		/// <param name="rg"><see cref="CellRange" /> cell range limits.</param>
		/// <param name="value">The new value.</param>
		/// <param name="coerce">Whether to fix incompatible values.</param>
		/// <returns>True if succeeded, false otherwise.</returns>
		public virtual bool SetData(CellRange rg, object value, bool coerce)
		{
			bool res = true;
			rg.Normalize();

			if (rg.IsSingleCell)
				res = TrySetCellData(rg.r1, rg.c1, value, coerce);
			else
			{
				this.BeginUpdate();
				try
				{
				var rows = new List<Row>();
				for (var i = rg.r1; i <= rg.r2; i++)
					rows.Add(Rows[i]);
				for (var i = 0; i < rows.Count; i++)
					for (var j = rg.c1; j <= rg.c2; j++)
						if (!TrySetCellData(rows[i].Index, j, value, coerce))
							res = false;

				// refresh data source after all changes are performed to avoid updating of grid data
				if (this.styleSet.IsBound()) this.styleSet.DataSource.m_r();
				}
				finally
				{
				this.EndUpdate();
				}
			}

			return res;
		}

		/// <summary>
		/// Sets the value of a cell.
		/// </summary>
		/// <param name="row">The row index of the cell.</param>
		/// <param name="col">The column index of the cell.</param>
		/// <param name="value">The value for the cell.</param>
		public virtual bool SetData(int row, int col, object value)
		{
			return SetData(row, col, value, true);
		}

		/// <summary>
		/// Sets the given range to the defined value.
		///	</summary>
		///	<remarks>
		/// If the value is incompatible with the column then it is converted.
		/// </remarks>
		/// <param name="rg"><see cref="CellRange" /> cell range limits.</param>
		/// <param name="value">The new value.</param>
		/// <returns>True if succeeded, false otherwise.</returns>
		public virtual bool SetData(CellRange rg, object value)
		{
			return SetData(rg, value, true);
		}

		/// <summary>
		/// Sets the value of a cell.
		/// </summary>
		/// <param name="row">The row index of the cell.</param>
		/// <param name="colName">The name of the column.</param>
		/// <param name="value">The value for the cell.</param>
		/// <param name="coerce">
		/// If true (default), indicates that if the value is incompatible with the column the value is converted
		/// using <see cref="IConvertible" /> or assigned to null if conversion fails,
		/// otherwise an exception is thrown.
		///	</param>
		///	<returns>True if succeeded, false otherwise.</returns>
		public virtual bool SetData(int row, string colName, object value, bool coerce)
		{
			return SetData(row, Cols.IndexOf(colName, true), value, coerce);
		}

		/// <summary>
		/// Sets the value of a cell.
		/// </summary>
		/// <param name="row">The row index of the cell.</param>
		/// <param name="colName">The name of the column.</param>
		/// <param name="value">The value for the cell.</param>
		/// <returns>True if succeeded, false otherwise.</returns>
		public virtual bool SetData(int row, string colName, object value)
		{
			return SetData(row, Cols.IndexOf(colName, true), value);
		}

		/// <summary>
		/// Sets the value of a cell being edited, converting empty strings to null when the grid is set up to do so.
		/// </summary>
		/// <param name="row">The row index of the cell.</param>
		/// <param name="col">The column index of the cell.</param>
		/// <param name="data">The value of the current cell.</param>
		/// <param name="coerce">
		///	If true (default), indicates that if the value is incompatible with the column the value is converted
		///	using <see cref="IConvertible" /> or assigned to null if conversion fails,
		///	otherwise an exception is thrown.
		///	</param>
		///	<returns>True if succeeded, false otherwise.</returns>
		protected internal virtual bool SetDataEdit(int row, int col, object data, bool coerce)
		{
			data = NormalizeEmpty(data);
			return SetData(row, col, data, coerce);
		}

		internal object NormalizeEmpty(object value)
		{
			if (this.convertEmptyToNull)
			{
				var text = value as string;
				if (text != null && text.Length == 0)
					return null;
			}

			return value;
		}

		/// <summary>
		/// Gets the value of a cell.
		/// </summary>
		/// <param name="row">The row index of the cell.</param>
		/// <param name="col">The column index of the cell.</param>
		/// <returns>
		/// The value of the cell or <c>null</c> if no data is available.
		/// </returns>
		public virtual object GetData(int row, int col)
		{
			return this.styleSet.GetCellValue(row, col);
		}

		/// <summary>
		/// Gets the value of a cell.
		/// </summary>
		/// <param name="row">The row index of the cell.</param>
		/// <param name="col">The column index of the cell.</param>
		/// <param name="getCheck">Whether to get the checkbox state.</param>
		/// <returns>The value of the cell or <c>null</c> if no data is available.</returns>
		public virtual object GetData(int row, int col, bool getCheck)
		{
			return this.styleSet.GetCellValue(row, col, getCheck);
		}

		/// <summary>
		/// Gets the value of a cell.
		/// </summary>
		/// <param name="row">The row index of the cell.</param>
		/// <param name="colName">The name of the column.</param>
		/// <returns>The value of the cell or <c>null</c> if no data is available.</returns>
		public virtual object GetData(int row, string colName)
		{
			return GetData(row, Cols.IndexOf(colName, true));
		}

		/// <summary>
		/// Gets the user value of a cell.
		/// </summary>
		/// <param name="row">The row index of the cell.</param>
		/// <param name="col">The column index of the cell.</param>
		/// <returns>
		/// The value of the cell or <c>null</c> if no user data is available.
		/// </returns>
		public virtual object GetUserData(int row, int col)
		{
			return this.styleSet.GetUserData(row, col);
		}

		/// <summary>
		/// Gets the user value of a cell.
		/// </summary>
		/// <param name="row">The row index of the cell.</param>
		/// <param name="colName">The name of the column.</param>
		/// <returns>
		/// The value of the cell or <c>null</c> if no user data is available.
		/// </returns>
		public virtual object GetUserData(int row, string colName)
		{
			return GetUserData(row, Cols.IndexOf(colName, true));
		}

		/// <summary>
		/// Sets the user value of a cell.
		/// </summary>
		/// <param name="row">The row index of the cell.</param>
		/// <param name="col">The column index of the cell.</param>
		/// <param name="data">The new value of the cell.</param>
		public virtual void SetUserData(int row, int col, object data)
		{
			this.styleSet.SetUserData(row, col, data);
		}

		/// <summary>
		/// Sets the user value of a cell.
		/// </summary>
		/// <param name="row">The row index of the cell.</param>
		/// <param name="colName">The name of the column.</param>
		/// <param name="data">The new value of the cell.</param>
		public virtual void SetUserData(int row, string colName, object data)
		{
			SetUserData(row, Cols.IndexOf(colName, true), data);
		}

		/// <summary>
		/// Gets the string displayed in a cell.
		/// </summary>
		/// <param name="row">The row index of the cell.</param>
		/// <param name="col">The column index of the cell.</param>
		/// <returns>The string displayed in the cell.</returns>
		public virtual string GetDataDisplay(int row, int col)
		{
			return this.styleSet.m_ci(row, col);
		}

		/// <summary>
		/// Gets the string displayed in a cell.
		/// </summary>
		/// <param name="row">The row index of the cell.</param>
		/// <param name="colName">The name of the column.</param>
		/// <returns>The string displayed in the cell.</returns>
		public virtual string GetDataDisplay(int row, string colName)
		{
			return this.styleSet.m_ci(row, Cols.IndexOf(colName, true));
		}

		/// <summary>
		/// Gets the string displayed in a cell along with cell type-specific information.
		/// </summary>
		/// <param name="row">The row index of the cell.</param>
		/// <param name="col">The column index of the cell.</param>
		/// <param name="img">
		///	<para>The image displayed in the cell.</para>
		///	<para>Null if not applicable.</para>
		/// </param>
		/// <param name="chk">
		///	<para>For check box cells, this indicates whether the checkbox is checked, partially checked, or unchecked.</para>
		///	<para>This parameter is <see cref="CheckEnum.None">N/A</see> if not applicable.</para>
		/// </param>
		/// <returns>The string displayed in the cell.</returns>
		public virtual string GetDataDisplay(int row, int col, out Image img, out CheckEnum chk)
		{
			return this.styleSet.GetCellText(row, col, out img, out chk);
		}

		/// <summary>
		/// Gets the string displayed in a cell along with cell type-specific information.
		/// </summary>
		/// <param name="row">The row index of the cell.</param>
		/// <param name="colName">The name of the column.</param>
		/// <param name="img">
		///	<para>The image displayed in the cell.</para>
		///	<para>Null if not applicable.</para>
		/// </param>
		/// <param name="chk">
		///	<para>For check box cells, this indicates whether the checkbox is
		///	checked, partially checked, or unchecked.</para>
		///	<para>This parameter is N/A if not applicable.</para>
		/// </param>
		/// <returns>The string displayed in the cell.</returns>
		public virtual string GetDataDisplay(int row, string colName, out System.Drawing.Image img, out CheckEnum chk)
		{
			return this.styleSet.GetCellText(row, Cols.IndexOf(colName, true), out img, out chk);
		}
		#endregion

		#region selection
		#region prop & methods

		/// <summary>
		/// Gets or sets the action that will cause a cell to be highlighted visually.
		/// </summary>
		[
		C1Description("HoverMode", "Grid hover mode."),
		DefaultValue(HoverMode.None),
		C1Category("Behavior"),
		]
		public HoverMode HoverMode { get; set; }

		/// <summary>
		/// Gets or sets the grid selection mode.
		/// </summary>
		[
		C1Description("SelectionMode", "Gets or sets the grid selection mode."),
		DefaultValue(SelectionModeEnum.Default),
		C1Category("Behavior"),
		]
		public SelectionModeEnum SelectionMode
		{
			get { return RequestedScrollPosition.SelectionMode; }
			set
			{
				if (value != SelectionMode)
				{
					this.isAutoSizing = true;
					try
					{
						RequestedScrollPosition.SelectionMode = value;
						Select(this.Row, Col, RowSel, ColSel, false);
					}
					finally
					{
						this.isAutoSizing = false;
					}
				}
			}
		}

		/// <summary>
		/// Selects a range of cells.
		/// </summary>
		/// <param name="rg"><see cref="CellRange" /> that identifies the selection coordinates.</param>
		/// <param name="show">Whether to scroll the grid to show the selection.</param>
		public void Select(CellRange rg, bool show)
		{
			RequestedScrollPosition.SelectRange(this, rg, show, false);
		}

		/// <summary>
		/// Selects multiple ranges.
		/// </summary>
		/// <param name="ranges"><see cref="IList{CellRange}"/> to select.</param>
		/// <param name="show">Whether to scroll the grid to show the selection.</param>
		public void Select(IList<CellRange> ranges, bool show)
		{
			if (SelectionMode != SelectionModeEnum.MultiRange)
			{
				throw new InvalidOperationException(Strings.Errors.SelectionModeIsNotMultiRange);
			}
			RequestedScrollPosition.SelectRanges(this, ranges, show, false);
		}

		/// <summary>
		/// Selects a range of cells.
		/// </summary>
		/// <param name="rg"><see cref="CellRange" /> that identifies the selection coordinates.</param>
		public void Select(CellRange rg)
		{
			Select(rg, true);
		}

		/// <summary>
		/// Selects multiple ranges.
		/// </summary>
		/// <param name="ranges"><see cref="IList{CellRange}"/> to select.</param>
		public void Select(IList<CellRange> ranges)
		{
			Select(ranges, true);
		}

		/// <summary>
		/// Selects a range of cells and optionally moves the user selection to it.
		/// </summary>
		/// <param name="row">Starting row of the selection.</param>
		/// <param name="col">Starting column of the selection.</param>
		/// <param name="rowSel">Ending row of the selection.</param>
		/// <param name="colSel">Ending column of the selection.</param>
		/// <param name="show">Whether to scroll the grid to show the selection.</param>
		public void Select(int row, int col, int rowSel, int colSel, bool show)
		{
			Select(new CellRange(this.styleSet, row, col, rowSel, colSel), show);
		}

		/// <summary>
		/// Selects a range of cells and moves the user selection to it.
		/// </summary>
		/// <param name="row">Starting row of the selection.</param>
		/// <param name="col">Starting column of the selection.</param>
		/// <param name="rowSel">Ending row of the selection.</param>
		/// <param name="colSel">Ending column of the selection.</param>
		public void Select(int row, int col, int rowSel, int colSel)
		{
			Select(row, col, rowSel, colSel, true);
		}

		/// <summary>
		/// Selects a range of cells and optionally moves the user selection to it.
		/// </summary>
		/// <param name="row">Row part of the selection.</param>
		/// <param name="col">Column part of the selection.</param>
		/// <param name="show">Whether to scroll the grid to show the cell.</param>
		public void Select(int row, int col, bool show)
		{
			Select(row, col, row, col, show);
		}

		/// <summary>
		/// Selects a cell and shows it.
		/// </summary>
		/// <param name="row">Row part of the selection.</param>
		/// <param name="col">Column part of the selection.</param>
		public void Select(int row, int col)
		{
			Select(row, col, true);
		}

		/// <summary>
		/// Moves the user selection to the given cell.
		/// </summary>
		/// <param name="p">The point coordinates of the new user selection.</param>
		/// <param name="show">Whether to show the new selection.</param>
		/// <remarks>The <see cref="Point.X" /> is the column index, the <see cref="Point.Y" /> is the row index.</remarks>
		internal void SelectPoint(Point p, bool show)
		{
			Select(p.Y, p.X, show);
		}

		internal void ExtendSelectionTo(int row, int col, bool show)
		{
			CellRange rg = RequestedScrollPosition.GetCurrentRange();
			if (rg.r2 != row || rg.c2 != col)
				Select(rg.r1, rg.c1, row, col, show);
		}

		internal void ExtendSelectionToPoint(Point p, bool show)
		{
			ExtendSelectionTo(p.Y, p.X, show);
		}

		internal void SelectRange(int rowSel, int colSel, bool show, RowCollection parentRows)
		{
			RequestedScrollPosition.SelectRow(this, rowSel, colSel, show, parentRows);
		}

		internal void SelectRows(int rowSel, int colSel, bool show)
		{
			RequestedScrollPosition.SetRowSelected(this, rowSel, colSel, show);
		}

		internal bool HasSelection()
		{
			return RequestedScrollPosition.IsAnchorHidden();
		}

		#endregion

		#region sorting

		/// <summary>
		/// Sorts a column or range of columns using the specified sort order.
		/// </summary>
		/// <param name="order">A <see cref="SortFlags" /> value that specifies the sort order.</param>
		/// <param name="col">The index of the column to sort.</param>
		public virtual void Sort(SortFlags order, int col)
		{
			Sort(order, col, col);
		}

		/// <summary>
		/// Sorts a column or range of columns using the specified sort order.
		/// </summary>
		/// <param name="order">A <see cref="SortFlags" /> value that specifies the sort order.</param>
		/// <param name="col1">The index of the first column to sort.</param>
		/// <param name="col2">The index of the last column to sort.</param>
		public virtual void Sort(SortFlags order, int col1, int col2)
		{
			Sort(order, new CellRange(this.styleSet, Rows.Fixed, col1, Rows.Count - 1, col2));
		}

		/// <summary>
		/// Sorts a range of cells using the specified sort order.
		/// </summary>
		/// <param name="order">A <see cref="SortFlags" /> value that specifies the sort order.</param>
		/// <param name="rg">The range to sort.</param>
		public virtual void Sort(SortFlags order, CellRange rg)
		{
			var start = Math.Max(rg.c1, 0);
			var end = Math.Min(rg.c2, Cols.Count - 1);
			var colIndices = Enumerable.Range(start, end - start + 1).ToList();

			if (!order.HasFlag(SortFlags.UseColSort))
				foreach (Column col in Cols)
					col.Sort = SortFlags.None;
			this.eventRouter.Update(colIndices, order);

			ApplySort(order, rg.r1, rg.r2, colIndices, true);
		}

		/// <summary>
		/// Sorts the grid using the specified <see cref="System.Collections.IComparer" />.
		/// </summary>
		/// <param name="rowStart">The index of the first row in the sort range.</param>
		/// <param name="rowCount">The number of rows in the sort range.</param>
		/// <param name="comparer">The comparer object to use for sorting.</param>
		public virtual void Sort(int rowStart, int rowCount, IComparer comparer)
		{
			this.styleSet.SortRowsRange(rowStart, rowCount, comparer);
			ShowSortAt(SortFlags.None, -1);
		}

		/// <summary>
		/// Sorts the grid using the specified <see cref="System.Collections.IComparer" />.
		/// </summary>
		/// <param name="comparer">The comparer object to use for sorting.</param>
		public virtual void Sort(IComparer comparer)
		{
			this.styleSet.SortRowsRange(Rows.Fixed, Rows.Count - Rows.Fixed, comparer);
			ShowSortAt(SortFlags.None, -1);
		}

		private void ApplySort(SortFlags order, int start, int end, IEnumerable<int> colIndices, bool raiseEvents)
		{
            var grpDescriptions = GroupDescriptions;
            if (raiseEvents && !this.styleSet.IsBound() && grpDescriptions != null && grpDescriptions.Count > 0)
			{
				var c = colIndices.Last();
				var name = Cols[c].Name;

				bool found = false;
				foreach (var grp in grpDescriptions)
				{
					if (grp.PropertyName == name)
					{
						found = true;
                        grp.SortDirection = grp.SortDirection.Value == ListSortDirection.Ascending
                            ? ListSortDirection.Descending
                            : ListSortDirection.Ascending;
						break;
					}
				}

				if (!found)
				{
					while (grpDescriptions.Count > 0 && grpDescriptions[grpDescriptions.Count - 1] is ColumnGroupDescription)
						grpDescriptions.RemoveAt(grpDescriptions.Count - 1);

					ColumnGroupDescription sd = new ColumnGroupDescription(name, ListSortDirection.Ascending);

					GroupDescriptions.Add(sd);
				}

				UpdateGrouping();
			}
			else
			{
				this.styleSet.SortRowsWithFlags(order, start, end, colIndices);

				if (order == SortFlags.UseColSort)
				{
					var c = Enumerable.Repeat(order, colIndices.Count()).ToList();

					this.styleSet.SetColumnSorts(c, colIndices);
				}
				else
				{
					ShowSortAt(order, colIndices.ElementAt(0));
				}
			}
		}

		/// <summary>
		/// Shows the where the grid is sorted by using the specified order and column.
		/// </summary>
		/// <param name="order">The sort order.</param>
		/// <param name="col">The column index of the sorted grid.</param>
		public void ShowSortAt(SortFlags order, int col)
		{
			this.styleSet.SetColumnSorts(new List<SortFlags> { order }, new List<int> { col });
		}

		/// <summary>
		/// Gets or sets an XML string containing the current sorting state.
		/// </summary>
		[
		C1Description("SortDefinition", "Gets or sets an XML string containing the current sorting state."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Category("Behavior"),
		]
		public string SortDefinition
		{
			get { return SerializeSortState(); }
			set { DeserializeSortState(value); }
		}

		private string SerializeSortState()
		{
			var sb = new StringBuilder();
			var settings = new XmlWriterSettings();
			settings.Encoding = Encoding.UTF8;
			settings.NewLineHandling = NewLineHandling.Entitize;
			settings.OmitXmlDeclaration = true;

			using (var writer = XmlWriter.Create(sb, settings))
			{
				if (this.styleSet != null)
				{
					var cols = this.styleSet.ColumnSorts;
					if (cols != null)
					{
						writer.WriteStartElement("ColumnsSort");
						foreach (Column col in cols)
						{
							if (col.Sort != SortFlags.None)
							{
								writer.WriteStartElement("ColumnSort");
								int i = col.Index - Cols.Fixed;
								writer.WriteAttributeString("ColumnIndex", (i).ToString());
								if (!string.IsNullOrEmpty(col.Name))
								{
									writer.WriteAttributeString("ColumnName", col.Name);
								}
								writer.WriteAttributeString("Sort", col.Sort.ToString());
								writer.WriteEndElement();
							}
						}
						writer.WriteEndElement();
					}
				}
			}

			return sb.ToString();
		}

		private void DeserializeSortState(string value)
		{
			var cols = Cols;
			if (cols != null)
			{
				foreach (Column col in cols)
					col.Sort = SortFlags.None;
			}

			if (string.IsNullOrEmpty(value))
			{
				Sort(SortFlags.UseColSort, cols.Fixed, cols.Count - 1);
				return;
			}

			if (cols != null)
			{
				var reader = XmlReader.Create(new StringReader(value));
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element && reader.Name == "ColumnSort")
					{
						var colName = reader.GetAttribute("ColumnName");
						var index = -1;
						var strColIndex = reader.GetAttribute("ColumnIndex");
						if (strColIndex != null)
						{
							index = Convert.ToInt32(strColIndex) + cols.Fixed;
						}
						var sort = SortFlags.None;
						var strColSort = reader.GetAttribute("Sort");
						if (strColSort != null)
						{
							sort = (SortFlags)Enum.Parse(typeof(SortFlags), strColSort);
						}

						if (index >= 0)
						{
							var col = cols[index];
							if (colName != null)
							{
								if (col.Name == colName) col.Sort = sort;
							}
							else
								col.Sort = sort;

							SortMultiColumn(index);
						}
					}
				}

				ApplySort(
					SortFlags.UseColSort,
					Rows.Fixed,
					Rows.Count - 1,
					this.eventRouter.Select(x => x.Index),
					true);
			}
		}
		#endregion
		#endregion

		#region (Cell) Ranges
		/// <summary>
		/// Gets the current selected range of cells.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual CellRange Selection
		{
			get
			{
				if (RequestedScrollPosition != null)
				{
					var rg = RequestedScrollPosition.GetCurrentRange();
					rg.Normalize();
					return rg;
				}
				return new CellRange((GridEngine)null, -1, -1);
			}
		}

		/// <summary>
		/// Gets the anchor point of the selection (Row, Col).
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[
		C1Description("CursorCell", "Gets the anchor point of the selection (Row, Col)."),
		]
		public virtual CellRange CursorCell
		{
			get
			{
				var rg = RequestedScrollPosition.GetCurrentRange();
				rg.r2 = rg.r1;
				rg.c2 = rg.c1;
				return rg;
			}
		}
		#endregion

		/// <summary>
		/// Scrolls the grid to show the given cell.
		/// </summary>
		/// <param name="row">Row index of the cell.</param>
		/// <param name="col">Column index of the cell.</param>
		public virtual void ShowCell(int row, int col)
		{
            EnsureCellVisible(row, col, true, true);
        }

        internal void EnsureCellVisible(int row, int col, bool horizontal, bool vertical)
		{
			if (!Visible || base.UpdateDepth > 0)
				UpdateScrollSize(false);

			var rcs = ScrollableRectangle;

			var r = GetCellRectDisplay(row, col);
			if (rcs.Contains(r)) return;

			var r0 = r;

			var rcc = ClientRectangle;

			var topRow = Rows.Fixed + Rows.Frozen;
			var leftCol = Cols.Fixed + Cols.Frozen;

			// adjust horizontal position
			if (col >= leftCol)
			{
				if (RightToLeft == RightToLeft.Yes)
				{
				    var left = rcc.X;
				    if (r.X < left) r.X = left;
				    var right = rcc.Right - Cols[leftCol].Left;
				    if (r.Right > right) r.X = right - r.Width;
				}
				else
				{
					var right = rcc.Right;
					if (r.Right > right) r.X = right - r.Width;
					var left = Transposed ? Rows[topRow].Top : Cols[leftCol].Left;
					if (r.X < left) r.X = left;
				}
			}
			// adjust vertical position
			if (row >= topRow)
			{
				if (r.Bottom > rcs.Bottom) r.Y -= r.Bottom - rcs.Bottom;
				var top = Transposed ? Cols[leftCol].Left : Rows[topRow].Top;
				if (r.Y < top) r.Y = top;
			}

			// nothing changed?
			if (r.X == r0.X && r.Y == r0.Y) return;

			var p = ScrollPosition;
			int dx = base.IsRightToLeft ? r0.X - r.X : r.X - r0.X;
			var dy = Footers.Fixed && row >= 0 && ((RowCol)Rows[row]).IsLocked ? 0 : r.Y - r0.Y; 
			p.Offset(dx, dy);

			if (horizontal && vertical) ScrollPosition = p;
			else if (horizontal) ScrollPosition = new Point(p.X, ScrollPosition.Y);
			else if (vertical) ScrollPosition = new Point(ScrollPosition.X, p.Y);
		}

		#region Invalidate

		/// <summary>
		/// Repaints the control.
		/// </summary>
		public new void Invalidate()
		{
			if (base.UpdateDepth <= 0)
				base.Invalidate();
		}

		/// <summary>
		/// Invalidates the given cell.
		/// </summary>
		/// <param name="row">The row index of the cell.</param>
		/// <param name="col">The column index of the cell.</param>
		public void Invalidate(int row, int col)
		{
			Invalidate(new CellRange(this.styleSet, row, col));
		}

		/// <summary>
		/// Invalidates a range of cells.
		/// </summary>
		/// <param name="topRow">The row index specifying the top side of the range.</param>
		/// <param name="leftCol">The column index specifying the left side of the range.</param>
		/// <param name="bottomRow">The row index specifying the bottom side of the range.</param>
		/// <param name="rightCol">The column index specifying the right side of the range.</param>
		public void Invalidate(int topRow, int leftCol, int bottomRow, int rightCol)
		{
			Invalidate(new CellRange(this.styleSet, topRow, leftCol, bottomRow, rightCol));
		}

		internal void InvalidateCellAt(Point p)
		{
			Invalidate(new CellRange(this.styleSet, p.Y, p.X));
		}

		/// <summary>
		/// Invalidates a specified <see cref="CellRange" />.
		/// </summary>
		/// <param name="rg">The range to invalidate.</param>
		public virtual void Invalidate(CellRange rg)
		{
			if (base.UpdateDepth > 0)
				return;
			if (rg.c1 < 0 && rg.r1 > -1)
			{
				rg.c1 = 0;
				rg.c2 = Cols.Count - 1;
			}
			if (rg.r1 < 0 && rg.c1 > -1)
			{
				rg.r1 = 0;
				rg.r2 = Rows.Count - 1;
			}
			if (this.Footers.p_b) base.Invalidate(this.Footers.m_a());
			if (!rg.IsValid) return;

			rg.Normalize();

			if (rg.r1 > Rows.Fixed + Rows.Frozen)
			{
				if (rg.r1 > BottomRow || rg.r2 < TopRow) return;
			}
			if (rg.c1 > Cols.Fixed + Cols.Frozen)
			{
				if (rg.c1 > RightCol || rg.c2 < LeftCol) return;
			}
			var rc = GetCellRectDisplay(rg.r1, rg.c1);

			if (!rg.IsSingleCell)
				rc = Rectangle.Union(rc, GetCellRectDisplay(rg.r2, rg.c2));

			base.Invalidate(rc);
		}
		#endregion

		protected override void OnClientSizeChanged(EventArgs e)
		{
			if (Cols.HasStarColumns)
			{
				Cols.IsDirty = true;
				Cols.Update();
				UpdateScrollSize(false);
			}
			base.OnClientSizeChanged(e);
		}


		#region Styles
		/// <summary>
		/// Gets the style collection used by the grid.
		/// </summary>
		[C1Description("Styles", "Style collection.")]
		[C1Category("Appearance")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CellStyleCollection Styles
		{
			get
			{
				if (this.styleSet != null)
					return this.styleSet.CellStyles;
				return null;
			}
			set
			{
				if (value == null) return;
				if (!this.HitTestOptions && !this.DesignMode)
					throw new NotSupportedException(Strings.Errors.PropIsReadOnly);
				else
				{
					this.styleSet.CellStyles = value;
					this.styleSet.CellStyles.m_i(this.styleSet);
					base.BackColor = Styles.Normal.BackColor;
				}
			}
		}

		/// <summary>
		/// Gets or sets a string that specifies the styles used in the grid.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[DefaultValue(null)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string StyleInfo
		{
			get
			{
				var strTmp = Styles.BuildString(true);
				if (strTmp != builtStyleString)
					return strTmp;
				return null;
			}
			set
			{
                if (this.HitTestOptions)
                {
                    this.pendingStyleInfo = value;
                    if (this.pendingStyleInfo != builtStyleString && !ShouldSerializeVisualStyle())
                        this.VisualStyle = this.VisualStyle;
                }
                else
                {
                    if (value != null)
					{
                        bool useCompatibleTextRendering = UseCompatibleTextRendering;
                        Styles.m_f(this.VisualStyle);
						Styles.ParseString(value);
					    Styles.c.p_c = base.IsRightToLeft;
					    Styles.c.p_d = Transposed;
                        UseCompatibleTextRendering = useCompatibleTextRendering;
                        if (!Util.Styles.Style.AreFontsEqual(base.Font, Styles.Normal.Font))
                            base.Font = Styles.Normal.Font;
                        this.pendingStyleInfo = null;
					}
				}
			}
		}
		#endregion

		#region AutoSearch

		/// <summary>
		/// Gets or sets whether the grid should move the cursor searching for entries as the user types.
		/// </summary>
		[C1Description("AutoSearch", "Gets or sets whether the grid should move the cursor searching for entries as the user types."), DefaultValue(AutoSearchEnum.None)]
		[C1Category("Behavior")]
		public AutoSearchEnum AutoSearch
		{
			get { return this.InputSettings.AutoSearchMode; }
			set { this.InputSettings.AutoSearchMode = value; }
		}

		/// <summary>
		/// Gets or sets the delay (in seconds) before the AutoSearch buffer is reset.
		/// </summary>
		[
		C1Description("AutoSearchDelay", "Gets or sets the delay (in seconds) before the AutoSearch buffer is reset."),
		DefaultValue(1.0),
		C1Category("Behavior"),
		]
		public double AutoSearchDelay
		{
			get { return this.InputSettings.AutoSearchDelay; }
			set { this.InputSettings.AutoSearchDelay = value; }
		}
		#endregion

		#region Keyboard

		/// <summary>
		/// Gets or sets the action to be performed when the user presses the ENTER key.
		/// </summary>
		[C1Description("KeyActionEnter", "Gets or sets the action to be performed when the user presses the ENTER key."), DefaultValue(KeyActionEnum.MoveDown)]
		[C1Category("Behavior")]
		public KeyActionEnum KeyActionEnter
		{
			get { return this.InputSettings.enterKeyAction; }
			set { this.InputSettings.enterKeyAction = value; }
		}

        /// <summary>
        /// Gets or sets the action to be performed when the user presses the TAB key.
		/// </summary>
		[C1Description("KeyActionTab", "Gets or sets the action to be performed when the user presses the TAB key."), DefaultValue(KeyActionEnum.None)]
		[C1Category("Behavior")]
        public KeyActionEnum KeyActionTab
        {
            get { return this.InputSettings.tabKeyAction; }
            set { this.InputSettings.tabKeyAction = value; }
        }
		#endregion

		#region CellButton methods

		/// <summary>
		/// Gets or sets the image to be used in cell buttons.
		/// </summary>
		[C1Description("CellButtonImage", "Gets or sets the image to be used in cell buttons."), DefaultValue(null)]
		[C1Category("Appearance")]
		public virtual System.Drawing.Image CellButtonImage
		{
			get { return this.styleSet.Watermark; }
			set { this.styleSet.Watermark = value; }

		}
		#endregion
		#region Hit

		/// <summary>
		/// Gets the index of the row under the mouse.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int MouseRow
		{
			get { return HitTest().Row; }
		}

		/// <summary>
		/// Gets the index of the column under the mouse.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual int MouseCol
		{
			get { return HitTest().Column; }
		}

		/// <summary>
		/// Gets the column, row, section and panel under the specified point.
		/// </summary>
		/// <param name="x">The x-coordinate of the point.</param>
		/// <param name="y">The y-coordinate of the point.</param>
		/// <returns>The <see cref="HitTestInfo"/> object that contains information about the location specified.</returns>
		public HitTestInfo HitTest(int x, int y)
		{
			return this.cellData.GetHitTest(x, y, ThemeKind.HighContrast);
		}

		/// <summary>
		/// Gets the column, row, section and panel under the specified point.
		/// </summary>
		/// <param name="pt">The <see cref="Point" /> to return hit test information about.</param>
		/// <returns>The <see cref="HitTestInfo"/> object that contains information about the location specified.</returns>
		public HitTestInfo HitTest(Point pt)
		{
			return this.cellData.GetHitTest(pt.X, pt.Y, ThemeKind.HighContrast);
		}

		/// <summary>
		/// Gets the column, row, section and panel under the mouse pointer.
		/// </summary>
		/// <returns>The <see cref="HitTestInfo"/> object that contains information about the location under the mouse.</returns>
		public HitTestInfo HitTest()
		{
			if (!IsHandleCreated) return default(HitTestInfo);
			return HitTest(PointToClient(Control.MousePosition));
		}
		#endregion
		#region Other

		/// <summary>
		/// Gets the bounding rectangle of a cell.
		/// </summary>
		/// <param name="row">Row index of the cell.</param>
		/// <param name="col">Column index of the cell.</param>
		/// <param name="show">Whether to scroll to show the cell if necessary.</param>
		/// <returns>Bounds of the given cell.</returns>
		public Rectangle GetCellRect(int row, int col, bool show)
		{
			// make the cell visible...
			if (show)
				ShowCell(row, col);

			return GetCellRectDisplay(row, col, true, true);
		}

		/// <summary>
		/// Gets the bounding rectangle of a cell.
		/// </summary>
		/// <param name="row">Row index of the cell.</param>
		/// <param name="col">Column index of the cell.</param>
		/// <returns>Bounds of the given cell.</returns>
		public Rectangle GetCellRect(int row, int col)
		{
			return GetCellRect(row, col, false);
		}
		/// <summary>
		/// Finds a row based on the input search criteria.
		/// </summary>
		/// <param name="strFind">Search value.</param>
		/// <param name="rowStart">Row index to begin searching at.</param>
		/// <param name="col">The index of the column in which to search.</param>
		/// <param name="caseSensitive">Whether to consider the case of the search value.</param>
		/// <param name="fullMatch">If true, the search value must match the entire cell value. If false, it must match part of it.</param>
		/// <param name="wrap">If true, and we reach the end of the rows during search the search wraps around from the beginning.</param>
		/// <param name="skipNewRow">Whether to skip new row.</param>
		/// <returns> The row index of the first cell in which the search criteria is found.</returns>
		internal virtual int FindRow(string strFind, int rowStart, int col, bool caseSensitive, bool fullMatch, bool wrap, bool skipNewRow = false)
		{
			return this.styleSet.FindRow(strFind, rowStart, col, caseSensitive, fullMatch, wrap, skipNewRow);
		}

		/// <summary>
		/// Finds a row based on the input search criteria.
		/// </summary>
		/// <param name="strFind">A string value to search for.</param>
		/// <param name="rowStart">The row to begin the search.</param>
		/// <param name="col">Column number to search.</param>
		/// <param name="caseSensitive">Whether to consider the case of the search value.</param>
		/// <param name="fullMatch">Whether the search value must match the entire cell value.</param>
		/// <param name="wrap">Whether to wraps around from the beginning if search reaches the end of the rows.</param>
		/// <returns> The row index of the first cell in which the search criteria is found.</returns>
		public virtual int FindRow(string strFind, int rowStart, int col, bool caseSensitive, bool fullMatch, bool wrap)
		{
			return this.styleSet.FindRow(strFind, rowStart, col, caseSensitive, fullMatch, wrap, false);
		}

		/// <summary>
		/// Finds a row based on the input search criteria.
		/// </summary>
		/// <param name="objFind">Search value.</param>
		/// <param name="rowStart">Row index to begin searching at.</param>
		/// <param name="col">The index of the column in which to search.</param>
		/// <param name="wrap">Whether to wraps around from the beginning if search reaches the end of the rows.</param>
		/// <returns> The row index of the first cell in which the search criteria is found.</returns>
		public virtual int FindRow(object objFind, int rowStart, int col, bool wrap)
		{
			return this.styleSet.FindRow(objFind, rowStart, col, wrap);
		}

		/// <summary>
		/// Finds a row based on the input search criteria.
		/// </summary>
		/// <param name="pattern">Regex pattern to search for.</param>
		/// <param name="rowStart">Row index to begin searching at.</param>
		/// <param name="col">The index of the column in which to search.</param>
		/// <param name="wrap">Whether to wraps around from the beginning if search reaches the end of the rows.</param>
		/// <returns>The row index of the first cell in which the search criteria is found.</returns>
		public virtual int FindRowRegex(string pattern, int rowStart, int col, bool wrap)
		{
			return this.styleSet.FindRowByRegex(pattern, rowStart, col, wrap);
		}
		#endregion

		#region Redraw
		/// <summary>
		/// Gets or sets whether the grid should paint its contents.
		/// </summary>
		[
		C1Description("Redraw", "Gets or sets whether the grid should paint its contents."),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Category("Behavior"),
		]
		public bool Redraw
		{
			get { return base.UpdateDepth <= 0; }
			set
			{
				if (value)
				{
					while (base.UpdateDepth > 0)
						EndUpdate();
				}
				else
					while (base.UpdateDepth <= 0)
						BeginUpdate();
			}
		}

		/// <summary>
		/// Used to disable repainting of the control.
		/// </summary>
		public override void BeginUpdate()
		{
			base.BeginUpdate();
			if (this.styleSet != null)
				this.styleSet.UpdateLevel = base.UpdateDepth;
		}

		/// <summary>
		/// Used to enable repainting of the control.
		/// </summary>
		public override void EndUpdate()
		{
			base.EndUpdate();
			if (base.UpdateDepth <= 0)
			{
				if (this.isRedrawPending)
				{
					UpdateGrouping();
					this.isRedrawPending = false;
				}
				else
				{
					UpdateFooters();
				}

				// update scroll bars
				RefreshTreeRows();
				UpdateScrollSize(false);

				UpdateBoundControlScroll();

				Styles.ClearUnused();

				if (ScrollBarAnnotationsInfo.Enabled && this.IsHandleCreated)
                    C1.Util.Win.Win32.FrameChanged(Handle);
			}
			if (this.styleSet != null)
				this.styleSet.UpdateLevel = base.UpdateDepth;
		}
		#endregion

		#region DrawMode & buffering

		/// <summary>
		/// Gets or sets whether the control should fire the OwnerDrawCell event.
		/// </summary>
		[C1Description("DrawMode", "Gets or sets whether the control should fire the OwnerDrawCell event."), DefaultValue(DrawModeEnum.Normal)]
		[C1Category("Behavior")]
		public DrawModeEnum DrawMode
		{
			get { return this.DrawModeSetting; }
			set
			{
				if (this.DrawModeSetting == value)
					return;
				this.DrawModeSetting = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets whether the control should use an off-screen buffer when painting to reduce flicker.
		/// </summary>
		[C1Description("DoubleBuffer", "Gets or sets whether the control should use an off-screen buffer when painting to reduce flicker.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DoubleBuffer
		{
			get { return GetStyle(ControlStyles.OptimizedDoubleBuffer); }
			set
			{
				if (DoubleBuffer == value)
					return;
				SetStyle(ControlStyles.OptimizedDoubleBuffer, value);
			}
		}
		#endregion

		#region Clip

		/// <summary>
		/// Gets or sets the clip-text separator characters.
		/// Must be two distinct characters.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string ClipSeparators
		{
			get { return this.styleSet.ClipSeparators; }
			set
			{
				if (value == null || value.Length != 2 || value[0] == value[1])
					throw new ArgumentException(Strings.Errors.ClipSeparatorsMustBeDistinctChars);
				this.styleSet.ClipSeparators = value;
			}
		}

		/// <summary>
		/// Gets or sets the contents of the selected cells as clip text.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Clip
		{
			get
			{

				if (SelectionMode != SelectionModeEnum.ListBox)
				{
					return this.styleSet.GetRangesClipText(m_ad(), ClipboardCopyMode, false, true);
				}
				return this.styleSet.GetClipText(ClipboardCopyMode, false);
			}
			set
			{
				PasteClipData(RequestedScrollPosition.GetFullSelectionRange(), value, false, true, true, true);
			}
		}

		internal System.Drawing.Size PasteClipData(CellRange rg, string text, bool c, bool d, bool e, bool f = true)
		{
			return this.styleSet.PasteClipText(this, rg, text, c, d, e, f);
		}
		#endregion

		#region Clear
		/// <summary>
		/// Clears the contents of a range of cells using the provided <see cref="ClearFlags" />.
		/// </summary>
		/// <param name="clearFlags">One or more <see cref="ClearFlags" /> which define the behavior when clearing range contents.</param>
		/// <param name="rg">The range of cells to clear.</param>
		public void Clear(ClearFlags clearFlags, CellRange rg)
		{
			FinishEditing();

			if ((clearFlags & ClearFlags.Filter) != 0)
			{
				var filterReset = false;
				for (var i = rg.LeftCol; i <= rg.RightCol; i++)
				{
					var cols = Cols;
					if (cols != null && i > -1 && i < cols.Count)
					{
						var col = cols[i];
						if (col != null)
						{
							var filter = col.Filter;
							if (filter != null && filter.IsActive)
							{
								filter.Reset();
								filterReset = true;
							}
						}
					}
				}
				if (filterReset)
					ApplyFilters();
			}

			if (rg.IsSingleCell) 
				this.styleSet.ClearCell(rg.r1, rg.c1, clearFlags);
			else
				this.styleSet.ClearRange(clearFlags, rg);
		}

		/// <summary>
		/// Clears the contents of a range of cells using the provided <see cref="ClearFlags" />.
		/// </summary>
		/// <param name="clearFlags">One or more <see cref="ClearFlags" /> which define the behavior when clearing range contents.</param>
		/// <param name="topRow">The index of the first row to be cleared.</param>
		/// <param name="leftCol">The index of the first column to be cleared.</param>
		/// <param name="bottomRow">The index of the last row to be cleared.</param>
		/// <param name="rightCol">The index of the last column to be cleared.</param>
		public void Clear(ClearFlags clearFlags, int topRow, int leftCol, int bottomRow, int rightCol)
		{
			Clear(clearFlags, new CellRange(this.styleSet, topRow, leftCol, bottomRow, rightCol));
		}

		/// <summary>
		/// Clears the contents of a cell using the provided <see cref="ClearFlags" />.
		/// </summary>
		/// <param name="clearFlags">One or more <see cref="ClearFlags" /> which define the behavior when clearing cell contents.</param>
		/// <param name="row">The index of the row the cell resides in.</param>
		/// <param name="col">The index of the column the cell resides in.</param>
		public void Clear(ClearFlags clearFlags, int row, int col)
		{
			Clear(clearFlags, new CellRange(this.styleSet, row, col, row, col));
		}

		/// <summary>
		/// Clears the entire range of cells using the provided <see cref="ClearFlags" />.
		/// </summary>
		/// <param name="clearFlags">One or more <see cref="ClearFlags" /> which define the behavior when clearing cell contents.</param>
		public void Clear(ClearFlags clearFlags)
		{
			if (this.styleSet != null)
				Clear(clearFlags, new CellRange(this.styleSet, 0, 0, Rows.Count - 1, Cols.Count - 1));
		}

		/// <summary>
		/// Resets the control.
		/// </summary>
		public virtual void Clear()
		{
			Clear(ClearFlags.All);
		}
		#endregion

		#region Create range

		/// <summary>
		/// Gets a new <see cref="CellRange" /> object for a single cell.
		/// </summary>
		/// <param name="row">Index of the row being referenced.</param>
		/// <param name="col">Index fo the column being referenced.</param>
		/// <returns></returns>
		public CellRange GetCellRange(int row, int col)
		{
			return new CellRange(this.styleSet, row, col);
		}

		/// <summary>
		/// Gets a new <see cref="CellRange" /> object.
		/// </summary>
		/// <param name="topRow">Index of the first row being selected.</param>
		/// <param name="leftCol">Index of the first column selected.</param>
		/// <param name="bottomRow">Index of the last row selected.</param>
		/// <param name="rightCol">Index fo the last column selected.</param>
		/// <returns>A class containing information about the selection.</returns>
		public CellRange GetCellRange(int topRow, int leftCol, int bottomRow, int rightCol)
		{
			return new CellRange(this.styleSet, topRow, leftCol, bottomRow, rightCol);
		}
		#endregion

		#region CreateImage

		/// <summary>
		/// Creates an image from the grid data.
		/// </summary>
		/// <returns>Image containing the grid data.</returns>
		public System.Drawing.Image CreateImage()
		{
			return CreateImage(0, 0, Rows.Count - 1, Cols.Count - 1);
		}

		/// <summary>
		/// Creates an image from a portion of the grid data.
		/// </summary>
		/// <param name="topRow">Index of the first row of the portion of grid data.</param>
		/// <param name="leftCol">Index of the first column of the portion of the grid data.</param>
		/// <param name="bottomRow">Index of the last row of the portion of the grid data.</param>
		/// <param name="rightCol">Index of the last column of the portion of the grid data.</param>
		/// <returns>Image containing the grid data.</returns>
		public System.Drawing.Image CreateImage(int topRow, int leftCol, int bottomRow, int rightCol)
		{
			var rg = new CellRange(this.styleSet, topRow, leftCol, bottomRow, rightCol);
			return CreateImage(rg);
		}

		/// <summary>
		/// Creates an image from the grid data.
		/// </summary>
		/// <param name="rg">Range of cells to include in the image.</param>
		/// <returns>Image containing the grid data.</returns>
		public System.Drawing.Image CreateImage(CellRange rg)
		{
			return CreateImage(rg, System.Drawing.Imaging.EmfType.EmfOnly, DrawColorMode.Color);
		}

		/// <summary>
		/// Creates an image from the grid data.
		/// </summary>
		/// <param name="topRow">Index of the first row of the portion of grid data.</param>
		/// <param name="leftCol">Index of the first column of the portion of the grid data.</param>
		/// <param name="bottomRow">Index of the last row of the portion of the grid data.</param>
		/// <param name="rightCol">Index of the last column of the portion of the grid data.</param>
		/// <param name="emfType">The format to use for the new image.</param>
		/// <returns>Image containing the grid data.</returns>
		public System.Drawing.Image CreateImage(int topRow, int leftCol, int bottomRow, int rightCol, System.Drawing.Imaging.EmfType emfType)
		{
			var rg = new CellRange(this.styleSet, topRow, leftCol, bottomRow, rightCol);
			return CreateImage(rg, emfType, DrawColorMode.Color);
		}

		#endregion


	}
}
