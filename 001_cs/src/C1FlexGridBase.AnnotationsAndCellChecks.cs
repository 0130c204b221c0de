using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using C1.Win.FlexGrid.Util.Styles;
using C1.Win.Localization;
using C1.Util.Win;
using Strings = C1.Win.FlexGrid.Localization.Strings;

namespace C1.Win.FlexGrid
{
	public abstract partial class C1FlexGridBase
	{
		private void UpdateHighlightedRowAnnotations(bool applyStyles = true, bool raiseEvent = true)
		{
			ScrollBarAnnotationsUpdatingArgs args = new ScrollBarAnnotationsUpdatingArgs
			{
				Annotations = ThemeScrollBars.Annotations
			};
			if (raiseEvent)
			{
				OnScrollBarAnnotationsUpdating(args);
			}
			// A handler that cancels leaves every annotation as it was, including stale ones of
			// this type.
			if (args.Cancel)
			{
				return;
			}

			// Only this method's annotation type is cleared and rebuilt; annotations of other
			// types and non-grid annotations are kept.
			ThemeScrollBars.Annotations.RemoveAll(x =>
			{
				GridScrollBarAnnotation gridAnnotation = x as GridScrollBarAnnotation;
				return gridAnnotation != null && gridAnnotation.ScrollBarAnnotationType == ScrollBarAnnotationType.HighlightedRow;
			});

			bool showHighlightedRows = ScrollBarAnnotationsInfo.Enabled && ScrollBarAnnotationsInfo.ShowHighlightedRows;

			// When the feature is off, the removal above still has to be applied, or the scroll
			// bar would keep showing the old marks.
			if (!showHighlightedRows && raiseEvent)
			{
				ApplyScrollBarAnnotations();
			}
			// The frame is refreshed only outside a BeginUpdate block and once a window handle
			// exists, because reading Handle earlier would force handle creation.
			applyStyles = applyStyles && base.UpdateDepth <= 0 && IsHandleCreated;
			if (!showHighlightedRows && applyStyles)
			{
				Win32.FrameChanged(Handle);
			}
			if (!showHighlightedRows)
			{
				return;
			}

			// Every cell is scanned, so the cost is rows × columns. A row gets one annotation per
			// matching cell, not one per row.
			for (int row = 0; row < Rows.Count; row++)
			{
				for (int col = 0; col < Cols.Count; col++)
				{
					string strCellValue = GetDataDisplay(row, col);

					IList<CharacterRange> characterRangesToHighlight = GetSearchHighlightRanges(strCellValue, row, col);
					if (characterRangesToHighlight != null && characterRangesToHighlight.Count > 0)
					{
						string text = string.Format(StringsManager.GetString(typeof(C1.Win.FlexGrid.Localization.Strings), "HighlightedRowAnnotationText", "Highlighted row {0}, value: {1}", Strings.GetCultureForLanguage(this)), row, strCellValue);
						var scrollBarAnnotation = new GridScrollBarAnnotation(row, ScrollBarAnnotationType.HighlightedRow, text, GetRowScrollPercent(row), Color.Orange, HorizontalAlignment.Center, 100, 2);
						ThemeScrollBars.Annotations.Add(scrollBarAnnotation);
						if (CustomPaintState != null)
						{
							ThemeScrollBars.ApplyAnnotationStyle(CustomPaintState, "C1FlexGrid\\ScrollBarAnnotations\\HighlightedRow", scrollBarAnnotation);
						}
					}
				}
			}

			if (raiseEvent)
			{
				ApplyScrollBarAnnotations();
			}
			if (applyStyles)
			{
				Win32.FrameChanged(Handle);
			}
		}

		private void UpdateSelectedRowAnnotations(bool applyStyles = true, bool raiseEvent = true)
		{
			ScrollBarAnnotationsUpdatingArgs args = new ScrollBarAnnotationsUpdatingArgs
			{
				Annotations = ThemeScrollBars.Annotations
			};
			if (raiseEvent)
			{
				OnScrollBarAnnotationsUpdating(args);
			}
			if (args.Cancel)
			{
				return;
			}

			ThemeScrollBars.Annotations.RemoveAll(x =>
			{
				GridScrollBarAnnotation gridAnnotation = x as GridScrollBarAnnotation;
				return gridAnnotation != null && gridAnnotation.ScrollBarAnnotationType == ScrollBarAnnotationType.SelectedRow;
			});

			bool showSelectedRows = ScrollBarAnnotationsInfo.Enabled && ScrollBarAnnotationsInfo.ShowSelectedRows
				&& Row >= 0;

			if (!showSelectedRows && raiseEvent)
			{
				ApplyScrollBarAnnotations();
			}
			applyStyles = applyStyles && base.UpdateDepth <= 0 && IsHandleCreated;
			if (!showSelectedRows && applyStyles)
			{
				Win32.FrameChanged(Handle);
			}
			if (!showSelectedRows)
			{
				return;
			}

			IList<CellRange> selectedRowRanges = GetSelectedRowRanges();
			// With no selected row ranges, the current range from the requested scroll position is
			// annotated instead. Ranges are inclusive, r1 through r2.
			if (selectedRowRanges.Count == 0)
			{
				selectedRowRanges.Add(RequestedScrollPosition.GetCurrentRange());
			}
			foreach (var range in selectedRowRanges)
			{
				for (int row = range.r1; row <= range.r2; row++)
				{
					string text = string.Format(StringsManager.GetString(typeof(C1.Win.FlexGrid.Localization.Strings), "SelectedRowAnnotationText", "Selected row: {0}", Strings.GetCultureForLanguage(this)), row);
					var scrollBarAnnotation = new GridScrollBarAnnotation(row, ScrollBarAnnotationType.SelectedRow, text, GetRowScrollPercent(row), Color.RoyalBlue, HorizontalAlignment.Left, 50, 2);
					ThemeScrollBars.Annotations.Add(scrollBarAnnotation);
					if (CustomPaintState != null)
					{
						ThemeScrollBars.ApplyAnnotationStyle(CustomPaintState, "C1FlexGrid\\ScrollBarAnnotations\\SelectedRow", scrollBarAnnotation);
					}
				}
			}

			if (raiseEvent)
			{
				ApplyScrollBarAnnotations();
			}
			if (applyStyles)
			{
				Win32.FrameChanged(Handle);
			}
		}

		private void UpdateFocusedRowAnnotation(bool applyStyles = true, bool raiseEvent = true)
		{
			ScrollBarAnnotationsUpdatingArgs args = new ScrollBarAnnotationsUpdatingArgs
			{
				Annotations = ThemeScrollBars.Annotations
			};
			if (raiseEvent)
			{
				OnScrollBarAnnotationsUpdating(args);
			}
			if (args.Cancel)
			{
				return;
			}

			ThemeScrollBars.Annotations.RemoveAll(x =>
			{
				GridScrollBarAnnotation gridAnnotation = x as GridScrollBarAnnotation;
				return gridAnnotation != null && gridAnnotation.ScrollBarAnnotationType == ScrollBarAnnotationType.FocusedRow;
			});

			bool showFocusedRow = ScrollBarAnnotationsInfo.Enabled && ScrollBarAnnotationsInfo.ShowFocusedRow
				&& Row >= 0;

			if (!showFocusedRow && raiseEvent)
			{
				ApplyScrollBarAnnotations();
			}
			applyStyles = applyStyles && base.UpdateDepth <= 0 && IsHandleCreated;
			if (!showFocusedRow && applyStyles)
			{
				Win32.FrameChanged(Handle);
			}
			if (!showFocusedRow)
			{
				return;
			}

			string text = string.Format(StringsManager.GetString(typeof(C1.Win.FlexGrid.Localization.Strings), "FocusedRowAnnotationText", "Focused row: {0}", Strings.GetCultureForLanguage(this)), Row);

			var focusedRowAnnotation = new GridScrollBarAnnotation(Row, ScrollBarAnnotationType.FocusedRow, text, GetRowScrollPercent(Row), Color.DimGray, HorizontalAlignment.Center, 100, 2);
			ThemeScrollBars.Annotations.Add(focusedRowAnnotation);
			if (CustomPaintState != null)
			{
				ThemeScrollBars.ApplyAnnotationStyle(CustomPaintState, "C1FlexGrid\\ScrollBarAnnotations\\FocusedRow", focusedRowAnnotation);
			}

			if (raiseEvent)
			{
				ApplyScrollBarAnnotations();
			}
			if (applyStyles)
			{
				Win32.FrameChanged(Handle);
			}
		}

		/// <summary>
		/// Updates the error annotation for one row in place, unlike the other updaters, which
		/// clear their annotation type first. It adds, retexts or removes just this row's
		/// annotation, so other rows' error annotations are left untouched.
		/// </summary>
		private void UpdateErrorRowAnnotation(int row, bool applyStyles = false, bool raiseEvent = true)
		{
			ScrollBarAnnotationsUpdatingArgs args = new ScrollBarAnnotationsUpdatingArgs
			{
				Annotations = ThemeScrollBars.Annotations
			};
			if (raiseEvent)
			{
				OnScrollBarAnnotationsUpdating(args);
			}
			if (args.Cancel)
			{
				return;
			}

			bool showErrors = ShowErrors && ScrollBarAnnotationsInfo.Enabled && ScrollBarAnnotationsInfo.ShowErrors
				&& row >= 0;

			if (!showErrors && raiseEvent)
			{
				ApplyScrollBarAnnotations();
			}
			applyStyles = applyStyles && base.UpdateDepth <= 0 && IsHandleCreated;
			if (!showErrors && applyStyles)
			{
				Win32.FrameChanged(Handle);
			}
			if (!showErrors)
			{
				return;
			}

			// Column -1 asks for the row-level error rather than a cell's.
			GetErrorInfoEventArgs errorArgs = new GetErrorInfoEventArgs(row, -1);
			OnGetRowErrorInfo(errorArgs);

			string errorText = null;

			var currentErrorScrollBarAnnotation = ThemeScrollBars.Annotations
				.OfType<GridScrollBarAnnotation>()
				.FirstOrDefault(x => x.ScrollBarAnnotationType == ScrollBarAnnotationType.ErrorRow && x.Row == row);

			if (!string.IsNullOrEmpty(errorArgs.ErrorText))
			{
				errorText = string.Format(StringsManager.GetString(typeof(C1.Win.FlexGrid.Localization.Strings), "ErrorRowAnnotationText", "Error in row {0}: {1}", Strings.GetCultureForLanguage(this)), row, errorArgs.ErrorText);
			}

			GridScrollBarAnnotation gridScrollBarAnnotation = null;
			if (currentErrorScrollBarAnnotation == null && errorText != null)
			{
				gridScrollBarAnnotation = new GridScrollBarAnnotation(row, ScrollBarAnnotationType.ErrorRow, errorText, GetRowScrollPercent(row), Color.OrangeRed, HorizontalAlignment.Right, 50, -1);
				ThemeScrollBars.Annotations.Add(gridScrollBarAnnotation);
			}
			else if (currentErrorScrollBarAnnotation != null && errorText != null)
			{
				currentErrorScrollBarAnnotation.Text = errorText;
			}
			else if (currentErrorScrollBarAnnotation != null && errorText == null)
			{
				ThemeScrollBars.Annotations.Remove(currentErrorScrollBarAnnotation);
			}

			// The annotation style is applied only to a newly created annotation. An existing one
			// keeps its style and only its text changes.
			if (currentErrorScrollBarAnnotation == null && errorText != null && CustomPaintState != null)
			{
				ThemeScrollBars.ApplyAnnotationStyle(CustomPaintState, "C1FlexGrid\\ScrollBarAnnotations\\ErrorRow", gridScrollBarAnnotation);
			}

			if (raiseEvent)
			{
				ApplyScrollBarAnnotations();
			}
			if (applyStyles)
			{
				Win32.FrameChanged(Handle);
			}
		}

		private void UpdateErrorAnnotations(bool applyStyles = true, bool raiseEvent = true)
		{
			ScrollBarAnnotationsUpdatingArgs args = new ScrollBarAnnotationsUpdatingArgs
			{
				Annotations = ThemeScrollBars.Annotations
			};
			if (raiseEvent)
			{
				OnScrollBarAnnotationsUpdating(args);
			}
			if (args.Cancel)
			{
				return;
			}

			if (!ShowErrors)
			{
				ThemeScrollBars.Annotations.RemoveAll(x =>
				{
					GridScrollBarAnnotation gridAnnotation = x as GridScrollBarAnnotation;
					return gridAnnotation != null && gridAnnotation.ScrollBarAnnotationType == ScrollBarAnnotationType.ErrorRow;
				});
			}

			if (ShowErrors && ScrollBarAnnotationsInfo.Enabled && ScrollBarAnnotationsInfo.ShowErrors)
			{
				foreach (Row row in Rows)
				{
					// raiseEvent is false per row, so Updating and Apply run once for the whole
					// batch instead of once per row. applyStyles is false so the frame is
					// refreshed only once at the end.
					UpdateErrorRowAnnotation(row.Index, false, false);
				}
			}

			if (raiseEvent)
			{
				ApplyScrollBarAnnotations();
			}
			if (applyStyles && base.UpdateDepth <= 0 && IsHandleCreated)
			{
				Win32.FrameChanged(Handle);
			}
		}

		internal string GetErrorText(int row, int col)
		{
			if (row < 0 || col < 0)
			{
				return null;
			}
			GetErrorInfoEventArgs errorInfoEventArgs = new GetErrorInfoEventArgs(row, col);
			// While an editor validation failure is pending, the error comes only from the
			// editor's rules and the row/cell error events are not raised.
			if (editorFailureReason == default(EditorValidationFailedReason))
			{
				// With fixed columns, column 0 is treated as the row header and reports the
				// row-level error. Other fixed cells get no event.
				if (col == 0 && Cols.Fixed > 0)
				{
					OnGetRowErrorInfo(errorInfoEventArgs);
				}
				else if (!IsCellFixed(row, col))
				{
					OnGetCellErrorInfo(errorInfoEventArgs);
				}
			}
			else
			{
				FillEditorErrorInfo(errorInfoEventArgs, row, col);
			}
			// Text from the events takes precedence over IDataErrorInfo; an empty string counts as
			// no error.
			if (errorInfoEventArgs.ErrorText != null && errorInfoEventArgs.ErrorText.Length > 0)
			{
				return errorInfoEventArgs.ErrorText;
			}

			if (styleSet.IsBound())
			{
				IDataErrorInfo dataErrorInfo = Rows[row].DataSource as IDataErrorInfo;
				if (dataErrorInfo != null)
				{
					string propName = Cols[col].Name;

					// A named column reports only its property's error and never falls through to
					// the row-level Error, even when it is column 0.
					if (propName != null && propName.Length > 0)
					{
						string errorText = dataErrorInfo[propName];
						if (errorText != null && errorText.Length != 0)
						{
							return errorText;
						}
						return null;
					}
					if (col == 0 && Cols.Fixed > 0)
					{
						string errorText = dataErrorInfo.Error;
						if (errorText != null && errorText.Length != 0)
						{
							return errorText;
						}
						return null;
					}
				}
			}
			return null;
		}

		private void FillEditorErrorInfo(GetErrorInfoEventArgs e, int row, int col)
		{
			CellEditController editor = CellEditorHelper;
			if (editor == null)
			{
				return;
			}

			int rowIndex = editor.EditRow;
			int coldIndex = editor.EditCol;
			// Only the cell currently being edited gets editor error text; any other cell leaves
			// the args unchanged.
			if (rowIndex != row || coldIndex != col)
			{
				return;
			}
			Column column = Cols?[coldIndex];
			if (column == null)
			{
				return;
			}
			string caption = column?.Caption;

			switch (editorFailureReason)
			{
				case EditorValidationFailedReason.Required:
					string validationMessage = column?.EditorValidation?.FirstOrDefault(r => r is RequiredRule)?.ErrorMessage;
					string message = validationMessage;
					message = string.IsNullOrEmpty(message) ? Strings.Errors.ValidationRequired : message;

					e.ErrorText = string.Format(message, caption);
					break;

				case EditorValidationFailedReason.StringLength:
					var rule = column?.EditorValidation?.FirstOrDefault(r => r is StringLengthRule) as StringLengthRule;
					if (rule != null)
					{
						string closureMessage = rule.ErrorMessage;
						int min = rule.MinimumLength;
						int max = rule.MaximumLength;

						if (string.IsNullOrEmpty(closureMessage))
						{
							// A minimum of 0 means no lower limit and Int32.MaxValue means no
							// upper limit. These choose which default message applies.
							if (0 < min && max < Int32.MaxValue)
							{
								closureMessage = Strings.Errors.ValidationStringLengthBetween;
							}
							else if (0 < min)
							{
								closureMessage = Strings.Errors.ValidationStringLengthMinimum;
							}
							else if (max < Int32.MaxValue)
							{
								closureMessage = Strings.Errors.ValidationStringLengthMaximum;
							}
						}

						// Format arguments are {0} caption, {1} maximum, {2} minimum. Custom
						// messages must use this order, which differs from the Range case.
						e.ErrorText = string.Format(closureMessage, caption, max, min);
					}
					break;
				case EditorValidationFailedReason.Range:
					var rangeRule = column?.EditorValidation?.FirstOrDefault(r => r is RangeRule) as RangeRule;
					if (rangeRule != null)
					{
						string validationRangeMessage = rangeRule.ErrorMessage;
						validationRangeMessage = string.IsNullOrEmpty(validationRangeMessage) ? Strings.Errors.ValidationRange : validationRangeMessage;

						object min = rangeRule.Minimum;
						object max = rangeRule.Maximum;

						// Format arguments are {0} caption, {1} minimum, {2} maximum.
						e.ErrorText = string.Format(validationRangeMessage, caption, min, max);
					}
					break;
				case EditorValidationFailedReason.Compare:
					var compareRule = column?.EditorValidation?.FirstOrDefault(r => r is CompareRule) as CompareRule;
					if (compareRule != null)
					{
						string ValidationCompareMessage = compareRule.ErrorMessage;
						ValidationCompareMessage = string.IsNullOrEmpty(ValidationCompareMessage) ? Strings.Errors.ValidationCompare : ValidationCompareMessage;

						string otherProperty = compareRule.OtherProperty;

						// {1} is the caption of the column named by OtherProperty, or null when no
						// column has that name.
						e.ErrorText = string.Format(ValidationCompareMessage, caption, Cols[otherProperty]?.Caption);
					}
					break;
			}

			// Raised after the text is built, and also when no case matched, so handlers can
			// replace or supply the message.
			OnGetEditorErrorInfo(e);
		}

		internal bool IsInDesignMode()
		{
			return DesignMode;
		}

		internal bool CanBeginEdit(int row, int col)
		{
			if (!CanEditCell(row, col))
			{
				return false;
			}

			if (DesignMode)
			{
				return false;
			}

			// An editor already open on this cell needs no new BeforeEdit; raising it again could
			// let a handler cancel an edit in progress.
			if (IsEditorAtCell(row, col))
			{
				return true;
			}

			RowColEventArgs e = new RowColEventArgs(row, col);
			OnBeforeEdit(e);

			return !e.Cancel;
		}

		internal bool ShouldShowButtons(int row, int col, ItemState state)
		{
			// Buttons are hidden while the cell is in any loading, editing or finished state,
			// whatever the column setting.
			if (state == ItemState.Loading ||
					state == ItemState.Loaded ||
					state == ItemState.Editing ||
					state == ItemState.Cancelled || state == ItemState.Completed)
			{
				return false;
			}

			return IsButtonVisible(row, col);
		}

		private bool IsButtonVisible(int row, int col)
		{
			bool result;

			switch (Cols[col].GetEffectiveShowButtons())
			{
					case ShowButtonsEnum.Always:
						result = true;
						break;

					case ShowButtonsEnum.Never:
						result = false;
						break;

					// Inherit behaves like WithFocus: the button shows only on the cursor cell.
					case ShowButtonsEnum.WithFocus:
					case ShowButtonsEnum.Inherit:
						result = IsCellCursor(row, col);
						break;

					case ShowButtonsEnum.WhenEditing:
						result = IsCellCursor(row, col) && Editor != null;
						break;
					default:
					result = false;
					break;
			}

			return result;
		}

		/// <summary>
		/// State styles are tried in a fixed order: hover, search, highlight, selected header,
		/// focus, editor. Only the first that applies is layered over the resolved style.
		/// </summary>
		internal Style GetCellStyle(int row, int col)
		{
			Style style = styleSet.ResolveCellStyle(row, col);
			object cellValue = this[row, col];

			bool isNullOrEmpty = (cellValue == null || string.IsNullOrEmpty(cellValue.ToString()));
			bool isCheckBoxStyle = SelectionMode == SelectionModeEnum.CheckBox && col == 0;

			// In CheckBox selection mode, column 0 cells with a value, and node rows, get the
			// indent padding. Empty non-node cells instead get the image alignment attribute.
			if (isCheckBoxStyle)
			{
				if (!isNullOrEmpty || Rows[row].IsNode)
				{
					Margins margins = new Margins(DefaultIndent, DefaultIndent, 0, 0);
					style.SetAttribute("Padding", margins, true);
					style.RemoveAttribute("AlignImage");
				}
				else
				{
					style.SetAttribute("AlignImage", DataKind.Double, true);
				}
			}

			if (IsCellHovered(row, col))
			{
				return new Style(styleSet.GetCellStyle(CellStyleEnum.Hover), style);
			}

			if (InputSettings.HasSearchText() && IsCellCursor(row, col))
			{
				return new Style(styleSet.GetCellStyle(CellStyleEnum.Search), style);
			}

			if (IsCellHighlighted(row, col))
			{
				return new Style(styleSet.GetCellStyle(CellStyleEnum.Highlight), style);
			}

			//Highlighted for focused and not focused control
			if (HighLight == HighLightEnum.Always || (HighLight == HighLightEnum.WithFocus && ContainsFocus))
			{
				if (IsCellSelectedColumnHeader(row, col))
				{
					return new Style(styleSet.GetCellStyle(CellStyleEnum.SelectedColumnHeader), style);
				}
				if (IsCellSelectedRowHeader(row, col))
				{
					return new Style(styleSet.GetCellStyle(CellStyleEnum.SelectedRowHeader), style);
				}
			}

			// Focus when not editing
			if (IsCellCursor(row, col) && Focused && Editor == null)
			{
				return new Style(styleSet.GetCellStyle(CellStyleEnum.Focus), style);
			}

			if (IsCellCursor(row, col) && Editor != null)
			{
				return new Style(styleSet.GetCellStyle(CellStyleEnum.Editor), style);
			}

			return style;
		}

		/// <summary>
		/// Returns null, not an empty list, for fixed rows or columns and when there is no search
		/// or highlighting is off. Callers must check for both.
		/// </summary>
		internal IList<CharacterRange> GetSearchHighlightRanges(string str, int rowIndex, int colIndex)
		{
			IList<CharacterRange> retVal = null;
			var searchOptionsCollection = CurrentSearch;
			if (colIndex >= Cols.Fixed && rowIndex >= Rows.Fixed && searchOptionsCollection != null
				&& searchOptionsCollection.SearchMode != SearchHighlightMode.Off)
			{
				// Collection of Keywords highlighted when searching
				var highlightKeywords = new List<string>(searchOptionsCollection.Keywords);
				// Keywords come before AdditionalKeywords, so when ranges overlap the main
				// keywords' ranges are the ones kept.
				highlightKeywords.AddRange(searchOptionsCollection.AdditionalKeywords);

				retVal = FindHighlightRanges(str, highlightKeywords);
			}

			return retVal;
		}

		/// <summary>
		/// Determines whether the cell is highlighted and prepares the cell for highlighting
		/// </summary>
		/// <param name="str">Original string.</param>
		/// <param name="keywords">Collection of strings to be highlighted in the string.</param>
		/// <returns>Character ranges that needs to be highligtheted</returns>
		private IList<CharacterRange> FindHighlightRanges(string str, IList<string> keywords)
		{
			var result = new List<CharacterRange>();
			if (keywords.Count == 0)
			{
				return result;
			}

			// Exclude search values that are already highlighted
			keywords = keywords.Distinct().ToList();

			// Distinct compares case-sensitively while IndexOf ignores case. "Ab" and "ab" both
			// stay in the list, and the second adds nothing because its matches overlap the
			// first's.
			foreach (string keyword in keywords)
			{
				if (keyword.Length == 0)
				{
					continue;
				}
				int index = str.IndexOf(keyword, 0, StringComparison.InvariantCultureIgnoreCase);
				while (index >= 0)
				{
					// A match is skipped when its first or last character falls inside a range
					// already recorded. Earlier keywords therefore win. For "banana" with keywords
					// "ana" then "nan", "ana" records (1,3); "nan" at index 2 starts inside [1,4)
					// and is dropped.
					bool exist = false;
					foreach (CharacterRange characterRange in result)
					{
						int range2End = index + keyword.Length - 1;
						if ((index >= characterRange.First && index < characterRange.First + characterRange.Length) ||
							(range2End >= characterRange.First && range2End < characterRange.First + characterRange.Length))
						{
							exist = true;
							break;
						}
					}

					if (!exist)
					{
						result.Add(new CharacterRange(index, keyword.Length));
					}
					// The next search starts after the end of this match, so matches of one
					// keyword never overlap each other. In "aaaa", "aa" yields 0 and 2, not 1.
					index = str.IndexOf(keyword, index + keyword.Length, StringComparison.InvariantCultureIgnoreCase);
				}
			}

			// OnlyFirst keeps the match with the smallest start position, whichever keyword
			// produced it. The list is unsorted until here because it is built keyword by keyword.
			if (result.Count > 0 && CurrentSearch.SearchMode == SearchHighlightMode.OnlyFirst)
			{
				result.Sort((range1, range2) => range1.First.CompareTo(range2.First));
				result.RemoveRange(1, result.Count - 1); // leave one elemet
			}

			return result;
		}

		internal bool TrySetCellData(int row, int col, object value, bool checkRO)
		{
			// Locking the data source serializes writes with other code that locks it.
			lock (dataSource)
			{
				bool result = styleSet.SetCellValue(
					row, col, value, checkRO, true);
				// A failed assignment is reported through InvalidDataAssigned rather than thrown;
				// the caller gets false.
				if (!result)
				{
					ArgumentException exception = new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Cannot assign value '{0}' to column {1}.", value, col));
					OnInvalidDataAssigned(row, col, exception, true);
				}
				return result;
			}
		}

		/// <summary>
		/// Gets the current value of the <see cref="CheckBox" />.
		/// </summary>
		/// <param name="row">Row index of <see cref="CellRange" />.</param>
		/// <param name="col">Column index of <see cref="CellRange" />.</param>
		/// <returns>A <see cref="CheckEnum" /> value with target<see cref="CheckBox" /> state.</returns>
		public virtual CheckEnum GetCellCheck(int row, int col)
		{
			return styleSet.GetCheckState(row, col);
		}

		/// <summary>
		/// Sets the current value of the <see cref="CheckBox" />.
		/// </summary>
		/// <param name="row">Row index of <see cref="CellRange" />.</param>
		/// <param name="col">Column index of <see cref="CellRange" />.</param>
		/// <param name="check">Target <see cref="CheckEnum" /> value.</param>
		public virtual void SetCellCheck(int row, int col, CheckEnum check)
		{
			styleSet.SetCheckState(row, col, check);
		}

		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal virtual void SetCellCheckEdit(int row, int col, CheckEnum check)
		{
			SetCellCheck(row, col, check);
		}

		internal void ToggleCellCheck(int row, int col)
		{
			CheckEnum check = GetToggledCheck(row, col);
			if (check != CheckEnum.None)
			{
				SetCellCheck(row, col, check);
			}
		}

		/// <summary>
		/// Two-state boxes cycle Checked and Unchecked, and Grayed goes to Checked. Tri-state boxes
		/// cycle TSChecked, TSUnchecked, TSGrayed. Anything else yields None, which ToggleCellCheck
		/// treats as "do not change".
		/// </summary>
		internal CheckEnum GetNextCheckState(CheckEnum check)
		{
			switch (check)
			{
					case CheckEnum.Checked:
						check = CheckEnum.Unchecked;
						break;
					case CheckEnum.Unchecked:
						check = CheckEnum.Checked;
						break;
					case CheckEnum.Grayed:
						check = CheckEnum.Checked;
						break;
					case CheckEnum.TSChecked:
						check = CheckEnum.TSUnchecked;
						break;
					case CheckEnum.TSUnchecked:
						check = CheckEnum.TSGrayed;
						break;
					case CheckEnum.TSGrayed:
						check = CheckEnum.TSChecked;
						break;
					default:
						check = CheckEnum.None;
						break;
			}

			return check;
		}

		internal CheckEnum GetToggledCheck(int row, int col)
		{
			return GetNextCheckState(GetCellCheck(row, col));
		}

		internal Image GetCheckGlyph(CheckEnum checkState, Style style)
		{
			GlyphEnum glyph = GlyphEnum.Checked;

			switch (checkState)
			{
				case CheckEnum.Checked:
				case CheckEnum.TSChecked:
					glyph = GlyphEnum.Checked;
					break;
				case CheckEnum.Unchecked:
				case CheckEnum.TSUnchecked:
					glyph = GlyphEnum.Unchecked;
					break;
				case CheckEnum.Grayed:
				case CheckEnum.TSGrayed:
					glyph = GlyphEnum.Grayed;
					break;
				// States with no glyph, such as None, draw no image.
				default:
					return null;
			}

			var image = Glyphs[glyph, IconsStyle];
			return ScaleImageForStyle(image, style);
		}

		/// <summary>
		/// Calculate size of glyph rect and returns this rect
		/// </summary>
		/// <param name="row">row</param>
		/// <param name="col">col</param>
		/// <param name="style">style</param>
		/// <param name="borderRect">border rect</param>
		/// <returns></returns>
		internal Rectangle GetCellContentBounds(int row, int col, Style style, Rectangle borderRect)
		{
			int gridLineSpace = styleSet.Tree.GetGridLineWidth(row, col);
			// Grid line width is removed only when the cell is wider than a default row height. In
			// right-to-left layout X stays put and only the width shrinks.
			if (gridLineSpace > 0 && borderRect.Width > DefaultRowHeight)
			{
				if (!IsRightToLeft)
				{
					borderRect.X += gridLineSpace;
				}
				borderRect.Width -= gridLineSpace;
			}

			Image followingCellImage = null;
			Image preceedingCellImage = null;
			Image mainImage = null;
			Image gripperImage = null;
			Image collapsingButtonImage = null;
			Image cellOwnerDrawShapeImage = null;
			if (GetCellGlyphs(row, col, borderRect, out followingCellImage, out preceedingCellImage, out mainImage, out collapsingButtonImage,
				out gripperImage, out cellOwnerDrawShapeImage))
			{
				if (followingCellImage != null)
				{
					borderRect.X += followingCellImage.Width;
					borderRect.Width -= followingCellImage.Width;
				}
				if (preceedingCellImage != null)
				{
					borderRect.Width -= preceedingCellImage.Width;
				}
				if (collapsingButtonImage != null)
				{
					borderRect.Width -= collapsingButtonImage.Width;
				}

				// The main image reduces the width only when the sort position is not drawn in the
				// header instead.
				bool isSortPositionDrawnInRowHeader = ShowSortPosition == ShowSortPositionEnum.Top || (ShowSortPosition == ShowSortPositionEnum.Auto && (AllowFiltering || pinning != AllowPinning.None));
				bool isGripperDrawn = mainImage != null && !isSortPositionDrawnInRowHeader;

				if (isGripperDrawn)
				{
					borderRect.Width -= mainImage.Width;
				}
				if (isGripperDrawn && IsRightToLeft)
				{
					borderRect.X += mainImage.Width;
				}

				if (gripperImage != null && !IsRightToLeft)
				{
					borderRect.Width -= gripperImage.Width;
				}
			}

			// expand image
			int width = MeasureFormattedCell(row, col, borderRect);
			if (width != 0)
			{
				if (!IsRightToLeft)
				{
					borderRect.X += width;
				}
				borderRect.Width -= width;
			}

			borderRect = ((BorderAttribute)style.GetAttribute("Border")).CalculateContentRectangle(borderRect, IsRightToLeft);

			// checkbox glyph
			GlyphEnum glyph = GlyphEnum.Checked;

			// The Checked glyph serves only as the size reference here, whatever the cell's actual
			// check state.
			var baseCheckImage = Glyphs[glyph, IconsStyle];
			var modifiedCheckImage = ScaleImageForStyle(baseCheckImage, style);

			Margins padding = (Margins)style.GetAttribute("Padding");
			borderRect = StyleContext.InnerRect(borderRect, padding, IsRightToLeft);

			return style.GetContentBounds(borderRect, modifiedCheckImage, null);
		}

		/// <summary>
		/// An <see cref="C1FlexGrid" /> method that automatically sizes columns according to the width of their text.
		/// </summary>
		/// <param name="topRow">Zero-based integer representing the first row to take into account when autosizing.</param>
		/// <param name="leftCol">Zero-based integer representing the first column to autosize.</param>
		/// <param name="bottomRow">Zero-based integer representing the last row to take into account when autosizing.</param>
		/// <param name="rightCol">Zero-based integer representing the last column to autosize.</param>
		/// <param name="extraSpace">
		/// Integer representing number of pixels to leave as margin in addition
		/// to the margins already set in the <b>Style</b> of the grid.
		/// </param>
		/// <param name="flags">
		/// Enumeration object representing one or more of the constants in <see cref="AutoSizeFlags" />. If not set to
		/// <b>AutoSizeFlags.None</b>, will specify additional behavior for the call.
		/// </param>
		public virtual void AutoSizeCols(int topRow, int leftCol, int bottomRow, int rightCol, int extraSpace, AutoSizeFlags flags)
		{
			try
			{
				BeginUpdate();
				using (Graphics g = CreateGraphics())
				{
					AutoSizeCols(g, topRow, leftCol, bottomRow, rightCol, extraSpace, flags);
				}
			}
			finally
			{
				EndUpdate();
			}
		}

		/// <summary>
		/// An <see cref="C1FlexGrid" /> method that automatically sizes columns according to the width of their text.
		/// </summary>
		public virtual void AutoSizeCols()
		{
			// Default margin is 4 pixels and hidden rows and columns are ignored.
			AutoSizeCols(4);
		}

		/// <summary>
		/// An <see cref="C1FlexGrid" /> method that automatically sizes columns according to the width of their text.
		/// </summary>
		/// <param name="leftCol">Zero-based integer representing the first column to autosize.</param>
		/// <param name="rightCol">Zero-based integer representing the last column to autosize.</param>
		/// <param name="extraSpace">
		/// Integer representing number of pixels to leave as margin in addition
		/// to the margins already set in the <see cref="Styles">Style</see> of the
		/// grid.
		/// </param>
		public virtual void AutoSizeCols(int leftCol, int rightCol, int extraSpace)
		{
			AutoSizeCols(0, leftCol, Rows.Count - 1, rightCol, extraSpace, AutoSizeFlags.IgnoreHidden);
		}

		/// <summary>
		/// An <see cref="C1FlexGrid" /> method that automatically sizes columns according to the width of their text.
		/// </summary>
		/// <param name="extraSpace">
		/// Integer representing number of pixels to leave as margin in addition
		/// to the margins already set in the <see cref="Styles">Style</see>
		/// of the grid.</param>
		public virtual void AutoSizeCols(int extraSpace)
		{
			AutoSizeCols(0, 0, Rows.Count - 1, Cols.Count - 1, extraSpace, AutoSizeFlags.IgnoreHidden);
		}

		/// <summary>
		/// An <see cref="C1FlexGrid" /> method that automatically sizes a column according to the width of their text.<para> By default, it
		/// uses 4 pixels as extra space and ignores hidden columns.</para>
		/// </summary>
		/// <param name="col">Integer containing the index of the column to autosize.</param>
		public virtual void AutoSizeCol(int col)
		{
			AutoSizeCol(col, 4);
		}

		/// <summary>
		/// An <see cref="C1FlexGrid" /> method that automatically sizes a column according to the width of their text.
		/// </summary>
		/// <param name="col">
		/// Integer containing the index of the column to autosize.
		/// </param>
		/// <param name="extraSpace">
		/// Integer representing number of pixels to leave as margin in addition
		/// to the margins already set in the <see cref="Styles">Style</see>
		/// of the grid.
		/// </param>
		public virtual void AutoSizeCol(int col, int extraSpace)
		{
			AutoSizeCols(0, col, Rows.Count - 1, col, extraSpace, AutoSizeFlags.IgnoreHidden);
		}

		/// <summary>
		/// An <see cref="C1FlexGrid" /> method that automatically sizes rows according to the width of their text.
		/// </summary>
		/// <param name="topRow">Zero-based integer representing the first row to autosize.</param>
		/// <param name="leftCol">Zero-based integer representing the first column to autosize.</param>
		/// <param name="bottomRow">Zero-based integer representing the last row to autosize.</param>
		/// <param name="rightCol">Zero-based integer representing the last column to autosize.</param>
		/// <param name="extraSpace">
		/// Integer representing number of pixels to leave as margin in addition
		/// to the margins already set in the grid's current style.
		/// </param>
		/// <param name="flags">
		/// Enumeration object representing one or more of the constants in <see cref="AutoSizeFlags" />. If not set to <b>None</b>,
		/// will specify additional behavior for the call.
		/// </param>
		public virtual void AutoSizeRows(int topRow, int leftCol, int bottomRow, int rightCol, int extraSpace, AutoSizeFlags flags)
		{
			try
			{
				BeginUpdate();
				using (Graphics g = CreateGraphics())
				{
					int rightmostColumnIndex = RightCol;
					// The rightmost sorted column, not star-sized and ending short of the
					// scrollable area, is temporarily widened to reach the client edge. Row
					// heights are then measured at the width it will actually show.
					if (rightmostColumnIndex > -1 && IsSortedColumn(rightmostColumnIndex) &&
						Cols[rightmostColumnIndex].StarWidth == null && Cols[rightmostColumnIndex].Right < ScrollableRectangle.Right &&
						Rows.Count > 0)
					{
						int prevWidth = Cols[rightmostColumnIndex].Width;
						int columnWidthToAdd = ClientRectangle.Right - Cols[rightmostColumnIndex].Left;
						if (rightmostColumnIndex >= Cols.Fixed + Cols.Frozen)
						{
							// Scrollable columns are offset by the scroll position; fixed and
							// frozen columns do not scroll.
							columnWidthToAdd += ScrollPosition.X;
						}
						if (!VerticalScrollBarIsVisible)
						{
							// When content is taller than the client area, the vertical scroll bar
							// will take space, so its width is taken off the temporary width.
							if (ClientSize.Height + 1 > ScrollSize.Height)
							{
								columnWidthToAdd -= VerticalScrollBarWidth;
							}
						}
						Cols[rightmostColumnIndex].Width = columnWidthToAdd;
						AutoSizeRows(g, topRow, leftCol, bottomRow, rightCol, extraSpace, flags);
						// The width is restored so the column keeps its real size; only row
						// heights change.
						Cols[rightmostColumnIndex].Width = prevWidth;
					}
					else
					{
						AutoSizeRows(g, topRow, leftCol, bottomRow, rightCol, extraSpace, flags);
					}
				}
			}
			finally
			{
				EndUpdate();
			}
		}

		/// <summary>
		/// An <see cref="C1FlexGrid" /> method that automatically sizes all rows in the grid to fit the width of their text.
		/// </summary>
		public virtual void AutoSizeRows()
		{
			// Unlike the column overloads, rows get no extra margin.
			AutoSizeRows(0, 0, Rows.Count - 1, Cols.Count - 1, 0, AutoSizeFlags.IgnoreHidden);
		}

		/// <summary>
		/// An <see cref="C1FlexGrid" /> method that automatically sizes a row to fit the width of its text.
		/// </summary>
		/// <param name="row">Integer containing the index of the row to autosize.</param>
		public virtual void AutoSizeRow(int row)
		{
			AutoSizeRows(row, 0, row, Cols.Count - 1, 0, AutoSizeFlags.IgnoreHidden);
		}
	}
}
