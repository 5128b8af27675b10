// Stand-in for the drawing engine GrapeSystems.Core, which can't be had here: the global drawing
// state (output unit, resolution) and the transform from layout units to device pixels.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GrapeSystems.Core.Common
{
    public abstract class Drawing
    {
        public static Drawing Instance { get; set; }

        public double DpiX { get; set; }
        public double DpiY { get; set; }
        public UnitType OutputUnit { get; protected set; }
        public bool IsPrinting { get; set; }

        private readonly Stack<GraphicsState> states = new Stack<GraphicsState>();
        private readonly Stack<Graphics> graphics = new Stack<Graphics>();

        protected Drawing(UnitType unit)
        {
            OutputUnit = unit;
            DpiX = 96.0;
            DpiY = 96.0;
        }

        /// <summary>
        /// Until EndDraw, coordinates on g are in OutputUnit (after matrix, which is in unit) and
        /// the graphics' own transform stays in force before the scale to DpiX/DpiY pixels.
        /// </summary>
        public void BeginDraw(Graphics g, UnitType unit, Matrix matrix, double opacity)
        {
            states.Push(g.Save());
            graphics.Push(g);
            g.PageUnit = GraphicsUnit.Pixel;
            if (matrix != null)
            {
                g.MultiplyTransform(matrix, MatrixOrder.Prepend);
            }
            float sx = (float)UnitTypeConverter.ToValue(DpiX, OutputUnit, 1.0);
            float sy = (float)UnitTypeConverter.ToValue(DpiY, OutputUnit, 1.0);
            g.ScaleTransform(sx, sy, MatrixOrder.Append);
        }

        public void EndDraw()
        {
            graphics.Pop().Restore(states.Pop());
        }

        public static RectD ToOutputUnit(UnitType unit, RectD rect)
        {
            UnitType output = Instance.OutputUnit;
            double f = unit == output ? 1.0 : UnitTypeConverter.ToValue(output == UnitType.Inch ? 1.0 : 25.4, unit, 1.0);
            return new RectD(rect.X * f, rect.Y * f, rect.Width * f, rect.Height * f);
        }
    }
}

namespace GrapeSystems.Core.Drawing.Fx20
{
    public class Drawing : GrapeSystems.Core.Common.Drawing
    {
        protected Drawing(GrapeSystems.Core.Common.UnitType unit) : base(unit) { }

        public static void Register(GrapeSystems.Core.Common.UnitType unit)
        {
            Instance = new Drawing(unit);
        }
    }
}
