/*
 * Subclasses the shared drawing class so that one instance can be installed as the global
 * Drawing.Instance and can have its output unit changed after construction.
 */
namespace LabelExporter {
    internal class LabelDrawing : GrapeSystems.Core.Drawing.Fx20.Drawing {
        public static void Register(GrapeSystems.Core.Common.UnitType unit) {
            GrapeSystems.Core.Common.Drawing.Instance = new LabelDrawing(unit);
        }
        protected LabelDrawing(GrapeSystems.Core.Common.UnitType unit) : base(unit) { }
        public void SetOutputUnit(GrapeSystems.Core.Common.UnitType unit) {
            OutputUnit = unit;
        }
    }
}
