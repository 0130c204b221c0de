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
                DataTable table = new DataTable();
                table.Columns.Add("Cliente", typeof(string));
                table.Columns.Add("Cidade", typeof(string));
                table.Columns.Add("Valor", typeof(decimal));
                table.Columns.Add("Meio", typeof(string));
                for (int i = 0; i < 8; i++)
                {
                    table.Rows.Add("Cliente " + i, i % 2 == 0 ? "Lisboa" : "Porto", i * 12.5m, i % 2 == 0 ? "MB" : "DD");
                }
                ui.Grid.DataSource = table;
                ui.Grid.ShowColumnPicker();
                ColumnPickerDropDown picker = ui.OpenForm<ColumnPickerDropDown>();
                ColumnPickerView view = GridUiDriver.View<ColumnPickerView>(picker);
                GridUiDriver.Click(view, GridUiDriver.Element<CheckBoxButtonElement>(view, x => x.Text == "Meio"));
                picker.Close();
                Application.DoEvents();

                Assert.Same(table, ui.Grid.DataSource);
                Assert.False(ui.Grid.Cols["Meio"].Visible);
                Assert.True(ui.Grid.Cols["Cliente"].Visible);
                Assert.Equal(8, ui.Grid.Rows.Count - ui.Grid.Rows.Fixed);
                Assert.All(Enumerable.Range(0, 8), r => Assert.Equal(table.Rows[r].ItemArray, table.Columns.Cast<DataColumn>().Select(c => ui.Grid[r + ui.Grid.Rows.Fixed, c.ColumnName])));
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
