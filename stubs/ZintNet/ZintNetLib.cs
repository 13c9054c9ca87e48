// Stand-in for the ZintNet barcode library: encodes through ZXing.Net where it writes the symbology, else draws a box with the data as text.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ZXing;
using ZXing.Common;
using ZXing.Datamatrix.Encoder;
using ZXing.QrCode.Internal;
using ZintNet.SymbologyRendering;

namespace ZintNet
{
    public class ZintNetLib
    {
        const string Code39Set = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

        BitMatrix m_matrix;     // null: the symbology is drawn by the stand-in box
        bool m_linear;          // one row of bars, drawn BarcodeHeight high
        string m_text;          // human readable text (or the box text of the stand-in)
        Symbology m_symbology;

        /// <summary>Module width in millimetres.</summary>
        public float ElementXDimension { get; set; } = 0.264f;
        public float Multiplier { get; set; } = 1f;
        public bool TextVisible { get; set; } = true;
        public Font Font { get; set; }
        /// <summary>Bar height of linear symbols in millimetres.</summary>
        public float BarcodeHeight { get; set; } = 15f;
        public EncodingMode EncodingMode { get; set; }
        /// <summary>
        /// Nothing here reads this property. The composite message is never encoded and is drawn
        /// only as a labelled box. ZintNet uses this mode to encode a CC-A, CC-B or CC-C component.
        /// </summary>
        public CompositeMode CompositeMode { get; set; }
        public string CompositeMessage { get; set; }
        /// <summary>
        /// The add-on is not encoded as bars here; SymbolLayout draws it as a box holding this
        /// text.
        /// </summary>
        public string SupplementMessage { get; set; }
        public bool ShowCheckDigit { get; set; }
        public bool OptionalCheckDigit { get; set; }
        /// <summary>QR version 1-40, 0 automatic.</summary>
        public int QRVersion { get; set; }
        public QRCodeEccLevel QRCodeEccLevel { get; set; }
        public int PDF417Columns { get; set; }
        public int PDF417ErrorLevel { get; set; } = -1;
        public int PDF417RowHeight { get; set; }
        /// <summary>0-3 compact 1-4 layers, 4-35 full range 1-32 layers.</summary>
        public int AztecSize { get; set; }
        /// <summary>1-4: 10, 23, 36, 50 % error correction.</summary>
        public int AztecErrorLevel { get; set; }
        public ITF14BearerStyle ITF14BearerStyle { get; set; }
        public DataMatrixSize DataMatrixSize { get; set; }
        /// <summary>
        /// Nothing here reads this flag, so it has no effect on the Data Matrix sizes the writer
        /// may choose.
        /// </summary>
        public bool DataMatrixRectExtn { get; set; }
        public bool DataMatrixSquare { get; set; }
        // Options of the symbologies drawn by the stand-in box.
        public MaxicodeMode MaxicodeMode { get; set; } = MaxicodeMode.Mode4;
        /// <summary>
        /// None of these options is read anywhere in this class, so none of them changes the
        /// output. ZintNet applies them when it encodes these symbologies.
        /// </summary>
        public int CodeOneSize { get; set; }
        public int ChannelCodeLevel { get; set; }
        public int DotCodeColumns { get; set; }
        public int DatabarExpandedSegments { get; set; }
        public int GridMatixVersion { get; set; }
        public int GridMatrixEccLevel { get; set; }
        public int HanXinVersion { get; set; }
        public int HanXinErrorLevel { get; set; }
        public int UltracodeErrorLevel { get; set; }
        public int UltracodeCompression { get; set; }

        public void CreateBarcode(Symbology symbology, string data)
        {
            m_matrix = null;
            m_linear = false;
            m_text = data;
            m_symbology = symbology;
            try
            {
                if (string.IsNullOrEmpty(data))
                    throw new ArgumentException("No input data.");
                Encode(symbology, data);
            }
            catch (Exception ex)
            {
                m_matrix = null;
                throw new ZintNetDLLException("Error creating " + symbology + " barcode.", ex);
            }
        }

        void Encode(Symbology symbology, string data)
        {
            var hints = new Dictionary<EncodeHintType, object> { { EncodeHintType.MARGIN, 0 } };
            string contents = data;
            BarcodeFormat format;
            switch (symbology)
            {
                case Symbology.Code39:
                case Symbology.LOGMARS:
                case Symbology.Code39Extended:
                    format = BarcodeFormat.CODE_39;
                    if (symbology != Symbology.Code39Extended)
                    {
                        char check = Mod43(data);
                        if (OptionalCheckDigit || symbology == Symbology.LOGMARS) contents += check;
                        if (ShowCheckDigit) m_text = contents;
                    }
                    break;
                case Symbology.Code93: format = BarcodeFormat.CODE_93; break;
                case Symbology.Code128: format = BarcodeFormat.CODE_128; break;
                case Symbology.EAN14: format = BarcodeFormat.CODE_128; contents = "[01]" + WithCheckDigit(data, 13); break;
                case Symbology.SSCC18: format = BarcodeFormat.CODE_128; contents = "[00]" + WithCheckDigit(data, 17); break;
                case Symbology.Interleaved2of5: format = BarcodeFormat.ITF; contents = data.Length % 2 == 1 ? "0" + data : data; break;
                case Symbology.ITF14:
                    format = BarcodeFormat.ITF;
                    contents = m_text = WithCheckDigit(data, 13);
                    if (ITF14BearerStyle == ITF14BearerStyle.Rectangle) hints[EncodeHintType.MARGIN] = 10;
                    break;
                case Symbology.Codabar: format = BarcodeFormat.CODABAR; break;
                case Symbology.MSIPlessey: format = BarcodeFormat.MSI; break;
                case Symbology.UKPlessey: format = BarcodeFormat.PLESSEY; break;
                case Symbology.EAN13:
                case Symbology.EAN8:
                case Symbology.UPCA:
                    format = symbology == Symbology.EAN13 ? BarcodeFormat.EAN_13 : symbology == Symbology.EAN8 ? BarcodeFormat.EAN_8 : BarcodeFormat.UPC_A;
                    int length = symbology == Symbology.EAN13 ? 12 : symbology == Symbology.EAN8 ? 7 : 11;
                    if (data.Length == length && data.All(char.IsDigit)) m_text = WithCheckDigit(data, length); // the text shows the check digit the writer adds
                    break;
                case Symbology.UPCE: format = BarcodeFormat.UPC_E; break;
                case Symbology.DataMatrix:
                    format = BarcodeFormat.DATA_MATRIX;
                    if (DataMatrixSquare) hints[EncodeHintType.DATA_MATRIX_SHAPE] = SymbolShapeHint.FORCE_SQUARE;
                    var size = Regex.Match(DataMatrixSize.ToString(), @"DM(\d+)X(\d+)");
                    if (size.Success)
                        hints[EncodeHintType.MIN_SIZE] = hints[EncodeHintType.MAX_SIZE] = new Dimension(int.Parse(size.Groups[2].Value), int.Parse(size.Groups[1].Value));
                    break;
                case Symbology.QRCode:
                case Symbology.UPNQR:
                    format = BarcodeFormat.QR_CODE;
                    hints[EncodeHintType.ERROR_CORRECTION] = new[] { ErrorCorrectionLevel.L, ErrorCorrectionLevel.M, ErrorCorrectionLevel.Q, ErrorCorrectionLevel.H }[(int)QRCodeEccLevel];
                    if (QRVersion > 0) hints[EncodeHintType.QR_VERSION] = QRVersion;
                    if (symbology == Symbology.UPNQR)
                    {
                        hints[EncodeHintType.CHARACTER_SET] = "ISO-8859-2";
                        hints[EncodeHintType.ERROR_CORRECTION] = ErrorCorrectionLevel.M;
                        hints[EncodeHintType.QR_VERSION] = 15;
                    }
                    break;
                case Symbology.Aztec:
                    format = BarcodeFormat.AZTEC;
                    hints[EncodeHintType.AZTEC_LAYERS] = AztecSize < 4 ? -(AztecSize + 1) : AztecSize - 3;
                    if (AztecErrorLevel >= 1 && AztecErrorLevel <= 4)
                        hints[EncodeHintType.ERROR_CORRECTION] = new[] { 10, 23, 36, 50 }[AztecErrorLevel - 1];
                    break;
                case Symbology.PDF417:
                case Symbology.PDF417Truncated:
                    format = BarcodeFormat.PDF_417;
                    hints[EncodeHintType.PDF417_COMPACT] = symbology == Symbology.PDF417Truncated;
                    if (PDF417Columns > 0) hints[EncodeHintType.PDF417_DIMENSIONS] = new ZXing.PDF417.Internal.Dimensions(PDF417Columns, PDF417Columns, 3, 90);
                    if (PDF417ErrorLevel >= 0 && PDF417ErrorLevel <= 8) hints[EncodeHintType.ERROR_CORRECTION] = PDF417ErrorLevel;
                    if (PDF417RowHeight >= 1 && PDF417RowHeight <= 4) hints[EncodeHintType.PDF417_ASPECT_RATIO] = PDF417RowHeight;
                    break;
                default:
                    // These symbologies get no matrix and no data check. CreateBarcode therefore
                    // succeeds for any non-empty data, and the box shows that data as text.
                    // ZintNet encodes these symbologies and throws for data they cannot hold.
                    return; // drawn by the stand-in box
            }

            if (EncodingMode == EncodingMode.GS1 || symbology == Symbology.EAN14 || symbology == Symbology.SSCC18)
            {
                m_text = contents.Replace('[', '(').Replace(']', ')');
                contents = Gs1ElementString(contents, format == BarcodeFormat.CODE_128 ? '\u00f1' : '\u001d');
                hints[EncodeHintType.GS1_FORMAT] = true;
                hints[EncodeHintType.DATA_MATRIX_COMPACT] = true; // the Data Matrix writer honours GS1 in its compact encoder only
            }
            else if (format == BarcodeFormat.DATA_MATRIX && contents.Length > 1 && contents[0] == '\u00E8')
            {
                // A leading character 232 is FNC1 (as GS1BARCODE gives it): a GS1 Data Matrix whose GS characters are FNC1 too.
                contents = m_text = contents.Substring(1);
                hints[EncodeHintType.GS1_FORMAT] = true;
                hints[EncodeHintType.DATA_MATRIX_COMPACT] = true;
            }
            else if (EncodingMode == EncodingMode.HIBC)
            {
                contents = "+" + contents.ToUpperInvariant();
                contents = m_text = contents + Mod43(contents);
            }

            var writer = new MultiFormatWriter();
            try
            {
                m_matrix = writer.encode(contents, format, 0, 0, hints);
            }
            catch (WriterException) when (format == BarcodeFormat.QR_CODE && symbology == Symbology.QRCode && QRVersion > 0)
            {
                // Data larger than the chosen version takes the smallest version that holds it.
                hints.Remove(EncodeHintType.QR_VERSION);
                m_matrix = writer.encode(contents, format, 0, 0, hints);
            }
            // The PDF417 writer turns a symbol taller than wide; asked for a tall image it keeps it upright.
            if (format == BarcodeFormat.PDF_417 && m_matrix.Width > 8 && m_matrix[8, 0])
                m_matrix = writer.encode(contents, format, 0, 1, hints);
            m_linear = m_matrix.Height == 1;
        }

        public Size SymbolSize(Graphics graphics)
        {
            var layout = new SymbolLayout(this, graphics);
            return new Size((int)Math.Ceiling(layout.Width), (int)Math.Ceiling(layout.Height));
        }

        public void DrawBarcode(Graphics graphics, PointF position)
        {
            new SymbolLayout(this, graphics).Draw(graphics, position);
        }

        internal BitMatrix Matrix => m_matrix;
        internal bool Linear => m_linear;
        internal string Text => m_text;
        internal ITF14BearerStyle Bearers => m_symbology == Symbology.ITF14 ? ITF14BearerStyle : ITF14BearerStyle.None;

        /// <summary>Code 39 modulo 43 check character; data outside the Code 39 set is refused.</summary>
        static char Mod43(string data)
        {
            int sum = 0;
            foreach (char c in data)
            {
                int i = Code39Set.IndexOf(c);
                if (i < 0) throw new ArgumentException("Invalid character '" + c + "' in data.");
                sum += i;
            }
            return Code39Set[sum % 43];
        }

        /// <summary>Pads digits to the given length and appends the GS1 modulo 10 check digit.</summary>
        static string WithCheckDigit(string data, int length)
        {
            if (data.Length > length || !data.All(char.IsDigit))
                throw new ArgumentException("Input must be at most " + length + " digits.");
            data = data.PadLeft(length, '0');
            int sum = 0;
            for (int i = 0; i < length; i++)
                sum += (data[length - 1 - i] - '0') * (i % 2 == 0 ? 3 : 1);
            return data + (char)('0' + (10 - sum % 10) % 10);
        }

        /// <summary>
        /// "[AI]data[AI]data..." to the GS1 element string: AIs and data joined, a separator after each
        /// element of variable length that is not the last.
        /// </summary>
        static string Gs1ElementString(string data, char separator)
        {
            var elements = Regex.Matches(data, @"\[([^\[\]]*)\]([^\[\]]*)");
            if (elements.Count == 0 || elements.Cast<Match>().Sum(m => m.Length) != data.Length)
                throw new ArgumentException("GS1 data must be given as [AI]data.");
            var result = new StringBuilder();
            for (int i = 0; i < elements.Count; i++)
            {
                string ai = elements[i].Groups[1].Value, value = elements[i].Groups[2].Value;
                if (!Regex.IsMatch(ai, @"^\d{2,4}$")) throw new ArgumentException("Invalid AI [" + ai + "].");
                if (value.Length == 0) throw new ArgumentException("Empty data field for AI " + ai + ".");
                int fixedLength = PredefinedLength(ai.Substring(0, 2));
                if (fixedLength > 0 && (ai.Length + value.Length != fixedLength || !value.All(char.IsDigit)))
                    throw new ArgumentException("Invalid data length or content for AI " + ai + ".");
                result.Append(ai).Append(value);
                if (fixedLength == 0 && i < elements.Count - 1) result.Append(separator);
            }
            return result.ToString();
        }

        /// <summary>Length of AI and data for the AIs of predefined length (GS1 General Specifications), else 0.</summary>
        static int PredefinedLength(string prefix)
        {
            switch (prefix)
            {
                case "00": return 20;
                case "01": case "02": case "03": case "41": return 16;
                case "04": return 18;
                case "11": case "12": case "13": case "14": case "15": case "16": case "17": case "18": case "19": return 8;
                case "20": return 4;
                case "31": case "32": case "33": case "34": case "35": case "36": return 10;
                default: return 0;
            }
        }
    }
}
