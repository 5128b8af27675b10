/*
 * The element model of a layout page and how an element draws itself for thumbnails and printing.
 * ElementHost carries an element's kind, bounds in its unit, quarter-turn rotation and opacity,
 * plus label text, font and barcode settings. Render works through the shared Drawing instance:
 * BeginDraw with the element's rotation matrix and opacity, drawing in the output unit, then
 * EndDraw in a finally block; a group instead renders its members one by one. DrawText draws text
 * in a space scaled so one world unit is a point.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using GrapeSystems.Core.Common;
using GrapeSystems.Core.Parts;
using GrapeSystems.Core.Parts.Group;

namespace Quadetix.LayoutUtilities.Common.Parts
{
    /// <summary>
    /// Layout files name these members in attributes, so renaming one stops files that use it from
    /// loading.
    /// </summary>
    public enum ElementTypes { Text, BarCode, Group, Rectangle, Ellipse, Line }

    public enum FontType { Outline, Printer }

    public enum BarcodeTypes
    {
        Code128, EAN128, Code39, Code39C32, Nw7, Interleaved2of5, IndustrialMarkingCode, Code93, Upc, Ean,
        QRCode, MaxiCode, PDF417, DataMatrix, GS1DataBar, AztecCode, Corfu2DCode,
    }

    public enum GS1DatabarModel { Model2D, Model3D, Model4D, Model5D, ModelLE, ModelS, ModelST }

    /// <summary>
    /// One element of a layout page. Lengths are in Unit, the document's unit; Bounds has its
    /// origin at the page's top-left corner.
    /// </summary>
    public class ElementHost : PartsBase
    {
        public ElementTypes ElementType { get; set; }
        public UnitType Unit { get; set; }
        public RectD Bounds { get; set; }
        public Rotation Rotation { get; set; }
        public double Opacity { get; set; } = 1.0;
        public bool IsReversal { get; set; }
        /// <summary>
        /// For a group, the GroupBase that holds its elements; otherwise this element.
        /// </summary>
        public PartsBase ElementParts { get; set; }

        public string DefaultText { get; set; } = string.Empty;
        public uint LabelMergeIndex { get; set; }
        public FontType LabelFontType { get; set; }
        public string LabelFont { get; set; } = string.Empty;
        public int LabelLocale { get; set; }
        public double LabelFontWidth { get; set; }
        public double LabelFontHeight { get; set; }
        /// <summary>
        /// In points.
        /// </summary>
        public double LabelFontSize { get; set; } = 10.0;
        public bool IsLabelDownloadFont { get; set; }
        public string LabelDownloadFont { get; set; } = string.Empty;
        public bool IsLabelTrueTypeFont { get; set; }
        public string LabelTrueTypeFont { get; set; } = string.Empty;

        public BarcodeTypes CodeType { get; set; }
        public double CellPitch { get; set; }
        public double QuietZone { get; set; }
        public double BarHeight { get; set; }
        public int BarcodeChrDisplay { get; set; }
        public int EccLevel { get; set; }
        public int PDF417EccLevel { get; set; }
        public GS1DatabarModel RssModel { get; set; }

        public ElementHost()
        {
            // A Group element needs a GroupBase here before Render, which casts ElementParts to
            // GroupBase.
            ElementParts = this;
        }

        public double RotationAngle
        {
            // The Rotation value times 90: R270, value 3, gives 270 degrees.
            get { return (int)Rotation * 90.0; }
        }

        /// <summary>
        /// The element's turn about its center, in the drawing's output unit.
        /// </summary>
        public Matrix RenderMatrix
        {
            get
            {
                var matrix = new Matrix();
                // Turning about the center keeps it fixed: bounds 10, 10, 20, 10 in millimetres
                // turn about (20, 15) in output units.
                PointD center = Drawing.ToOutputUnit(Unit, Bounds).Center;
                matrix.RotateAt((float)RotationAngle, new PointF((float)center.X, (float)center.Y));
                return matrix;
            }
        }

        /// <summary>
        /// Draws the element: text as text, a barcode as a box with its data, shapes as shapes and
        /// a group as its elements.
        /// </summary>
        public void Render(Graphics g)
        {
            // Each member applies its own matrix and opacity; the group's own Rotation and Opacity
            // are not applied to them.
            if (ElementType == ElementTypes.Group)
            {
                foreach (PartsBase part in ((GroupBase)ElementParts).PartsList)
                {
                    (part as ElementHost)?.Render(g);
                }
                return;
            }
            var drawing = Drawing.Instance;
            using (Matrix matrix = RenderMatrix)
            {
                drawing.BeginDraw(g, Unit, matrix, Opacity);
            }
            // EndDraw sits in the finally block so every BeginDraw is paired with it even when
            // drawing throws.
            try
            {
                RectD r = Drawing.ToOutputUnit(Unit, Bounds);
                var rect = new RectangleF((float)r.X, (float)r.Y, (float)r.Width, (float)r.Height);
                // A pen of 1/96 inch in the output unit: about 0.0104 in an inch layout, about
                // 0.265 in a millimetre one.
                float line = (float)UnitTypeConverter.ToValue(drawing.OutputUnit == UnitType.Inch ? 1.0 : 25.4, UnitType.Inch, 1.0 / 96.0);
                // Opacity is clamped to 0 to 1 and scaled to alpha: 0.5 gives 127.5, which rounds
                // to 128.
                Color ink = Color.FromArgb((int)Math.Round(Math.Max(0.0, Math.Min(1.0, Opacity)) * 255), Color.Black);
                using (var pen = new Pen(ink, line))
                using (var brush = new SolidBrush(ink))
                {
                    switch (ElementType)
                    {
                        case ElementTypes.Text:
                            Brush textBrush = brush;
                            // Reversed text fills its bounds with ink and draws the text over it
                            // in white.
                            if (IsReversal)
                            {
                                g.FillRectangle(brush, rect);
                                textBrush = Brushes.White;
                            }
                            DrawText(g, drawing, DefaultText, LabelFontSize, textBrush, rect);
                            break;
                        case ElementTypes.BarCode:
                            g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
                            // A barcode is shown as an outline with its data in 6-point text.
                            DrawText(g, drawing, DefaultText, 6.0, brush, rect);
                            break;
                        case ElementTypes.Rectangle:
                            g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
                            break;
                        case ElementTypes.Ellipse:
                            g.DrawEllipse(pen, rect);
                            break;
                        case ElementTypes.Line:
                            // A line runs from the top-left to the bottom-right corner of its
                            // bounds.
                            g.DrawLine(pen, rect.Left, rect.Top, rect.Right, rect.Bottom);
                            break;
                    }
                }
            }
            finally
            {
                drawing.EndDraw();
            }
        }

        /// <summary>
        /// perUnit is points per output unit, 72 for inches and about 2.835 for millimetres; the
        /// scale below makes a world unit a point, and the rectangle is scaled back by perUnit so
        /// it covers the same area.
        /// </summary>
        private void DrawText(Graphics g, Drawing drawing, string text, double points, Brush brush, RectangleF rect)
        {
            // libgdiplus draws no text at a font size below one world unit (an inch layout), so
            // the text is drawn with the world unit scaled to points.
            float perUnit = (float)UnitTypeConverter.ToValue(72.0, drawing.OutputUnit, 1.0);
            // The generic sans serif face is used unless a TrueType font is switched on and named.
            FontFamily family = FontFamily.GenericSansSerif;
            try
            {
                if (IsLabelTrueTypeFont && !string.IsNullOrEmpty(LabelTrueTypeFont)) family = new FontFamily(LabelTrueTypeFont);
            }
            catch (ArgumentException)
            {
                // A font that is not installed is drawn in the default face.
            }
            // Save and Restore keep the point scale from leaking into later elements drawn on the
            // same Graphics.
            GraphicsState state = g.Save();
            g.ScaleTransform(1 / perUnit, 1 / perUnit);
            using (var font = new Font(family, (float)Math.Max(points, 0.01), GraphicsUnit.World))
            {
                g.DrawString(text ?? string.Empty, font, brush, new RectangleF(rect.X * perUnit, rect.Y * perUnit, rect.Width * perUnit, rect.Height * perUnit));
            }
            g.Restore(state);
        }
    }
}
