/*
 * Shows the grid's columns as check items in a four-wide grid inside a scrollable panel, with an
 * optional search box above it, and passes user actions to a ColumnPickerController. Initialize
 * builds the root panel and scroll panel, asks the controller to load columns, applies the theme
 * and marks the view initialized. SetColumnIndex, MoveColumn and Show create the item grid, one
 * check item per column, and the search panel. ItemsByColumn is the shared state: checking an item
 * toggles its column through the controller, search text filters through the controller, and
 * UpdateItemsVisible marks the items panel dirty so the next paint rebuilds it with only visible
 * items. ReleaseResources disposes styles and resets the flags so Initialize can run again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.FlexGrid.ColumnPicker;
using C1.Win.Shared.Themes;
using C1.Win.Util;

namespace C1.Win.FlexGrid.ColumnPicker
{
  internal class ColumnPickerView : XView, IColumnPickerPresenter, IColumnPickerView
  {
    private ColumnPickerController controller;
    /// <summary>
    /// Next free cell in ItemsPanel, with X as column (0 to 3) and Y as row; AddToItemsPanel
    /// advances it and RebuildItemsPanel resets it.
    /// </summary>
    private Point cellCursor;
    private ColumnPickerPanel panel;
    private C1FlexGridBase grid;
    /// <summary>
    /// Set after the first paint has moved focus; ReleaseResources clears it so the next showing
    /// focuses again.
    /// </summary>
    private bool initialFocusDone;
    /// <summary>
    /// True from the end of Initialize until ReleaseResources; UpdateItemsVisible and
    /// EnsureAutomationProvider check it.
    /// </summary>
    private bool isInitialized;
    private ColumnPickerProvider automationProvider;
    private EventHandler ScrollChanged;
    private BoundsChangedHandler BoundsChanged;
    private EventHandler ColumnItemAdded;
    private EventHandler ColumnItemRemoved;
    private ColumnScrollPanel scrollPanel;
    private SearchPanel searchPanel;
    private GridPanel itemsPanel;
    /// <summary>
    /// Filled by MoveColumn; the order items come out of it decides their placement and which item
    /// gets initial focus when there is no search box.
    /// </summary>
    private Dictionary<Column, ColumnPickerCheckItem> itemsByColumn;

    #region Public Properties

    /// <summary>
    /// 446 x 214 logical pixels scaled to the current DPI; the root panel also uses it as the view
    /// size for sizing the scroll area.
    /// </summary>
    public Size ViewDefaultSize =>
        LogicalToDeviceUnits(new Size(446, 214));

    public IList<ColumnPickerItemBase> ColumnItems => controller.PickerItems;

    #endregion

    #region Constructors

    internal ColumnPickerView(C1FlexGridBase grid)
    {
      this.grid = grid;
      controller = new ColumnPickerController(this, this.grid);
    }

    #endregion

    #region Internal Properties

    internal bool IsInitialized
    {
      get =>
          isInitialized;
      private set =>
          isInitialized = value;
    }
    internal ColumnPickerProvider AutomationProvider
    {
      get =>
          automationProvider;
      private set =>
          automationProvider = value;
    }
    internal event EventHandler ScrollPositionChanged
    {
      add
      {
        // Subscribing and unsubscribing swap the delegate with CompareExchange and retry if
        // another thread changed it in between; the other events below use the same loop.
        EventHandler current = ScrollChanged;
        EventHandler previous;
        do
        {
          previous = current;
          var combined = (EventHandler)Delegate.Combine(previous, value);
          current = Interlocked.CompareExchange(ref ScrollChanged, combined, previous);
        } while (current != previous);
      }
      remove
      {
        EventHandler current = ScrollChanged;
        EventHandler previous;
        do
        {
          previous = current;
          var combined = (EventHandler)Delegate.Remove(previous, value);
          current = Interlocked.CompareExchange(ref ScrollChanged, combined, previous);
        } while (current != previous);
      }
    }
    internal event BoundsChangedHandler BoundsChangedEvent
    {
      add
      {
        BoundsChangedHandler current = BoundsChanged;
        BoundsChangedHandler previous;
        do
        {
          previous = current;
          var combined = (BoundsChangedHandler)Delegate.Combine(previous, value);
          current = Interlocked.CompareExchange(ref BoundsChanged, combined, previous);
        } while (current != previous);
      }
      remove
      {
        BoundsChangedHandler current = BoundsChanged;
        BoundsChangedHandler previous;
        do
        {
          previous = current;
          var combined = (BoundsChangedHandler)Delegate.Remove(previous, value);
          current = Interlocked.CompareExchange(ref BoundsChanged, combined, previous);
        } while (current != previous);
      }
    }
    internal event EventHandler ItemAdded
    {
      add
      {
        EventHandler current = ColumnItemAdded;
        EventHandler previous;
        do
        {
          previous = current;
          var combined = (EventHandler)Delegate.Combine(previous, value);
          current = Interlocked.CompareExchange(ref ColumnItemAdded, combined, previous);
        } while (current != previous);
      }
      remove
      {
        EventHandler current = ColumnItemAdded;
        EventHandler previous;
        do
        {
          previous = current;
          var combined = (EventHandler)Delegate.Remove(previous, value);
          current = Interlocked.CompareExchange(ref ColumnItemAdded, combined, previous);
        } while (current != previous);
      }
    }
    internal event EventHandler ItemRemoved
    {
      add
      {
        EventHandler current = ColumnItemRemoved;
        EventHandler previous;
        do
        {
          previous = current;
          var combined = (EventHandler)Delegate.Combine(previous, value);
          current = Interlocked.CompareExchange(ref ColumnItemRemoved, combined, previous);
        } while (current != previous);
      }
      remove
      {
        EventHandler current = ColumnItemRemoved;
        EventHandler previous;
        do
        {
          previous = current;
          var combined = (EventHandler)Delegate.Remove(previous, value);
          current = Interlocked.CompareExchange(ref ColumnItemRemoved, combined, previous);
        } while (current != previous);
      }
    }
    internal ColumnScrollPanel ScrollPanel
    {
      get =>
          scrollPanel;
      private set =>
          scrollPanel = value;
    }
    internal SearchPanel SearchPanel
    {
      get =>
          searchPanel;
      private set =>
          searchPanel = value;
    }
    internal GridPanel ItemsPanel
    {
      get =>
          itemsPanel;
      private set =>
          itemsPanel = value;
    }
    internal Dictionary<Column, ColumnPickerCheckItem> ItemsByColumn
    {
      get =>
          itemsByColumn;
      private set =>
          itemsByColumn = value;
    }
    internal Point CellCursor =>
        cellCursor;

    #endregion

    #region Methods

    public void Initialize(object theme = null)
    {
      // A fresh map and cursor on every call, so running Initialize after ReleaseResources starts
      // with no items.
      itemsByColumn = new Dictionary<Column, ColumnPickerCheckItem>();
      cellCursor = new Point();
      BorderStyle = BorderStyle.FixedSingle;
      AutoSizeElement = AutoSizeElement.CurrentValue;
      ScrollBars = ScrollBars.None;
      Dock = DockStyle.Fill;
      HandleElementFocus = true;
      panel = new ColumnPickerPanel
      {
        Style = new Style
            {
          HorizontalAlignment = Alignment.Center
        },
        Orientation = Orientation.Vertical,
        borderWidth = DpiHelper.GetBorderSize(GetDeviceDpi()).Width,
        viewSize = ViewDefaultSize
      };
      Element = panel;
      ScrollPanel = new ColumnScrollPanel
      {
        Style = new Style
            {
          HorizontalAlignment = Alignment.Center
        }
      };
      ScrollPanel.ScrollBarVertical.ValueChanged += OnScrollBarValueChanged;
      panel.Children.Add(ScrollPanel);
      // The root panel keeps this reference to set the scroll panel's height in its Layout.
      panel.scrollBar = ScrollPanel;
      // The theme is applied after loading, so ApplyTheme restyles whatever items ItemsByColumn
      // holds by then.
      controller.LoadColumns();
      ApplyTheme(theme);
      // Connects only a provider already created by an earlier WM_GETOBJECT request;
      // EnsureAutomationProvider creates one on demand.
      AutomationProvider?.Connect();
      IsInitialized = true;
    }

    private void OnScrollBarValueChanged(object sender, EventArgs e)
    {
      ScrollChanged?.Invoke(this, EventArgs.Empty);
    }
    private void OnSearchTextChanged(object sender, EventArgs e)
    {
      ApplyFilter(SearchPanel.SearchBox.Text);
    }
    private void OnItemGotFocus(object sender, EventArgs e)
    {
      CheckBoxButtonElement item = (CheckBoxButtonElement)sender;
      // A focused item that lies outside the visible content area is scrolled into view.
      if (!IsElementChecked(item))
            HideCheckBox(item);
    }
    private void OnItemCheckedChanged(object sender, EventArgs e)
    {
      CheckBoxButtonElement columnItem = (CheckBoxButtonElement)sender;
      // Reverse lookup by a linear search over the map; an unknown sender yields the default key.
      Column column = ItemsByColumn.
          FirstOrDefault(x =>
          x.Value == columnItem).
          Key;
      controller.ToggleColumnVisible(column);
    }
    private void ApplyFilter(string text)
    {
      controller.FilterColumns(text);
    }
    protected override void OnPaint(PaintEventArgs e)
    {
      // The panel is made dirty by UpdateItemsVisible; rebuilding before the base paint makes
      // hidden items disappear and the rest close up.
      if (ItemsPanel.IsDirty)
              RebuildItemsPanel();
      base.OnPaint(e);
      // Focus is given once, after the first paint: to the search box when one exists, otherwise
      // to the first mapped item, if there is one.
      if (!initialFocusDone)
      {
        if (SearchPanel != null)
              SearchPanel.SearchBox.Focus();
        else if (ItemsByColumn.Count > 0)
              ItemsByColumn.First().Value.Focus();
        initialFocusDone = true;
      }
    }
    protected override void OnRightToLeftChanged(EventArgs e)
    {
      base.OnRightToLeftChanged(e);
      // Keeps the element tree's direction in step with the control's RightToLeft setting.
      Element.RightToLeft = RightToLeft == RightToLeft.Yes;
    }
    protected override void WndProc(ref Message m)
    {
      const int WM_GETOBJECT = 0x003D;
      const int UiaRootObjectId = -25;
      // UI Automation's root-object request is answered with this view's provider, created on
      // first use; other messages, and all messages at design time, go to the base handler.
      if (m.Msg == WM_GETOBJECT &&
          m.LParam == (IntPtr)UiaRootObjectId &&
          !DesignMode)
      {
        EnsureAutomationProvider();
        m.Result = AutomationInteropProvider.ReturnRawElementProvider(
            Handle,
            m.WParam,
            m.LParam,
            AutomationProvider);
      }
      else
            base.WndProc(ref m);
    }
    protected override void SetBoundsCore(int x, int y, int width, int height,
        BoundsSpecified specified)
    {
      // The old bounds are captured before the base call so listeners receive both the old and the
      // new rectangle.
      Rectangle oldBounds = Bounds;
      base.SetBoundsCore(x, y, width, height, specified);
      BoundsChanged?.Invoke(this,
          new BoundsChangedEventArgs(oldBounds,
          Bounds));
    }
    /// <summary>
    /// Custom Tab order that links the search box and the item grid. Forward from the search box
    /// goes to the first cell, backward to the last cell of the last row. Leaving the grid at
    /// either end returns to the search box, or wraps to the other end when there is no search box.
    /// Crossing a row edge moves to the first or last cell of the next or previous row; all other
    /// moves use the base order.
    /// </summary>
    protected override Element GetNextElement(Element element, bool forward, bool option1, bool option2,
        bool option3)
    {
      Element next = null;
      if (SearchPanel != null &&
          element == SearchPanel.SearchBox)
      {
        // With no rows, focus stays on the search box.
        if (ItemsPanel.Children.Count == 0)
              next = element;
        else if (forward)
              next = ItemsPanel.Children[0].Children[0];
        else
        {
          Element lastRow =
              ItemsPanel.Children[ItemsPanel.Children.Count - 1];
          next = lastRow.Children[lastRow.Children.Count - 1];
        }
      }
      else if (element != null && element.Parent != null &&
          element.Parent is GridRow)
      {
        GridRow row = element.Parent as GridRow;
        if (forward)
        {
          if (row.Children.IndexOf(element) == row.Children.Count - 1)
          {
            Element nextRow = null;
            if (row.Parent.Children.IndexOf(row) == row.Parent.Children.Count - 1)
            {
              if (SearchPanel != null)
                    return SearchPanel.SearchBox;

              nextRow = row.Parent.Children[0];
            }

            else
                  nextRow = row.Parent.Children[row.Parent.Children.IndexOf(row) + 1];
            next = nextRow.Children[0];
          }
          else
                next = base.GetNextElement(element, forward, option1, option2, option3);
        }
        else if (row.Children.IndexOf(element) == 0)
        {
          Element previousRow = null;
          if (row.Parent.Children.IndexOf(row) == 0)
          {
            if (SearchPanel != null)
                  return SearchPanel.SearchBox;
            previousRow = row.Parent.Children[row.Parent.Children.Count - 1];
          }
          else
                previousRow = row.Parent.
                    Children[row.Parent.Children.IndexOf(row) - 1];
          next = previousRow.Children[previousRow.Children.Count - 1];
        }
        else
              next = base.GetNextElement(element, forward, option1, option2, option3);
      }
      else
            next = base.GetNextElement(element, forward, option1, option2, option3);
      return next;
    }

    internal void EnsureAutomationProvider()
    {
      // Created lazily with the grid's ScrollStep2, and connected only once Initialize has
      // finished; Initialize connects it otherwise.
      if (AutomationProvider == null)
            AutomationProvider = new ColumnPickerProvider(this,
          grid.ScrollStep2);
      if (IsInitialized)
            AutomationProvider.Connect();
    }
    public bool IsElementChecked(Element element, bool allowPartial = false)
    {
      // Element bounds are relative to their row, so the items panel's Top and the row's Top are
      // added before comparing with the scroll content bounds; element Y 5, panel Top 30 and row
      // Top 40 give Y 75.
      Rectangle bounds = element.Bounds;
      bounds.Offset(0, ItemsPanel.Top);
      bounds.Offset(0, element.Parent.Top);
      bool contained = ScrollPanel.ContentBounds.Contains(bounds);
      // With allowPartial, any overlap with the visible area also counts.
      if (allowPartial)
      {
        bool intersects = ScrollPanel.ContentBounds.IntersectsWith(bounds);
        return contained || intersects;
      }
      return contained;
    }
    public void HideCheckBox(CheckBoxButtonElement item)
    {
      ScrollPanel.ScrollablePanel.ScrollIntoView(item);
    }
    public void HideColumn(Column column)
    {
      // The indexer throws KeyNotFoundException for a column that has no item.
      ColumnPickerCheckItem item = ItemsByColumn[column];
      HideCheckBox(item);
    }
    public void SetWidth(double percent)
    {
      // Values outside 0 to 100 are ignored; Maximum 200 at 25 percent sets Value 50.
      if (percent < 0 || percent > 100)
        return;
      ScrollPanel.ScrollBarVertical.Value =
          (int)(ScrollPanel.ScrollBarVertical.Maximum * percent / 100);
    }
    public void Show()
    {
      SearchPanel = new SearchPanel();
      SearchPanel.BuildLayout();
      // Index 0 places the search panel above the scroll panel; the root panel keeps a reference
      // so its layout subtracts the search panel's height.
      panel.Children.Insert(0, SearchPanel);
      panel.searchPanel = SearchPanel;
      SearchPanel.SearchBox.TextChangedEvent += OnSearchTextChanged;
    }
    public void SetColumnIndex(int count)
    {
      // Rows are count divided by four, rounded up, with four cells per row: 9 columns give 3 rows
      // and leave 3 cells empty.
      ItemsPanel = new GridPanel((int)Math.Ceiling(count / 4d),
          4)
      {
        HitTestable = true
      };
      ScrollPanel.ContentElement = ItemsPanel;
    }
    public void MoveColumn(Column column)
    {
      // The item starts checked when its column is visible and shows the column's Caption.
      ColumnPickerCheckItem item = new ColumnPickerCheckItem
      {
        Style = new Style
            {
          HorizontalAlignment = Alignment.Left,
          VerticalAlignment = Alignment.Top,
          Margins = LogicalToDeviceUnits(5)
        },
        Checked = column.Visible,
        Text = column.Caption,
        Focusable = true
      };
      item.GotFocus += OnItemGotFocus;
      // The text element gets a HighlightStyle, which SetColumnVisible, ApplyTheme and ResetStyles
      // cast its style to.
      item.
          GetTextElement().
          Style = new HighlightStyle
          {
        Margins = LogicalToDeviceUnits(2)
      };
      item.CheckedChanged += OnItemCheckedChanged;
      // Dictionary.Add throws if the column already has an item.
      ItemsByColumn.Add(column,
          item);
      AddToItemsPanel(item);
      // The new item is the sender of ItemAdded.
      ColumnItemAdded?.Invoke(item, EventArgs.Empty);
    }
    public void UpdateItemsVisible()
    {
      if (!IsInitialized)
        return;

      // Materialized once, so the loop does not query the controller again for each column.
      var hiddenColumns = controller.HiddenColumns.ToList();
      bool changed = false;
      foreach (var pair in ItemsByColumn)
      {
        bool visible = !hiddenColumns.Contains(pair.Key);
        // Events fire only when an item's visibility actually changes; unchanged items raise
        // nothing.
        if (!visible &&
            pair.Value.Visible)
        {
          pair.Value.Visible = false;
          ColumnItemRemoved?.Invoke(pair.Value,
              EventArgs.Empty);
          changed = true;
        }
        else if (visible &&
            !pair.Value.Visible)
        {
          pair.Value.Visible = true;
          ColumnItemAdded?.Invoke(pair.Value,
              EventArgs.Empty);
          changed = true;
        }
      }
      // Only marks the panel dirty; the rebuild waits for the next OnPaint.
      if (changed)
            ItemsPanel.SetDirty();
    }
    private void RebuildItemsPanel()
    {
      var items = ItemsByColumn.
          Values.
          ToList();
      // CanFinalize is cleared while rows are emptied so the items are not finalized on removal;
      // they are added again below.
      items.ForEach(x =>
          x.CanFinalize = false);
      foreach (GridRow row in ItemsPanel.Children)
            row.Children.Clear();
      items.ForEach(x =>
          x.CanFinalize = true);
      var visibleItems = ItemsByColumn.
          Values.
          Where(x => x.Visible);
      // A new GridPanel sized for the visible items replaces the old one, and placement restarts
      // at cell (0,0).
      SetColumnIndex(visibleItems.Count());
      cellCursor = new Point();
      foreach (var item in visibleItems)
            AddToItemsPanel(item);
    }
    private void AddToItemsPanel(ColumnPickerCheckItem item)
    {
      ItemsPanel[cellCursor.Y,
          cellCursor.X].
          Element = item;
      // Wraps to the next row after the last column: cursor (3,1) becomes (0,2).
      if (cellCursor.X == ItemsPanel.Columns.Count - 1)
      {
        cellCursor.X = 0;
        cellCursor.Y++;
      }
      else
            cellCursor.X++;
    }
    public void SetColumnVisible(Column column, bool highlight)
    {
      // Switches the highlight on the column's text element and repaints only that element.
      Element textElement = ItemsByColumn[column].
          GetTextElement();
      ((HighlightStyle)textElement.Style).ApplyHighlight(highlight);
      textElement.Invalidate();
    }
    public void ReleaseResources()
    {
      Element.Style?.Dispose();
      // The root style is disposed before the element is detached.
      Element = null;
      ScrollPanel.Style?.Dispose();
      SearchPanel?.Style?.Dispose();
      SearchPanel?.SearchBox.Style?.Dispose();
      SearchPanel?.Children.Clear();
      foreach (ColumnPickerCheckItem item in ItemsByColumn.Values)
      {
        // The focus handler is detached and each item's text and item styles are disposed.
        item.GotFocus -= OnItemGotFocus;
        item.GetTextElement().Style?.Dispose();
        item.Style?.Dispose();
      }
      ScrollPanel.
          ScrollBarVertical.
          Children.
          Cast<Element>().
          ToList().
          ForEach(x =>
          x.Style?.Dispose());
      // Clearing the provider and both flags makes a later Initialize and first paint behave like
      // the first showing.
      AutomationProvider?.Disconnect();
      AutomationProvider = null;
      IsInitialized = false;
      initialFocusDone = false;
    }
    public void ApplyTheme(object theme)
    {
      // A null theme leaves the current styles unchanged.
      if (theme == null)
        return;

      ReflectiveThemeReader reader = new ReflectiveThemeReader(theme);
      if (reader == null)
        return;

      // Nothing is applied before Initialize has set the root element.
      if (Element == null)
        return;

      // Each color comes from a backslash-separated theme path, with a system color as fallback
      // when the theme has no value.
      BorderColor = reader.GetColor(
          "BaseThemeProperties" + @"\" +
          "Styles" + @"\" +
          "Content" + @"\" +
          "BorderColor", SystemColors.ActiveBorder);
      Element.Style.BackColor = reader.GetColor(
          "WinForms" + @"\" +
          "Containers" + @"\" +
          "BackColor", SystemColors.Control);
      Element.Style.ForeColor = reader.GetColor(
          "WinForms" + @"\" +
          "Containers" + @"\" +
          "ForeColor", SystemColors.ControlText);
      panel.Style.Font = reader.GetFont(
          "WinForms" + @"\" +
          "Containers" + @"\" +
          "Font",
          DefaultFont);
      if (SearchPanel != null)
      {
        // The search panel copies the colors just applied to the root instead of reading the theme
        // again.
        SearchPanel.Style.BackColor = Element.Style.BackColor;
        SearchPanel.Style.ForeColor = Element.Style.ForeColor;
        SearchPanel.Style.BorderColor = BorderColor;
      }
      // The old scroll bar part styles are disposed before new ones are applied from the theme's
      // ScrollBars section.
      ScrollPanel.
          ScrollBarVertical.
          Children.
          Cast<Element>().
          ToList().
          ForEach(x =>
          x.Style?.Dispose());

      ScrollBarElementStyles scrollBarStyles = new ScrollBarElementStyles();
      scrollBarStyles.StoreScrollBarElementStyles(theme,
          "BaseThemeProperties" + @"\ScrollBars");
      scrollBarStyles.ApplyScrollBarElementStyles(ScrollPanel.ScrollBarVertical, false);
      foreach (ColumnPickerCheckItem item in ItemsByColumn.Values)
      {
        HighlightStyle style = (HighlightStyle)item.
            GetTextElement().
            Style;
        // The highlight background comes from the grid's column context menu entry and the text
        // color from the base highlight foreground, with system highlight colors as fallback.
        style.SetHighlightColors(reader.GetColor("C1FlexGrid" + @"\" +
            "ColumnContextMenu" + @"\" +
            "MenuItem" + @"\" +
            "SelectedBackColor",
            SystemColors.Highlight),
            reader.GetColor("BaseThemeProperties" + @"\" +
                "Styles" + @"\" +
                "Highlight" + @"\" +
                "ForeColor",
                SystemColors.HighlightText));
      }
    }
    public void ResetStyles()
    {
      // The border color is reset even when the view has no element yet.
      BorderColor = SystemColors.ActiveBorder;
      if (Element == null)
        return;

      // The same targets as ApplyTheme are restored to system colors and the default font, without
      // reading any theme.
      Element.Style.BackColor = SystemColors.Control;
      Element.Style.ForeColor = SystemColors.ControlText;
      if (SearchPanel != null)
      {
        SearchPanel.Style.BackColor = Element.Style.BackColor;
        SearchPanel.Style.ForeColor = Element.Style.ForeColor;
        SearchPanel.Style.Font = DefaultFont;
      }
      ScrollPanel.
          ScrollBarVertical.
          Children.
          Cast<Element>().
          ToList().
          ForEach(x =>
          x.Style?.Dispose());

      // A fresh ScrollBarElementStyles with nothing stored gives the scroll bar its unthemed
      // styles.
      new ScrollBarElementStyles().
          ApplyScrollBarElementStyles(ScrollPanel.ScrollBarVertical, false);
      foreach (ColumnPickerCheckItem item in ItemsByColumn.Values)
      {
        HighlightStyle style = (HighlightStyle)item.
            GetTextElement().
            Style;
        style.Font = DefaultFont;
        style.SetHighlightColors(SystemColors.Highlight,
            SystemColors.HighlightText);
      }
    }

    #endregion

    #region Internal Classes

    /// <summary>
    /// Handler type for BoundsChangedEvent, carrying the old and new bounds.
    /// </summary>
    internal delegate void BoundsChangedHandler(object sender,
        BoundsChangedEventArgs e);

    #endregion
  }
}
