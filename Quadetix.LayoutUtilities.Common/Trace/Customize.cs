/*
 * Sends trace records to one shared TraceSource, Quadetix.LayoutUtilities, created with every
 * level switched on.
 */
using System.Diagnostics;

namespace Quadetix.LayoutUtilities.Common.Trace
{
    public static class Customize
    {
        private static readonly TraceSource source = new TraceSource("Quadetix.LayoutUtilities", SourceLevels.All);

        public static void TraceData(TraceEventType eventType, int id, object data)
        {
            source.TraceData(eventType, id, data);
        }
    }
}
