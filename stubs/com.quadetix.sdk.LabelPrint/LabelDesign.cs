// Stand-in for the printer maker's command SDK (com.quadetix.sdk.LabelPrint), which can't be had
// here. Its byte format is its own, not the real printer language: each Draw call adds one record
// line; a bitmap record is a header line followed by the image bytes.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace com.quadetix.sdk.LabelPrint
{
    public class LabelDesign
    {
        internal readonly List<byte[]> Records = new List<byte[]>();

        public int DrawTextDLFont(string text, int codePage, string fontName, int rotation, int width, int height, int fontSize, int x, int y)
        {
            if (text == null || string.IsNullOrEmpty(fontName) || !IsRotation(rotation)) return -1;
            return AddLine(codePage, "TD", rotation, x, y, width, height, fontSize, fontName, text);
        }

        public int DrawTextPtrFont(string text, int locale, string fontName, int rotation, int width, int height, int fontSize, int x, int y, int codePage)
        {
            if (text == null || !IsRotation(rotation)) return -1;
            return AddLine(codePage, "TP", rotation, x, y, width, height, fontSize, locale, fontName, text);
        }

        public int DrawQRCode(string data, int codePage, int rotation, int unit, int eccLevel, int x, int y)
        {
            if (string.IsNullOrEmpty(data) || !IsRotation(rotation) || unit <= 0) return -1;
            return AddLine(codePage, "QR", rotation, x, y, unit, eccLevel, data);
        }

        public int DrawMaxiCode(string[] data, int rotation, int x, int y)
        {
            if (data == null || data.Length == 0 || !IsRotation(rotation)) return -1;
            return AddLine(65001, "MX", rotation, x, y, string.Join("\t", data));
        }

        public int DrawPDF417(string data, int codePage, int rotation, int unit, int eccLevel, int x, int y)
        {
            if (string.IsNullOrEmpty(data) || !IsRotation(rotation) || unit <= 0) return -1;
            return AddLine(codePage, "PD", rotation, x, y, unit, eccLevel, data);
        }

        public int DrawDataMatrix(string data, int codePage, int rotation, int unit, int eccLevel, int x, int y)
        {
            if (string.IsNullOrEmpty(data) || !IsRotation(rotation) || unit <= 0) return -1;
            return AddLine(codePage, "DM", rotation, x, y, unit, eccLevel, data);
        }

        public int DrawGS1DataBar(string[] data, int model, int rotation, int unit, int x, int y)
        {
            if (data == null || data.Length == 0 || !IsRotation(rotation) || unit <= 0) return -1;
            return AddLine(65001, "GS", rotation, x, y, unit, model, string.Join("\t", data));
        }

        public int DrawBarCode(string data, int symbology, int rotation, int thin, int unit, int barHeight, int x, int y, int text)
        {
            if (string.IsNullOrEmpty(data) || !IsRotation(rotation) || thin <= 0 || unit <= 0 || barHeight <= 0) return -1;
            return AddLine(65001, "BC", rotation, x, y, symbology, thin, unit, barHeight, text, data);
        }

        /// <summary>
        /// Embeds the bitmap in the design: a header line, then one bit a pixel (1 = black), rows
        /// padded to whole bytes.
        /// </summary>
        public int DrawBitmap(Bitmap bitmap, int rotation, int x, int y, int width, int height, int resolution, int dataMode, int mode)
        {
            if (bitmap == null || !IsRotation(rotation) || resolution <= 0) return -1;
            byte[] image = Monochrome.Pack(bitmap);
            AddLine(65001, "BM", rotation, x, y, width, height, resolution, dataMode, mode, bitmap.Width, bitmap.Height, image.Length);
            Records.Add(image);
            return 0;
        }

        /// <summary>
        /// Refers to a bitmap stored on the printer under name.
        /// </summary>
        public int DrawNVBitmap(string name, int rotation, int scale, int x, int y)
        {
            if (string.IsNullOrEmpty(name) || !IsRotation(rotation) || scale <= 0) return -1;
            return AddLine(65001, "NV", rotation, x, y, scale, name);
        }

        private static bool IsRotation(int rotation)
        {
            return rotation >= 1 && rotation <= 4;
        }

        private int AddLine(int codePage, string code, params object[] fields)
        {
            string line = code + string.Join(",", fields) + "\r";
            Records.Add(Encoding.GetEncoding(codePage).GetBytes(line));
            return 0;
        }
    }

    internal static class Monochrome
    {
        public static byte[] Pack(Bitmap bitmap)
        {
            int stride = (bitmap.Width + 7) / 8;
            byte[] bits = new byte[stride * bitmap.Height];
            using (var copy = new Bitmap(bitmap.Width, bitmap.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (var g = Graphics.FromImage(copy))
                {
                    g.Clear(Color.White);
                    g.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);
                }
                var data = copy.LockBits(new Rectangle(0, 0, copy.Width, copy.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, copy.PixelFormat);
                byte[] argb = new byte[data.Stride * copy.Height];
                System.Runtime.InteropServices.Marshal.Copy(data.Scan0, argb, 0, argb.Length);
                copy.UnlockBits(data);
                for (int y = 0; y < copy.Height; y++)
                {
                    for (int x = 0; x < copy.Width; x++)
                    {
                        int i = y * data.Stride + x * 4;
                        if (argb[i] + argb[i + 1] + argb[i + 2] < 384)
                        {
                            bits[y * stride + x / 8] |= (byte)(0x80 >> (x % 8));
                        }
                    }
                }
            }
            return bits;
        }
    }
}
