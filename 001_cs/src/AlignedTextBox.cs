/*
 * Extends the WinForms TextBox with input masking, text margins and a nine-way ContentAlignment.
 * Mask handling goes to a MaskEngine created for each instance: key presses and text changes pass
 * through it first and reach the base TextBox only when it accepts them. Alignment, margins and
 * the cached line count come together in UpdateFormatRect. It sets TextAlign for the horizontal
 * part and shifts a rectangle for the vertical part, then hands that rectangle to the native
 * window. It reruns when alignment or margins change, when the control becomes visible and when
 * the line count changes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using C1.Util.Win;

[EditorBrowsable( EditorBrowsableState.Never)]
abstract class AlignedTextBox : System.Windows.Forms.TextBox
{
	public AlignedTextBox()
	{
		maskEngine = new MaskEngine( this );
		lineCount = 0;
		margins = new Margins( 0, 0, 0, 0 );
		alignment = ContentAlignment.TopLeft;
	}
	public Margins TextMargins
	{
		get { return margins; }
		set { margins = value; UpdateFormatRect(); }
	}
	public ContentAlignment TextAlignment
	{
		get { return alignment; }
		set { alignment = value; UpdateFormatRect(); }
	}
	public string MaskValue
	{
		get { return maskEngine.Mask; }
		// Calling OnTextChanged with null runs the new mask through ApplyTextChange and the
		// line-count check without a real edit; PromptChar does the same.
		set { maskEngine.Mask = value; OnTextChanged( null ); }
	}
	public string UnmaskedText
	{
		get
		{
			return maskEngine.GetDataValue();
		}
	}
	/// <summary>
	/// Falls back to the plain Text whenever the engine returns no formatted value.
	/// </summary>
	public string GetMaskedText() 
	{
		string s = maskEngine.GetFormattedValue();
		if (s != null)return s;
		return Text;
	}
	public bool HasCustomText()
	{
		return maskEngine.GetFormattedValue()!=null;
	}


	public char PromptChar
	{
		get { return maskEngine.Placeholder; }
		set { maskEngine.Placeholder = value; OnTextChanged( null ); }
	}
	public int GetMaskPosition( int nCharIndex )
	{
		return maskEngine.FindMaskPosition( nCharIndex );
	}
	public int SelectionLine
	{
		// Both properties build a message and pass it straight to this control's own WndProc, so
		// reading them goes through Handle; SelectionLine sends SelectionStart as wParam.
		get { return SendWindowMessageWithValue( 0xC9, SelectionStart ); }
	}
	public int LineCount
	{
		get { return SendWindowMessage( 0xBA ); }
	}

	#region overrides
	protected override void OnVisibleChanged( EventArgs e )
	{
		if ( Visible )
			UpdateFormatRect();
		base.OnVisibleChanged( e );
	}
	protected override void OnKeyPress( KeyPressEventArgs e )
	{
		// Tab and vertical tab are marked handled and never reach the mask engine or the base
		// handler.
		if ( e.KeyChar == '\t' || e.KeyChar == '\v' )
		{
			e.Handled = true;
			return;
		}

		if ( maskEngine.AcceptKeyPress( e ) )
			base.OnKeyPress( e );
	}
	protected override void OnTextChanged( EventArgs e )
	{
		// When the engine rejects the change, the method returns before the base call, so no
		// TextChanged event is raised for it.
		if ( !maskEngine.ApplyTextChange( e ) )
		{
			return;
		}

		// Recomputing only when the count differs means typing within a line does not resend the
		// rectangle.
		if ( lineCount != LineCount )
			UpdateFormatRect();
		base.OnTextChanged( e );
	}
	protected override void OnTextAlignChanged( EventArgs e )
	{
		// Keeps the vertical row of the current alignment and takes the horizontal part from
		// TextAlign; for example, MiddleLeft with TextAlign Right becomes MiddleRight. When
		// UpdateFormatRect sets TextAlign, this maps the value back to the same alignment.
		switch ( alignment )
		{
			case ContentAlignment.TopLeft:
			case ContentAlignment.TopCenter:
			case ContentAlignment.TopRight:
				switch ( TextAlign )
				{
					case HorizontalAlignment.Left: alignment = ContentAlignment.TopLeft; break;
					case HorizontalAlignment.Right: alignment = ContentAlignment.TopRight; break;
					case HorizontalAlignment.Center: alignment = ContentAlignment.TopCenter; break;
				}
				break;

			case ContentAlignment.MiddleLeft:
			case ContentAlignment.MiddleCenter:
			case ContentAlignment.MiddleRight:
				switch ( TextAlign )
				{
					case HorizontalAlignment.Left: alignment = ContentAlignment.MiddleLeft; break;
					case HorizontalAlignment.Right: alignment = ContentAlignment.MiddleRight; break;
					case HorizontalAlignment.Center: alignment = ContentAlignment.MiddleCenter; break;
				}
				break;

			case ContentAlignment.BottomLeft:
			case ContentAlignment.BottomCenter:
			case ContentAlignment.BottomRight:
				switch ( TextAlign )
				{
					case HorizontalAlignment.Left: alignment = ContentAlignment.BottomLeft; break;
					case HorizontalAlignment.Right: alignment = ContentAlignment.BottomRight; break;
					case HorizontalAlignment.Center: alignment = ContentAlignment.BottomCenter; break;
				}
				break;
		}
	}
	#endregion

	protected bool HasMask()
	{
		return !string.IsNullOrEmpty( maskEngine.Mask );
	}

	/// <summary>
	/// Derives TextAlign from the horizontal part of alignment, with the Center column as the
	/// default case.
	/// </summary>
	void UpdateFormatRect()
	{
		switch ( alignment )
		{
			case ContentAlignment.TopLeft:
			case ContentAlignment.MiddleLeft:
			case ContentAlignment.BottomLeft:
				TextAlign = HorizontalAlignment.Left;
				break;
			case ContentAlignment.TopRight:
			case ContentAlignment.MiddleRight:
			case ContentAlignment.BottomRight:
				TextAlign = HorizontalAlignment.Right;
				break;
			default:
				TextAlign = HorizontalAlignment.Center;
				break;
		}

		// OnTextChanged compares against this cached count. The rectangle starts one pixel inside
		// each side margin, and if it is shorter than DefaultSize it is reset to run from 0 to
		// DefaultSize.Height.
		lineCount = LineCount;
		Win32.RECT r = new Win32.RECT();
		r.left = margins.Left + 1;
		r.top = margins.Top;
		r.right = ClientRectangle.Right - margins.Right - 1;
		r.bottom = ClientRectangle.Bottom - margins.Bottom;

		if ( r.Height < DefaultSize.Height )
		{
			r.top = 0;
			r.bottom = DefaultSize.Height;
		}

		// Text height is lines times Font.Height plus 2. For example, a 100-pixel rectangle
		// holding 2 lines of a 15-pixel font gives 32 and diff 68, so Bottom alignments shift it
		// down 68 and Middle ones 34; Top alignments, and any diff of zero or less, leave it in
		// place.
		int nTextHeight = lineCount * Font.Height + 2;
		int diff = r.Height - nTextHeight;
		switch (alignment)
		{
			case ContentAlignment.BottomLeft:
			case ContentAlignment.BottomCenter:
			case ContentAlignment.BottomRight:
				if ( diff > 0 )
					r.Offset( 0, diff );
				break;

			case ContentAlignment.MiddleLeft:
			case ContentAlignment.MiddleCenter:
			case ContentAlignment.MiddleRight:
				if ( diff > 0 )
					r.Offset( 0, diff / 2 );
				break;
		}

		Win32.SendMessage( Handle, 0xB3, IntPtr.Zero, ref r );
	}

	/// <summary>
	/// The three helpers differ only in what goes into wParam and lParam, and each truncates the
	/// result to int.
	/// </summary>
	internal int SendWindowMessage(int nMsg)
	{
		System.Windows.Forms.Message m =
			System.Windows.Forms.Message.Create(Handle, nMsg, (IntPtr)0, (IntPtr)0 );
		WndProc( ref m);
		return (int)m.Result;
	}
	internal int SendWindowMessageWithValue(int nMsg, int wParam)
	{
		System.Windows.Forms.Message m =
			System.Windows.Forms.Message.Create(Handle, nMsg, (IntPtr)wParam, (IntPtr)0 );
		WndProc( ref m);
		return (int)m.Result;
	}
	internal int SendWindowMessageAtPoint(int nMsg, Point pt)
	{
		System.Windows.Forms.Message m =
			System.Windows.Forms.Message.Create(Handle, nMsg, (IntPtr)0, Win32.IntPtrFromPoint( pt ) );
		WndProc( ref m);
		return (int)m.Result;
	}
	MaskEngine maskEngine;
	ContentAlignment alignment;
	Margins margins;
	int lineCount;

}
