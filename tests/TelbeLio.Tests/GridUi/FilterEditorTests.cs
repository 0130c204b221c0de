using System.Linq;
using C1.Framework;
using C1.Win.FlexGrid;
using Xunit;

namespace TelbeLio.Tests.GridUi
{
    [Collection("Grid")]
    public class FilterEditorTests
    {
        [Fact]
        public void UncheckingValuesAndApplying_ShowsOnlyRowsWithTheCheckedValue()
        {
            using (GridUiDriver ui = new GridUiDriver())
            {
                int city = ui.Grid.Cols["City"].Index;
                ui.Grid.EditFilter(city);
                FilterEditorForm form = ui.OpenForm<FilterEditorForm>();
                ValueFilterEditor values = GridUiDriver.View<ValueFilterEditor>(form);
                foreach (string value in new[] { "Lisboa", "Porto" })
                {
                    GridUiDriver.Click(values, GridUiDriver.Element<CheckBoxButtonElement>(values, x => x.Text == value));
                }
                FilterButtonsView buttons = GridUiDriver.View<FilterButtonsView>(form);
                GridUiDriver.Click(buttons, GridUiDriver.Element<MnemonicButtonElement>(buttons, x => x.Text == "&Apply"));

                int[] rows = ui.VisibleRows();
                Assert.Equal(10, rows.Length);
                Assert.All(rows, r => Assert.Equal("Braga", ui.Grid[r, city]));
                Assert.False(form.Visible);
            }
        }
    }
}
