using System;
using C1.Win.FlexGrid.Util;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using C1.Win.FlexGrid.Localization;

namespace C1.Win.FlexGrid
{
	/// <summary>
	/// Defines a collection of <see cref="Column"/> objects.
	/// </summary>
	#region Attributes for VS2005
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[Editor(typeof(GridColumnsEditor), typeof(UITypeEditor))]
	#endregion
	public partial class ColumnCollection : RowColCollection
	{

#region ** fields
		// Horizontal only:used internaly to indicate whether grid's columns occupy full grid width
		internal bool HasStarColumns;
		
        private RightToLeft _rtl;

        private const int threshold = 10;
#endregion

#region ** initialization

        internal ColumnCollection(GridEngine grid, int cols, int fixedCols, int defSize)
		{
			Owner		= grid;
			this.FixedCount	= fixedCols;
			this.FrozenCount = 0;

			ItemList			= new ArrayList(cols);
			for (int i = 0; i < cols; i++)
				ItemList.Add(new Column(this, i));

			DefaultSize			= defSize;
			ClampFixedAndFrozen();
		}
#endregion

#region ** object model

		/// <summary>
		/// Gets a <see cref="Column"/> object at the specified index.
		/// </summary>
		public Column this[int index]
		{
			get { return (Column)ItemList[index]; }
		}

		/// <summary>
		/// Gets a <see cref="Column"/> object by name.
		/// </summary>
		public Column this[string columnName]
		{
			get
			{
				int index = IndexOf(columnName);
				return (index > -1) ? this[index] : null;
			}
		}

		/// <summary>
		/// Returns whether this collection contains a column with a specified name.
		/// </summary>
		/// <param name="columnName">Column name to look for.</param>
		public bool Contains(string columnName)
		{
			return IndexOf(columnName) > -1;
		}

		/// <summary>
		/// Searches for the column by name and returns zero-based index of the first occurrence.
		/// </summary>
		/// <param name="columnName">Column name to locate in the collection.</param>
		/// <returns>Zero-based index of the first occurrence of the column in the list or -1 if not found.</returns>
		public int IndexOf(string columnName)
		{
			return FindColumnIndex(columnName, false, 0, false);
		}

		/// <summary>
		/// Searches for the column by name from the beginning index and returns zero-based index of the first occurrence.
		/// </summary>
		/// <param name="columnName">Column name to locate in the collection.</param>
		/// <param name="startIndex">The beginning index.</param>
		/// <returns>Zero-based index of the first occurrence of the column in the list or -1 if not found.</returns>
		public int IndexOf(string columnName, int startIndex)
		{
			return FindColumnIndex(columnName, false, startIndex, false);
		}

		/// <summary>
		/// Searches for the column by name and returns zero-based index of the first occurrence.
		/// </summary>
		/// <param name="columnName">Column name to locate in the collection.</param>
		/// <param name="throwIfNotFound">Whether to raise an exception when column with specified name is not found.</param>
		/// <returns>Zero-based index of the first occurrence of the column in the list or -1 if not found.</returns>
		public int IndexOf(string columnName, bool throwIfNotFound)
		{
			return FindColumnIndex(columnName, throwIfNotFound, 0, false);
		}

		/// <summary>
		/// Searches for the column by name from the beginning index and returns zero-based index of the first occurrence.
		/// </summary>
		/// <param name="columnName">Column name to locate in the collection.</param>
		/// <param name="throwIfNotFound">Whether to raise an exception when column with specified name is not found.</param>
		/// <param name="startIndex">The beginning index.</param>
		/// <returns>Zero-based index of the first occurrence of the column in the list or -1 if not found.</returns>
		public int IndexOf(string columnName, bool throwIfNotFound, int startIndex)
		{
			return FindColumnIndex(columnName, throwIfNotFound, startIndex, false);
		}
#endregion

#region ** implementation
		/// <summary>
		/// Gets or sets the number of columns in the grid.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("RCC.Count", "Gets or sets the number of columns in the grid."),
		DefaultValue(10)
		]
		public override int Count
		{
			get { return ItemList.Count; }
			set { SetCount(value); }
		}

		/// <summary>
		/// Gets or sets the number of fixed columns on the left.
		/// </summary>
		public override int Fixed
		{
			get { return this.FixedCount; }
			set
			{
				if (Owner.IsBound())
				{
					while (value > FixedCount)
					{
						FixedCount++;
						Insert(FixedCount - 1);
					}
					while (value < FixedCount)
					{
						FixedCount--;
						Remove(FixedCount);
					}
				}
				else
					base.Fixed = value;
			}
		}
		/// <summary>
		/// Creates a column and adds it to the end of the collection.
		/// </summary>
		/// <returns>The new <see cref="Column"/>.</returns>
		public Column Add()
		{
			return Insert(ItemList.Count);
		}
        
    /// <summary>
    /// Adds a given number of columns to the end of the collection.
    /// </summary>
    public void Add(int count)
    {
    	InsertRange(ItemList.Count, count);
    }

		/// <summary>
		/// Inserts a new column at a specified location in the collection.
		/// </summary>
		/// <param name="index">The location where the column will be inserted.</param>
		/// <returns>The column inserted in the collection.</returns>
		public Column Insert(int index)
		{
            Column columnToInsert = new Column(this, this.Count);
			return InsertColumn(index, columnToInsert);
		}

        /// <summary>
        /// Insert column at a specified location in the collection.
        /// </summary>
        /// <param name="index">The location where the column will be inserted.</param>
        /// <param name="column">Column to insert</param>
        /// <returns>The column inserted in the collection.</returns>
		internal Column InsertColumn(int index, Column column)
		{
			// insert new column
			ItemList.Insert(index, column);
			column.IsLocked = this.RightToLeftMode;
			_applyThemeColumn(column);
			ClampFixedAndFrozen();
			RaiseGridChangedRange(GridChangedTypeEnum.ColAdded, -1, index);
			return (column);
		}

		/// <summary>
		/// Inserts a range of columns at a specified location in the collection.
		/// </summary>
		/// <param name="index">The location where the columns will be inserted.</param>
		/// <param name="count">The number of columns to insert.</param>
		public void InsertRange(int index, int count)
		{
			// add columns with given index
			for (int i = 0; i < count; i++)
			{
				Column c = new Column(this, Count);
				ItemList.Insert(index, c);
				c.IsLocked = this.RightToLeftMode;
				_applyThemeColumn(c);
			}

			ClampFixedAndFrozen();
			RaiseGridChangedArea(GridChangedTypeEnum.ColAdded, -1, index, -1, index + count - 1);
		}

		/// <summary>
		/// Removes a given <see cref="Column"/> object from this collection.
		/// </summary>
		/// <param name="index">location of the <see cref="Column"/> to remove.</param>
		/// <returns>column removed.</returns>
		public Column Remove(int index)
		{
			Column old = this[index];
			if (Owner.IsBound() && (index < FixedCount) && FixedCount > 0)
			{
				int fix = Fixed;
				Fixed = fix - 1;
			}
			else
			{
				DeleteColumn(index);
				ClampFixedAndFrozen();

				RaiseGridChangedRange(GridChangedTypeEnum.ColRemoved, -1, index);
			}

			return old;
		}

		/// <summary>
		/// Removes a given <see cref="Column"/> object from this collection.
		/// </summary>
		/// <param name="column"><see cref="Column"/> to remove from the collection.</param>
		/// <returns><see cref="Column"/> removed.</returns>
		public Column Remove(Column column)
		{
			return Remove(column.Index);
		}

		/// <summary>
		/// Removes a column with a specific name from this collection.
		/// </summary>
		/// <param name="columnName">Name of the column to remove from the collection.</param>
		/// <returns><see cref="Column"/> removed.</returns>
		public Column Remove(string columnName)
		{
			return Remove(IndexOf(columnName));
		}

		/// <summary>
		/// Removes a range of <see cref="Column"/> objects from the collection.
		/// </summary>
		/// <param name="index">The location of the first column to remove.</param>
		/// <param name="count">The number of columns to remove.</param>
		public void RemoveRange(int index, int count)
		{
			if (index < 0 || count < 0 || index + count > Count)
			{
				throw new IndexOutOfRangeException();
			}

			for (int i = 0; i < count; i++)
			{
				DeleteColumn(index);
			}

			ClampFixedAndFrozen();

			RaiseGridChangedRange(GridChangedTypeEnum.ColRemoved, -1, index);
		}

		/// <summary>
		/// Moves a <see cref="Column"/> object to a new position in the collection.
		/// </summary>
		/// <param name="indexOld">Zero-based index position of existing column.</param>
		/// <param name="indexNew">Zero-based index position of new column.</param>
		public override void Move(int indexOld, int indexNew)
		{
			base.Move(indexOld, indexNew);
			RaiseGridChangedArea(GridChangedTypeEnum.ColMoved, -1, indexOld, -1, indexNew);
		}

		/// <summary>
		/// Moves the block with <see cref="Column"/> objects to a new position in the collection.
		/// </summary>
		/// <param name="index">Zero-based index position of the first existing column.</param>
		/// <param name="count">Number of columns in the block.</param>
		/// <param name="indexNew">Zero-based index position of the first column in the new position.</param>
		public override void MoveRange(int index, int count, int indexNew)
		{
			base.MoveRange(index, count, indexNew);
			RaiseGridChangedArea(GridChangedTypeEnum.ColMoved, -1, index, -1, indexNew);
		}

		/// <summary>
		/// Return column collection for all selected columns.
		/// </summary>
		#region Attributes for VS2005
		[Browsable(false)]
		#endregion
		public ColumnCollection Selected
		{
			get
			{
				ArrayList sel = new ArrayList();
				foreach (Column col in ItemList)
					if (col.Selected)
						sel.Add(col);
				return new ColumnCollection(Owner, 0, 0, DefaultSize) { ItemList = sel };
			}
		}

        /// <include file='../CodeDoc/ColumnCollection.xml' path='//Member[@name="Update"]/*'/>
        protected internal override void Update()
		{
			if (IsDirty)
			{
				bool noOverflow = false;
				int iter = 0, maxIter = Math.Max(ColumnCollection.threshold, Count);

				// Keep track of the list of columns whose width was constrained by Min/MaxWidth
				List<Column> fixedWidthList = new List<Column>();

				// The following list will hold the columns expected widths (before fitting)
				Dictionary<Column, double> starWidth = new Dictionary<Column, double>();

				// It may take several iterations to accommodate constraints 
				while (!noOverflow && iter < maxIter)
				{
					iter++;
					noOverflow = true;
					starWidth.Clear();

					double sumStar = 0;
					int fixedSum = 0;

					// First pass to store expected widths 
					foreach (Column col in this)
					{
						if (col.Visible)
						{
							string strWidth = col.StarWidth;
							// If an element of the column collection is known to have a
							// fixed width, we don't update its width, which is then computed 
							// as the remainder of the available area
							if (strWidth != null && fixedWidthList.IndexOf(col) < 0)
							{
								double w = 1;
								if (strWidth != "*") double.TryParse(strWidth.TrimEnd('*'),
									NumberStyles.Float, CultureInfo.InvariantCulture, out w);
								sumStar += w;
								starWidth[col] = w;
							}
							else
								fixedSum += col.WidthDisplay;
						}
					}

					// autosize columns only if there are "star" columns 
					HasStarColumns = (sumStar > 0);
					if (HasStarColumns)
					{
						// columns will occupy full grid width

                        Size sz = Owner.Grid.ClientSize;
						int available = sz.Width - fixedSum;

						// Compute the width of the unit
						double ratio = Math.Max(0.0, available / sumStar);

						foreach (Column col in starWidth.Keys)
						{
							col.Size = (int)Math.Floor((double)(starWidth[col] * ratio));
							if (col.MinWidth > -1 && col.Size < col.MinWidth)
							{
								col.Size = col.MinWidth;
								fixedWidthList.Add(col);
								noOverflow = false;
							}
							if (col.MaxWidth > -1 && col.Size > col.MaxWidth)
							{
								col.Size = col.MaxWidth;
								if (fixedWidthList.IndexOf(col) < 0) fixedWidthList.Add(col);
								noOverflow = false;
							}
							
							available -= col.Size;

							// if anything was not according to constraints (min/max), try next iteration
							if (!noOverflow && iter < maxIter) break;
						}

						if (iter >= maxIter)
							noOverflow = true;

						// finally, if fit to window was requested, 
						// fill area that might be left at the right
						if (noOverflow && available > 0)
						{
							bool full = false;
							while (available > 0 && !full)
							{
								full = true;
								foreach (Column col in starWidth.Keys)
								{
									if (col.MaxWidth < 0 && available > 0)
									{
										full = false;
										col.Size++;
										available--;
									}
								}
							}
						}
					}
				}
				base.Update();
			}
		}
    
        internal void DeleteColumn(int index)
		{
			// remove from list
			Column col = this[index];
			int coli = col.DataOrdinal;
			if (col.IsReadOnly)
				Owner.Subtotals.Remove(col.Name);

			if (coli > -1)
			{	// still have to be removed from rows
				if (this.Owner != null)
				{
					foreach (Row row in this.Owner.Rows)
					{
						System.Collections.ArrayList vals = row.Cells;
						if (vals != null && vals.Count > coli)
							vals.RemoveAt(coli);
						vals = row.CellCache;
						if (vals != null && vals.Count > coli)
							vals.RemoveAt(coli);
					}
				}
                
				if (index < Count - 1 || (coli != index))
				{	// if the column being deleted is not the last column
					// and only if not all columns were moved - has to decrement all indices to right
					foreach (Column c in ItemList)
						if (c.DataOrdinal > coli) c.DataOrdinal--;
				}
			}

			ItemList.RemoveAt(index);
			col.Dispose();
			col.parent = null;
		}

		internal void SetCount(int value)
		{
			ResizeColumns(value, true);
		}

		internal void ResizeColumns(int value, bool raiseChange)
		{
			// validate arguments
			if (value < 0) throw new ArgumentOutOfRangeException(Strings.Errors.ColsCountMustBePositive);

			int count = ItemList.Count;
			// need to add columns?
			if (value > count)
			{
				for (int i = count; i < value; i++)
				{
					Column col = new Column(this, i);
					ItemList.Add(col);
					col.IsLocked = this.RightToLeftMode;
					_applyThemeColumn(col);
				}
            
				ClampFixedAndFrozen();
				if(raiseChange)
					RaiseGridChanged(GridChangedTypeEnum.ColAdded);
			}

			// need to remove columns?
			if (value < count)
			{
				while (value < count)
				{
					DeleteColumn(count - 1);
					count--;
				}

				ClampFixedAndFrozen();
				if(raiseChange)
					RaiseGridChanged(GridChangedTypeEnum.ColRemoved);
			}
		}

		internal int FindColumnIndex(string columnName, bool throwIfNotFound, int startIndex, bool startWith)
		{
			// look for text
			for (int i = startIndex; 0 <= i && i < Count; i++)
			{
				if (!startWith)
				{
					if (String.Compare(columnName, this[i].Name, true, CultureInfo.InvariantCulture) == 0) return i;
					continue;
				}
				
				if (this[i].Name.StartsWith(columnName, true, CultureInfo.InvariantCulture))
					return i;
			}
            
			// not found
			if (throwIfNotFound)
				throw new ArgumentOutOfRangeException(String.Format(Strings.Errors.CannotFindColFmt, columnName));
			return -1;
		}

		internal RightToLeft RightToLeftMode
		{
			get { return _rtl; }
			set
			{
				if (_rtl != value)
				{
					_rtl = value;
					OnRightToLeftChanged();
				}
			}
		}

		internal virtual void OnRightToLeftChanged()
		{
			foreach (object col in ItemList)
			{
				Column c = col as Column;
				if (c != null)
					c.IsLocked = RightToLeftMode;
			}
		}
#endregion

#region ** themes
		void _applyThemeColumn(Column col)
		{
			C1FlexGrid cg = Owner.Grid as C1FlexGrid;
			if (cg != null)
				col.ThemeChanged(cg.CustomPaintState);
		}
        internal void ThemeChanged(object newTheme)
        {
			foreach (object col in ItemList)
            {
				Column c = col as Column;
                if (c != null)
                    c.ThemeChanged(newTheme);
            }
        }
        #endregion

        internal override void RaiseGridChangedRange(GridChangedTypeEnum gridChangedType, int row, int col)
        {
            base.RaiseGridChangedRange(gridChangedType, row, col);
            Owner.Filter.UpdateColumns(this);
        }
        #region ** string conversion
        /// <include file='../CodeDoc/ColumnCollection.xml' path='//Member[@name="BuildString"]/*'/>
        public string BuildString(bool includeDefault)
		{
            bool currEnableMultiline = Owner.OutlineEnabled;
            Owner.OutlineEnabled = false;
            
            string str = string.Format(CultureInfo.InvariantCulture, 
				"{0},{1},{2},{3},{4},{5},Columns:{6}", 
				Count, Fixed, Frozen, MinSize, MaxSize, DefaultSize, _buildString(includeDefault));
            Owner.OutlineEnabled = currEnableMultiline;
            return str;
		}
        
        string _buildString(bool includeDefault)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < Count; i++)
			{
				string s = this[i]._buildString(includeDefault);
				if (s != null && s.Length > 0)
					sb.AppendFormat(CultureInfo.InvariantCulture, "{0}{{{1}}}\t", i, s);
			}
			return sb.ToString();
		}

		/// <include file='../CodeDoc/ColumnCollection.xml' path='//Member[@name="ParseString"]/*'/>
		public bool ParseString(C1FlexGridBase grid, string str)
		{
			bool result;

			// throw no exceptions
			try { result = _parseString(grid, str); }
			catch (Exception) { this.IsLayoutSuspended = false; ClampFixedAndFrozen(); result = false; }

			// done
			return result;
		}

		bool _parseString(C1FlexGridBase grid, string s)
		{
			this.IsLayoutSuspended = true;

			// get column string
			string[] items = s.Split(',');

			// create columns
			Count = 0;
			if (Owner.IsBound())
			{
				Fixed = int.Parse(items[1], CultureInfo.InvariantCulture);
				Count = int.Parse(items[0], CultureInfo.InvariantCulture);
			}
			else
			{
				Count = int.Parse(items[0], CultureInfo.InvariantCulture);
				Fixed = int.Parse(items[1], CultureInfo.InvariantCulture);
			}

			Frozen		= int.Parse(items[2], CultureInfo.InvariantCulture);
			MinSize		= int.Parse(items[3], CultureInfo.InvariantCulture);
			MaxSize		= int.Parse(items[4], CultureInfo.InvariantCulture);
			DefaultSize	= int.Parse(items[5], CultureInfo.InvariantCulture);

			// per-column settings
			int i = s.IndexOf(':');
			s = s.Substring(i + 1);
			while (true)
			{
				i = Types.IndexOfUnquoted(s, "{");
				int j = Types.IndexOfUnquoted(s, "}");
				if (i < 0 || j < 0) break;
				int index = int.Parse(s.Substring(0, i).Trim(), CultureInfo.InvariantCulture);
				if (0 <= index && index < Count)
				{
					string cs = s.Substring(i + 1, j - i - 1).Trim();
					this[index]._parseString(grid, cs);
				}
				s = s.Substring(j + 1);
			}

			// done
			this.IsLayoutSuspended = false;
			ClampFixedAndFrozen();
			return true;
		}
		#endregion
	}
}
