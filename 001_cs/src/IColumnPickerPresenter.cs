/*
 * Declares the column picker presenter contract. It extends the picker view with operations to
 * show the picker, set the column index, move, show or hide columns, set the width and hide check
 * boxes.
 */
using C1.Framework;
using C1.Win.FlexGrid.ColumnPicker;

internal interface IColumnPickerPresenter : IColumnPickerView
{
  void Show();
  void SetColumnIndex(int index);
  void MoveColumn(C1.Win.FlexGrid.Column column);
  void SetColumnVisible(C1.Win.FlexGrid.Column column, bool value);
  void HideColumn(C1.Win.FlexGrid.Column column);
  void SetWidth(double width);
  void HideCheckBox(CheckBoxButtonElement checkBox);
  bool IsElementChecked(Element parent, bool scrollToSelection = false);
}
