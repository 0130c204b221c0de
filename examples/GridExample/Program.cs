using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexGrid;

namespace GridExample
{
    // A grid bound to a DataTable, set up the way 003's FlexGridHelper sets up the plug-in's grids.
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            bool snapshot = args.Length > 0 && args[0] == "--snapshot";
            if (snapshot)
            {
                DismissLicenceNag();
            }

            var table = new DataTable("Documents");
            table.Columns.Add("Check", typeof(bool));
            table.Columns.Add("DocNumber", typeof(string));
            table.Columns.Add("DueDate", typeof(DateTime));
            table.Columns.Add("TotalAmount", typeof(decimal));
            table.Columns.Add("PayMethod", typeof(string));
            for (int i = 1; i <= 40; i++)
            {
                table.Rows.Add(i % 3 == 0, "FT A/" + i, new DateTime(2026, 1, 1).AddDays(i), 125.5m * i, i % 2 == 0 ? "MB" : "DD");
            }

            var grid = new C1FlexGrid { Dock = DockStyle.Fill };
            grid.DataSource = table;
            grid.VisualStyle = VisualStyle.Custom;
            grid.AllowResizing = AllowResizingEnum.Columns;
            grid.AllowSorting = AllowSortingEnum.SingleColumn;
            grid.SelectionMode = SelectionModeEnum.Row;
            grid.HighLight = HighLightEnum.Always;
            grid.FocusRect = FocusRectEnum.None;
            grid.ExtendLastCol = true;
            grid.Cols.Fixed = 0;
            grid.Rows.DefaultSize = 28;
            grid.AllowEditing = true;
            grid.Styles.Fixed.BackColor = ColorTranslator.FromHtml("#1F4E79");
            grid.Styles.Fixed.ForeColor = Color.White;
            grid.Styles.Fixed.TextAlign = TextAlignEnum.CenterCenter;
            grid.Styles.Fixed.WordWrap = true;
            grid.Cols["Check"].Caption = "";
            grid.Cols["Check"].Width = 40;
            grid.Cols["DocNumber"].Caption = "Documento";
            grid.Cols["DocNumber"].AllowEditing = false;
            grid.Cols["DueDate"].Caption = "Vencimento";
            grid.Cols["DueDate"].Format = "dd/MM/yyyy";
            grid.Cols["TotalAmount"].Caption = "Total";
            grid.Cols["TotalAmount"].Format = "N2";
            grid.Cols["PayMethod"].Caption = "Meio de pagamento";
            grid.Cols["PayMethod"].ComboList = "MB|DD|PBL";
            grid.AutoSizeRow(0);
            grid.AfterEdit += (s, e) => Console.WriteLine("{0} row {1}: {2}", grid.Cols[e.Col].Name, e.Row, grid[e.Row, e.Col]);

            var form = new Form { Text = "C1FlexGrid example", Width = 640, Height = 480 };
            form.Controls.Add(grid);
            if (snapshot)
            {
                form.Shown += (s, e) =>
                {
                    using (var bmp = new Bitmap(grid.Width, grid.Height))
                    {
                        grid.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                        bmp.Save("grid.png");
                    }
                    form.Close();
                };
            }
            Application.Run(form);
        }

        // The unlicensed grid shows its licence notice once per process; --snapshot answers it like a user would.
        static void DismissLicenceNag()
        {
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.Modal)
                    {
                        f.Close();
                        timer.Stop();
                        break;
                    }
                }
            };
            timer.Start();
        }
    }
}
