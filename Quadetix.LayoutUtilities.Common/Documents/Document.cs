using System;
using System.Collections.Generic;
using GrapeSystems.Core.Common;
using GrapeSystems.Core.Parts;

namespace Quadetix.LayoutUtilities.Common.Documents
{
    /// <summary>
    /// A layout document: the printer and paper it is made for and its pages.
    /// </summary>
    public class Document : IDisposable
    {
        public UnitType SaveUnit { get; set; }
        public string PrinterName { get; set; } = string.Empty;
        public string DriverName { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public Paper Paper { get; set; } = new Paper();
        public List<Page> Pages { get; } = new List<Page>();

        public void Dispose()
        {
            Pages.Clear();
        }
    }

    public class Paper
    {
        public string ProductName { get; set; } = string.Empty;
        public UnitType Unit { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    /// <summary>
    /// One page (label) in the document's unit: Width across the paper and Length along its feed.
    /// A landscape page is laid out turned, Length wide and Width high.
    /// </summary>
    public class Page
    {
        public bool Landscape { get; set; }
        public double Width { get; set; }
        public double Length { get; set; }
        public PartsCollection ElementHosts { get; } = new PartsCollection();
    }
}
