using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using ZXing;
using ZXing.Common;

namespace HonestSign
{
    /// <summary>
    /// Чтение кодов маркировки из PDF файла с кодами ЧЗ: коды из текста страниц, а на страницах,
    /// где коды есть только картинками, коды DataMatrix из изображений.
    /// </summary>
    public static class CRPTReader
    {
        /// <summary>
        /// Код маркировки в тексте: 01 + GTIN (14 цифр) + 21 + серийный номер.
        /// </summary>
        private static readonly Regex m_identifierRegex = new Regex(@"^01\d{14}21\S+$");

        public static Task<IEnumerable<string>> ReadIdentifiersAsync(string filePath)
        {
            return Task.Run(() => ReadIdentifiers(filePath));
        }

        private static IEnumerable<string> ReadIdentifiers(string filePath)
        {
            var identifiers = new List<string>();

            using (var document = PdfDocument.Open(filePath))
            {
                foreach (var page in document.GetPages())
                {
                    var pageIdentifiers = page.GetWords().Select(x => x.Text).Where(x => m_identifierRegex.IsMatch(x)).ToList();

                    if (pageIdentifiers.Count == 0)
                    {
                        pageIdentifiers = page.GetImages().Select(ReadDataMatrix).Where(x => x != null).ToList();
                    }

                    identifiers.AddRange(pageIdentifiers);
                }
            }

            return identifiers.Distinct().ToList();
        }

        private static string ReadDataMatrix(IPdfImage image)
        {
            byte[] bytes;
            if (!image.TryGetPng(out bytes))
            {
                // JPEG и подобные форматы лежат в PDF как есть
                bytes = image.RawBytes.ToArray();
            }

            try
            {
                using (var bitmap = new Bitmap(new MemoryStream(bytes)))
                using (var framed = new Bitmap(bitmap.Width + 20, bitmap.Height + 20))
                {
                    // Белая рамка вокруг кода: изображения в PDF обычно обрезаны по краю кода
                    using (var graphics = Graphics.FromImage(framed))
                    {
                        graphics.Clear(Color.White);
                        graphics.DrawImage(bitmap, 10, 10, bitmap.Width, bitmap.Height);
                    }

                    var reader = new BarcodeReader
                    {
                        Options = new DecodingOptions { PossibleFormats = new[] { BarcodeFormat.DATA_MATRIX }, TryHarder = true }
                    };
                    return reader.Decode(framed)?.Text;
                }
            }
            catch (System.ArgumentException)
            {
                // Изображение не читается как картинка
                return null;
            }
        }
    }
}
