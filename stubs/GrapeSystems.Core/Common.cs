// Stand-in for the drawing engine GrapeSystems.Core, which can't be had here: the units, the
// geometry types and the drawing state that the layout code uses, doing the plain work only.
using System;

namespace GrapeSystems.Core.Common
{
    public enum UnitType
    {
        Millimeter,
        Inch,
    }

    public static class UnitTypeConverter
    {
        /// <summary>
        /// A length given in unit, counted in 1/perInch inch: ToValue(100, Inch, 2) is 200.
        /// </summary>
        public static double ToValue(double perInch, UnitType unit, double value)
        {
            return unit == UnitType.Inch ? value * perInch : value / 25.4 * perInch;
        }
    }

    public struct PointD
    {
        public static readonly PointD Empty = new PointD();
        public double X { get; set; }
        public double Y { get; set; }

        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// A rectangle with Y growing downwards, as on a page.
    /// </summary>
    public struct RectD
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        public RectD(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public PointD Center { get { return new PointD(X + Width / 2.0, Y + Height / 2.0); } }
        public PointD BottomLeft { get { return new PointD(X, Y + Height); } }

        /// <summary>
        /// Becomes the overlap of this and rect, or an empty rectangle when they do not overlap.
        /// </summary>
        public void Intersect(RectD rect)
        {
            double left = Math.Max(X, rect.X);
            double top = Math.Max(Y, rect.Y);
            double right = Math.Min(X + Width, rect.X + rect.Width);
            double bottom = Math.Min(Y + Height, rect.Y + rect.Height);
            if (right < left || bottom < top)
            {
                this = new RectD();
                return;
            }
            this = new RectD(left, top, right - left, bottom - top);
        }
    }
}
