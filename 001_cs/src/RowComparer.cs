/*
 * Orders grid rows by comparing their cells column by column and returning the first nonzero
 * result. The constructor's flags set case, direction and whether displayed text or stored values
 * are compared; with UseColSort, each column's own Sort flags replace them. Rows that still tie
 * are ordered by cached index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.Util;

	#region ** RowComparer
	internal class RowComparer: IComparer{
		// ** fields
		internal GridEngine		Grid;			// the grid
		private IEnumerable<int>columns;		// columns to sort
		private SortFlags		flags;			// sort flags
		private bool			sortNumeric;	// sort as numeric
		private bool			asDisplayed;	// sort as displayed
		private bool			ignoreCase;		// ignore case
		private bool			descending;		// sort descending
		private bool			unsorted;		// column not sorted

		// ** ctor
		internal RowComparer(GridEngine grid, SortFlags flags, IEnumerable<int> columns){
			this.Grid = grid;
			this.columns = columns;
			this.flags = flags;
			this.sortNumeric = false;
			this.unsorted = false;
		}

		// ** private methods
		internal void ApplyFlags(SortFlags flags){
			this.ignoreCase = (flags & SortFlags.IgnoreCase)		!= 0;
			this.asDisplayed = (flags & SortFlags.AsDisplayed)	!= 0;
			this.descending = (flags & SortFlags.Descending)		!= 0;
			// A column whose flags set neither Ascending nor Descending counts as unsorted and is
			// skipped in Compare.
			this.unsorted = (flags & (SortFlags.Ascending | SortFlags.Descending)) == 0;
		}
		// ** interface implementations
		// IComparer
		public int Compare(object a, object b) {
			int result = 0;
			Row rowA = (Row) a;
			Row rowB = (Row) b;
			if (rowA.Equals(rowB)) return 0;

			// The fields are reset from the constructor flags on each call because UseColSort
			// overwrites them per column.
			this.ApplyFlags(this.flags);

			foreach (int col in this.columns){
				if ((this.flags & SortFlags.UseColSort) != 0){
					this.ApplyFlags(this.Grid.Columns[col].Sort);
				}

				if (!unsorted){
					if (this.asDisplayed || this.sortNumeric){
						string textA = this.Grid.GetCellText(rowA.Index, col);
						string textB = this.Grid.GetCellText(rowB.Index, col);

						if (this.sortNumeric && Types.IsNumeric(textA) && Types.IsNumeric(textB)){
							double valueA = Types.ParseDouble(textA);
							double valueB = Types.ParseDouble(textB);
							result = valueA > valueB ? 1 : valueA < valueB ? -1 : 0;
						}
						else{
							result = string.Compare(textA, textB, ignoreCase);
						}
					}
					else{
						object dataA = this.Grid.GetCellValue(rowA.Index, col);
						object dataB = this.Grid.GetCellValue(rowB.Index, col);
						result = (dataA is string && dataB is string) ? string.Compare((string)dataA, (string)dataB, this.ignoreCase) : Types.Compare(dataA, dataB);
						// A result below -1 turns on numeric text comparison and reruns this pair;
						// the switch stays on for later comparisons.
						if (result < -1){
							this.sortNumeric = true;
							return this.Compare(a, b);
						}
					}
                    
					if (result != 0)
						break;
				}
			}

			// Direction comes from the last flags applied, which is the last column examined.
			if (this.descending) result = -result;
			// The tie-break runs after the negation, so it is not reversed for descending sorts.
			if (result == 0) result = rowA.CachedIndex() - rowB.CachedIndex();
			return result;
		}
	} // end of class RowComparer
	#endregion
