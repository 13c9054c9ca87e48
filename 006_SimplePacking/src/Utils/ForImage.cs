/*
 * Converts a Bitmap to a 1-bit black-and-white copy through GDI. CopyToBpp describes a two-color
 * DIB and creates it, then selects the source and the DIB into two memory DCs built on the screen
 * DC. It copies the pixels with BitBlt, wraps the DIB as a new Bitmap and then frees every GDI
 * handle it created.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace SimplePacking.Utils
{
    public static class ForImage
    {
        /// <summary>
        /// Managed mirror of the DIB header followed by a fixed 256-entry color table, passed by
        /// reference to CreateDIBSection.
        /// </summary>
        private struct Bitmapinfo
        {
            public uint biSize;
            public int biWidth, biHeight;
            public short biPlanes, biBitCount;
            public uint biCompression, biSizeImage;
            public int biXPelsPerMeter, biYPelsPerMeter;
            public uint biClrUsed, biClrImportant;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public uint[] cols;
        }

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hwnd);

        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);

        [DllImport("gdi32.dll")]
        private static extern int DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll")]
        private static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll")]
        private static extern int BitBlt(IntPtr hdcDst, int xDst, int yDst, int w, int h, IntPtr hdcSrc, int xSrc, int ySrc, int rop);

        //Creates a DIB (Device-Independent Bitmap) with minimum 1-bit color depth.

        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateDIBSection(IntPtr hdc, ref Bitmapinfo bmi, uint usage, out IntPtr bits, IntPtr hSection, uint dwOffset);

        private const int SRCCOPY = 0x00cc0020;
        private const uint DIB_RGB_COLORS = 0;
        private const uint BI_RGB = 0;

        /// <summary>
        /// Packs blue into bits 0–7, red into bits 8–15 and green into bits 16–23. For the black
        /// and white entries used here, the results are 0x000000 and 0xFFFFFF.
        /// </summary>
        private static uint makergb(int r, int g, int b)
        {
            return ((uint)((((b) & 0xFF) | (((r) & 0xFF) << 8) | (((g) & 0xFF) << 16))));
        }


        public static Bitmap CopyToBpp(Bitmap b)
        {
            int w = b.Width;
            int h = b.Height;
            IntPtr p;

            var hbmp = b.GetHbitmap();
            Bitmapinfo bmi = new Bitmapinfo();

            // 40 is the byte size of the eleven header fields before cols: nine 4-byte fields plus
            // two 2-byte fields.
            bmi.biSize = 40;
            bmi.biWidth = w;
            bmi.biHeight = h;
            bmi.biPlanes = 1;
            bmi.biBitCount = 1;
            bmi.biCompression = BI_RGB;
            // The width is rounded up to a multiple of 8 before dividing by 8 bits per byte: w =
            // 10 and h = 4 give 16 × 4 / 8 = 8 bytes.
            bmi.biSizeImage = (uint)(((w + 7) & 0xFFFFFFF8) * h / 8);
            bmi.biXPelsPerMeter = 1000000; //not really important
            bmi.biYPelsPerMeter = 1000000; //not really important
            // Only the first two palette entries are used, matching the one-bit depth.
            bmi.biClrUsed = 2;
            bmi.biClrImportant = 2;
            bmi.cols = new uint[256];
            bmi.cols[0] = makergb(0, 0, 0);
            bmi.cols[1] = makergb(255, 255, 255);

            var hbmpOut = CreateDIBSection(IntPtr.Zero, ref bmi, DIB_RGB_COLORS, out p, IntPtr.Zero, 0);

            IntPtr hdc = GetDC(IntPtr.Zero);
            var mDC = CreateCompatibleDC(hdc);
            SelectObject(mDC, hbmp);
            var destDC = CreateCompatibleDC(hdc);
            SelectObject(destDC, hbmpOut);
            // Copying into the 1-bit DIB reduces each source pixel to one of its two palette
            // colors.
            BitBlt(destDC, 0, 0, w, h, mDC, 0, 0, SRCCOPY);

            // The result Bitmap is created from hbmpOut, so it has to be made before that handle
            // is deleted below.
            Bitmap result = Image.FromHbitmap(hbmpOut);

            DeleteDC(mDC);
            DeleteDC(destDC);
            ReleaseDC(IntPtr.Zero, hdc);
            DeleteObject(hbmp);
            DeleteObject(hbmpOut);

            return result;
        }
    }
}
