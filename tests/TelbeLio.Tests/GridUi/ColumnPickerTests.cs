using C1.Framework;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.ColumnPicker;
using Xunit;

namespace TelbeLio.Tests.GridUi
{
    [Collection("Grid")]
    public class ColumnPickerTests
    {
        [Fact]
        public void UncheckingAColumnInThePicker_HidesThatColumn()
        {
            using (GridUiDriver ui = new GridUiDriver())
            {
                ui.Grid.ShowColumnPicker();
                ColumnPickerView view = GridUiDriver.View<ColumnPickerView>(ui.OpenForm<ColumnPickerDropDown>());
                GridUiDriver.Click(view, GridUiDriver.Element<CheckBoxButtonElement>(view, x => x.Text == "City"));

                Assert.False(ui.Grid.Cols["City"].Visible);
                Assert.True(ui.Grid.Cols["Name"].Visible);
            }
        }

        [Fact]
        public void TypingInThePickerSearchPanel_HighlightsOnlyMatchingColumns()
        {
            using (GridUiDriver ui = new GridUiDriver())
            {
                ui.Grid.ColumnPickerInfo.SearchMode = ColumnPickerSearchMode.Highlight;
                ui.Grid.ShowColumnPicker();
                ColumnPickerView view = GridUiDriver.View<ColumnPickerView>(ui.OpenForm<ColumnPickerDropDown>());
                view.SearchPanel.SearchBox.TextBox.Text = "amo";

                Assert.Equal(System.Drawing.SystemColors.Highlight, Highlight(view, "Amount"));
                Assert.NotEqual(System.Drawing.SystemColors.Highlight, Highlight(view, "Name"));
            }
        }

        private static System.Drawing.Color Highlight(ColumnPickerView view, string caption)
        {
            return GridUiDriver.Element<CheckBoxButtonElement>(view, x => x.Text == caption).GetTextElement().Style.BackColor;
        }
    }
}
