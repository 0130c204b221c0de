using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GridPrinter : IDisposable
    {
        private readonly C1FlexGridBase _grid;
        private PrintDocument _document;
        private int _nextRow;

        internal GridPrinter(C1FlexGridBase grid)
        {
            _grid = grid;
            Header = string.Empty;
            Footer = string.Empty;
        }

        public string Header { get; set; }

        public string Footer { get; set; }

        public Font HeaderFont { get; set; }

        public Font FooterFont { get; set; }

        [Browsable(false)]
        public PrintDocument PrintDocument
        {
            get
            {
                if (_document == null)
                {
                    _document = new PrintDocument();
                    _document.BeginPrint += (s, e) => _nextRow = _grid.Rows.Fixed;
                    _document.PrintPage += PrintPage;
                }
                return _document;
            }
        }

        internal PrintGridFlags Flags { get; private set; }

        internal bool PrintGrid(string docName, PrintGridFlags flags)
        {
            Flags = flags;
            PrintDocument.DocumentName = docName;
            if ((flags & PrintGridFlags.ShowPreviewDialog) != 0)
            {
                using (var preview = new PrintPreviewDialog { Document = PrintDocument })
                {
                    preview.ShowDialog(_grid);
                }
                return true;
            }
            PrintDocument.Print();
            return true;
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            Rectangle bounds = e.MarginBounds;
            Font headerFont = HeaderFont ?? _grid.Font;
            Font footerFont = FooterFont ?? _grid.Font;
            if (!string.IsNullOrEmpty(Header))
            {
                e.Graphics.DrawString(Header, headerFont, Brushes.Black, bounds.Left, bounds.Top - headerFont.Height - 4);
            }
            if (!string.IsNullOrEmpty(Footer))
            {
                e.Graphics.DrawString(Footer, footerFont, Brushes.Black, bounds.Left, bounds.Bottom + 4);
            }
            int lastCol = _grid.Cols.Count - 1;
            int fixedHeight = 0;
            for (int r = 0; r < _grid.Rows.Fixed; r++)
            {
                fixedHeight += _grid.Rows[r].HeightDisplay;
            }
            int height = fixedHeight;
            int lastRow = _nextRow;
            while (lastRow < _grid.Rows.Count && height + _grid.Rows[lastRow].HeightDisplay <= bounds.Height)
            {
                height += _grid.Rows[lastRow].HeightDisplay;
                lastRow++;
            }
            if (lastRow == _nextRow && lastRow < _grid.Rows.Count)
            {
                lastRow++;
            }
            float y = bounds.Top;
            if (_grid.Rows.Fixed > 0 && lastCol >= 0)
            {
                y += DrawImage(e.Graphics, _grid.CreateImage(0, 0, _grid.Rows.Fixed - 1, lastCol), bounds.Left, y, bounds.Width);
            }
            if (lastRow > _nextRow && lastCol >= 0)
            {
                DrawImage(e.Graphics, _grid.CreateImage(_nextRow, 0, lastRow - 1, lastCol), bounds.Left, y, bounds.Width);
            }
            _nextRow = lastRow;
            e.HasMorePages = _nextRow < _grid.Rows.Count;
        }

        private float DrawImage(Graphics g, Image image, float x, float y, int width)
        {
            using (image)
            {
                float scale = (Flags & (PrintGridFlags.FitToPageWidth | PrintGridFlags.FitToPage)) != 0 && image.Width > width ? (float)width / image.Width : 1f;
                g.DrawImage(image, x, y, image.Width * scale, image.Height * scale);
                return image.Height * scale;
            }
        }

        public void Dispose()
        {
            _document?.Dispose();
            _document = null;
        }
    }
}
