/*
 * Builds the receipt as a list of draw actions, each holding the position it was given, while _top
 * and the row height move the layout down the page. Callers place cells for a row, call NewRow,
 * and call Finish last. Finish replays the list once, onto a single page sized to the content or
 * onto a PNG. Then it disposes the fonts and formats made for the text and clears the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using Model.Enums;

namespace Utility
{
    /// <summary>
    /// 小票打印 through System.Drawing.Printing. Units are 1/100 inch (the print page's units); the
    /// printable width is the paper width less the printer's margins (58 mm: 48, 76 mm: 64, 80 mm: 72).
    /// With a file folder (App.config ReceiptFolder, for a machine without a receipt printer) Finish
    /// draws the same receipt onto a PNG there instead.
    /// </summary>
    public class ReceiptPrinter : IPrinter
    {
        private readonly string _printerName;
        private readonly string _fontName;
        private readonly string _fileFolder;
        private readonly float _paperWidth;
        private readonly float _printWidth;
        /// <summary>
        /// Each action takes the Graphics and the left margin, so the same list can draw on paper
        /// or on a bitmap.
        /// </summary>
        private readonly List<Action<Graphics, float>> _items = new List<Action<Graphics, float>>();
        /// <summary>
        /// The fonts and formats captured by text actions must live until Finish has drawn them.
        /// </summary>
        private readonly List<IDisposable> _resources = new List<IDisposable>();
        /// <summary>
        /// _top is the y of the current row, and _rowHeight is the height of its tallest cell.
        /// </summary>
        private float _top;
        private float _rowHeight;
        private bool _rowEmpty = true;

        public ReceiptPrinter(string printerName, PaperWidth paperWidth, string fontName, string fileFolder = null)
        {
            _printerName = printerName;
            _fontName = fontName;
            _fileFolder = fileFolder;
            int mm = (int)paperWidth;
            // The enum's numeric value is used as millimetres; any width up to 58 prints 48 mm
            // wide, and any width over 76 prints 72 mm wide.
            int printMm = paperWidth <= PaperWidth.mm_58 ? 48 : (paperWidth <= PaperWidth.mm_76 ? 64 : 72);
            // For 80 mm: 80 / 25.4 * 100 ≈ 314.96, and the 72 mm print width ≈ 283.46.
            _paperWidth = mm / 25.4f * 100f;
            _printWidth = printMm / 25.4f * 100f;
        }

        public void NewRow()
        {
            // All cells of a row start at the same _top, so they sit side by side; an empty row
            // advances by the line height of 9 pt.
            _top += _rowEmpty ? LineHeight(9f) : _rowHeight;
            _rowHeight = 0;
            _rowEmpty = true;
        }

        public void PrintText(string text, float size, StringAlignment alignment, float width, float offset, bool bold)
        {
            Font font = new Font(_fontName, size, bold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Point);
            StringFormat format = new StringFormat { Alignment = alignment };
            _resources.Add(font);
            _resources.Add(format);
            float x = offset * _printWidth;
            // The cell is clipped at the right edge and kept at least 1 wide; offset 0.5 with
            // width 0.6 on 283.46 gives x 141.73 and w 141.73.
            float w = Math.Max(1f, Math.Min(width * _printWidth, _printWidth - x));
            float h;
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.PageUnit = GraphicsUnit.Display;
                // The wrapped height is measured on a 1 x 1 scratch bitmap. It is never less than
                // one line of the size, so empty text still takes a line.
                h = Math.Max(g.MeasureString(text ?? string.Empty, font, new SizeF(w, 10000f), format).Height, LineHeight(size));
            }
            // y is taken now because _top moves on with later rows.
            float y = _top;
            _items.Add((g, left) => g.DrawString(text ?? string.Empty, font, Brushes.Black, new RectangleF(left + x, y, w, h), format));
            Grow(h);
        }

        public void PrintLine(float size)
        {
            float h = LineHeight(size);
            // The dash is drawn across the middle of its line height.
            float y = _top + h / 2;
            _items.Add((g, left) =>
            {
                // The pen is made and disposed inside each draw, so it is not kept in _resources.
                using (Pen pen = new Pen(Color.Black, 1f) { DashStyle = DashStyle.Dash })
                {
                    g.DrawLine(pen, left, y, left + _printWidth, y);
                }
            });
            Grow(h);
        }

        public void PrintImage(Image image, StringAlignment alignment, int width, int height)
        {
            float w = Math.Min(width, _printWidth);
            // The image shrinks to the print width and keeps its aspect ratio: width 400 and
            // height 100 on 283.46 give w 283.46 and h ≈ 70.87. A width of 0 keeps the height.
            float h = width == 0 ? height : height * w / width;
            float x = alignment == StringAlignment.Near ? 0 : (alignment == StringAlignment.Center ? (_printWidth - w) / 2 : _printWidth - w);
            float y = _top;
            // The image is not disposed here, so it must stay usable until Finish draws it.
            _items.Add((g, left) => g.DrawImage(image, left + x, y, w, h));
            Grow(h);
        }

        public void Finish()
        {
            // The open row is closed so that _top includes it, because the page height depends on
            // _top.
            if (!_rowEmpty)
            {
                NewRow();
            }
            try
            {
                // A configured folder takes precedence over the printer.
                if (!string.IsNullOrEmpty(_fileFolder))
                {
                    PrintToFile();
                    return;
                }
                using (PrintDocument doc = new PrintDocument())
                {
                    if (!string.IsNullOrEmpty(_printerName))
                    {
                        doc.PrinterSettings.PrinterName = _printerName;
                    }
                    // Prints without the default status dialog.
                    doc.PrintController = new StandardPrintController();
                    doc.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
                    // PaperSize is in 1/100 inch: the paper width by the content height plus 10.
                    doc.DefaultPageSettings.PaperSize = new PaperSize("Receipt", (int)Math.Ceiling(_paperWidth), (int)Math.Ceiling(_top) + 10);
                    // Centres the printable width on the paper.
                    float left = (_paperWidth - _printWidth) / 2;
                    doc.PrintPage += (sender, e) =>
                    {
                        // Display units on a printer are 1/100 inch, matching the layout.
                        e.Graphics.PageUnit = GraphicsUnit.Display;
                        foreach (Action<Graphics, float> item in _items)
                        {
                            item(e.Graphics, left);
                        }
                        e.HasMorePages = false;
                    };
                    doc.Print();
                }
            }
            finally
            {
                // Runs even when printing throws, so resources are always released.
                foreach (IDisposable resource in _resources)
                {
                    resource.Dispose();
                }
                _resources.Clear();
                _items.Clear();
            }
        }

        /// <summary>
        /// The receipt as receipt_yyyyMMddHHmmssfff.png in the file folder (relative to the program's
        /// folder), two pixels to the 1/100 inch.
        /// </summary>
        private void PrintToFile()
        {
            const float scale = 2f;
            // A relative folder is resolved under the program folder; Path.Combine keeps a rooted
            // folder as it is.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _fileFolder);
            Directory.CreateDirectory(folder);
            float left = (_paperWidth - _printWidth) / 2;
            // For 80 mm the bitmap is ceil(314.96 * 2) = 630 pixels wide.
            using (Bitmap bmp = new Bitmap((int)Math.Ceiling(_paperWidth * scale), (int)Math.Ceiling((_top + 10) * scale)))
            {
                bmp.SetResolution(100f, 100f);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    g.PageUnit = GraphicsUnit.Display;
                    g.ScaleTransform(scale, scale);
                    foreach (Action<Graphics, float> item in _items)
                    {
                        item(g, left);
                    }
                }
                // The file name has millisecond precision, so two receipts saved in the same
                // millisecond share a name.
                bmp.Save(Path.Combine(folder, "receipt_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".png"), ImageFormat.Png);
            }
        }

        private void Grow(float height)
        {
            _rowHeight = Math.Max(_rowHeight, height);
            _rowEmpty = false;
        }

        /// <summary>
        /// Line height of a font size in 1/100 inch.
        /// </summary>
        private float LineHeight(float size)
        {
            using (Font font = new Font(_fontName, size, GraphicsUnit.Point))
            {
                // GetHeight(100) gives the line spacing at 100 dpi, that is in 1/100 inch.
                return font.GetHeight(100f);
            }
        }
    }
}
