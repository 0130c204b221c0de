using System.Drawing;
using System.Linq;
using C1.Framework;
using C1.Win.FlexGrid;
using C1.Win.FlexGrid.ColumnPicker;
using Xunit;

namespace TelbeLio.Tests.GridUi
{
    [Collection("Grid")]
    public class SearchPanelTests
    {
        [Fact]
        public void SearchingTheGrid_ShowsOnlyMatchingRowsWithTheTermHighlighted()
        {
            using (GridUiDriver ui = new GridUiDriver())
            {
                ui.Grid.ApplySearch("porto", SearchHighlightMode.All, true);
                ui.Grid.Refresh();

                Assert.Equal(10, ui.VisibleRows().Length);
                Assert.All(ui.VisibleRows(), r => Assert.Equal("Porto", ui.Grid[r, "City"]));
                int row = ui.VisibleRows()[0];
                Assert.Equal(new CharacterRange(0, 5), Assert.Single(ui.Grid.GetSearchHighlightRanges("Porto", row, ui.Grid.Cols["City"].Index)));
                Assert.Empty(ui.Grid.GetSearchHighlightRanges("Customer 1", row, ui.Grid.Cols["Name"].Index));

                ui.Grid.ApplySearch(string.Empty);
                Assert.Equal(30, ui.VisibleRows().Length);
            }
        }

        [Fact]
        public void ClearingThePickerSearchPanel_RemovesTheHighlight()
        {
            using (GridUiDriver ui = new GridUiDriver())
            {
                ui.Grid.ColumnPickerInfo.SearchMode = ColumnPickerSearchMode.Highlight;
                ui.Grid.ShowColumnPicker();
                ColumnPickerView view = GridUiDriver.View<ColumnPickerView>(ui.OpenForm<ColumnPickerDropDown>());
                view.SearchPanel.SearchBox.TextBox.Text = "city";
                view.Refresh();
                GridUiDriver.Click(view, GridUiDriver.Element<PathIconButton>(view, x => x.Visible));

                Assert.Equal(string.Empty, view.SearchPanel.SearchBox.Text);
                Assert.NotEqual(SystemColors.Highlight, GridUiDriver.Element<CheckBoxButtonElement>(view, x => x.Text == "City").GetTextElement().Style.BackColor);
                Assert.Single(view.SearchPanel.Children.Cast<Element>().OfType<PathIconButton>().Where(x => x.Visible));
            }
        }
    }
}
