using System.Data;
using System.Drawing;
using System.IO;
using System.Xml;
using C1.Win.FlexGrid;
using Xunit;

namespace TelbeLio.Tests.Grid
{
    [Collection("Grid")]
    public class GridModelTests
    {
        private static C1FlexGrid NewGrid()
        {
            return LicenseNag.Dismissing(() => new C1FlexGrid());
        }

        private static C1FlexGrid NewUnboundGrid(params object[][] rows)
        {
            var grid = NewGrid();
            grid.Cols.Count = 3;
            grid.Rows.Count = rows.Length + 1;
            for (int r = 0; r < rows.Length; r++)
            {
                grid[r + 1, 1] = rows[r][0];
                grid[r + 1, 2] = rows[r][1];
            }
            return grid;
        }

        [Fact]
        public void BindingADataTable_GivesItsRowsAndNamedColumns()
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string)).Caption = "Nome";
            table.Columns.Add("Amount", typeof(decimal));
            table.Rows.Add("b", 2m);
            table.Rows.Add("a", 1m);
            var grid = NewGrid();

            grid.DataSource = table;

            Assert.Equal(3, grid.Rows.Count);
            Assert.Equal(2, grid.Cols["Amount"].Index);
            Assert.Equal("Nome", grid.Cols["Name"].Caption);
            Assert.Equal(typeof(decimal), grid.Cols["Amount"].DataType);
            Assert.Equal("a", grid[2, "Name"]);
            grid[2, "Amount"] = 5m;
            Assert.Equal(5m, table.Rows[1]["Amount"]);
        }

        [Fact]
        public void ColumnInfoAndStyleInfo_ApplyAndReadBack()
        {
            var grid = NewGrid();
            const string columnInfo = "3,1,0,0,0,95,Columns:1{Name:\"Code\";Caption:\"Código\";Width:120;}\t";

            grid.ColumnInfo = columnInfo;
            grid.StyleInfo = "Normal{BackColor:White;}\tFixed{BackColor:Control;ForeColor:ControlText;}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;}\t";

            Assert.Equal(3, grid.Cols.Count);
            Assert.Equal("Código", grid.Cols["Code"].Caption);
            Assert.Equal(120, grid.Cols[1].Width);
            Assert.Equal(columnInfo, grid.ColumnInfo);
            Assert.Equal(Color.White.ToArgb(), grid.Styles.Normal.BackColor.ToArgb());
            Assert.Equal(SystemColors.Control.ToArgb(), grid.Styles.Fixed.BackColor.ToArgb());
            Assert.StartsWith("Normal{BackColor:White;}\tAlternate{}\t", grid.StyleInfo);

            grid.Cols[1].Caption = "Nº \"Doc\"";
            var copy = NewGrid();
            copy.ColumnInfo = grid.ColumnInfo;
            Assert.Equal("Nº \"Doc\"", copy.Cols[1].Caption);
        }

        [Fact]
        public void SortByColumn_OrdersTheRows()
        {
            var grid = NewUnboundGrid(new object[] { "b", 2 }, new object[] { "c", 3 }, new object[] { "a", 1 });

            grid.Sort(SortFlags.Ascending, 1);
            Assert.Equal(new object[] { "a", "b", "c" }, new[] { grid[1, 1], grid[2, 1], grid[3, 1] });

            grid.Sort(SortFlags.Descending, 2);
            Assert.Equal(new object[] { 3, 2, 1 }, new[] { grid[1, 2], grid[2, 2], grid[3, 2] });
        }

        [Fact]
        public void Subtotals_GroupRowsIntoAnOutlineTree()
        {
            var grid = NewUnboundGrid(new object[] { "x", 1 }, new object[] { "y", 2 }, new object[] { "x", 3 }, new object[] { "y", 4 });
            grid.Sort(SortFlags.Ascending, 1);
            grid.Tree.Column = 1;

            grid.Subtotal(AggregateEnum.Sum, 0, 1, 2, "Total {0}");

            Assert.Equal(7, grid.Rows.Count);
            Assert.True(grid.Rows[1].IsNode);
            Assert.Equal("Total x", grid[1, 1]);
            Assert.Equal(4m, System.Convert.ToDecimal(grid[1, 2]));
            Assert.Equal(6m, System.Convert.ToDecimal(grid[4, 2]));
            grid.Rows[1].Node.Collapsed = true;
            Assert.False(grid.Rows[2].IsVisible);
            Assert.True(grid.Rows[4].IsVisible);
        }

        [Fact]
        public void LayoutWrittenAsXml_LoadsBackTheSame()
        {
            var grid = NewUnboundGrid(new object[] { "a", 1 }, new object[] { "b", 2 });
            grid.Cols[1].Name = "Code";
            grid.Cols[1].Width = 80;
            grid.Styles.Normal.BackColor = Color.Beige;
            grid.FocusRect = FocusRectEnum.Heavy;
            var text = new StringWriter();
            using (var writer = new XmlTextWriter(text))
            {
                grid.WriteXml(writer);
            }

            var copy = NewGrid();
            copy.ReadXml(new StringReader(text.ToString()));

            Assert.Equal(grid.Rows.Count, copy.Rows.Count);
            Assert.Equal("Code", copy.Cols[1].Name);
            Assert.Equal(80, copy.Cols[1].Width);
            Assert.Equal("b", copy[2, 1]);
            Assert.Equal(Color.Beige.ToArgb(), copy.Styles.Normal.BackColor.ToArgb());
            Assert.Equal(FocusRectEnum.Heavy, copy.FocusRect);

            var stylesOnly = NewGrid();
            stylesOnly.ReadXml(new StringReader(text.ToString()), XmlOptions.Styles);
            Assert.Equal(FocusRectEnum.Heavy, stylesOnly.FocusRect);
        }

        [Fact]
        public void DataMapShowsTexts_AndAutoSizeRowWrapsTheHeader()
        {
            var table = new DataTable();
            table.Columns.Add("State", typeof(int));
            table.Columns.Add("A long caption that needs several lines", typeof(string));
            table.Rows.Add(1, "x");
            table.Rows.Add(2, "y");
            var grid = NewGrid();
            grid.DataSource = table;
            grid.Cols["State"].DataMap = new System.Collections.Generic.Dictionary<object, object> { { 1, "One" }, { 2, "Two" } };
            Assert.Equal("Two", grid.GetDataDisplay(2, "State"));
            Assert.Equal(2, grid[2, "State"]);

            grid.Styles.Fixed.WordWrap = true;
            grid.Cols[2].Width = 60;
            int before = grid.Rows[0].HeightDisplay;
            grid.AutoSizeRow(0);
            Assert.True(grid.Rows[0].HeightDisplay > before);
        }
    }
}
