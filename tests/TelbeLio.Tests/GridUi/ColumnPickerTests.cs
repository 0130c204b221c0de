using System.Data;
using System.Linq;
using System.Windows.Forms;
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
        public void UncheckingAColumnInThePickerAndClosingIt_HidesThatColumnAndKeepsTheGridBound()
        {
            using (GridUiDriver ui = new GridUiDriver())
            {
                DataTable table = (DataTable)ui.Grid.DataSource;
                ui.Grid.ShowColumnPicker();
                ColumnPickerDropDown picker = ui.OpenForm<ColumnPickerDropDown>();
                ColumnPickerView view = GridUiDriver.View<ColumnPickerView>(picker);
                GridUiDriver.Click(view, GridUiDriver.Element<CheckBoxButtonElement>(view, x => x.Text == "City"));
                picker.Close();
                Application.DoEvents();

                Assert.Same(table, ui.Grid.DataSource);
                Assert.False(ui.Grid.Cols["City"].Visible);
                Assert.True(ui.Grid.Cols["Name"].Visible);
                Assert.Equal(table.Rows.Count, ui.Grid.Rows.Count - ui.Grid.Rows.Fixed);
                Assert.All(Enumerable.Range(0, table.Rows.Count), r => Assert.Equal(table.Rows[r].ItemArray, table.Columns.Cast<DataColumn>().Select(c => ui.Grid[r + ui.Grid.Rows.Fixed, c.ColumnName])));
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
