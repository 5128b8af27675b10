using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using GrapeSystems.Core.Common;
using Quadetix.LayoutUtilities.Common.Documents;

namespace Quadetix.LayoutUtilities.Common.Printing
{
    /// <summary>
    /// Prints layout documents. In label mode one page, PageIndex, is a print job.
    /// </summary>
    public class PrintManager : IDisposable
    {
        private static PrinterSettings current;
        private readonly bool isLabelPrinter;

        public PrinterSettings PrinterSettings { get; private set; }
        public int PageIndex { get; set; }

        public PrintManager() : this(UserSettings.Editor.IsLabelPrinter) { }

        public PrintManager(bool isLabelPrinter)
        {
            this.isLabelPrinter = isLabelPrinter;
            PrinterSettings = new PrinterSettings();
            current = PrinterSettings;
        }

        /// <summary>
        /// An installed printer whose name carries QUADETIX.
        /// </summary>
        public static bool IsQuadetixPrinter(string printerName)
        {
            if (string.IsNullOrEmpty(printerName) || printerName.IndexOf("QUADETIX", StringComparison.OrdinalIgnoreCase) < 0)
            {
                return false;
            }
            foreach (string installed in PrinterSettings.InstalledPrinters)
            {
                if (installed == printerName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The printable area of the current printer's paper, as fed (not turned for landscape),
        /// in the drawing's output unit: the paper less the hard margins.
        /// </summary>
        public static RectD OutputPrintableArea
        {
            get
            {
                PageSettings page = current.DefaultPageSettings;
                double perInch = Drawing.Instance.OutputUnit == UnitType.Inch ? 1.0 : 25.4;
                Func<double, double> convert = hundredths => UnitTypeConverter.ToValue(perInch, UnitType.Inch, hundredths / 100.0);
                return new RectD(convert(page.HardMarginX), convert(page.HardMarginY),
                    convert(page.PaperSize.Width - 2 * page.HardMarginX), convert(page.PaperSize.Height - 2 * page.HardMarginY));
            }
        }

        /// <summary>
        /// Takes the document's printer when it is installed and its paper (by name, else by
        /// size); each page's orientation is applied as it is drawn.
        /// </summary>
        public void SetPrinterSetting(Document doc)
        {
            foreach (string installed in PrinterSettings.InstalledPrinters)
            {
                if (installed == doc.PrinterName)
                {
                    PrinterSettings.PrinterName = installed;
                }
            }
            int width = (int)Math.Round(UnitTypeConverter.ToValue(100.0, doc.Paper.Unit, doc.Paper.Width));
            int height = (int)Math.Round(UnitTypeConverter.ToValue(100.0, doc.Paper.Unit, doc.Paper.Height));
            PaperSize bySize = null;
            foreach (PaperSize size in PrinterSettings.PaperSizes)
            {
                if (size.PaperName == doc.Paper.ProductName)
                {
                    bySize = size;
                    break;
                }
                if (bySize == null && size.Width == width && size.Height == height)
                {
                    bySize = size;
                }
            }
            if (bySize != null)
            {
                PrinterSettings.DefaultPageSettings.PaperSize = bySize;
            }
        }

        public void DoPrint(string path)
        {
            using (PrintDocument document = MakePrintDocument(path))
            {
                document?.Print();
            }
        }

        public void DoPrintPreview(string path)
        {
            using (PrintDocument document = MakePrintDocument(path))
            using (var dialog = new PrintPreviewDialog())
            {
                if (document == null)
                {
                    return;
                }
                dialog.Document = document;
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// A print document of the layout's pages (in label mode only PageIndex), each drawn at the
        /// printer's resolution on the paper as it is fed; null when the file cannot be read.
        /// </summary>
        private PrintDocument MakePrintDocument(string path)
        {
            Document doc = Files.LoadDocumentFile(path);
            if (doc == null)
            {
                return null;
            }
            SetPrinterSetting(doc);
            int first = isLabelPrinter ? Math.Max(0, Math.Min(PageIndex, doc.Pages.Count - 1)) : 0;
            int last = isLabelPrinter ? first : doc.Pages.Count - 1;
            int next = first;
            var document = new PrintDocument { PrinterSettings = PrinterSettings, DocumentName = System.IO.Path.GetFileName(path) };
            document.BeginPrint += (sender, e) => next = first;
            document.DefaultPageSettings.PaperSize = PrinterSettings.DefaultPageSettings.PaperSize;
            document.PrintPage += (sender, e) =>
            {
                Page page = doc.Pages[next];
                int dpi, dpiY;
                Win32spool.GetPrinterResolution(PrinterSettings, out dpi, out dpiY);
                dpi = Math.Max(dpi, 96);
                using (Bitmap image = Files.RenderPage(page, doc.SaveUnit, dpi))
                {
                    if (page.Landscape)
                    {
                        // turned back to the paper as it is fed, as the exporter stores it (R270)
                        image.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    }
                    e.Graphics.DrawImage(image, 0, 0, image.Width * 100f / dpi, image.Height * 100f / dpi);
                }
                e.HasMorePages = ++next <= last;
            };
            document.EndPrint += (sender, e) => doc.Dispose();
            return document;
        }

        public void Dispose()
        {
        }
    }
}
