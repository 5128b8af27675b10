/*
 * Turns one page of a loaded layout document into label-printer command byte arrays, keyed by
 * FileType. MakeLabelCommand loads the settings and the document, installs LabelDrawing, and
 * builds a LayoutFile whose constructor picks the printer and paper and fixes convertRatio.
 * MakePrinterCommand then renders the page's printable parts into a thumbnail bitmap and a
 * template bitmap. Outline-font text and supported barcodes are added to the shared design object
 * instead of being drawn into the template. The template becomes a stored-bitmap command, the
 * thumbnail becomes a preview command, and design plus the label command settings become the BAS
 * command; a test print embeds the template in the design and yields only BAS.
 */
namespace LabelExporter {
    public class LayoutFile {
        /// <summary>
        /// Multiplier from document units to the integers sent to the printer. The constructor sets
        /// it to 10^decimalPlaces, so with 2 places ConvertValue turns 12.346 into Round(1234.6) =
        /// 1235. The 1.0 initializer applies only until the constructor overwrites it.
        /// </summary>
        private readonly double convertRatio = 1.0;
        private Param param;
        private Quadetix.LayoutUtilities.Common.Documents.Page page;
        /// <summary>
        /// Reads page, so it is valid only after the constructor has set page.
        /// </summary>
        private bool IsLandscape { get { return page.Landscape; } }
        /// <summary>
        /// Collects every text, barcode and bitmap object drawn during MakeImageAndDesign.
        /// MakeDesignCommand then serializes it, so those two calls must run in that order on the
        /// same instance.
        /// </summary>
        private com.quadetix.sdk.LabelPrint.LabelDesign design = new com.quadetix.sdk.LabelPrint.LabelDesign();
        private LabelCommand lc;
        /// <summary>
        /// SDK model indices for GS1 DataBar. DrawBarcode reads this with the indexer, so a model
        /// missing here throws KeyNotFoundException.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<Quadetix.LayoutUtilities.Common.Parts.GS1DatabarModel, int> dicRssModel = new System.Collections.Generic.Dictionary<Quadetix.LayoutUtilities.Common.Parts.GS1DatabarModel, int>() { { Quadetix.LayoutUtilities.Common.Parts.GS1DatabarModel.Model2D, 0 }, { Quadetix.LayoutUtilities.Common.Parts.GS1DatabarModel.Model3D, 2 }, { Quadetix.LayoutUtilities.Common.Parts.GS1DatabarModel.Model4D, 3 }, { Quadetix.LayoutUtilities.Common.Parts.GS1DatabarModel.Model5D, 4 }, { Quadetix.LayoutUtilities.Common.Parts.GS1DatabarModel.ModelLE, 5 }, { Quadetix.LayoutUtilities.Common.Parts.GS1DatabarModel.ModelS, 6 }, { Quadetix.LayoutUtilities.Common.Parts.GS1DatabarModel.ModelST, 1 } };
        /// <summary>
        /// SDK symbology codes for linear barcodes. The keys are exactly the linear cases listed in
        /// DrawBarcode, and the values are passed through unchanged.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes, int> dicSymbology = new System.Collections.Generic.Dictionary<Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes, int>() { { Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Code128, 105 }, { Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.EAN128, 106 }, { Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Code39, 101 }, { Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Code39C32, 102 }, { Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Nw7, 108 }, { Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Interleaved2of5, 103 }, { Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.IndustrialMarkingCode, 100 }, { Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Code93, 114 }, { Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Upc, 104 }, { Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Ean, 118 } };
        /// <summary>
        /// Multiplier applied to the module width to get the first width argument of DrawBarCode.
        /// For Interleaved2of5 with unit 3, Round(3 * 2.5) = Round(7.5) = 8.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes, double> dicThickRatio = new System.Collections.Generic.Dictionary<Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes, double>() { { Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Code128, 1.0 }, { Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.EAN128, 1.0 }, { Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Code39, 1.0 }, { Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Code39C32, 1.0 }, { Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Nw7, 3.0 }, { Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Interleaved2of5, 2.5 }, { Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.IndustrialMarkingCode, 3.0 }, { Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Code93, 1.0 }, { Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Upc, 1.0 }, { Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Ean, 1.0 } };
        /// <summary>
        /// SDK rotation codes for the four Rotation values. GetDrawRotation looks a value up here
        /// after any landscape adjustment.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<Quadetix.LayoutUtilities.Common.Rotation, int> dicRatation = new System.Collections.Generic.Dictionary<Quadetix.LayoutUtilities.Common.Rotation, int>() { { Quadetix.LayoutUtilities.Common.Rotation.R000, 1 }, { Quadetix.LayoutUtilities.Common.Rotation.R090, 2 }, { Quadetix.LayoutUtilities.Common.Rotation.R180, 3 }, { Quadetix.LayoutUtilities.Common.Rotation.R270, 4 }  };
        /// <summary>
        /// Reachable only through MakeLabelCommand, which has already checked that param.FrameNo is
        /// a valid page index. It chooses the printer and paper, then reports the chosen printer
        /// back to the LabelCommand.
        /// </summary>
        protected LayoutFile(LabelCommand cmd, Quadetix.LayoutUtilities.Common.Documents.Document doc) {
            lc = cmd;
            param = lc.Param;
            pm = new Quadetix.LayoutUtilities.Common.Printing.PrintManager(true);
            // With no printer name given, the printer settings come from the document. Otherwise
            // the named printer is used and its paper is matched against the document's paper.
            if(string.IsNullOrEmpty(param.PrinterName)) {
                pm.SetPrinterSetting(doc);
            }
            else {
                pm.PrinterSettings.PrinterName = param.PrinterName;
                // Paper width and height are converted at a resolution of 100 and rounded, so they
                // can be compared with PaperSize.Width and Height, which the platform gives in
                // hundredths of an inch.
                var paperWidth = (int) System.Math.Round(GrapeSystems.Core.Common.UnitTypeConverter.ToValue(100.0, doc.Paper.Unit, doc.Paper.Width));
                var paperHeight = (int) System.Math.Round(GrapeSystems.Core.Common.UnitTypeConverter.ToValue(100.0, doc.Paper.Unit, doc.Paper.Height));
                System.Drawing.Printing.PaperSize paperSizeByName = null;
                System.Drawing.Printing.PaperSize paperSizeBySize = null;
                // Keeps the first size matching by name and the first matching exactly by
                // dimensions. A name match wins over a size match. If neither matches, the
                // printer's default paper size stays in place.
                foreach(System.Drawing.Printing.PaperSize size in pm.PrinterSettings.PaperSizes) {
                    if(paperSizeByName == null && size.PaperName == doc.Paper.ProductName) {
                        paperSizeByName = size;
                    }
                    if(paperSizeBySize == null && size.Width == paperWidth && size.Height == paperHeight) {
                        paperSizeBySize = size;
                    }
                }
                if(paperSizeByName != null) {
                    pm.PrinterSettings.DefaultPageSettings.PaperSize = paperSizeByName;
                } else if(paperSizeBySize != null) {
                    pm.PrinterSettings.DefaultPageSettings.PaperSize = paperSizeBySize;
                }
            }
            // Records the printer actually in use, which is the settings' printer when no name was
            // passed, on the returned command.
            lc.PrinterName = pm.PrinterSettings.PrinterName;
            page = doc.Pages[param.FrameNo];
            {
                // The number of decimal places depends on whether the document was saved in
                // inches. It sets the scale of every coordinate and length sent through
                // ConvertValue.
                var decimalPlaces = doc.SaveUnit == GrapeSystems.Core.Common.UnitType.Inch ? Quadetix.LayoutUtilities.Common.Properties.Settings.Default.Label_DecimalPlaces_Inch : Quadetix.LayoutUtilities.Common.Properties.Settings.Default.Label_DecimalPlaces_Mm;
                convertRatio = System.Math.Pow(10.0, decimalPlaces);
            }
        }
        /// <summary>
        /// Returns null when the document cannot be loaded, when the frame index is out of range,
        /// or when any exception occurs while building commands; exceptions are logged. Editor
        /// settings must be loaded before Register uses EditingUnit. Register must run before the
        /// cast below, which assumes the global instance is a LabelDrawing.
        /// </summary>
        public static LabelCommand MakeLabelCommand(Param param) {
            LabelCommand ret = null;
            Quadetix.LayoutUtilities.Common.UserSettings.LoadEditorSettings();
            LabelDrawing.Register(Quadetix.LayoutUtilities.Common.UserSettings.Editor.EditingUnit);
            Quadetix.LayoutUtilities.Common.UserSettings.LoadLabelSettings(param.SettingFile);
            // The document is disposed when this block ends, so all command bytes must be built
            // inside it.
            using(var doc = Quadetix.LayoutUtilities.Common.Documents.Files.LoadDocumentFile(param.InFile)) {
                if(doc == null) {
                    System.Console.WriteLine("パラメータ {0} で指定されたファイルが読み込めませんでした。", "/in:");
                    return ret;
                }
                // FrameNo is zero-based: with 3 pages, values 0 to 2 pass and 3 is rejected.
                if(param.FrameNo >= doc.Pages.Count) {
                    System.Console.WriteLine("パラメータ {0} で指定されたフレームがありません。", "/frame:");
                    return ret;
                }
                // The layout is drawn and measured in the document's own unit.
                ((LabelDrawing)GrapeSystems.Core.Common.Drawing.Instance).SetOutputUnit(doc.SaveUnit);
                try {
                    // The command is created first so that the LayoutFile can read its Param and
                    // write PrinterName and MergeCount into it.
                    ret = new LabelCommand(param);
                    var layout = new LayoutFile(ret, doc);
                    ret.Commands = layout.MakePrinterCommand();
                }
                catch(System.Exception ex) {
                    Program.WriteLog(ex);
                    // A failure after the command was created still discards it, so callers see
                    // either a complete command or null.
                    ret = null;
                }
            }
            return ret;
        }
        private Quadetix.LayoutUtilities.Common.Printing.PrintManager pm;
        /// <summary>
        /// Builds at most three entries: TBG and PRV are skipped for test prints, and BAS is always
        /// added. BAS is built last because MakeImageAndDesign fills design and computes
        /// printableArea.
        /// </summary>
        private System.Collections.Generic.Dictionary<FileType, byte[]> MakePrinterCommand()
        {
            var ret = new System.Collections.Generic.Dictionary<FileType, byte[]>();
            System.Drawing.Bitmap thumb = null;
            GrapeSystems.Core.Common.RectD printableArea;
            // The template bitmap is disposed when this using block ends. The thumbnail is
            // disposed by hand below, after any preview has been built from it.
            using (var image = MakeImageAndDesign(out thumb, out printableArea))
            {
                if (param.Type != ProcType.TestPrint)
                {
                    ret.Add(FileType.TBG, MakeTemplateCommand(image));
                }
            }
            if (thumb != null)
            {
                if (param.Type != ProcType.TestPrint)
                {
                    ret.Add(FileType.PRV, MakePreviewCommand(thumb));
                }
                thumb.Dispose();
            }
            ret.Add(FileType.BAS, MakeDesignCommand(printableArea));
            return ret;
        }
        /// <summary>
        /// Bitmap mode passed to the SDK: THM gets 40, and TBG, PRV and any other type get 20.
        /// </summary>
        public int GetBitmapMode(FileType type)
        {
            switch (type)
            {
                case FileType.THM:
                    return 40;
                case FileType.TBG:
                case FileType.PRV:
                default:
                    return 20;
            }
        }
        private byte[] MakeTemplateCommand(System.Drawing.Bitmap image)
        {
            // A landscape template is stored with code 4, the same code dicRatation gives R270; a
            // portrait template uses 1.
            var rotation = page.Landscape ? 4 : 1;
            return MakeBitmapCommand(image, FileType.TBG, rotation);
        }
        private byte[] MakePreviewCommand(System.Drawing.Bitmap image)
        {
            // The preview is always stored with rotation code 1, regardless of page orientation.
            return MakeBitmapCommand(image, FileType.PRV, 1);
        }
        /// <summary>
        /// Scales the longer side to 200 pixels and keeps the aspect ratio, truncating the shorter
        /// side. For example, 800x600 becomes 200x150, and 1000x3 gives a height of 0, which is
        /// raised to 1 so the Bitmap constructor accepts it.
        /// </summary>
        private byte[] MakeThumbnailCommand(System.Drawing.Bitmap image)
        {
            byte[] ret = null;
            var rect = new System.Drawing.Rectangle(0, 0, image.Width, image.Height);
            int width = 0;
            int height = 0;
            if (rect.Width > rect.Height)
            {
                width = 200;
                height = (int)((rect.Height * 200.0) / rect.Width);
            }
            else if (rect.Width < rect.Height)
            {
                height = 200;
                width = (int)((rect.Width * 200.0) / rect.Height);
            }
            else
            {
                width = 200;
                height = 200;
            }
            width = System.Math.Max(width, 1);
            height = System.Math.Max(height, 1);
            using (var cloneImage = new System.Drawing.Bitmap(image, width, height))
            {
                ret = MakeBitmapCommand(cloneImage, FileType.THM, 1);
            }
            return ret;
        }
        /// <summary>
        /// Stores the bitmap under lc.GetFileName(type). DrawNVBitmap in MakeImageAndDesign refers
        /// to the template by this same name, so the two must stay in step.
        /// </summary>
        private byte[] MakeBitmapCommand(System.Drawing.Bitmap image, FileType type, int rotation)
        {
            byte[] ret = null;
            using (var cmd = new com.quadetix.sdk.LabelPrint.LabelMkCmd())
            {
                cmd.MakeCmdStoreNVBitmap((System.Drawing.Bitmap)image, lc.GetFileName(type), rotation, 0, 0, GetBitmapMode(type), ref ret);
            }
            return ret;
        }
        /// <summary>
        /// Sends each command setting only when it differs from its None value, or, for the media
        /// and offset groups, only when the IsPrint flag is false. It then wraps the finished
        /// design into a print command with a count of 1.
        /// </summary>
        private byte[] MakeDesignCommand(GrapeSystems.Core.Common.RectD printableArea)
        {
            byte[] ret = null;
            using (var cmd = new com.quadetix.sdk.LabelPrint.LabelMkCmd())
            {
                var settings = Quadetix.LayoutUtilities.Common.UserSettings.Label.CommandSettings;
                cmd.SetMeasurementUnit((int)settings.MeasurementUnit);
                if (settings.LabelSensor != Quadetix.LayoutUtilities.Common.Exports.LabelSensor.None)
                {
                    // The continuous media length is set before the sensor type. The landscape
                    // area was swapped in MakeImageAndDesign, so both branches pick the extent
                    // that came from the printable height.
                    if (settings.LabelSensor == Quadetix.LayoutUtilities.Common.Exports.LabelSensor.Continuous)
                    {
                        var length = ConvertValue(IsLandscape ? printableArea.Width : printableArea.Height);
                        cmd.SetContinuousMediaLength(length);
                    }
                    cmd.SetLabelSensor((int)settings.LabelSensor);
                }
                if (settings.PrintMethod != Quadetix.LayoutUtilities.Common.Exports.PrintMethod.None)
                {
                    cmd.SetPrintMethod((int)settings.PrintMethod);
                }
                if (settings.SensorLocation != Quadetix.LayoutUtilities.Common.Exports.SensorLocation.None)
                {
                    cmd.SetSensorLocation((int)settings.SensorLocation);
                }
                // Media handling and the start and stop offsets are sent only when IsPrintMedia is
                // false.
                if (!settings.IsPrintMedia)
                {
                    cmd.SetMediaHandling((int)settings.MediaHandling);
                    cmd.SetStartOffset(settings.StartOffset);
                    cmd.SetStopOffset(settings.StopOffset);
                }
                if (settings.PrintSpeed != Quadetix.LayoutUtilities.Common.Exports.SpeedSetting.None)
                {
                    cmd.SetPrintSpeed((int)settings.PrintSpeed);
                }
                if (settings.SlewSpeed != Quadetix.LayoutUtilities.Common.Exports.SpeedSetting.None)
                {
                    cmd.SetSlewSpeed((int)settings.SlewSpeed);
                }
                if (settings.FeedSpeed != Quadetix.LayoutUtilities.Common.Exports.SpeedSetting.None)
                {
                    cmd.SetFeedSpeed((int)settings.FeedSpeed);
                }
                if (settings.BackupSpeed != Quadetix.LayoutUtilities.Common.Exports.SpeedSetting.None)
                {
                    cmd.SetBackupSpeed((int)settings.BackupSpeed);
                }
                // The horizontal and vertical offsets are sent only when IsPrintOffset is false.
                if (!settings.IsPrintOffset)
                {
                    cmd.SetHorizontalOffset(settings.HorizontalOffset);
                    cmd.SetVerticalOffset(settings.VerticalOffset);
                }
                if (settings.PrintDarkness != Quadetix.LayoutUtilities.Common.Exports.PrintDarkness.None)
                {
                    cmd.SetPrintDarkness((int)settings.PrintDarkness);
                }
                if (settings.DoubleHeat != Quadetix.LayoutUtilities.Common.Exports.DoubleHeat.None)
                {
                    cmd.SetDoubleHeat((int)settings.DoubleHeat);
                }
                cmd.MakeCmdLabelPrint(design, 1, ref ret);
            }
            return ret;
        }
        /// <summary>
        /// Rasterizes the page at printer resolution into two bitmaps of equal size and fills
        /// design as it goes. Both bitmaps are returned to the caller, who owns and disposes them.
        /// The shared drawing instance's IsPrinting and DPI are changed for the duration and
        /// restored afterwards.
        /// </summary>
        private System.Drawing.Bitmap MakeImageAndDesign(out System.Drawing.Bitmap thumb, out GrapeSystems.Core.Common.RectD printableArea)
        {
            int dpiX;
            int dpiY;
            Quadetix.LayoutUtilities.Common.Printing.Win32spool.GetPrinterResolution(pm.PrinterSettings, out dpiX, out dpiY);
            printableArea = Quadetix.LayoutUtilities.Common.Printing.PrintManager.OutputPrintableArea;
            var pageArea = new GrapeSystems.Core.Common.RectD(0.0, 0.0, page.Width, page.Length);
            if (IsLandscape)
            {
                // For landscape pages, X/Y and width/height are swapped on both rectangles before
                // clipping. This puts them in the same axes as the rendered page.
                printableArea = new GrapeSystems.Core.Common.RectD(printableArea.Y, printableArea.X, printableArea.Height, printableArea.Width);
                pageArea = new GrapeSystems.Core.Common.RectD(pageArea.Y, pageArea.X, pageArea.Height, pageArea.Width);
            }
            // Clips the printable area to the page, so the bitmaps never extend past the page.
            printableArea.Intersect(pageArea);
            var drawing = GrapeSystems.Core.Common.Drawing.Instance;
            var isPrinting = drawing.IsPrinting;
            drawing.IsPrinting = true;
            var oldDpiX = drawing.DpiX;
            var oldDpiY = drawing.DpiY;
            // The printer's DPI is used only when both values are positive; otherwise the drawing
            // instance keeps its current DPI.
            if (dpiX > 0 && dpiY > 0)
            {
                drawing.DpiX = dpiX;
                drawing.DpiY = dpiY;
            }
            // Pixel size is the area in output units converted at the current DPI and truncated.
            // For example, a width of 2 inches at 203 dpi gives 406 pixels. Sizes are raised to at
            // least 1 because a zero-sized Bitmap throws.
            var width = (int)GrapeSystems.Core.Common.UnitTypeConverter.ToValue(drawing.DpiX, drawing.OutputUnit, printableArea.Width);
            var height = (int)GrapeSystems.Core.Common.UnitTypeConverter.ToValue(drawing.DpiY, drawing.OutputUnit, printableArea.Height);
            width = System.Math.Max(width, 1);
            height = System.Math.Max(height, 1);
            var imgThumbnail = new System.Drawing.Bitmap(width, height);
            var imgTemplate = new System.Drawing.Bitmap(width, height);
            // Gives both bitmaps the DPI used for sizing, so drawing in output units lands at the
            // right pixel scale.
            imgThumbnail.SetResolution((float)drawing.DpiX, (float)drawing.DpiY);
            imgTemplate.SetResolution((float)drawing.DpiX, (float)drawing.DpiY);
            using (var gThumbnail = System.Drawing.Graphics.FromImage(imgThumbnail))
            using (var gTemplate = System.Drawing.Graphics.FromImage(imgTemplate))
            {
                var stateThumbnail = InitGraphics(gThumbnail, printableArea);
                var stateTemplate = InitGraphics(gTemplate, printableArea);
                // Renders both bitmaps in a single pass and stores the highest merge index found
                // as the command's MergeCount.
                lc.MergeCount = RenderPartsCollection(gThumbnail, gTemplate, printableArea, page.ElementHosts);
                gThumbnail.Restore(stateThumbnail);
                gTemplate.Restore(stateTemplate);
            }
            // Restores the shared drawing state only after both Graphics objects have been
            // disposed.
            drawing.DpiX = oldDpiX;
            drawing.DpiY = oldDpiY;
            drawing.IsPrinting = isPrinting;
            // A test print embeds the template pixels in the design, at 300 dpi when the printer
            // reports 300 and 203 otherwise, with data mode 0 for inch settings and 1 otherwise. A
            // normal run instead references the stored template by name at the origin.
            if (param.Type == ProcType.TestPrint)
            {
                var settings = Quadetix.LayoutUtilities.Common.UserSettings.Label.CommandSettings;
                var rotation = page.Landscape ? 4 : 1;
                var resolution = dpiX == 300 ? 300 : 203;
                var dataMode = ((settings.MeasurementUnit == Quadetix.LayoutUtilities.Common.Exports.MeasurementUnit.Inch) ? 0 : 1);
                design.DrawBitmap(imgTemplate, rotation, 0, 0, 0, 0, resolution, dataMode, GetBitmapMode(FileType.TBG));
            }
            else
            {
                design.DrawNVBitmap(lc.GetFileName(FileType.TBG), 1, 1, 0, 0);
            }
            thumb = imgThumbnail;
            return imgTemplate;
        }
        /// <summary>
        /// Saves the graphics state before any change, so the returned state lets the caller undo
        /// everything done here. The background is cleared to white, and a translation by the
        /// negated printable-area origin is appended, so the area's top-left corner draws at the
        /// bitmap origin.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsState InitGraphics(System.Drawing.Graphics g, GrapeSystems.Core.Common.RectD printableArea)
        {
            var state = g.Save();
            g.Clear(System.Drawing.Color.White);
            g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            var matrix = g.Transform;
            matrix.Translate(System.Convert.ToSingle(-printableArea.X), System.Convert.ToSingle(-printableArea.Y), System.Drawing.Drawing2D.MatrixOrder.Append);
            g.Transform = matrix;
            return state;
        }
        /// <summary>
        /// Walks the parts in order and recurses into groups. Parts that are not printable,
        /// including whole groups, are skipped. Returns the highest merge index found at this level
        /// or in any nested group; ret is also raised through the ref arguments to DrawText and
        /// DrawBarcode.
        /// </summary>
        private uint RenderPartsCollection(System.Drawing.Graphics gThumbnail, System.Drawing.Graphics gTemplate, GrapeSystems.Core.Common.RectD printableArea, GrapeSystems.Core.Parts.PartsCollection partsList)
        {
            var drawing = GrapeSystems.Core.Common.Drawing.Instance;
            uint ret = 0;
            GrapeSystems.Core.Parts.Group.GroupBase group;
            uint groupCount;
            foreach (var parts in partsList)
            {
                if (parts.Printable)
                {
                    var host = parts as Quadetix.LayoutUtilities.Common.Parts.ElementHost;
                    switch (host.ElementType)
                    {
                        case Quadetix.LayoutUtilities.Common.Parts.ElementTypes.Text:
                            host.Render(gThumbnail);
                            // Non-outline text is rasterized into the template. Outline text goes
                            // to the design as printer-drawn text, so only the thumbnail shows it
                            // as pixels.
                            if (host.LabelFontType != Quadetix.LayoutUtilities.Common.Parts.FontType.Outline)
                            {
                                host.Render(gTemplate);
                            }
                            else
                            {
                                // For reversed outline text, the host's bounds are painted black
                                // in the template under the host's render matrix, beneath the text
                                // the printer draws.
                                if (host.IsReversal)
                                {
                                    drawing.BeginDraw(gTemplate, host.Unit, host.RenderMatrix, host.Opacity);
                                    var hostRect = GrapeSystems.Core.Common.Drawing.ToOutputUnit(host.Unit, host.Bounds);
                                    var rect = new System.Drawing.RectangleF(System.Convert.ToSingle(hostRect.X), System.Convert.ToSingle(hostRect.Y), System.Convert.ToSingle(hostRect.Width), System.Convert.ToSingle(hostRect.Height));
                                    gTemplate.FillRectangle(System.Drawing.Brushes.Black, rect);
                                    drawing.EndDraw();
                                }
                                DrawText(host, printableArea, ref ret);
                            }
                            break;
                        case Quadetix.LayoutUtilities.Common.Parts.ElementTypes.BarCode:
                            host.Render(gThumbnail);
                            // Every barcode is offered to the design first. Only a negative
                            // result, which includes unsupported types, falls back to rasterizing
                            // it into the template.
                            var code = DrawBarcode(host, printableArea, ref ret);
                            if (code < 0)
                            {
                                host.Render(gTemplate);
                            }
                            break;
                        case Quadetix.LayoutUtilities.Common.Parts.ElementTypes.Group:
                            group = host.ElementParts as GrapeSystems.Core.Parts.Group.GroupBase;
                            groupCount = RenderPartsCollection(gThumbnail, gTemplate, printableArea, group.PartsList);
                            // ret already holds the maximum over the earlier siblings, so keeping
                            // the larger value gives the maximum across all parts.
                            if (groupCount > ret)
                            {
                                ret = groupCount;
                            }
                            break;
                        default:
                            // Every other element type is rasterized into both bitmaps.
                            host.Render(gThumbnail);
                            host.Render(gTemplate);
                            break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Adds one text object to the design and returns the SDK result. Line breaks are removed,
        /// so "AB\r\nCD" is sent as "ABCD". Code page 65001 is UTF-8. A download font is chosen
        /// first, then a TrueType face through the same DrawTextDLFont call, and otherwise a
        /// printer font with a locale. Each call and its result are written to the console.
        /// </summary>
        private int DrawText(Quadetix.LayoutUtilities.Common.Parts.ElementHost host, GrapeSystems.Core.Common.RectD printableArea, ref uint mergeCount)
        {
            var text = GetDrawData(host.DefaultText, host.LabelMergeIndex, ref mergeCount);
            text = text.Replace("\r", "").Replace("\n", "");
            var cp = 65001;
            var rotation = GetDrawRotation(host.Rotation);
            // Font width, height and size are truncated to integers before being passed on.
            var width = (int)host.LabelFontWidth;
            var height = (int)host.LabelFontHeight;
            var fontSize = (int)host.LabelFontSize;
            var point = GetDrawPoint(host, printableArea);
            var ret = 0;
            if (host.IsLabelDownloadFont)
            {
                var fontname = host.LabelDownloadFont;
                ret = design.DrawTextDLFont(text, cp, fontname, rotation, width, height, fontSize, point.X, point.Y);
                System.Console.WriteLine($"DrawTextDLFont({text},{cp},{fontname}.{rotation},{width},{height},{fontSize},{point.X},{point.Y}) = {ret}.");
            }
            else if (host.IsLabelTrueTypeFont)
            {
                var fontface = host.LabelTrueTypeFont;
                ret = design.DrawTextDLFont(text, cp, fontface, rotation, width, height, fontSize, point.X, point.Y);
                System.Console.WriteLine($"DrawTextDLFont({text},{cp},{fontface}.{rotation},{width},{height},{fontSize},{point.X},{point.Y}) = {ret}.");
            }
            else
            {
                var locale = (int)host.LabelLocale;
                var fontname = host.LabelFont;
                ret = design.DrawTextPtrFont(text, locale, fontname, rotation, width, height, fontSize, point.X, point.Y, cp);
                System.Console.WriteLine($"DrawTextPtrFont({text},{locale},{fontname}.{rotation},{width},{height},{fontSize},{point.X},{point.Y},{cp}) = {ret}.");
            }
            return ret;
        }
        /// <summary>
        /// Adds one barcode to the design and returns the SDK result, or -1 for types not handled
        /// here. unit is the cell pitch in printer dots, rounded. It uses the DPI set in
        /// MakeImageAndDesign, which is still in force during rendering; for example, a pitch of
        /// 0.02 inch at 203 dpi gives Round(4.06) = 4.
        /// </summary>
        private int DrawBarcode(Quadetix.LayoutUtilities.Common.Parts.ElementHost host, GrapeSystems.Core.Common.RectD printableArea, ref uint mergeCount)
        {
            var drawing = GrapeSystems.Core.Common.Drawing.Instance;
            var data = GetDrawData(host.DefaultText, host.LabelMergeIndex, ref mergeCount);
            var cp = 65001;
            var rotation = GetDrawRotation(host.Rotation);
            var unit = (int)System.Math.Round(GrapeSystems.Core.Common.UnitTypeConverter.ToValue(drawing.DpiX, drawing.OutputUnit, host.CellPitch));
            var point = GetDrawPoint(host, printableArea);
            var ret = 0;
            switch (host.CodeType)
            {
                case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.QRCode:
                    var eccLevel = (int)host.EccLevel;
                    ret = design.DrawQRCode(data, cp, rotation, unit, eccLevel, point.X, point.Y);
                    System.Console.WriteLine($"DrawQRCode({data},{cp},{rotation}.{unit},{eccLevel},{point.X},{point.Y}) = {ret}.");
                    break;
                case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.MaxiCode:
                    var strings = new string[] { data };
                    ret = design.DrawMaxiCode(strings, rotation, point.X, point.Y);
                    System.Console.WriteLine($"DrawMaxiCode({data},{rotation},{point.X}.{point.Y}) = {ret}.");
                    break;
                case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.PDF417:
                    // The PDF417 level is lowered by one and floored at zero: 3 becomes 2, and 0
                    // stays 0.
                    var pdfEccLevel = System.Math.Max(host.PDF417EccLevel - 1, 0);
                    ret = design.DrawPDF417(data, cp, rotation, unit, pdfEccLevel, point.X, point.Y);
                    System.Console.WriteLine($"DrawPDF417({data},{cp},{rotation}.{unit},{pdfEccLevel},{point.X},{point.Y}) = {ret}.");
                    break;
                case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.DataMatrix:
                    // DataMatrix always receives the value 200 as its ECC argument.
                    var ecc200 = 200;
                    ret = design.DrawDataMatrix(data, cp, rotation, unit, ecc200, point.X, point.Y);
                    System.Console.WriteLine($"DrawDataMatrix({data},{cp},{rotation}.{unit},{ecc200},{point.X},{point.Y}) = {ret}.");
                    break;
                case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.GS1DataBar:
                    strings = new string[] { data };
                    var rssModel = dicRssModel[host.RssModel];
                    ret = design.DrawGS1DataBar(strings, rssModel, rotation, unit, point.X, point.Y);
                    System.Console.WriteLine($"DrawGS1DataBar({data},{rssModel},{rotation}.{unit},{point.X},{point.Y}) = {ret}.");
                    break;
                case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Code128:
                case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.EAN128:
                case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Code39:
                case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Code39C32:
                case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Nw7:
                case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Interleaved2of5:
                case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.IndustrialMarkingCode:
                case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Code93:
                case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Upc:
                case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Ean:
                    var symbology = dicSymbology[host.CodeType];
                    // The bar height goes through ConvertValue, so it is sent in scaled document
                    // units, not in dots. The text flag is 1 whenever BarcodeChrDisplay is
                    // positive.
                    var thin = (int)System.Math.Round(unit * dicThickRatio[host.CodeType]);
                    var barHeight = ConvertValue(host.BarHeight);
                    var text = (host.BarcodeChrDisplay > 0) ? 1 : 0;
                    ret = design.DrawBarCode(data, symbology, rotation, thin, unit, barHeight, point.X, point.Y, text);
                    System.Console.WriteLine($"DrawBarCode({data},{symbology},{rotation}.{thin},{unit},{barHeight},{point.X},{point.Y},{text}) = {ret}.");
                    break;
                default:
                    // Types such as AztecCode and Corfu2DCode reach this branch, and
                    // RenderPartsCollection then rasterizes them into the template.
                    ret = -1;
                    break;
            }
            return ret;
        }
        /// <summary>
        /// An index of 0 means no merge field, and the text is returned unchanged. A non-zero index
        /// replaces the text with the MERGE_FORMAT_DATA placeholder, except in test prints, which
        /// keep the sample text. Either way maxCount is raised to the index, so indices 2, 5 and 3
        /// leave it at 5.
        /// </summary>
        private string GetDrawData(string text, uint index, ref uint maxCount)
        {
            if (index > 0)
            {
                if (param.Type != ProcType.TestPrint)
                {
                    text = string.Format(LabelCommand.MERGE_FORMAT_DATA, index);
                }
                if (index > maxCount)
                {
                    maxCount = index;
                }
            }
            return text;
        }
        /// <summary>
        /// On landscape pages, R000 wraps to R270 and any other value steps to the enum member one
        /// below it. For example, R090 becomes R000, which maps to code 1. This mapping holds only
        /// while R000 to R270 have consecutive underlying values.
        /// </summary>
        private int GetDrawRotation(Quadetix.LayoutUtilities.Common.Rotation rotation)
        {
            if (IsLandscape)
            {
                if (rotation == Quadetix.LayoutUtilities.Common.Rotation.R000)
                {
                    rotation = Quadetix.LayoutUtilities.Common.Rotation.R270;
                }
                else
                {
                    rotation = (Quadetix.LayoutUtilities.Common.Rotation)System.Enum.ToObject(typeof(Quadetix.LayoutUtilities.Common.Rotation), (int)rotation - 1);
                }
            }
            return dicRatation[rotation];
        }
        /// <summary>
        /// Rotates the anchor point about the bounds' center by the host's angle, then expresses it
        /// relative to the printable area. In portrait, Y is measured up from the area's bottom
        /// edge: with area Y=10 and Height=100, a point at Y=40 gives 70. In landscape the axes are
        /// swapped. The result is scaled by ConvertPoint.
        /// </summary>
        private System.Drawing.Point GetDrawPoint(Quadetix.LayoutUtilities.Common.Parts.ElementHost host, GrapeSystems.Core.Common.RectD printableArea)
        {
            var pt = GetBasePoint(host);
            if (host.Rotation != Quadetix.LayoutUtilities.Common.Rotation.R000)
            {
                RotatePoint(host.RotationAngle, host.Bounds.Center, ref pt);
            }
            var result = GrapeSystems.Core.Common.PointD.Empty;
            if (IsLandscape)
            {
                result.X = pt.Y - printableArea.Y;
                result.Y = pt.X - printableArea.X;
            }
            else
            {
                result.X = pt.X - printableArea.X;
                result.Y = printableArea.Y + printableArea.Height - pt.Y;
            }
            return ConvertPoint(result);
        }
        private void RotatePoint(double angle, GrapeSystems.Core.Common.PointD center, ref GrapeSystems.Core.Common.PointD pt)
        {
            // The rotation is done with a GDI+ Matrix, whose RotateAt takes degrees and works in
            // single precision, so the point loses precision beyond float.
            var points = new System.Drawing.PointF[] { new System.Drawing.PointF(System.Convert.ToSingle(pt.X), System.Convert.ToSingle(pt.Y)) };
            using (var matrix = new System.Drawing.Drawing2D.Matrix())
            {
                matrix.RotateAt(System.Convert.ToSingle(angle), new System.Drawing.PointF(System.Convert.ToSingle(center.X), System.Convert.ToSingle(center.Y)));
                matrix.TransformPoints(points);
            }
            pt.X = points[0].X;
            pt.Y = points[0].Y;
        }
        /// <summary>
        /// The anchor starts at the bounds' bottom-left corner. For barcodes it moves right by
        /// QuietZone * CellPitch (4 * 0.5 = 2, for example). For the 2D types listed it also moves
        /// by the same amount in Y.
        /// </summary>
        private GrapeSystems.Core.Common.PointD GetBasePoint(Quadetix.LayoutUtilities.Common.Parts.ElementHost host)
        {
            var ret = host.Bounds.BottomLeft;
            if (host.ElementType == Quadetix.LayoutUtilities.Common.Parts.ElementTypes.BarCode)
            {
                var offset = host.QuietZone * host.CellPitch;
                ret.X += offset;
                switch (host.CodeType)
                {
                    case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.QRCode:
                    case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.MaxiCode:
                    case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.PDF417:
                    case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.DataMatrix:
                    case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.AztecCode:
                    case Quadetix.LayoutUtilities.Common.Parts.BarcodeTypes.Corfu2DCode:
                        ret.Y -= offset;
                        break;
                }
            }
            return ret;
        }
        private System.Drawing.Point ConvertPoint(GrapeSystems.Core.Common.PointD pt)
        {
            return new System.Drawing.Point(ConvertValue(pt.X), ConvertValue(pt.Y));
        }
        /// <summary>
        /// Math.Round defaults to rounding half to even: with convertRatio 10, 0.25 gives 2.5,
        /// which rounds to 2, while 0.35 gives 3.5, which rounds to 4.
        /// </summary>
        private int ConvertValue(double value)
        {
            return (int)System.Math.Round(value * convertRatio);
        }
    }
}
