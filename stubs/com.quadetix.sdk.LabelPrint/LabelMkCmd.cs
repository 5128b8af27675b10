// Stand-in for the printer maker's command SDK (com.quadetix.sdk.LabelPrint), which can't be had
// here. Its byte format is its own, not the real printer language: one STX-framed line per
// setting, then the design between an STX "L" line and an "E" line, with the quantity line
// "Q" + four digits just before the end.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace com.quadetix.sdk.LabelPrint
{
    public class LabelMkCmd : IDisposable
    {
        private const char STX = '\x02';
        private readonly List<string> settings = new List<string>();

        public void SetMeasurementUnit(int value) { Set("MeasurementUnit", value); }
        public void SetContinuousMediaLength(int value) { Set("ContinuousMediaLength", value); }
        public void SetLabelSensor(int value) { Set("LabelSensor", value); }
        public void SetPrintMethod(int value) { Set("PrintMethod", value); }
        public void SetSensorLocation(int value) { Set("SensorLocation", value); }
        public void SetMediaHandling(int value) { Set("MediaHandling", value); }
        public void SetStartOffset(int value) { Set("StartOffset", value); }
        public void SetStopOffset(int value) { Set("StopOffset", value); }
        public void SetPrintSpeed(int value) { Set("PrintSpeed", value); }
        public void SetSlewSpeed(int value) { Set("SlewSpeed", value); }
        public void SetFeedSpeed(int value) { Set("FeedSpeed", value); }
        public void SetBackupSpeed(int value) { Set("BackupSpeed", value); }
        public void SetHorizontalOffset(int value) { Set("HorizontalOffset", value); }
        public void SetVerticalOffset(int value) { Set("VerticalOffset", value); }
        public void SetPrintDarkness(int value) { Set("PrintDarkness", value); }
        public void SetDoubleHeat(int value) { Set("DoubleHeat", value); }

        private void Set(string name, int value)
        {
            settings.Add(string.Format("{0}{1}={2}\r", STX, name, value));
        }

        /// <summary>
        /// The settings given so far, then the design printed quantity times.
        /// </summary>
        public int MakeCmdLabelPrint(LabelDesign design, int quantity, ref byte[] command)
        {
            if (design == null || quantity < 1 || quantity > 9999) return -1;
            using (var ms = new MemoryStream())
            {
                Write(ms, string.Concat(settings));
                Write(ms, STX + "L\r");
                foreach (byte[] record in design.Records)
                {
                    ms.Write(record, 0, record.Length);
                }
                Write(ms, string.Format("Q{0:D4}\rE\r", quantity));
                command = ms.ToArray();
            }
            return 0;
        }

        /// <summary>
        /// Stores the bitmap on the printer under name: a header line, then one bit a pixel.
        /// </summary>
        public int MakeCmdStoreNVBitmap(Bitmap bitmap, string name, int rotation, int x, int y, int mode, ref byte[] command)
        {
            if (bitmap == null || string.IsNullOrEmpty(name) || rotation < 1 || rotation > 4) return -1;
            byte[] image = Monochrome.Pack(bitmap);
            using (var ms = new MemoryStream())
            {
                Write(ms, string.Format("{0}IB{1},{2},{3},{4},{5},{6},{7},{8}\r", STX, name, rotation, x, y, mode, bitmap.Width, bitmap.Height, image.Length));
                ms.Write(image, 0, image.Length);
                command = ms.ToArray();
            }
            return 0;
        }

        private static void Write(Stream s, string text)
        {
            byte[] b = Encoding.ASCII.GetBytes(text);
            s.Write(b, 0, b.Length);
        }

        public void Dispose()
        {
        }
    }
}
