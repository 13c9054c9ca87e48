using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace SimplePacking.Model.OperatorWorkplace.Services.Printer.LanguageTranslators
{
    /// <summary>
    /// Packs a label bitmap into rows of 1 bit per pixel, most significant bit first, a set bit
    /// for a dark pixel (a transparent pixel counts as white). Each row is padded to whole bytes.
    /// </summary>
    static class LabelBitmap
    {
        public static byte[][] ToRows(Bitmap label)
        {
            var bytesPerRow = (label.Width + 7) / 8;
            var rows = new byte[label.Height][];
            var data = label.LockBits(new Rectangle(0, 0, label.Width, label.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                var pixels = new int[label.Width];
                for (int y = 0; y < label.Height; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, pixels, 0, label.Width);
                    var row = new byte[bytesPerRow];
                    for (int x = 0; x < label.Width; x++)
                    {
                        var color = Color.FromArgb(pixels[x]);
                        if (color.A >= 128 && color.R * 299 + color.G * 587 + color.B * 114 < 128 * 1000)
                            row[x / 8] |= (byte)(0x80 >> (x % 8));
                    }
                    rows[y] = row;
                }
            }
            finally
            {
                label.UnlockBits(data);
            }
            return rows;
        }
    }
}
