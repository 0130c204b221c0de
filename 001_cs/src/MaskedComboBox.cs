/*
 * Combo box whose editable text is kept in step with an input mask through a MaskEngine. Key
 * presses and text changes go through the engine first, and the base handlers run only when the
 * engine accepts them. When DropDownStyle is DropDownList, the engine is skipped entirely.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Util.Win;

[EditorBrowsable(EditorBrowsableState.Never)]
internal abstract class MaskedComboBox : ComboBox
{
  #region ** fields

  private MaskEngine maskEngine;
  #endregion ** fields

  #region ** constructors
  public MaskedComboBox()
    : base()
  {
    maskEngine = new MaskEngine(this);
  }
  #endregion ** constructors

  #region ** proerties
  public string EditMask
  {
    get { return maskEngine.Mask; }
    set
    {
      if (maskEngine.Mask != value)
      {
        maskEngine.Mask = value;
        // Passing null reformats the current text under the new mask at once.
        OnTextChanged(null);
      }
    }
  }

  public string DataValue
  {
    get { return maskEngine.GetDataValue(); }
  }

  public string GetFormattedText()
  {
    string t = maskEngine.GetFormattedValue();
    if (t != null)
    {
      return t;
    }
    else
    {
      // Falls back to the raw text when the mask is incomplete or mismatched.
      return this.Text;
    }
  }

  public bool IsValueComplete()
  {
    return maskEngine.GetFormattedValue() != null;
  }

  public char PromptChar
  {
    get { return maskEngine.Placeholder; }
    set
    {
      maskEngine.Placeholder = value;
      OnTextChanged(null);
    }
  }

  public int ToMaskIndex(int index)
  {
    return maskEngine.FindMaskPosition(index);
  }

  protected bool IsEditable
  {
    get { return this.DropDownStyle != ComboBoxStyle.DropDownList; }
  }
  #endregion ** properties

  #region ** events

  protected override void OnKeyPress(KeyPressEventArgs e)
  {
    // A rejected key stops here, so KeyPress handlers never see it.
    if (!IsEditable || maskEngine.AcceptKeyPress(e))
    {
      base.OnKeyPress(e);
    }
  }

  protected override void OnKeyDown(KeyEventArgs e)
  {
    base.OnKeyDown(e);
  }

  protected override void OnTextChanged(EventArgs e)
  {
    // When the engine reformats, only the outer call reaches the base, so TextChanged is raised
    // once.
    if (!IsEditable || maskEngine.ApplyTextChange(e))
    {
      base.OnTextChanged(e);
    }
  }

  protected bool IsUpdatingText()
  {
    return maskEngine.IsUpdating();
  }

  internal int SendWindowMessage(int messageId, int wParam)
  {
    // Runs the message through this control's own WndProc synchronously rather than posting it,
    // and returns the result.
    var msg = Message.Create(Handle, messageId, (IntPtr)wParam, IntPtr.Zero);
    WndProc(ref msg);
    return (int)msg.Result;
  }
  #endregion ** events
}
