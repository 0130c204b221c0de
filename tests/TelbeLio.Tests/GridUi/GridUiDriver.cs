using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.FlexGrid;
using TelbeLio.Tests.Grid;

namespace TelbeLio.Tests.GridUi
{
    internal sealed class GridUiDriver : IDisposable
    {
        private static readonly string[] Cities = { "Lisboa", "Porto", "Braga" };

        public GridUiDriver()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("City", typeof(string));
            table.Columns.Add("Amount", typeof(int));
            for (int i = 0; i < 30; i++)
            {
                table.Rows.Add("Customer " + i, Cities[i % 3], i * 10);
            }
            Form = new Form { ClientSize = new Size(500, 400), StartPosition = FormStartPosition.Manual };
            Grid = LicenseNag.Dismissing(() => new C1FlexGrid { Dock = DockStyle.Fill });
            Grid.DataSource = table;
            Grid.AllowFiltering = true;
            Form.Controls.Add(Grid);
            Form.Show();
            Application.DoEvents();
        }

        public Form Form { get; }

        public C1FlexGrid Grid { get; }

        public T OpenForm<T>() where T : Form
        {
            Application.DoEvents();
            return Application.OpenForms.OfType<T>().Single(f => f.Visible);
        }

        public static TView View<TView>(Control parent) where TView : Control
        {
            foreach (Control child in parent.Controls)
            {
                TView view = child as TView ?? View<TView>(child);
                if (view != null)
                {
                    return view;
                }
            }
            return null;
        }

        public static T Element<T>(XViewLight view, Func<T, bool> match) where T : Element
        {
            return Find(view.Element, match);
        }

        public static void Click(XViewLight view, Element element)
        {
            Rectangle r = element.HostBounds;
            Point p = new Point(r.X + Math.Min(5, r.Width / 2), r.Y + r.Height / 2);
            Raise(view, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
            Raise(view, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
            Raise(view, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
            Application.DoEvents();
        }

        public int[] VisibleRows()
        {
            return Enumerable.Range(Grid.Rows.Fixed, Grid.Rows.Count - Grid.Rows.Fixed).Where(r => Grid.Rows[r].Visible).ToArray();
        }

        public void Dispose()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != Form).ToList())
            {
                form.Close();
            }
            Form.Close();
            Form.Dispose();
        }

        private static T Find<T>(Element root, Func<T, bool> match) where T : Element
        {
            T found = root as T;
            if (found != null && match(found))
            {
                return found;
            }
            if (root.HasChildren)
            {
                foreach (Element child in root.Children)
                {
                    found = Find(child, match);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        private static void Raise(Control control, string method, MouseEventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }
    }
}
