// Stand-in for the Windows spooler: a raw job goes to the CUPS queue of that name through `lp`
// (README, "Printer stand-in"), and the resolution comes from the printer's settings.
using System.Diagnostics;
using System.Drawing.Printing;

namespace Quadetix.LayoutUtilities.Common.Printing
{
    public static class Win32spool
    {
        public static bool SendPrinter(string printerName, byte[] data, int offset, int length)
        {
            var psi = new ProcessStartInfo("lp", string.Format("-d \"{0}\" -o raw", printerName))
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using (var lp = Process.Start(psi))
            {
                lp.StandardInput.BaseStream.Write(data, offset, length);
                lp.StandardInput.Close();
                lp.StandardOutput.ReadToEnd();
                lp.WaitForExit();
                return lp.ExitCode == 0;
            }
        }

        /// <summary>
        /// The default resolution in dots per inch. Once Windows Forms is loaded Mono reports it as
        /// a kind (Medium); then the printer's first resolution in dots, its default, is taken.
        /// </summary>
        public static void GetPrinterResolution(PrinterSettings settings, out int x, out int y)
        {
            PrinterResolution resolution = settings.DefaultPageSettings.PrinterResolution;
            if (resolution.Kind != PrinterResolutionKind.Custom)
            {
                foreach (PrinterResolution r in settings.PrinterResolutions)
                {
                    if (r.Kind == PrinterResolutionKind.Custom)
                    {
                        resolution = r;
                        break;
                    }
                }
            }
            x = resolution.X;
            y = resolution.Y;
        }
    }
}
