/*
 * Lets a grid act as the IDropDownOwner of a ColumnPickerDropDown. Attach must run before
 * ShowForm: it stores the grid and creates the drop-down with the given view, the grid's search
 * mode and the theme. ShowForm then copies the grid's right-to-left setting and opens the form.
 * The owner reports the grid as host and as the focusable control, and turns the drop-down's
 * closed callback into the PickerClosed event. The remaining interface callbacks do nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Shared.Themes;

namespace C1.Win.FlexGrid.ColumnPicker
{
  internal class ColumnPickerDropDown2 : IDropDownOwner
  {
    private ColumnPickerDropDown dropDown;
    private C1FlexGridBase grid;
    private EventHandler ColumnPickerFormClosed;

    #region Public Properties

    /// <summary>
    /// Alignment, gap and side-border sticking are fixed values, so the drop-down always uses
    /// default placement with no gap.
    /// </summary>
    public DropDownAlignment DropDownAlign
    {
      get
      {
        return DropDownAlignment.Default;
      }
    }

    public int GapHeight
    {
      get
      {
        return 0;
      }
    }

    public Control HostControl
    {
      get
      {
        return grid;
      }
    }

    public bool IsRightToLeft
    {
      get
      {
        // True only when the grid's setting is exactly RightToLeft.Yes.
        return grid.RightToLeft == RightToLeft.Yes;
      }
    }

    public bool IsClosing { get; set; }

    public IDropDownForm DropDownForm
    {
      get
      {
        return dropDown;
      }
    }

    public bool StickDropDownToSideBorder
    {
      get
      {
        return false;
      }
    }

    #endregion

    #region Internal Events

    internal event EventHandler PickerClosed
    {
      add
      {
        // Same lock-free compare-and-swap pattern used for subscribe and unsubscribe: repeat until
        // the field still held the delegate this pass started from, so no lock is needed.
        EventHandler ColumnPickerFormClosed_ =
            ColumnPickerFormClosed;
        EventHandler ColumnPickerFormClosed_2;
        do
        {
          ColumnPickerFormClosed_2 = ColumnPickerFormClosed_;
          var columnPickerFormClosed_3 =
              (EventHandler)Delegate.Combine(
              ColumnPickerFormClosed_2,
              value);
          ColumnPickerFormClosed_ =
              System.Threading.Interlocked.CompareExchange
              (ref ColumnPickerFormClosed,
              columnPickerFormClosed_3,
              ColumnPickerFormClosed_2);
        }
        while (ColumnPickerFormClosed_ !=
          ColumnPickerFormClosed_2);
      }
      remove
      {
        EventHandler ColumnPickerFormClosed_ =
            ColumnPickerFormClosed;
        EventHandler ColumnPickerFormClosed_2;
        do
        {
          ColumnPickerFormClosed_2 = ColumnPickerFormClosed_;
          var columnPickerFormClosed_3 =
              (EventHandler)Delegate.Remove(
              ColumnPickerFormClosed_2,
              value);
          ColumnPickerFormClosed_ =
              System.Threading.Interlocked.
              CompareExchange(ref ColumnPickerFormClosed,
              columnPickerFormClosed_3,
              ColumnPickerFormClosed_2);
        } while (ColumnPickerFormClosed_ !=
          ColumnPickerFormClosed_2);
      }
    }

    #endregion

    #region Constructors

    internal ColumnPickerDropDown2() { }

    #endregion

    #region Methods

    internal void Attach(C1FlexGridBase grid, IColumnPickerView view, object theme)
    {
      this.grid = grid;
      dropDown = new ColumnPickerDropDown(this);
      // The search mode is read from the grid's ColumnPickerInfo, so the grid must not be null
      // here.
      dropDown.SetColumnPickerView(view,
          grid.ColumnPickerInfo.SearchMode, theme);
    }
    internal void ShowForm()
    {
      // Copied on every show, so a change to the grid's RightToLeft after Attach still takes
      // effect.
      dropDown.RightToLeft = grid.RightToLeft;
      DropDownForm.OpenForm();
    }
    internal Rectangle GetPickerBounds()
    {
      // Anchor is the bottom centre of cell (0,0) with an empty size; a cell at X 0, width 80 and
      // bottom 20 gives point (40,20).
      Rectangle cell = grid.GetCellRect(0, 0);
      return new Rectangle(new Point(cell.X + cell.Width / 2, cell.Bottom),
          Size.Empty);
    }

    #region Interface IDropDownOwner
    /// <summary>
    /// Empty: this owner does no work of its own when asked to close the form.
    /// </summary>
    public void CloseForm()
    {
    }

    public Control GetFocusableControl()
    {
      return grid;
    }

    public void HandleDropDownClosed()
    {
      // Raises PickerClosed with this owner as sender; nothing happens when there are no
      // subscribers.
      if (ColumnPickerFormClosed != null)
        ColumnPickerFormClosed(this, EventArgs.Empty);
    }

    public void HandleDropDownOpened()
    {
      return;
    }

    public void OnPostChanges(Element element)
    {
      return;
    }
    #endregion

    #endregion
  }
}
