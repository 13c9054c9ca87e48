/*
 * Shared helpers for the label code: conversion between screen pixels and millimetres, barcode
 * measurement, BMP encoding with a rewritten resolution header, 1-bit conversion of bitmaps,
 * string round-trips for fonts and enums, a name-to-class factory for barcode labels and a
 * rewriter of raw GS1 data into bracketed form. The barcode labels call GetContraDelta for the
 * module width, GetSize to size their bitmap, and ImageToByteArray to store the drawing.
 * ImageToByteArray in turn falls back to GetDelta when an image carries no resolution. The class
 * keeps no mutable state: GetDelta and GetContraDelta read the screen's DPI on every call, and the
 * rest work only on their arguments.
 */
using DevExpress.Diagram.Core;
using DevExpress.XtraDiagram;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using ZintNet;

namespace Common.Labels
{
    public static class Utils
    {
        /// <summary>
        /// Managed layout of a Win32 BITMAPINFO: the header fields in their native order, followed
        /// by a 256-entry colour table. Pack = 1 rules out padding between fields, and the
        /// fixed-size array is marshalled inline.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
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

        /// <summary>
        /// Win32 values for CreateDIBSection and BitBlt: uncompressed pixel data, a colour table of
        /// RGB entries, and the copy-source raster operation.
        /// </summary>
        private const uint BiRgb = 0U;
        private const uint DibRgbColors = 0U;
        private const Int32 Srccopy = 0x00CC0020;

        /// <summary>
        /// Native GDI and user32 entry points. Each handle obtained from GetDC, CreateCompatibleDC
        /// or CreateDIBSection needs its matching ReleaseDC, DeleteDC or DeleteObject call, because
        /// the garbage collector does not free it.
        /// </summary>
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
        private static extern int BitBlt(IntPtr hdcDst, int xDst, int yDst, int w, int h, IntPtr hdcSrc, int xSrc, int ySrc, Int32 rop);

        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateDIBSection(IntPtr hdc, ref Bitmapinfo pbmi, uint usage, out IntPtr bits, IntPtr hSection, uint dwOffset);

        /// <summary>
        /// Packs blue into bits 0-7, red into bits 8-15 and green into bits 16-23, each masked to
        /// 0-255. For example, r=1, g=2, b=3 gives 3 + 256 + 131072 = 131331, and a component of
        /// 300 masks to 44.
        /// </summary>
        private static uint Makergb(int r, int g, int b)
        {
            return (uint)((b & 255) | ((r & 255) << 8) | ((g & 255) << 16));
        }

        /// <summary>
        /// Convert image to 1 bit per pixel format, because ZPL doesn't support 24 bit per pixel format.
        /// </summary>
        /// <param name="sourceBitmap"></param>
        /// <returns></returns>
        public static Bitmap ConvertImageToBitPerPixelFormat(Bitmap sourceBitmap)
        {
            int width = sourceBitmap.Width;
            int height = sourceBitmap.Height;
            // Each pixel takes the nearer of the two palette colours, black (0) or white (1), as the
            // copy into a 1-bit bitmap does; this is done with managed code, since GDI calls are not
            // available everywhere.
            Bitmap destinationBitmap = new Bitmap(width, height, PixelFormat.Format1bppIndexed);
            // Locking the whole bitmap write-only gives direct access to its packed rows; the
            // UnlockBits call below commits what was written.
            BitmapData data = destinationBitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format1bppIndexed);
            // One scratch row of Stride bytes, which is the packed row width rounded up to a
            // multiple of 4. For example, 33 pixels need 5 bytes, giving a stride of 8.
            byte[] row = new byte[data.Stride];
            for (int y = 0; y < height; y++)
            {
                // Cleared for every row, so each pixel starts black and the padding bytes past the
                // last pixel are written as zero.
                Array.Clear(row, 0, row.Length);
                for (int x = 0; x < width; x++)
                {
                    // Pixels are read one at a time; alpha is ignored, so only the three colour
                    // channels decide.
                    Color c = sourceBitmap.GetPixel(x, y);
                    // 382 is half of 765, the largest possible sum, rounded down: (128,128,127)
                    // sums to 383 and turns white, while (127,127,128) sums to 382 and stays
                    // black. The bit for x sits in byte x >> 3, most significant bit first, so x =
                    // 10 sets 0x20 in byte 1.
                    if (c.R + c.G + c.B > 382)
                        row[x >> 3] |= (byte)(0x80 >> (x & 7));
                }
                // Copies the full stride to the row's start, Scan0 plus y strides, so each
                // scanline is written exactly once.
                Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
            }
            destinationBitmap.UnlockBits(data);

            // The caller owns the returned bitmap and is responsible for disposing it;
            // sourceBitmap is left unchanged.
            return destinationBitmap;
        }

        [TypeConverter(typeof(EnumConverter))]
        public static class EnumSerializationHelper
        {
            /// <summary>
            /// Parses case-insensitively by name. Comma-joined flag names such as "Bold, Italic",
            /// the form Enum.ToString gives for combined FontStyle flags, are accepted too. An
            /// unknown name throws ArgumentException and a null value throws ArgumentNullException.
            /// </summary>
            public static T FromString<T>(String value)
            {
                return (T)Enum.Parse(typeof(T), value, true);
            }
        }

        [TypeConverter(typeof(FontConverter))]
        public static class FontSerializationHelper
        {
            /// <summary>
            /// Reverses ToString below by splitting on every colon into family, size, style, unit,
            /// GDI character set and vertical flag, e.g. "Arial:10:Bold:Point:1:False". Fewer than
            /// six parts throw IndexOutOfRangeException, and the family name must contain no colon.
            /// Size is parsed with the current culture, as ToString writes it, so a string
            /// round-trips only under the same culture.
            /// </summary>
            public static Font FromString(String value)
            {
                var t = value.Split(':');
                return new Font(t[0], float.Parse(t[1]), EnumSerializationHelper.FromString<FontStyle>(t[2]), EnumSerializationHelper.FromString<GraphicsUnit>(t[3]), byte.Parse(t[4]), bool.Parse(t[5]));
            }

            public static String ToString(Font font)
            {
                // Style and Unit are written as enum names, which FromString parses back, and
                // GdiVerticalFont is written as True or False, which bool.Parse reads back.
                return (font.FontFamily.Name + ":" + font.Size + ":" + font.Style + ":" + font.Unit + ":" + font.GdiCharSet + ":" + font.GdiVerticalFont);
            }
        }

        /// <summary>
        /// A null value yields null, and any value that is not a byte[] throws
        /// InvalidCastException. The stream is not disposed, because Image.FromStream needs it open
        /// for the image's whole lifetime.
        /// </summary>
        public static Image ImageFromByteArray(object sourceImage)
        {
            if (sourceImage == null)
                return null;
            var imageData = (byte[])sourceImage;
            var ms = new MemoryStream(imageData);
            return Image.FromStream(ms);
        }

        /// <summary>
        /// Extension method that encodes image in imageFormat and returns the bytes; for BMP it
        /// then overwrites the resolution fields in the encoded header.
        /// </summary>
        public static byte[] ImageToByteArray(this Image image, System.Drawing.Imaging.ImageFormat imageFormat)
        {
            using (var ms = new MemoryStream())
            {
                image.Save(ms, imageFormat);
                var bytes = ms.ToArray();
                // The resolution goes into the BMP header (pixels per metre), which Mono's encoder
                // always fills with 96 dpi.
                if (imageFormat.Guid == ImageFormat.Bmp.Guid && bytes.Length >= 46)
                {
                    // A new bitmap has no resolution under Mono (the screen's under Windows).
                    var resolution = image.HorizontalResolution > 0 ? new SizeF(image.HorizontalResolution, image.VerticalResolution) : new SizeF(GetDelta().Width * 25.4f, GetDelta().Height * 25.4f);
                    // Offsets 38 and 42 are biXPelsPerMeter and biYPelsPerMeter: the 14-byte file
                    // header plus 24 and 28 bytes into the info header. The Length >= 46 check
                    // ensures the second four-byte field fits. Dividing dots per inch by 0.0254
                    // gives pixels per metre: 300 dpi gives 11811.02, stored as 11811. GetDelta
                    // times 25.4 turns dots per millimetre back into screen dpi.
                    BitConverter.GetBytes((int)Math.Round(resolution.Width / 0.0254)).CopyTo(bytes, 38);
                    BitConverter.GetBytes((int)Math.Round(resolution.Height / 0.0254)).CopyTo(bytes, 42);
                }
                return bytes;
            }
        }

        /// <summary>
        /// Measures the symbol held by barcode, using a throwaway 1x1 bitmap only as a Graphics
        /// whose resolution is dpi; with dpi null, the bitmap keeps its default resolution. The
        /// labels call this after CreateBarcode and then draw on a bitmap of the returned size, set
        /// to the same dpi.
        /// </summary>
        public static Size GetSize(ZintNetLib barcode, Int32? dpi)
        {
            using (var bitmap = new Bitmap(1, 1))
            {
                if (dpi != null)
                    bitmap.SetResolution((float)dpi, (float)dpi);
                using (var gr = Graphics.FromImage(bitmap))
                {
                    return barcode.SymbolSize(gr);
                }
            }
        }

        /// <summary>
        /// Collects the shapes of six DevExpress stencils into one new list, in the order listed
        /// here. Duplicates across stencils are kept, and each call builds the list afresh.
        /// </summary>
        public static List<ShapeDescription> ShapeDescriptions()
        {
            List<ShapeDescription> shapeDescriptions = new List<ShapeDescription>();
            foreach (ShapeDescription shape in BasicShapes.Stencil.Shapes) { shapeDescriptions.Add(shape); }
            foreach (ShapeDescription shape in ArrowShapes.Stencil.Shapes) { shapeDescriptions.Add(shape); }
            foreach (ShapeDescription shape in DecorativeShapes.Stencil.Shapes) { shapeDescriptions.Add(shape); }
            foreach (ShapeDescription shape in SDLDiagramShapes.Stencil.Shapes) { shapeDescriptions.Add(shape); }
            foreach (ShapeDescription shape in BasicFlowchartShapes.Stencil.Shapes) { shapeDescriptions.Add(shape); }
            foreach (ShapeDescription shape in SoftwareIcons.Stencil.Shapes) { shapeDescriptions.Add(shape); }
            return shapeDescriptions;
        }

        /// <summary>
        /// Maps a symbology name to a new label instance. Matching is exact and case-sensitive, and
        /// any unlisted name, including null, falls through to the initial null. Each call returns
        /// a fresh object.
        /// </summary>
        public static BarcodeLabel GetBarcodeLabel(string barcodeType)
        {
            BarcodeLabel barcode = null;

            switch (barcodeType)
            {
                case "CodeOne":
                    barcode = new BarcodeLabels.CodeOneBarcodeLabel();
                    break;
                case "Code39":
                    barcode = new BarcodeLabels.Code39BarcodeLabel();
                    break;
                case "Code39Extended":
                    barcode = new BarcodeLabels.Code39ExtendedBarcodeLabel();
                    break;
                case "LOGMARS":
                    barcode = new BarcodeLabels.LOGMARSBarcodeLabel();
                    break;
                case "Code32":
                    barcode = new BarcodeLabels.Code32BarcodeLabel();
                    break;
                case "PharmaZentralNummer":
                    barcode = new BarcodeLabels.PharmaZentralNummerBarcodeLabel();
                    break;
                case "Pharmacode":
                    barcode = new BarcodeLabels.PharmacodeBarcodeLabel();
                    break;
                case "Pharmacode2Track":
                    barcode = new BarcodeLabels.Pharmacode2TrackBarcodeLabel();
                    break;
                case "Code93":
                    barcode = new BarcodeLabels.Code93BarcodeLabel();
                    break;
                case "ChannelCode":
                    barcode = new BarcodeLabels.ChannelCodeBarcodeLabel();
                    break;
                case "Telepen":
                    barcode = new BarcodeLabels.TelepenBarcodeLabel();
                    break;
                case "TelepenNumeric":
                    barcode = new BarcodeLabels.TelepenNumericBarcodeLabel();
                    break;
                case "Code128":
                    barcode = new BarcodeLabels.Code128BarcodeLabel();
                    break;
                case "EAN14":
                    barcode = new BarcodeLabels.EAN14BarcodeLabel();
                    break;
                case "SSCC18":
                    barcode = new BarcodeLabels.SSCC18BarcodeLabel();
                    break;
                case "Standard2of5":
                    barcode = new BarcodeLabels.Standard2of5BarcodeLabel();
                    break;
                case "Interleaved2of5":
                    barcode = new BarcodeLabels.Interleaved2of5BarcodeLabel();
                    break;
                case "Matrix2of5":
                    barcode = new BarcodeLabels.Matrix2of5BarcodeLabel();
                    break;
                case "IATA2of5":
                    barcode = new BarcodeLabels.IATA2of5BarcodeLabel();
                    break;
                case "DataLogic2of5":
                    barcode = new BarcodeLabels.DataLogic2of5BarcodeLabel();
                    break;
                case "ITF14":
                    barcode = new BarcodeLabels.ITF14BarcodeLabel();
                    break;
                case "DeutschePostIdentCode":
                    barcode = new BarcodeLabels.DeutschePostIdentCodeBarcodeLabel();
                    break;
                case "DeutshePostLeitCode":
                    barcode = new BarcodeLabels.DeutshePostLeitCodeBarcodeLabel();
                    break;
                case "Codabar":
                    barcode = new BarcodeLabels.CodabarBarcodeLabel();
                    break;
                case "MSIPlessey":
                    barcode = new BarcodeLabels.MSIPlesseyBarcodeLabel();
                    break;
                case "UKPlessey":
                    barcode = new BarcodeLabels.UKPlesseyBarcodeLabel();
                    break;
                case "Code11":
                    barcode = new BarcodeLabels.Code11BarcodeLabel();
                    break;
                case "ISBN":
                    barcode = new BarcodeLabels.ISBNBarcodeLabel();
                    break;
                case "EAN13":
                    barcode = new BarcodeLabels.EAN13BarcodeLabel();
                    break;
                case "EAN8":
                    barcode = new BarcodeLabels.EAN8BarcodeLabel();
                    break;
                case "UPCA":
                    barcode = new BarcodeLabels.UPCABarcodeLabel();
                    break;
                case "UPCE":
                    barcode = new BarcodeLabels.UPCEBarcodeLabel();
                    break;
                case "DatabarOmni":
                    barcode = new BarcodeLabels.DatabarOmniBarcodeLabel();
                    break;
                case "DatabarOmniStacked":
                    barcode = new BarcodeLabels.DatabarOmniStackedBarcodeLabel();
                    break;
                case "DatabarStacked":
                    barcode = new BarcodeLabels.DatabarStackedBarcodeLabel();
                    break;
                case "DatabarTruncated":
                    barcode = new BarcodeLabels.DatabarTruncatedBarcodeLabel();
                    break;
                case "DatabarLimited":
                    barcode = new BarcodeLabels.DatabarLimitedBarcodeLabel();
                    break;
                case "DatabarExpanded":
                    barcode = new BarcodeLabels.DatabarExpandedBarcodeLabel();
                    break;
                case "DatabarExpandedStacked":
                    barcode = new BarcodeLabels.DatabarExpandedStackedBarcodeLabel();
                    break;
                case "DataMatrix":
                    barcode = new BarcodeLabels.DataMatrixBarcodeLabel();
                    break;
                case "QRCode":
                    barcode = new BarcodeLabels.QRCodeBarcodeLabel();
                    break;
                case "MicroQRCode":
                    barcode = new BarcodeLabels.MicroQRCodeBarcodeLabel();
                    break;
                case "RectangularMicroQRCode":
                    barcode = new BarcodeLabels.RectangularMicroQRCodeBarcodeLabel();
                    break;
                case "UPNQR":
                    barcode = new BarcodeLabels.UPNQRBarcodeLabel();
                    break;
                case "Aztec":
                    barcode = new BarcodeLabels.AztecBarcodeLabel();
                    break;
                case "AztecRunes":
                    barcode = new BarcodeLabels.AztecRunesBarcodeLabel();
                    break;
                case "MaxiCode":
                    barcode = new BarcodeLabels.MaxiCodeBarcodeLabel();
                    break;
                case "PDF417":
                    barcode = new BarcodeLabels.PDF417BarcodeLabel();
                    break;
                case "PDF417Truncated":
                    barcode = new BarcodeLabels.PDF417TruncatedBarcodeLabel();
                    break;
                case "MicroPDF417":
                    barcode = new BarcodeLabels.MicroPDF417BarcodeLabel();
                    break;
                case "AusPostStandard":
                    barcode = new BarcodeLabels.AusPostStandardBarcodeLabel();
                    break;
                case "AusPostReplyPaid":
                    barcode = new BarcodeLabels.AusPostReplyPaidBarcodeLabel();
                    break;
                case "AusPostRedirect":
                    barcode = new BarcodeLabels.AusPostRedirectBarcodeLabel();
                    break;
                case "AusPostRouting":
                    barcode = new BarcodeLabels.AusPostRoutingBarcodeLabel();
                    break;
                case "USPS":
                    barcode = new BarcodeLabels.USPSBarcodeLabel();
                    break;
                case "PostNet":
                    barcode = new BarcodeLabels.PostNetBarcodeLabel();
                    break;
                case "Planet":
                    barcode = new BarcodeLabels.PlanetBarcodeLabel();
                    break;
                case "KoreaPost":
                    barcode = new BarcodeLabels.KoreaPostBarcodeLabel();
                    break;
                case "FIM":
                    barcode = new BarcodeLabels.FIMBarcodeLabel();
                    break;
                case "RoyalMail":
                    barcode = new BarcodeLabels.RoyalMailBarcodeLabel();
                    break;
                case "KixCode":
                    barcode = new BarcodeLabels.KixCodeBarcodeLabel();
                    break;
                case "DaftCode":
                    barcode = new BarcodeLabels.DaftCodeBarcodeLabel();
                    break;
                case "Flattermarken":
                    barcode = new BarcodeLabels.FlattermarkenBarcodeLabel();
                    break;
                case "JapanPost":
                    barcode = new BarcodeLabels.JapanPostBarcodeLabel();
                    break;
                case "CodablockF":
                    barcode = new BarcodeLabels.CodablockFBarcodeLabel();
                    break;
                case "Code16K":
                    barcode = new BarcodeLabels.Code16KBarcodeLabel();
                    break;
                case "DotCode":
                    barcode = new BarcodeLabels.DotCodeBarcodeLabel();
                    break;
                case "GridMatrix":
                    barcode = new BarcodeLabels.GridMatrixBarcodeLabel();
                    break;
                case "Code49":
                    barcode = new BarcodeLabels.Code49BarcodeLabel();
                    break;
                case "HanXin":
                    barcode = new BarcodeLabels.HanXinBarcodeLabel();
                    break;
                case "VINCode":
                    barcode = new BarcodeLabels.VINCodeBarcodeLabel();
                    break;
                case "RoyalMailMailmark":
                    barcode = new BarcodeLabels.RoyalMailMailmarkBarcodeLabel();
                    break;
                case "Ultracode":
                    barcode = new BarcodeLabels.UltracodeBarcodeLabel();
                    break;

            }
            return barcode;
        }

        /// <summary>
        /// Rewrites raw GS1 element data into bracketed form. In the raw data each identifier is
        /// followed by its data, and variable-length fields end at a GS character (code 29). For
        /// example, "0109501101530003" + "10ABC123" + GS + "17251231" becomes
        /// "[01]09501101530003[10]ABC123[17]251231".
        /// </summary>
        public static string ConvertBarcodeDataToGS1(string barcodeData)
        {
            // A leading GS causes both the first and the last character to be dropped. A
            // one-character input then throws ArgumentOutOfRangeException, and an empty input
            // throws IndexOutOfRangeException on the index.
            if (barcodeData[0] == 29)
            {
                barcodeData = barcodeData.Substring(1, barcodeData.Length - 2);
            }

            int i = 0;
            string aiStr = string.Empty;
            string dataStr = string.Empty;
            StringBuilder barcodeDataStrBld = new StringBuilder();

            while (i < barcodeData.Length)
            {
                // Each pass reads a two-character identifier at i and advances i past it and its
                // data, and the loop ends when i reaches the end. A lone trailing character, or a
                // fixed field cut short, makes Substring throw ArgumentOutOfRangeException.
                aiStr = barcodeData.Substring(i, 2);
                i += 2;
                switch (aiStr)
                {
                    // For fixed-length fields the identifier selects how many characters follow,
                    // and no GS is consumed after them. A GS after a fixed field therefore becomes
                    // the start of the next identifier and is rejected by the default case.
                    case "00":
                        dataStr = barcodeData.Substring(i, 18);
                        i += 18;
                        barcodeDataStrBld.Append("[" + aiStr + "]" + dataStr);
                        break;
                    case "01":
                    case "02":
                    case "03":
                        dataStr = barcodeData.Substring(i, 14);
                        i += 14;
                        barcodeDataStrBld.Append("[" + aiStr + "]" + dataStr);
                        break;
                    // Three-digit identifier: the third digit is appended to aiStr, so "410"
                    // followed by 13 characters gives "[410]" and those characters.
                    case "41":
                        aiStr += barcodeData.Substring(i, 1);
                        i += 1;
                        dataStr = barcodeData.Substring(i, 13);
                        i += 13;
                        barcodeDataStrBld.Append("[" + aiStr + "]" + dataStr);
                        break;
                    case "04":
                        dataStr = barcodeData.Substring(i, 16);
                        i += 16;
                        barcodeDataStrBld.Append("[" + aiStr + "]" + dataStr);
                        break;
                    case "11":
                    case "12":
                    case "13":
                    case "14":
                    case "15":
                    case "16":
                    case "17":
                    case "18":
                    case "19":
                        dataStr = barcodeData.Substring(i, 6);
                        i += 6;
                        barcodeDataStrBld.Append("[" + aiStr + "]" + dataStr);
                        break;
                    case "20":
                        dataStr = barcodeData.Substring(i, 2);
                        i += 2;
                        barcodeDataStrBld.Append("[" + aiStr + "]" + dataStr);
                        break;
                    // Four-digit identifiers: two more digits join aiStr before the six data
                    // characters, so "3103" + "001250" gives "[3103]001250".
                    case "31":
                    case "32":
                    case "33":
                    case "34":
                    case "35":
                    case "36":
                        aiStr += barcodeData.Substring(i, 2);
                        i += 2;
                        dataStr = barcodeData.Substring(i, 6);
                        i += 6;
                        barcodeDataStrBld.Append("[" + aiStr + "]" + dataStr);
                        break;
                    // Takes a third digit, then jumps to the variable-length case, so "400" +
                    // "PO42" + GS yields "[400]PO42".
                    case "40":
                        aiStr += barcodeData.Substring(i, 1);
                        i += 1;
                        goto case "10";
                    case "10":
                    case "21":
                    case "30":
                    case "37":
                    case "91":
                    case "92":
                    case "93":
                        // Variable-length fields collect characters up to the next GS or the end
                        // of the data. The GS is skipped by the i++ before break, because break
                        // leaves the for loop without running its increment.
                        dataStr = string.Empty;
                        for (; i < barcodeData.Length; i++)
                        {
                            if (barcodeData[i] != 29)
                            {
                                dataStr += barcodeData[i].ToString();
                            }
                            else
                            {
                                i++;
                                break;
                            }
                        }
                        barcodeDataStrBld.Append("[" + aiStr + "]" + dataStr);
                        break;
                    default:
                        // Any identifier not listed here stops the whole conversion with
                        // FormatException; no partial result is returned.
                        throw new FormatException("This identifier " + aiStr + " is not supported by the current version of the \"SimplePacking\" program.");
                }
            }
            return barcodeDataStrBld.ToString();
        }

        /// <summary>
        /// Screen pixels per millimetre, from the DPI of the whole-screen Graphics that
        /// FromHwnd(IntPtr.Zero) returns; 96 dpi gives 96 / 25.4 ≈ 3.78.
        /// </summary>
        public static SizeF GetDelta()
        {
            using (Graphics zero = Graphics.FromHwnd(IntPtr.Zero))
            {
                return new SizeF(zero.DpiX / 25.4F, zero.DpiY / 25.4F);
            }
        }

        /// <summary>
        /// The reciprocal of GetDelta, in millimetres per screen pixel: 96 dpi gives 25.4 / 96 ≈
        /// 0.265, the module width the barcode labels use.
        /// </summary>
        public static SizeF GetContraDelta()
        {
            using (Graphics zero = Graphics.FromHwnd(IntPtr.Zero))
            {
                return new SizeF(25.4F / zero.DpiX, 25.4F / zero.DpiY);
            }
        }
    }
}
