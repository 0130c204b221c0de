using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexGrid;
using Xunit;

namespace TelbeLio.Tests.Grid
{
    [Collection("Grid")]
    public class GridControlTests
    {
        private class ClickableGrid : C1FlexGrid
        {
            public void PressKey(Keys key)
            {
                OnKeyDown(new KeyEventArgs(key));
            }

            public void ClickAt(Point point)
            {
                var args = new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0);
                OnMouseDown(args);
                OnMouseUp(args);
            }
        }

        private static void Pump()
        {
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
            }
        }

        private static ClickableGrid ShowGrid(Form form)
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Active", typeof(bool));
            table.Columns.Add("Kind", typeof(string));
            for (int i = 0; i < 40; i++)
            {
                table.Rows.Add("n" + (40 - i), i % 2 == 0, "A");
            }
            var grid = LicenseNag.Dismissing(() => new ClickableGrid { Dock = DockStyle.Fill });
            form.Size = new Size(400, 300);
            form.Controls.Add(grid);
            grid.DataSource = table;
            grid.Cols["Kind"].ComboList = "A|B|C";
            form.Show();
            Pump();
            return grid;
        }

        [Fact]
        public void ShowsScrollsAndSelectsRows_DrawingThroughOwnerDrawCell()
        {
            using (var form = new Form())
            {
                var grid = ShowGrid(form);
                int drawn = 0;
                grid.DrawMode = DrawModeEnum.OwnerDraw;
                grid.OwnerDrawCell += (s, e) => drawn++;

                grid.Refresh();
                grid.TopRow = 20;
                grid.Select(22, 1);

                Assert.True(drawn > 0);
                Assert.Equal(20, grid.TopRow);
                Assert.Equal(22, grid.Row);
                Assert.Equal(HitTestTypeEnum.Cell, grid.HitTest(grid.GetCellRect(22, 1).Location + new Size(2, 2)).Type);
            }
        }

        [Fact]
        public void EditsTextCheckBoxAndComboListCells_RaisingSetupEditorAndAfterEdit()
        {
            using (var form = new Form())
            {
                var grid = ShowGrid(form);
                int setup = 0, after = 0;
                grid.SetupEditor += (s, e) => setup++;
                grid.AfterEdit += (s, e) => after++;

                grid.StartEditing(2, 1);
                grid.Editor.Text = "edited";
                grid.FinishEditing();
                grid.StartEditing(2, 3);
                Assert.IsType<GridEditorComboBox>(grid.Editor);
                grid.Editor.Text = "B";
                grid.FinishEditing();
                grid.StartEditing(2, 2);

                Assert.Equal("edited", grid[2, "Name"]);
                Assert.Equal("B", grid[2, "Kind"]);
                Assert.Equal(true, grid[2, "Active"]);
                Assert.Equal(3, after);
                Assert.Equal(2, setup);
            }
        }

        [Fact]
        public void ClickingAColumnHeader_SortsByThatColumn()
        {
            using (var form = new Form())
            {
                var grid = ShowGrid(form);
                Rectangle header = grid.GetCellRect(0, 1);

                grid.ClickAt(new Point(header.X + header.Width / 2, header.Y + header.Height / 2));

                Assert.Equal("n1", grid[1, 1]);
                Assert.Equal("n10", grid[2, 1]);
            }
        }

        [Fact]
        public void TypingInTheNewRowAddsADataRow_AndDelRemovesTheSelectedRow()
        {
            using (var form = new Form())
            {
                var grid = ShowGrid(form);
                var table = (DataTable)grid.DataSource;
                int added = -1, asked = -1;
                grid.AfterAddRow += (s, e) => added = e.Row;
                grid.BeforeDeleteRow += (s, e) => asked = e.Row;
                grid.AllowAddNew = true;
                grid.AllowDelete = true;
                Pump();
                Assert.Equal(table.Rows.Count + 2, grid.Rows.Count);
                Assert.True(grid.Rows[grid.Rows.Count - 1].IsNew);

                int last = grid.Rows.Count - 1;
                grid.StartEditing(last, 1);
                grid.Editor.Text = "new";
                grid.FinishEditing();
                Pump();
                Assert.Equal(41, table.Rows.Count);
                Assert.Equal("new", table.Rows[40]["Name"]);
                Assert.Equal(last, added);

                grid.SelectionMode = SelectionModeEnum.Row;
                grid.Select(1, 1);
                grid.PressKey(Keys.Delete);
                Pump();
                Assert.Equal(1, asked);
                Assert.Equal(40, table.Rows.Count);
                Assert.Equal("n39", table.Rows[0]["Name"]);
            }
        }
    }
}
