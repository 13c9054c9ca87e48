using System.Drawing;
using System.IO;

using Common.Labels.BarcodeLabels;

using Xunit;

namespace SimplePacking.Tests
{
    /// <summary>
    /// Barcode elements of 004 over the ZintNet stand-in (ZXing.Net): paths beyond those of CommonTests
    /// (QR, GS1-128, EAN bad data).
    /// </summary>
    public sealed class BarcodeTests
    {
        const char GS = (char)29;

        static ZXing.Result Decode(byte[] image)
        {
            using (var symbol = new Bitmap(new MemoryStream(image)))
            using (var page = new Bitmap(symbol.Width + 80, symbol.Height + 80))
            using (var graphics = Graphics.FromImage(page))
            {
                graphics.Clear(Color.White);
                graphics.DrawImageUnscaled(symbol, 40, 40);
                var reader = new ZXing.BarcodeReader { AutoRotate = false };
                reader.Options.TryHarder = true;
                return reader.Decode(page);
            }
        }

        const string MarkingCode = "0104601234567893215Ab!x" + "\u001d" + "91EE06" + "\u001d" + "92dGVzdA==";
        const string MarkingCodeFormula = "'0104601234567893215Ab!x' + CHAR(29) + '91EE06' + CHAR(29) + '92dGVzdA=='";

        static void AssertGs1DataMatrix(byte[] image)
        {
            var result = Decode(image);
            Assert.Equal(ZXing.BarcodeFormat.DATA_MATRIX, result.BarcodeFormat);
            // ]d2: FNC1 in first position, which the reader gives as a leading GS like each separating FNC1.
            Assert.Equal("]d2", result.ResultMetadata[ZXing.ResultMetadataType.SYMBOLOGY_IDENTIFIER]);
            Assert.Equal(GS + MarkingCode, result.Text);
        }

        [Fact]
        public void MarkingCodeWithItsFnc1CharacterGivesAGs1DataMatrix()
        {
            // As a marking code is printed: GS1BARCODE puts the FNC1 character (232) before the code, GS separates
            // the variable-length fields; the element stays in standard mode.
            var label = new DataMatrixBarcodeLabel { Formula = "GS1BARCODE(" + MarkingCodeFormula + ")" };

            label.Draw(203);

            AssertGs1DataMatrix(label.Image);
        }

        [Fact]
        public void Gs1ModeDataMatrixSeparatesItsVariableLengthFields()
        {
            var label = new DataMatrixBarcodeLabel { Formula = MarkingCodeFormula, EncodingMode = ZintNet.EncodingMode.GS1 };

            label.Draw(203);

            AssertGs1DataMatrix(label.Image);
        }

        [Fact]
        public void QrCodeOfTheDefaultSizeGrowsToHoldLongerData()
        {
            var label = new QRCodeBarcodeLabel { Formula = "'https://example.test/product/4601234567893?lot=A17'" };
            Assert.Equal(QRCodeSizes.Version1_21x21, label.QRCodeSize);

            label.Draw(203);

            Assert.Equal("https://example.test/product/4601234567893?lot=A17", Decode(label.Image).Text);
        }

        [Fact]
        public void Gs1DataWithThreeDigitIdentifiersKeepsTheirThirdDigitInTheBrackets()
        {
            Assert.Equal("[410]4601234567893", Common.Labels.Utils.ConvertBarcodeDataToGS1("4104601234567893"));
            Assert.Equal("[400]A123[01]04601234567893", Common.Labels.Utils.ConvertBarcodeDataToGS1("400A123" + GS + "0104601234567893"));
        }

        [Fact]
        public void DataTheLibraryRefusesGivesTheSampleWithoutItsFormulaQuotes()
        {
            // Cyrillic is outside Code 128's character sets.
            var label = new Code128BarcodeLabel { Formula = "'Привет'" };

            label.Draw(203);

            Assert.Equal("ABC-abc-1234", Decode(label.Image).Text);
        }

        [Fact]
        public void Gs1FieldOfWrongContentFailsWithTheLibraryError()
        {
            // The expiry date (17) must be six digits; the sample drawn instead is no GS1 data either, so the
            // library error reaches the editor, which shows its inner message.
            var label = new DataMatrixBarcodeLabel { Formula = "'0104601234567893' + '17ABCDEF'", EncodingMode = ZintNet.EncodingMode.GS1 };

            var error = Assert.Throws<ZintNet.ZintNetDLLException>(() => label.Draw(203));

            Assert.NotNull(error.InnerException);
        }
    }
}
