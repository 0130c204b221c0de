#nullable disable
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.Win.FlexGrid.Util.Styles;
using C1.Win.FlexGrid.Localization;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
	#region ** BeforeMouseDownEventArgs

	/// <summary>
	/// Event arguments class for <see cref="C1FlexGridBase.BeforeMouseDown"/>.
	/// </summary>
	public class BeforeMouseDownEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="BeforeMouseDownEventArgs"/> class.
		/// </summary>
			/// <param name="e">MouseEventArgs correcsponding to grid mouse event.</param>
		public BeforeMouseDownEventArgs(MouseEventArgs e)
		{
			// e is dereferenced right away, so it must not be null. Only these values are copied,
			// and later changes to e are not seen here.
			Button = e.Button;
			Clicks = e.Clicks;
			X = e.X;
			Y = e.Y;
			Delta = e.Delta;
			Cancel = false;
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="BeforeMouseDownEventArgs"/> class.
		/// </summary>
		/// <param name="view">FlexGrid control</param>
		/// <param name="buttons">A bitwise combination of the MouseButtons values indicating which mouse buttons were pressed.</param>
		/// <param name="clicks">The number of times a mouse button was pressed.</param>
		public BeforeMouseDownEventArgs(C1FlexGridBase view, System.Windows.Forms.MouseButtons buttons, int clicks)
		{
			Button = buttons;
			Clicks = clicks;
			// The position is read from the cursor when the arguments are built, not when the
			// button went down. It is converted from screen to client coordinates of view, so a
			// cursor that moved in between gives a different X and Y.
			Point p = view.PointToClient(Control.MousePosition);
			X = p.X;
			Y = p.Y;
			// This overload has no wheel data, so Delta is always zero here.
			Delta = 0;
			Cancel = false;
		}

		#region Properties
		/// <summary>
		/// Gets which mouse button was pressed.
		/// </summary>
		public System.Windows.Forms.MouseButtons Button { get; }

		/// <summary>
		/// Gets the number of times the mouse button was pressed.
		/// </summary>
		public int Clicks { get; }

		/// <summary>
		/// Gets the x-coordinate of a mouse click, in pixels.
		/// </summary>
		public int X { get; }

		/// <summary>
		/// Gets the y-coordinate of a mouse click, in pixels.
		/// </summary>
		public int Y { get; }

		/// <summary>
		/// Gets a signed count of the number of detents the mouse wheel has rotated.
		/// </summary>
		public int Delta { get; }
		/// <summary>
		/// Gets or sets a value indicating whether the event should be canceled.
		/// </summary>
		public bool Cancel { get; set; }
		#endregion
	}

	#endregion

	#region ** DragRowColEventArgs

	/// <summary>
	/// Provides data for the <see cref="C1FlexGridBase.DragCol"/> and
	/// <see cref="C1FlexGridBase.DragRow"/> events.
	/// </summary>
	public class DragRowColEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DragRowColEventArgs"/> class.
		/// </summary>
			/// <param name="row">The index of the row that is being dragged if this event corresponds to dragging a row. -1 if this event corresponds to dragging a column. </param>
		/// <param name="col">The index of the column that is being dragged if this event corresponds to dragging a column. -1 if this event corresponds to dragging a row.</param>
		/// <param name="position">The 0-based position index (between zero and Cols.Count for
		/// column dragging, or zero and Rows.Count for row dragging) of the column or row,
		/// indicating where it is being dragged to. </param>
		public DragRowColEventArgs(int row, int col, int position)
		{
			// Row and Col are exclusive: the one that is not being dragged is -1. Position can
			// equal Count, which places the item after the last one.
			this.Row = row;
			Col = col;
			Position = position;
			// Cancel is the only value a handler can change. Row, Col and Position are fixed at
			// construction.
			Cancel = false;
		}

		#region Properties
		/// <summary>
		/// Gets the index of the row that is being dragged if this event
		/// corresponds to dragging a row. -1 if this event corresponds
		/// to dragging a column.
		/// </summary>
		public int Row { get; }

		/// <summary>
		/// Gets the index of the column that is being dragged if this 
		/// event corresponds to dragging a column. -1 if this event corresponds
		/// to dragging a row.
		/// </summary>
		public int Col { get; }

		/// <summary>
		/// Gets The 0-based position index (between zero and
		/// <see cref="Grid.Cols">Cols.Count</see> for column dragging, or zero and <see cref="Grid.Rows">Rows.Count</see> for row dragging)
		/// of the column or row, indicating where it is being dragged to.
		/// </summary>
		public int Position { get; }

		/// <summary>
		/// Gets or sets a value indicating whether the operation should be cancelled.
		/// </summary>
		public bool Cancel { get; set; }
		#endregion
	}

	#endregion

	#region ** SortColEventArgs

	/// <summary>
	/// Provides data for the <see cref="C1FlexGridBase.SortColumn" />
	/// event.
	/// </summary>
	public class SortColEventArgs : EventArgs
	{
		/// <summary>
		/// Constructs and initializes a new instance of this class.
		/// </summary>
		/// <param name="col">The index of the column being dragged.</param>
		/// <param name="order">The <see cref="SortFlags">sorting flags</see> that will be used
		/// to carry out the sort operation.</param>
		public SortColEventArgs(int col, SortFlags order)
		{
			Col = col;
			// Order stays writable after construction so a handler can change the flags the sort
			// will use.
			Order = order;
			// A sort starts neither cancelled nor handled. A handler sets Handled after sorting
			// itself, and Cancel to stop the sort.
			Cancel = Handled = false;
		}

		#region Properties
		/// <summary>
		/// Gets the index of the column that will be sorted.
		/// </summary>
		public int Col { get; }

		/// <summary>
		/// Gets or sets the <see cref="SortFlags">sorting flags</see> that will be
		/// used and that you can change to specify sorting options (by passing this
		/// argument by reference).
		/// </summary>
		public SortFlags Order { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the event should be canceled.
		/// </summary>
		public bool Cancel { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the sorting operation has been completed by the handler.
		/// </summary>
		public bool Handled { get; set; }

		#endregion
	}

	#endregion

	#region ** RowColEventArgs

	/// <summary>
	/// Provides data for events that refer to a row and column position in the grid.
	/// </summary>
	public class RowColEventArgs : EventArgs
	{
		/// <summary>
		/// Constructs and initializes a new instance of this class.
		/// </summary>
		/// <param name="row">The row index.</param>
		/// <param name="col">The column index.</param>
		public RowColEventArgs(int row, int col)
		{
			// ToolTipEventArgs builds on this constructor, so Cancel starts false for tooltips
			// too.
			this.Row = row;
			Col = col;
			Cancel = false;
		}

			#region Properties
		/// <summary>
		/// Gets the row index.
		/// </summary>
		public int Row { get; }

		/// <summary>
		/// Gets the column index.
		/// </summary>
		public int Col { get; }

		/// <summary>
		/// Gets or sets a value indicating whether the event should be canceled.
		/// </summary>
		public bool Cancel { get; set; }
	#endregion
	}

	#endregion

	#region ** RangeEventArgs

	/// <summary>
	/// Provides data for the <see cref="C1FlexGridBase.SelChange" />
	/// event.
	/// </summary>
	public class RangeEventArgs : EventArgs
	{
		/// <summary>
		/// Constructs and initializes a new instance of this class.
		/// </summary>
		/// <param name="rgOld">The previous <see cref="CellRange">selected cell range</see>.</param>
		/// <param name="rgNew">The new <see cref="CellRange">selected cell range</see>.</param>
		public RangeEventArgs(CellRange rgOld, CellRange rgNew)
		{
			// Both ranges are fixed once built. Only Cancel is writable, and its remarks limit
			// that to BeforeSelChange.
			OldRange = rgOld;
			NewRange = rgNew;
			// Cancel starts false, so the selection change goes ahead unless a handler sets it.
			Cancel = false;
		}

		#region Properties
		/// <summary>
		/// Gets the previously selected <see cref="CellRange">cell range</see>.
		/// </summary>
		/// <remarks>
		/// This range includes the cell with the input focus, which is also the <see cref="Row" /> and <see cref="Col" /> properties.
		/// </remarks>
		public CellRange OldRange { get; }

		/// <summary>
		/// Gets the new <see cref="CellRange">cell range</see> about to be selected.
		/// </summary>
		/// <remarks>
		/// This range includes the cell with the input focus, which is also the <see cref="Row" /> and <see cref="Col" /> properties.
		/// </remarks>
		public CellRange NewRange { get; }

		/// <summary>
		/// Gets or sets a value indicating whether the event should be canceled.
		/// </summary>
		/// <remarks>
		/// Note: this property can only be set if the event is fired by the <see cref="C1FlexGridBase">C1FlexGrid</see> control's <see cref="C1FlexGridBase.BeforeSelChange">BeforeSelChange</see> event.
		/// </remarks>
		public bool Cancel { get; set; }
	#endregion
	}

	#endregion

	#region ** ToolTipEventArgs

	/// <summary>
	/// Provides data for the <see cref="C1FlexGridBase.GetToolTip">GetToolTip</see> event.
	/// </summary>
	public class ToolTipEventArgs : RowColEventArgs
	{
		/// <summary>
		/// Constructs and initializes a new instance of this class.
		/// </summary>
		/// <param name="row">The row associated with the event.</param>
		/// <param name="col">The column with the event.</param>
		/// <param name="toolTipText">The text to display for the ToolTip.</param>
		public ToolTipEventArgs(int row, int col, string toolTipText)
			: base(row, col)
		{
			// The text is stored as given, null included. A handler may replace it.
			ToolTipText = toolTipText;
		}

		#region Properties
		/// <summary>
		/// Gets or sets the ToolTip text to display.
		/// </summary>
		public string ToolTipText { get; set; }

		#endregion
	}

	#endregion

	#region ** KeyPressEditEventArgs

	/// <summary>
	/// Provides data for the <see cref = "C1FlexGridBase.KeyPressEdit" /> event.
	/// </summary>
	public class KeyPressEditEventArgs : EventArgs
	{
		private int _r;
		private int _c;
		private char _key;

		/// <summary>
		/// Constructs and initializes a new instance of this class.
		/// </summary>
		/// <param name = "row">The row of the cell that is currently being edited.</param>
		/// <param name = "col">The column of the cell that is currently being edited.</param>
		/// <param name = "key">A character representing the key that was pressed. The value is zero if the key was a modifier key.</param>
		public KeyPressEditEventArgs(int row, int col, char key)
		{
			// The values are kept in private fields with get-only accessors, so a handler can read
			// the key but not replace it. Only Handled can change.
			_r = row;
			_c = col;
			// key is zero when a modifier or other non-character key was pressed, so handlers
			// should test for that before using it as text.
			_key = key;
			Handled = false;
		}

		#region Properties

		/// <summary>
		/// Gets the row of the cell currently being edited.
		/// </summary>
		public int Row => _r;

		/// <summary>
		/// Gets the column of the cell currently being edited.
		/// </summary>
		public int Col => _c;

		/// <summary>
		/// Gets the character corresponding to the key pressed.
		/// The <see langword="KeyChar" /> property will return the zero character if a
		/// non-character key was pressed, such as a modifier or function key.
		/// </summary>
		public char KeyChar => _key;

		/// <summary>
		/// Gets or sets a value indicating whether the event was handled by the
		/// event handler.
		/// </summary>
		public bool Handled { get; set; }

		#endregion
	}

	#endregion

	#region ** KeyEditEventArgs

	/// <summary>
	/// Provides data for the <see cref="C1FlexGridBase.KeyUpEdit" /> and
	/// <see cref="C1FlexGridBase.KeyDownEdit" /> events.
	/// </summary>
	public class KeyEditEventArgs : EventArgs
	{
		/// <summary>
		/// Constructs and initializes a new instance of this class.
		/// </summary>
		/// <param name="row">The row of the cell that triggered this event.</param>
		/// <param name="col">The column of the cell that triggered this event.</param>
		/// <param name="e">Key event object.</param>
		public KeyEditEventArgs(int row, int col, KeyEventArgs e)
		{
			this.Row = row;
			Col = col;
			// Each key value is copied once. Later changes to e are not reflected, and Handled
			// below starts false whatever e.Handled was.
			Alt = e.Alt;
			Shift = e.Shift;
			Control = e.Control;
			KeyCode = e.KeyCode;
			KeyData = e.KeyData;
			KeyValue = e.KeyValue;
			Modifiers = e.Modifiers;
			// Handled belongs to this object only. Setting it does not touch the KeyEventArgs it
			// was built from.
			Handled = false;
		}

		#region Properties
		/// <summary>
		/// Gets the row of the cell that triggered this event.
		/// </summary>
		public int Row { get; }

		/// <summary>
		/// Gets the column of the cell that triggered this event.
		/// </summary>
		public int Col { get; }

		/// <summary>
		/// Gets the integer representation of <see cref="KeyCode" />.
		/// </summary>
		public int KeyValue { get; }

		/// <summary>
		/// Gets the keyboard code for a KeyDown, KeyPress, or KeyUp event.
		/// </summary>
		public Keys KeyCode { get; }

		/// <summary>
		/// Gets the key code of a key combined with modifier flags for a KeyDown, KeyPress, or KeyUp event. 
		/// </summary>
		public Keys KeyData { get; }

		/// <summary>
		/// Gets the modifier flags for a KeyDown, KeyPress, or KeyUp event.
		/// </summary>
		public Keys Modifiers { get; }

		/// <summary>
		/// Gets a value indicating whether the ALT key was pressed.
		/// </summary>
		/// <value><see langword="true" /> if the ALT key was pressed; otherwise, <see langword="false" />.</value>
		public bool Alt { get; }

		/// <summary>
		/// Gets a value indicating whether the CTRL key was pressed.
		/// </summary>
		public bool Control { get; }

		/// <summary>
		/// Gets a value indicating whether the SHIFT key was pressed.
		/// </summary>
		public bool Shift { get; }

		/// <summary>
		/// Gets or sets a value indicating whether the event should be canceled.
		/// </summary>
		public bool Handled { get; set; }
		#endregion
	}

	#endregion

	#region ** ValidateEditEventArgs

	/// <summary>
	/// Provides data for the <see cref="C1FlexGridBase.ValidateEdit" />
	/// event.
	/// </summary>
	public class ValidateEditEventArgs : EventArgs
	{
		/// <summary>
		/// Constructs and initializes a new instance of this class.
		/// </summary>
		/// <param name="row">The row of the cell being edited.</param>
		/// <param name="col">The column of the cell being edited.</param>
		/// <param name="check">The <see cref="CheckEnum">Checked</see> state of a Boolean-typed
		/// cell indicating that the edited value should be checked or unchecked.</param>
		public ValidateEditEventArgs(int row, int col, CheckEnum check)
		{
			this.Row = row;
			Col = col;
			// check is stored unchanged. It is fixed for the life of these arguments.
			Checkbox = check;
			// FailedReason is not assigned here, so it holds the enum default until a handler sets
			// it alongside Cancel.
			Cancel = false;
		}

		#region Properties
		/// <summary>
		/// Gets the row of the cell being edited.
		/// </summary>
		public int Row { get; }

		/// <summary>
		/// Gets the column of the cell being edited.
		/// </summary>
		public int Col { get; }

		/// <summary>
		/// Gets the <see cref="CheckEnum">Checked</see> state
		/// of a Boolean-typed cell indicating that the edited value should be
		/// checked or unchecked.
		/// </summary>
		public CheckEnum Checkbox { get; }

		/// <summary>
		/// Gets or sets a value indicating whether the edit operation should be canceled
		/// (leaving the editor open for corrections).
		/// </summary>
		public bool Cancel { get; set; }

		/// <summary>
		/// Gets or sets a reason of failure while editor validation.
		/// Only valid if <see cref="Cancel"/> is true and the editor is showing.
		/// </summary>
		public EditorValidationFailedReason FailedReason { get; set; }

		#endregion
	}

	#endregion

	#region ** GridErrorEventArgs

	/// <summary>
	/// Provides data for the <see cref="C1FlexGridBase.Error" />
	/// event.
	/// </summary>
	public class GridErrorEventArgs : EventArgs {
		/// <summary>
		/// Constructs and initializes a new instance of this class.
		/// </summary>
		/// <param name="row">The row where the error occurred.</param>
		/// <param name="col">The column where the error occurred.</param>
		/// <param name="exception">The <see cref="Exception">Exception</see> object that
		/// describes the error that occurred.</param>
		/// <param name="handled">A value indicating whether the error has already been
		/// handled.</param>
		public GridErrorEventArgs(int row, int col, Exception exception, bool handled) {
			this.Row = row;
			Col = col;
			Exception = exception;
			// Unlike the other event arguments, Handled here starts from the caller's value. An
			// error that was already handled can arrive with Handled true.
			Handled = handled;
		}

		#region Properties
		/// <summary>
		/// Gets the row where the error occurred.
		/// </summary>
		public int Row { get; }

		/// <summary>
		/// Gets the column where the error occurred.
		/// </summary>
		public int Col { get; }

		/// <summary>
		/// Gets the <see cref="Exception">Exception</see> object that describes the error that
		/// occurred.
		/// </summary>
		public Exception Exception { get; }

		/// <summary>
		/// Gets or sets a value indicating whether the error has already been handled.
		/// </summary>
		public bool Handled { get; set; }
		#endregion
	}

	#endregion

	#region ** GetErrorInfoEventArgs

	/// <summary>
	/// Provides data for the <see cref="C1FlexGridBase.GetErrorInfo"/> event.
	/// </summary>
	public class GetErrorInfoEventArgs : EventArgs
	{
		/// <summary>
		/// Constructs and initializes a new instance of this class.
		/// </summary>
		/// <param name="row">The row of the cell to check.</param>
		/// <param name="col">The column of the cell to check.</param>
		public GetErrorInfoEventArgs(int row, int col)
		{
			this.Row = row;
			Col = col;
			// ErrorText starts as string.Empty rather than null, so a handler that assigns nothing
			// leaves the value the property describes as no error.
			ErrorText = string.Empty;
		}

		#region Properties
		/// <summary>
		/// Gets the row of the cell that has just been validated.
		/// </summary>
		public int Row { get; }

		/// <summary>
		/// Gets the column of the cell that has just been validated.
		/// </summary>
		public int Col { get; }

		/// <summary>
		/// Gets or sets the error message text (set to an empty string if no error).
		/// </summary>
		public string ErrorText { get; set; }
		#endregion
	}

	#endregion

	#region ** OwnerDrawCellEventArgs

	/// <summary>
	/// Provides data for the <see cref="C1FlexGridBase.DrawCell" />
	/// event.
	/// </summary>
	public class OwnerDrawCellEventArgs : EventArgs
	{
		#region ** fields
		private C1FlexGridBase _grid;	// the grid that raised the event
		private Graphics _g;			// the Graphics in use
		private int _r;					// the row being painted
		private int _c;					// the column being painted
		private CellStyle _style;		// style to use to paint the cell
		private Rectangle _rc;			// area to paint in
		private string _text;			// text in the cell
		/// <summary>
		/// These fields are null unless the internal constructor supplied them.
		/// </summary>
		IList<CharacterRange> _fmtRanges;// in-place styles
		private Image _img;			    // image in the cell
		private bool _measuring;		// the grid needs text size
		Sparkline _spark;				// sparkline in the cell.
		private DrawColorMode _drwColorMode;
		private Image _pStatic;         // icon image
		#endregion

		#region ** ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="OwnerDrawCellEventArgs"/> class.
		/// </summary>
		/// <param name="view">FlexGrid control.</param>
		/// <param name="graphics">Grpahics object, do not dispose.</param>
		/// <param name="row">Cell row.</param>
		/// <param name="col">Cell column.</param>
		/// <param name="style">Resolved style of the cell, do not dispose.</param>
		/// <param name="bounds">Current cell rectangle.</param>
		/// <param name="text">Text displayed in the cell.</param>
		/// <param name="img">Image displayed in the cell.</param>
		/// <param name="colorMode">DrawColorMode.</param>
		public OwnerDrawCellEventArgs(C1FlexGridBase view, Graphics graphics, int row, int col, CellStyle style, Rectangle bounds, string text, 
			Image img, DrawColorMode colorMode = DrawColorMode.Color)
		{
			// This public constructor never assigns the character ranges, sparkline or extra
			// image. They stay null, and DrawCell passes null for them.
			_grid = view;
			_g = graphics;
			_r = row;
			_c = col;
			_style = style;
			_rc = bounds;
			_text = text;
			_img = img;
			// Only a bounds equal to Rectangle.Empty marks a measuring request. A zero-size
			// rectangle at a nonzero location counts as drawing, and DrawCell skips it only
			// because of its size.
			_measuring = bounds.Equals(Rectangle.Empty);
			_drwColorMode = colorMode;
			Handled = false;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OwnerDrawCellEventArgs"/> class.
		/// </summary>
		/// <param name="a">FlexGrid control.</param>
		/// <param name="b">Grpahics object, do not dispose.</param>
		/// <param name="c">Cell row.</param>
		/// <param name="d">Cell column.</param>
		/// <param name="e">Resolved style of the cell, do not dispose.</param>
		/// <param name="f">Current cell rectangle.</param>
		/// <param name="g">Text displayed in the cell.</param>
		/// <param name="h">In-place styles</param>
		/// <param name="i">Image displayed in the cell.</param>
		/// <param name="j">Sparkline displayed in the cell.</param>
		/// <param name="k">DrawColorMode.</param>
		/// <param name="l">Icon in the cell.</param>
		internal OwnerDrawCellEventArgs(C1FlexGridBase a, Graphics b, int c, int d, CellStyle e, Rectangle f, string g,
			IList<CharacterRange> h, Image i, Sparkline j, DrawColorMode k, Image l)
		{
			_grid = a;
			_g = b;
			_r = c;
			_c = d;
			_style = e;
			_rc = f;
			_text = g;
			_fmtRanges = h;
			_img = i;
			// This is the same measuring rule as the public constructor, so both paths agree on
			// when Measuring is true.
			_measuring = f.Equals(Rectangle.Empty);
			_spark = j;
			_drwColorMode = k;
			_pStatic = l;
			Handled = false;
		}
	#endregion

	#region ** object model
		/// <summary>
		/// Gets the <see cref="Graphics">drawing surface</see> of the cell.
		/// </summary>
		public Graphics Graphics => _g;

		/// <summary>
		/// Gets the row index of the cell being painted.
		/// </summary>
		public int Row => _r;

		/// <summary>
		/// Gets the column index of the cell being painted.
		/// </summary>
		public int Col => _c;

		/// <summary>
		/// Gets or sets the <see cref="CellStyle">style</see>
		/// to paint the cell with.
		/// </summary>
		public CellStyle Style
		{
			// The setter accepts null with no check. See ResolvedStyle for what happens then.
			get { return _style; }
			set { _style = value; }
		}

		/// <summary>
		/// Gets the <see cref="Rectangle">area</see> the cell will be painted into.
		/// </summary>
		public Rectangle Bounds => _rc;

		/// <summary>
		/// Gets or sets the contents of the cell.
		/// </summary>
		public string Text
		{
			// Replacing Text changes what DrawCell paints, but not the cell value held by the
			// grid.
			get { return _text; }
			set { _text = value; }
		}

		/// <summary>
		/// These are internal only, so handlers cannot reach the in-place ranges, sparkline or
		/// extra image. They still flow into DrawCell.
		/// </summary>
		internal IList<CharacterRange> CharacterRanges => _fmtRanges;
		internal Sparkline Sparkline => _spark;
		internal Image ExtraImage
		{
			// The extra image can be swapped internally before DrawCell, which draws whatever
			// value is current.
			get { return _pStatic; }
			set { _pStatic = value; }
		}

		/// <summary>
		/// Gets or sets an image to draw in the cell.
		/// </summary>
		public Image Image
		{
			// Image may be null. It is passed on to DrawCell as it stands.
			get { return _img; }
			set { _img = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the grid is asking for a measurement or drawing a cell.
		/// </summary>
		public bool Measuring => _measuring;

		/// <summary>
		/// Gets the color mode used to draw the cell.
		/// </summary>
		public DrawColorMode ColorMode => _drwColorMode;

		/// <summary>
		/// Gets or sets a value indicating whether the event was handled by the
		/// event handler. If true, the cell has already been drawn by
		/// the event handler.
		/// </summary>
		public bool Handled { get; set; }
	#endregion

	#region ** implementation

		/// <summary>
		/// Draws a cell content with specified cell elements.
		/// </summary>
		/// <param name="flags"></param>
		public void DrawCell(DrawCellFlags flags)
		{
			// A measuring call has no area to paint into, and a zero width or height leaves
			// nothing visible. In both cases nothing is drawn and Handled keeps its current value.
			if (Measuring || (Bounds.Width == 0 || Bounds.Height == 0))
				return;

			// The current property values are passed, so a handler that changed Text, Image or
			// Style before calling this draws with its changes. StyleDisplay is read here, which
			// throws when Style is null.
			_grid.DrawCell2(_g, Row, Col, StyleDisplay, Bounds, Text, CharacterRanges, Image, flags, Sparkline, ColorMode, ExtraImage);
			// Handled is set only after a real draw, never on the early return above.
			Handled = true;
		}

		/// <summary>
		/// Draws a cell content.
		/// </summary>
		public void DrawCell()
		{
			// This draws every cell element, the same as passing DrawCellFlags.All.
			DrawCell(DrawCellFlags.All);
		}

	#endregion

	#region ** resolved style

		private Style ResolvedStyle
		{
			get
			{
				// A handler may set Style to null through the setter. Any later DrawCell or
				// StyleDisplay access then fails here with a localized message, not at the null
				// dereference below.
				if (_style == null) { throw new NullReferenceException(Strings.Errors.NullStyleInOwnerDraw); }

				// localStyle is dereferenced on the next line, so only parent and inPlaceStyle can
				// be null below.
				Style localStyle = _style.InnerStyle;
				Style parent = localStyle.GetParent();
				// This is the style assigned to this one cell in the grid. It is compared with the
				// style the event carries.
				Style inPlaceStyle = _grid.GetCellStyle(Row, Col);

				// Styles are matched by GetHashCode, not by reference, so two styles with equal
				// hash codes count as the same. A null inPlaceStyle matches only a null parent,
				// because null never equals an int.
				if (inPlaceStyle?.GetHashCode() == localStyle?.GetHashCode() ||
					inPlaceStyle?.GetHashCode() == parent?.GetHashCode())
				{
					// The cell style is already the carried style or its parent, so no merge is
					// needed and no object is allocated.
					return localStyle;
				}
				else
				{
					// Otherwise a new Style is built from the carried style and the cell style on
					// every access. Callers that read StyleDisplay repeatedly get distinct
					// objects.
					return new Style(localStyle, inPlaceStyle);
				}
			}
		}
		#endregion

		/// <summary>
		/// Gets the <see cref="Style">Style</see> that was used to paint the cell suitable for measuring.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public Style StyleDisplay => ResolvedStyle;
	}

	#endregion

	/// <summary>
	/// Provides data for the <see cref="C1FlexGridBase.GetUnboundValue" />
	/// event.
	/// </summary>
	public class UnboundValueEventArgs : EventArgs
	{
		/// <summary>
		/// Constructs and initializes a new instance of this class.
		/// </summary>
		/// <param name="row">The row of the cell being fetched.</param>
		/// <param name="col">The column of the cell being fetched.</param>
		/// <param name="value">The value that was obtained for the cell.</param>
		public UnboundValueEventArgs(int row, int col, object value)
		{
			// Value can be replaced by a handler. The object passed in is only the starting value.
			this.Row = row;
			Col = col;
			Value = value;
		}

		#region Properties
		/// <summary>
		/// Gets the row of the cell being fetched.
		/// </summary>
		public int Row { get; }

		/// <summary>
		/// Gets the column of the cell being fetched.
		/// </summary>
		public int Col { get; }

		/// <summary>
		/// Gets or sets the value that was obtained for the cell.
		/// </summary>
		public object Value { get; set; }
		#endregion
	}

	/// <summary>
	/// Provides data for the <see cref="C1FlexGridBase.SubtotalPosition" />
	/// event.
	/// </summary>
	public class SubtotalEventArgs : EventArgs
	{
		/// <summary>
		/// Constructs and initializes a new instance of this class.
		/// </summary>
		/// <param name="function">The <see cref="AggregateEnum">aggregate
		/// function</see> used to generate this subtotal.</param>
		/// <param name="level">The <see cref="Grid.Subtotal.Level">subtotal
		/// level</see> (for multi-level subtotalling).</param>
		/// <param name="groupFrom">The 0-based index of the first group in
		/// the subtotal.</param>
		/// <param name="groupTo">The 0-based index of the last group in this
		/// subtotal.</param>
		/// <param name="totalOn">The 0-based index of the column used to compute
		/// the subtotal.</param>
		/// <param name="caption">The <see cref="Caption">text</see> in the subtotal row.</param>
		/// <param name="newRowIndex">The position of the new row that is being
		/// added (not zero-based; specify -1 to append at the end).</param>
		/// <param name="isNewRow">The type of row the subtotal is being added to, <c>true</c> if the
		/// subtotal is being added in a subtotal row added by the grid, <c>false</c> if the subtotal 
		/// is being added in an existing row.</param>
		/// <param name="top">The 0-based index of the first row or column being totaled.</param>
		/// <param name="bottom">The 0-based index of the last row or column being totaled.</param>
		/// <param name="aggregateValue">The value of the aggregate function at
		/// the time of inserting this subtotal.</param>
		/// <param name="style">The <see cref="CellStyle">style</see> of the cells in the new row.</param>
		public SubtotalEventArgs(AggregateEnum function, int level, int groupFrom, int groupTo,
			int totalOn, string caption, int newRowIndex, bool isNewRow, int top, int bottom,
			object aggregateValue, CellStyle style)
		{
			// Cancel is not assigned here and starts false. Function, Level, the group and row
			// bounds, and NewRowIndex are read-only afterwards.
			Function = function;
			Level = level;
			GroupFrom = groupFrom;
			GroupTo = groupTo;
			TotalOn = totalOn;
			Caption = caption;
			// NewRowIndex is not zero-based, and -1 means append at the end. It must not be mixed
			// with the 0-based Top and Bottom.
			NewRowIndex = newRowIndex;
			IsNewRow = isNewRow;
			Top = top;
			Bottom = bottom;
			// AggregateValue, Caption and Style stay writable so a handler can change what goes
			// into the subtotal row.
			AggregateValue = aggregateValue;
			Style = style;
		}

		#region Properties
		/// <summary>
		/// Gets the <see cref="AggregateEnum">Aggregate</see> function used to
		/// generate this subtotal.
		/// </summary>
		public AggregateEnum Function { get; }

		/// <summary>
		/// Gets the <see cref="Grid.Subtotal.Level">Level</see> of the subtotal.
		/// Relevant only when multiple <see cref="Grid.Subtotal.Level">levels</see> of
		/// subtotaling are defined.
		/// </summary>
		public int Level { get; }

		/// <summary>
		/// Gets the 0-based index of the first group in
		/// the subtotal.
		/// </summary>
		public int GroupFrom { get; }

		/// <summary>
		/// Gets the 0-based index of the last group in
		/// the subtotal.
		/// </summary>
		public int GroupTo { get; }

		/// <summary>
		/// Gets the 0-based index of the column used to
		/// compute the subtotal.
		/// </summary>
		public int TotalOn { get; }

		/// <summary>
		/// Gets or sets the <see cref="Grid.Subtotal.Caption">text</see> in the
		/// subtotal row.
		/// </summary>
		public string Caption { get; set; }

		/// <summary>
		/// Gets the position of the new row that is being
		/// added (not zero-based; -1 if the row is being appended at the end).
		/// </summary>
		public int NewRowIndex { get; }

		/// <summary>
		/// Gets a value indicating whether the new row is being added
		/// to a new subtotal row, <c>true</c> if the subtotal is being added in
		/// a subtotal row added by the grid, <c>false</c> if the subtotal is
		/// being added in an existing row.
		/// </summary>
		public bool IsNewRow { get; }

		/// <summary>
		/// Gets the 0-based index of the first row being totaled.
		/// </summary>
		public int Top { get; }

		/// <summary>
		/// Gets the 0-based index of the last row being totaled.
		/// </summary>
		public int Bottom { get; }

		/// <summary>
		/// Gets or sets the value of the aggregate function at the time of inserting
		/// this subtotal.
		/// </summary>
		public object AggregateValue { get; set; }

		/// <summary>
		/// Gets or sets the style of the cells in the new subtotal row.
		/// </summary>
		public CellStyle Style { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the event should be canceled.
		/// </summary>
		public bool Cancel { get; set; }
		#endregion
	}

	/// <summary>
	/// Provides data for the <see cref="Localizable.GetLocalizedString"/> event.
	/// </summary>
	public class GetLocalizedStringEventArgs : EventArgs
	{
		/// <summary>
		/// Constructs and initializes a new instance of this class.
		/// </summary>
		/// <param name="value">The localized string or <see langword="null"/> to use the default one. 
		/// Can be changed in the event handler.</param>
		/// <param name="componentName">The name of the component.
		/// Usually it is a concatenation of base string key and property name.</param>
		/// <param name="parent">The Parent control.</param>
		/// <param name="component">The component.</param>
		public GetLocalizedStringEventArgs(string value, string componentName, Control parent,
			System.ComponentModel.Component component)
		{
			// A null Value means use the default string. A handler can set or replace it.
			Value = value;
			ComponentName = componentName;
			// Parent may be null when the component is not a control.
			Parent = parent;
			Component = component;
		}

		#region Properties
		/// <summary>
		/// Gets or sets the localized string or <see langword="null"/> to use the default one.
		/// Can be changed in the event handler.
		/// </summary>
		public string Value { get; set; }

		/// <summary>
		/// Gets the name of the component.
		/// Usually it is a concatenation of base string key and property name.
		/// </summary>
		public string ComponentName { get; }

		/// <summary>
		/// Gets the parent control, if component is a control.
		/// </summary>
		public Control Parent { get; }

		/// <summary>
		/// Gets the component.
		/// </summary>
		public System.ComponentModel.Component Component { get; }
        #endregion
    }

    /// <summary>
    /// Provides data for the <see cref="C1FlexGridBase.CustomizeFilterEditor"/> event
    /// that fires when an editor control is created that allows user to specify a filter
    /// for a column.
    /// </summary>
    /// <seealso cref="C1FlexGridBase.CustomizeFilterEditor"/>
    public class CustomizeFilterEditorEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the editor control that a filter is applied to.
        /// </summary>
        public System.Windows.Forms.Control Control { get; set; }

        /// <summary>
        /// Gets the column that editor control allows you to filter.
        /// </summary>
        public Column Column { get; private set; }

        /// <summary>
        /// Gets the <see cref="Type"/> of the editor control.
        /// </summary>
        public System.Type EditorType { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomizeFilterEditorEventArgs"/> class.
        /// </summary>
        /// <param name="column">Target filtering column.</param>
        /// <param name="editorType">Target filtering editor type.</param>
        public CustomizeFilterEditorEventArgs(Column column, System.Type editorType)
        {
            // Control is not set here, so it is null until it is assigned through its public
            // setter. Column and EditorType have private setters and are fixed after construction.
            Column = column;
            EditorType = editorType;
        }
    }
}
