/*
 * Provides the check-box element for one column in the picker. It raises a single
 * FocusStateChanged event both when it gains and when it loses focus. Its owner can switch off
 * FinalizeUI through CanFinalize, so the item can be taken out of a row and added again later.
 */
using System;
using C1.Framework;
using C1.Win.Shared.Themes;

namespace C1.Win.FlexGrid.ColumnPicker
{
  internal class ColumnPickerCheckItem : CheckBoxButtonElement
  {
    private EventHandler FocusChanged;

    internal event EventHandler FocusStateChanged
    {
      add
      {
        // Lock-free subscribe: the combined delegate is stored only if the field still holds the
        // value read, otherwise the loop retries with the newer value.
        EventHandler current = FocusChanged;
        EventHandler previous;
        do
        {
          previous = current;
          var combined = (EventHandler)Delegate.Combine(previous, value);
          current = System.Threading.Interlocked.
              CompareExchange(ref FocusChanged, combined, previous);
        } while (current != previous);
      }
      remove
      {
        EventHandler current = FocusChanged;
        EventHandler previous;
        do
        {
          previous = current;
          var combined = (EventHandler)Delegate.Remove(previous, value);
          current = System.Threading.Interlocked.
              CompareExchange(ref FocusChanged, combined, previous);
        } while (current != previous);
      }
    }

    private bool canFinalize;
    internal bool CanFinalize
    {
      get =>
          canFinalize;
      set =>
          canFinalize = value;
    }
    public override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);
      FocusChanged?.Invoke(this, EventArgs.Empty);
    }
    public override void OnLostFocus(EventArgs e)
    {
      base.OnLostFocus(e);
      FocusChanged?.Invoke(this, EventArgs.Empty);
    }
    /// <summary>
    /// With CanFinalize false the base finalization is skipped; the view clears the flag while it
    /// empties rows so it can reuse the same items.
    /// </summary>
    protected override void FinalizeUI()
    {
      if (CanFinalize)
        base.FinalizeUI();
    }
  }
}
