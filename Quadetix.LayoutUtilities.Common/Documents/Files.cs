/*
 * Reads a layout file's XML into a Document and renders its pages to bitmaps. LoadDocumentFile
 * takes the root's attributes, the optional Paper element and each Page element, whose Element
 * children ReadElements turns into ElementHost parts, recursing into groups.
 * LoadDocumentProperties loads a document this way and renders every page as a thumbnail whose
 * longer side is about ThumbnailSize pixels. RenderPage sets the shared Drawing instance's DPI for
 * one render and puts the old values back afterwards, so callers never see it changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using GrapeSystems.Core.Common;
using GrapeSystems.Core.Parts;
using GrapeSystems.Core.Parts.Group;
using Quadetix.LayoutUtilities.Common.Parts;

namespace Quadetix.LayoutUtilities.Common.Documents
{
    /// <summary>
    /// Reads layout (CLF) files: XML as described in the README.
    /// </summary>
    public static class Files
    {
        public const string Extension = ".clf";
        public const string AutoSaveExtension = ".cla";
        /// <summary>
        /// Pixels on the longer side of a thumbnail.
        /// </summary>
        private const int ThumbnailSize = 160;

        /// <summary>
        /// The document, or null when the file cannot be read.
        /// </summary>
        public static Document LoadDocumentFile(string path)
        {
            // Any exception, whether from a missing file, bad XML or an attribute value its
            // converter rejects, is traced as a warning and makes the whole load return null, so
            // no partly read document escapes.
            try
            {
                XElement root = XDocument.Load(path).Root;
                var doc = new Document
                {
                    SaveUnit = Attr(root, "Unit", UnitType.Millimeter),
                    PrinterName = Attr(root, "Printer", string.Empty),
                    DriverName = Attr(root, "Driver", string.Empty),
                    Description = Attr(root, "Description", string.Empty),
                };
                XElement paper = root.Element("Paper");
                if (paper != null)
                {
                    doc.Paper.ProductName = Attr(paper, "Name", string.Empty);
                    // The paper's unit falls back to the document's save unit, not to millimetres.
                    doc.Paper.Unit = Attr(paper, "Unit", doc.SaveUnit);
                    doc.Paper.Width = Attr(paper, "Width", 0.0);
                    doc.Paper.Height = Attr(paper, "Height", 0.0);
                }
                foreach (XElement p in root.Elements("Page"))
                {
                    // A page without its own Width or Length takes the paper's Width and Height,
                    // which are 0 when there is no Paper element.
                    var page = new Page
                    {
                        Landscape = Attr(p, "Landscape", false),
                        Width = Attr(p, "Width", doc.Paper.Width),
                        Length = Attr(p, "Length", doc.Paper.Height),
                    };
                    // Elements are read in the document's save unit, whatever Paper.Unit says.
                    ReadElements(p, page.ElementHosts, doc.SaveUnit);
                    doc.Pages.Add(page);
                }
                return doc;
            }
            catch (Exception ex)
            {
                Trace.Customize.TraceData(System.Diagnostics.TraceEventType.Warning, 0, ex);
                return null;
            }
        }

        /// <summary>
        /// What the file list shows of a document; false when it cannot be read. The thumbnails
        /// are its pages rendered small.
        /// </summary>
        public static bool LoadDocumentProperties(string path, out string printerName, out string driverName, out string paperName, out string description, out Image[] thumbnails)
        {
            // The outs are set first so they have values when false is returned.
            printerName = driverName = paperName = description = string.Empty;
            thumbnails = null;
            // Disposing the document clears its pages, which happens only after every thumbnail
            // has been rendered.
            using (Document doc = LoadDocumentFile(path))
            {
                if (doc == null)
                {
                    return false;
                }
                printerName = doc.PrinterName;
                driverName = doc.DriverName;
                paperName = doc.Paper.ProductName;
                description = doc.Description;
                var images = new List<Image>();
                foreach (Page page in doc.Pages)
                {
                    // With 1.0 per inch, as RenderPage passes dpi, this is the longer side in
                    // inches; a 100 x 50 mm page gives about 3.94, so the dpi is about 40.6 and
                    // the image about 160 x 80 pixels.
                    double longer = UnitTypeConverter.ToValue(1.0, doc.SaveUnit, Math.Max(page.Width, page.Length));
                    // A page with no size falls back to 96 dpi; RenderPage then still makes a 1 x
                    // 1 image.
                    images.Add(RenderPage(page, doc.SaveUnit, longer > 0 ? ThumbnailSize / longer : 96.0));
                }
                thumbnails = images.ToArray();
                return true;
            }
        }

        /// <summary>
        /// The page drawn on white at dpi as it is laid out (a landscape page turned).
        /// </summary>
        public static Bitmap RenderPage(Page page, UnitType unit, double dpi)
        {
            var drawing = Drawing.Instance;
            double oldDpiX = drawing.DpiX, oldDpiY = drawing.DpiY;
            // Elements read the DPI from this shared instance while they render; the finally block
            // restores it even when drawing throws.
            drawing.DpiX = drawing.DpiY = dpi;
            try
            {
                // A landscape page puts Length across: Width 50 and Length 100 mm at 254 dpi gives
                // 1000 x 500 pixels.
                int width = Math.Max(1, (int)Math.Round(UnitTypeConverter.ToValue(dpi, unit, page.Landscape ? page.Length : page.Width)));
                int height = Math.Max(1, (int)Math.Round(UnitTypeConverter.ToValue(dpi, unit, page.Landscape ? page.Width : page.Length)));
                var image = new Bitmap(width, height);
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.Clear(Color.White);
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    RenderElements(g, page.ElementHosts);
                }
                return image;
            }
            finally
            {
                drawing.DpiX = oldDpiX;
                drawing.DpiY = oldDpiY;
            }
        }

        /// <summary>
        /// Only top-level parts are checked for Printable, and parts that are not ElementHost are
        /// skipped; a group's members are drawn by ElementHost.Render without this check.
        /// </summary>
        internal static void RenderElements(Graphics g, PartsCollection parts)
        {
            foreach (PartsBase part in parts)
            {
                if (part.Printable)
                {
                    (part as ElementHost)?.Render(g);
                }
            }
        }

        /// <summary>
        /// Builds an ElementHost for each Element child, setting each attribute whose name matches
        /// a writable property of ElementHost through its type converter; other attributes are
        /// ignored, and a value that cannot be converted throws to LoadDocumentFile.
        /// </summary>
        private static void ReadElements(XElement parent, PartsCollection parts, UnitType unit)
        {
            foreach (XElement e in parent.Elements("Element"))
            {
                var host = new ElementHost { Unit = unit };
                foreach (XAttribute a in e.Attributes())
                {
                    PropertyInfo property = typeof(ElementHost).GetProperty(a.Name.LocalName);
                    // Properties of type PartsBase, such as ElementParts, cannot be set from a
                    // string and are left out.
                    if (property != null && property.CanWrite && property.PropertyType != typeof(PartsBase))
                    {
                        property.SetValue(host, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(a.Value));
                    }
                }
                // Bounds is set after the attribute loop, so it wins over any Bounds attribute;
                // missing coordinates become 0.
                host.Bounds = new RectD(Attr(e, "X", 0.0), Attr(e, "Y", 0.0), Attr(e, "Width", 0.0), Attr(e, "Height", 0.0));
                // A group's nested Element children are read recursively into a new GroupBase in
                // the same unit, which replaces the host's default ElementParts of itself.
                if (host.ElementType == ElementTypes.Group)
                {
                    var group = new GroupBase();
                    ReadElements(e, group.PartsList, unit);
                    host.ElementParts = group;
                }
                parts.Add(host);
            }
        }

        /// <summary>
        /// The invariant culture makes "1.5" parse the same on any system locale; a missing
        /// attribute gives the fallback, and a malformed one throws.
        /// </summary>
        private static T Attr<T>(XElement e, string name, T otherwise)
        {
            XAttribute a = e.Attribute(name);
            return a == null ? otherwise : (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(a.Value);
        }
    }
}
