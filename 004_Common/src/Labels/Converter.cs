/*
 * Turns one stored label field into a DevExpress diagram item that can be drawn and printed,
 * picking the diagram class from the field's runtime type and, for barcodes, from its type string.
 * Every position and size is multiplied by a factor built from the project's Dpi setting and the
 * width or height returned by Utils.GetDelta(), so label coordinates become diagram coordinates.
 * The two private helpers serve the public method: MakeFont splits style words out of a stored
 * font name, and ConvertToAlignment maps the label's alignment to the printing alignment.
 * Unsupported barcode types, failed symbol loads and images without data give null, while an
 * unknown field type throws.
 */
using Melvania.Logs;
using Common.Label;
using Common.Labels;
using Common.Labels.BarcodeLabels;
using DevExpress.Diagram.Core;
using DevExpress.XtraDiagram;
using DevExpress.XtraPrinting;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using static Common.Label.LabelItem;

namespace Common.Labels
{
    /// <summary>
    /// Stateless set of static conversions; nothing is cached between calls, so each call
    /// recomputes its factors and fonts and reads symbol files again.
    /// </summary>
    public class Converter
    {
        /// <summary>
        /// Создает шарфт по названию и высоте
        /// </summary>
        /// <param name="fontName">Название(+ стиль)</param>
        /// <param name="height">Высота</param>
        private static Font MakeFont(string fontName, int height)
        {
            // Takes the names of all FontStyle members, such as Regular, Bold and Italic, so that
            // any of them written as a word in the stored name becomes a style flag.
            var styles = typeof(FontStyle).GetEnumNames();
            // Splitting on single spaces means a style is recognised only as a whole word with the
            // same letter case as the enum name, so "Bold" matches but "bold" or "Arial,Bold" do
            // not.
            var splitStyles = fontName.Split(' ');
            // Intersect gives each matching style name once, even if the stored name repeats it.
            // Example: "Arial Bold Italic" yields Bold and Italic.
            var intersections = styles.Intersect(splitStyles);
            // Starts from Regular, which has the value zero, so OR-ing in Regular leaves the style
            // unchanged and a name with no style words stays regular.
            var style = FontStyle.Regular;
            foreach (var s in intersections)
            {
                // Flags are combined, so "Arial Bold Italic" ends up as Bold | Italic.
                style |= (FontStyle)Enum.Parse(typeof(FontStyle), s);
                // Removes the style word from the name so only the family is left. Replace removes
                // every occurrence of that text anywhere in the string, not just the separate
                // word.
                fontName = fontName.Replace(s, string.Empty);
            }
            // Trim drops the spaces left at the ends after removal. Spaces inside the name stay,
            // so "Arial Bold Italic" becomes "Arial" while "Arial Bold Narrow" becomes "Arial
            // Narrow" with two spaces.
            fontName = fontName.Trim();
            // This Font constructor measures the size in points, so the label's height value is
            // used directly as a point size.
            var font = new Font(fontName, height, style);
            return font;
        }

        /// <summary>
        /// Конвертирует EnAlignment в DevExpress.XtraPrinting.TextAlignment
        /// </summary>
        /// <param name="alignment">Положение относительно этикетки</param>
        /// <returns>Выравнивание текста</returns>
        private static TextAlignment ConvertToAlignment(AlignmentEnum alignment)
        {
            // The label enum names horizontal position first (LeftTop), while TextAlignment names
            // vertical first (TopLeft). Each case pairs the same corner or edge despite the
            // swapped word order.
            switch (alignment)
            {
                case AlignmentEnum.LeftTop: return TextAlignment.TopLeft;
                case AlignmentEnum.CenterTop: return TextAlignment.TopCenter;
                case AlignmentEnum.RightTop: return TextAlignment.TopRight;
                case AlignmentEnum.LeftMiddle: return TextAlignment.MiddleLeft;
                case AlignmentEnum.CenterMiddle: return TextAlignment.MiddleCenter;
                case AlignmentEnum.RightMiddle: return TextAlignment.MiddleRight;
                case AlignmentEnum.LeftBottom: return TextAlignment.BottomLeft;
                case AlignmentEnum.CenterBottom: return TextAlignment.BottomCenter;
                case AlignmentEnum.RightBottom: return TextAlignment.BottomRight;
                // Any value not listed above falls back to top-left instead of throwing.
                default: return TextAlignment.TopLeft;
            }
        }

        /// <summary>
        /// Конвертирует поле этикетки в элемент диаграммы для печати
        /// </summary>
        /// <param name="labelItem">Поле этикетки</param>
        public static DiagramItem LabelItemToDiagramItem(LabelItem labelItem, Project project)
        {
            // Chooses the divisor for every coordinate below: 8 when the project's Dpi is exactly
            // 203, and 12 for any other value. Each scale factor is the delta width or height
            // divided by this number. Example: with Dpi 203 and a delta width of 4, a field at X =
            // 100 gets 100 * (4 / 8) = 50. The float cast makes the division fractional, so a
            // delta of 3 gives 0.375 rather than 0. A null project fails here before the field
            // type is checked.
            int dpi = project.ProjectSettings.Dpi == 203 ? 8 : 12;

            // Barcode fields are told apart by their Type string with exact, case-sensitive
            // comparison. Every branch copies the same common properties: formula, angle, scaled
            // X, Y and height, width multiplier, the text flag and the text font. No width is set,
            // because the multiplier carries the horizontal size.
            if (labelItem is BarcodeLabelItem barcodeLabelItem)
            {
                // The barcode text height is cast to int before MakeFont, so a fractional height
                // is cut down toward zero. For example, 9.7 becomes 9.
                if (barcodeLabelItem.Type == "CODE39")
                {
                    // Horizontal values use the delta width and vertical values use the delta
                    // height, so the two axes can scale differently. Height is vertical and uses
                    // the height factor.
                    var label = new Code39BarcodeLabel()
                    {
                        Formula = barcodeLabelItem.Formula,
                        Angle = barcodeLabelItem.Direction,
                        X = barcodeLabelItem.X * ((float)Utils.GetDelta().Width / dpi),
                        Y = barcodeLabelItem.Y * ((float)Utils.GetDelta().Height / dpi),
                        Height = barcodeLabelItem.Height * ((float)Utils.GetDelta().Height / dpi),
                        Multiplier = barcodeLabelItem.WidthEnlargement,
                        ShowText = barcodeLabelItem.Text.Enabled,
                        TextFont = MakeFont(barcodeLabelItem.Text.FontName, (int)barcodeLabelItem.Text.Height),
                        ZIndex = barcodeLabelItem.ZPosition
                    };
                    return label;
                }
                else if (barcodeLabelItem.Type == "CODE93")
                {
                    var label = new Code93BarcodeLabel()
                    {
                        Formula = barcodeLabelItem.Formula,
                        Angle = barcodeLabelItem.Direction,
                        X = barcodeLabelItem.X * ((float)Utils.GetDelta().Width / dpi),
                        Y = barcodeLabelItem.Y * ((float)Utils.GetDelta().Height / dpi),
                        Height = barcodeLabelItem.Height * ((float)Utils.GetDelta().Height / dpi),
                        Multiplier = barcodeLabelItem.WidthEnlargement,
                        ShowText = barcodeLabelItem.Text.Enabled,
                        TextFont = MakeFont(barcodeLabelItem.Text.FontName, (int)barcodeLabelItem.Text.Height),
                        ZIndex = barcodeLabelItem.ZPosition
                    };
                    return label;
                }
                else if (barcodeLabelItem.Type == "CODE128")
                {
                    // Plain CODE128 uses the Standard encoding mode. The EAN128 branch below uses
                    // the same class and differs only in encoding mode.
                    var label = new Code128BarcodeLabel()
                    {
                        Formula = barcodeLabelItem.Formula,
                        Angle = barcodeLabelItem.Direction,
                        X = barcodeLabelItem.X * ((float)Utils.GetDelta().Width / dpi),
                        Y = barcodeLabelItem.Y * ((float)Utils.GetDelta().Height / dpi),
                        Height = barcodeLabelItem.Height * ((float)Utils.GetDelta().Height / dpi),
                        Multiplier = barcodeLabelItem.WidthEnlargement,
                        ShowText = barcodeLabelItem.Text.Enabled,
                        TextFont = MakeFont(barcodeLabelItem.Text.FontName, (int)barcodeLabelItem.Text.Height),
                        ZIndex = barcodeLabelItem.ZPosition,
                        EncodingMode = ZintNet.EncodingMode.Standard
                    };
                    return label;
                }
                else if (barcodeLabelItem.Type == "EAN8")
                {
                    var label = new EAN8BarcodeLabel()
                    {
                        Formula = barcodeLabelItem.Formula,
                        Angle = barcodeLabelItem.Direction,
                        X = barcodeLabelItem.X * ((float)Utils.GetDelta().Width / dpi),
                        Y = barcodeLabelItem.Y * ((float)Utils.GetDelta().Height / dpi),
                        Height = barcodeLabelItem.Height * ((float)Utils.GetDelta().Height / dpi),
                        Multiplier = barcodeLabelItem.WidthEnlargement,
                        ShowText = barcodeLabelItem.Text.Enabled,
                        TextFont = MakeFont(barcodeLabelItem.Text.FontName, (int)barcodeLabelItem.Text.Height),
                        ZIndex = barcodeLabelItem.ZPosition
                    };
                    return label;
                }
                else if (barcodeLabelItem.Type == "EAN13")
                {
                    var label = new EAN13BarcodeLabel()
                    {
                        Formula = barcodeLabelItem.Formula,
                        Angle = barcodeLabelItem.Direction,
                        X = barcodeLabelItem.X * ((float)Utils.GetDelta().Width / dpi),
                        Y = barcodeLabelItem.Y * ((float)Utils.GetDelta().Height / dpi),
                        Height = barcodeLabelItem.Height * ((float)Utils.GetDelta().Height / dpi),
                        Multiplier = barcodeLabelItem.WidthEnlargement,
                        ShowText = barcodeLabelItem.Text.Enabled,
                        TextFont = MakeFont(barcodeLabelItem.Text.FontName, (int)barcodeLabelItem.Text.Height),
                        ZIndex = barcodeLabelItem.ZPosition
                    };
                    return label;
                }
                else if (barcodeLabelItem.Type == "EAN128")
                {
                    // EAN128 has no separate class here. It is a Code128 label switched to GS1
                    // encoding mode.
                    var label = new Code128BarcodeLabel()
                    {
                        Formula = barcodeLabelItem.Formula,
                        Angle = barcodeLabelItem.Direction,
                        X = barcodeLabelItem.X * ((float)Utils.GetDelta().Width / dpi),
                        Y = barcodeLabelItem.Y * ((float)Utils.GetDelta().Height / dpi),
                        Height = barcodeLabelItem.Height * ((float)Utils.GetDelta().Height / dpi),
                        Multiplier = barcodeLabelItem.WidthEnlargement,
                        ShowText = barcodeLabelItem.Text.Enabled,
                        TextFont = MakeFont(barcodeLabelItem.Text.FontName, (int)barcodeLabelItem.Text.Height),
                        EncodingMode = ZintNet.EncodingMode.GS1,
                        ZIndex = barcodeLabelItem.ZPosition
                    };
                    return label;
                }
                else if (barcodeLabelItem.Type == "INT2OF5C")
                {
                    // The INT2OF5C type string maps to the ITF14 label class.
                    var label = new ITF14BarcodeLabel()
                    {
                        Formula = barcodeLabelItem.Formula,
                        Angle = barcodeLabelItem.Direction,
                        X = barcodeLabelItem.X * ((float)Utils.GetDelta().Width / dpi),
                        Y = barcodeLabelItem.Y * ((float)Utils.GetDelta().Height / dpi),
                        Height = barcodeLabelItem.Height * ((float)Utils.GetDelta().Height / dpi),
                        ShowText = barcodeLabelItem.Text.Enabled,
                        TextFont = MakeFont(barcodeLabelItem.Text.FontName, (int)barcodeLabelItem.Text.Height),
                        ZIndex = barcodeLabelItem.ZPosition,
                        Multiplier = barcodeLabelItem.WidthEnlargement,
                    };
                    return label;
                }
                else if (barcodeLabelItem.Type == "UPCA")
                {
                    var label = new UPCABarcodeLabel()
                    {
                        Formula = barcodeLabelItem.Formula,
                        Angle = barcodeLabelItem.Direction,
                        X = barcodeLabelItem.X * ((float)Utils.GetDelta().Width / dpi),
                        Y = barcodeLabelItem.Y * ((float)Utils.GetDelta().Height / dpi),
                        Height = barcodeLabelItem.Height * ((float)Utils.GetDelta().Height / dpi),
                        ShowText = barcodeLabelItem.Text.Enabled,
                        TextFont = MakeFont(barcodeLabelItem.Text.FontName, (int)barcodeLabelItem.Text.Height),
                        ZIndex = barcodeLabelItem.ZPosition,
                        Multiplier = barcodeLabelItem.WidthEnlargement,
                    };
                    return label;
                }
                else if (barcodeLabelItem.Type == "UPCE")
                {
                    var label = new UPCEBarcodeLabel()
                    {
                        Formula = barcodeLabelItem.Formula,
                        Angle = barcodeLabelItem.Direction,
                        X = barcodeLabelItem.X * ((float)Utils.GetDelta().Width / dpi),
                        Y = barcodeLabelItem.Y * ((float)Utils.GetDelta().Height / dpi),
                        Height = barcodeLabelItem.Height * ((float)Utils.GetDelta().Height / dpi),
                        ShowText = barcodeLabelItem.Text.Enabled,
                        TextFont = MakeFont(barcodeLabelItem.Text.FontName, (int)barcodeLabelItem.Text.Height),
                        ZIndex = barcodeLabelItem.ZPosition,
                        Multiplier = barcodeLabelItem.WidthEnlargement,
                    };
                    return label;
                }
                else if (barcodeLabelItem.Type == "RSS14E")
                {
                    var label = new DatabarExpandedBarcodeLabel()
                    {
                        Formula = barcodeLabelItem.Formula,
                        Angle = barcodeLabelItem.Direction,
                        X = barcodeLabelItem.X * ((float)Utils.GetDelta().Width / dpi),
                        Y = barcodeLabelItem.Y * ((float)Utils.GetDelta().Height / dpi),
                        Height = barcodeLabelItem.Height * ((float)Utils.GetDelta().Height / dpi),
                        ShowText = barcodeLabelItem.Text.Enabled,
                        TextFont = MakeFont(barcodeLabelItem.Text.FontName, (int)barcodeLabelItem.Text.Height),
                        ZIndex = barcodeLabelItem.ZPosition,
                        Multiplier = barcodeLabelItem.WidthEnlargement,
                    };
                    return label;
                }
                else if (barcodeLabelItem.Type == "RSS14ES")
                {
                    // Only the stacked variant reads the advanced settings. SegmentsPerRow is cast
                    // straight to the segment enum, so the stored number must equal one of that
                    // enum's underlying values. Nothing here checks the range.
                    var label = new DatabarExpandedStackedBarcodeLabel()
                    {
                        Formula = barcodeLabelItem.Formula,
                        Angle = barcodeLabelItem.Direction,
                        X = barcodeLabelItem.X * ((float)Utils.GetDelta().Width / dpi),
                        Y = barcodeLabelItem.Y * ((float)Utils.GetDelta().Height / dpi),
                        Height = barcodeLabelItem.Height * ((float)Utils.GetDelta().Height / dpi),
                        ShowText = barcodeLabelItem.Text.Enabled,
                        TextFont = MakeFont(barcodeLabelItem.Text.FontName, (int)barcodeLabelItem.Text.Height),
                        ZIndex = barcodeLabelItem.ZPosition,
                        Multiplier = barcodeLabelItem.WidthEnlargement,
                        ExpandedStackedSegements = (ExpandedStackedSegements)(barcodeLabelItem.BarcodeAdvanced.SegmentsPerRow),
                    };
                   
                    return label;
                }
                else if (barcodeLabelItem.Type == "AZTEC")
                {
                    var label = new AztecBarcodeLabel()
                    {
                        Formula = barcodeLabelItem.Formula,
                        Angle = barcodeLabelItem.Direction,
                        X = barcodeLabelItem.X * ((float)Utils.GetDelta().Width / dpi),
                        Y = barcodeLabelItem.Y * ((float)Utils.GetDelta().Height / dpi),
                        Height = barcodeLabelItem.Height * ((float)Utils.GetDelta().Height / dpi),
                        ShowText = barcodeLabelItem.Text.Enabled,
                        TextFont = MakeFont(barcodeLabelItem.Text.FontName, (int)barcodeLabelItem.Text.Height),
                        ZIndex = barcodeLabelItem.ZPosition,
                        Multiplier = barcodeLabelItem.WidthEnlargement,
                    };
                    return label;
                }
                else if (barcodeLabelItem.Type == "DATAMATRIX")
                {
                    var label = new DataMatrixBarcodeLabel()
                    {
                        Formula = barcodeLabelItem.Formula,
                        Angle = barcodeLabelItem.Direction,
                        X = barcodeLabelItem.X * ((float)Utils.GetDelta().Width / dpi),
                        Y = barcodeLabelItem.Y * ((float)Utils.GetDelta().Height / dpi),
                        Height = barcodeLabelItem.Height * ((float)Utils.GetDelta().Height / dpi),
                        ShowText = barcodeLabelItem.Text.Enabled,
                        TextFont = MakeFont(barcodeLabelItem.Text.FontName, (int)barcodeLabelItem.Text.Height),
                        ZIndex = barcodeLabelItem.ZPosition,
                        Multiplier = barcodeLabelItem.WidthEnlargement,
                    };
                    return label;
                }
                else if (barcodeLabelItem.Type == "PDF417")
                {
                    var label = new PDF417BarcodeLabel()
                    {
                        Formula = barcodeLabelItem.Formula,
                        Angle = barcodeLabelItem.Direction,
                        X = barcodeLabelItem.X * ((float)Utils.GetDelta().Width / dpi),
                        Y = barcodeLabelItem.Y * ((float)Utils.GetDelta().Height / dpi),
                        Height = barcodeLabelItem.Height * ((float)Utils.GetDelta().Height / dpi),
                        ShowText = barcodeLabelItem.Text.Enabled,
                        TextFont = MakeFont(barcodeLabelItem.Text.FontName, (int)barcodeLabelItem.Text.Height),
                        ZIndex = barcodeLabelItem.ZPosition,
                        Multiplier = barcodeLabelItem.WidthEnlargement,
                    };
                    return label;
                }
                else if (barcodeLabelItem.Type == "QRCODE")
                {
                    var label = new QRCodeBarcodeLabel()
                    {
                        Formula = barcodeLabelItem.Formula,
                        Angle = barcodeLabelItem.Direction,
                        X = barcodeLabelItem.X * ((float)Utils.GetDelta().Width / dpi),
                        Y = barcodeLabelItem.Y * ((float)Utils.GetDelta().Height / dpi),
                        Height = barcodeLabelItem.Height * ((float)Utils.GetDelta().Height / dpi),
                        ShowText = barcodeLabelItem.Text.Enabled,
                        TextFont = MakeFont(barcodeLabelItem.Text.FontName, (int)barcodeLabelItem.Text.Height),
                        ZIndex = barcodeLabelItem.ZPosition,
                        Multiplier = barcodeLabelItem.WidthEnlargement,
                    };
                    return label;
                }
                // Any barcode type string not matched above, including a null Type, yields null
                // instead of an exception, so callers must handle a missing item.
                return null;
            }
            // Ellipses and rectangles both become ShapeLabel and differ only in the Shape value.
            // Width and height are scaled by their own axis factors, like X and Y.
            if (labelItem is EllipseLabelItem ellipseLabelItem)
            {
                // LineWidth is cast to int for the ellipse border, so a fractional width is cut
                // down toward zero. For example, 2.9 becomes 2.
                ShapeLabel label = new ShapeLabel()
                {
                    X = ellipseLabelItem.X * ((float)Utils.GetDelta().Width / dpi),
                    Y = ellipseLabelItem.Y * ((float)Utils.GetDelta().Height / dpi),
                    Width = ellipseLabelItem.Width * ((float)Utils.GetDelta().Width / dpi),
                    Height = ellipseLabelItem.Height * ((float)Utils.GetDelta().Height / dpi),
                    Angle = ellipseLabelItem.Direction,
                    BorderWidth = (int)ellipseLabelItem.LineWidth,
                    Shape = BasicShapes.Ellipse,
                    ZIndex = ellipseLabelItem.ZPosition
                };
                return label;
            }
            if (labelItem is ImageLabelItem imageLabelItem)
            {
                // An image field follows one of two paths. It is either a named SVG symbol loaded
                // from disk, or an embedded picture stored as Base64 in the field itself.
                if (imageLabelItem.IsSvgSymbol)
                {
                    // The lookup and the file read both happen inside this try block. A missing
                    // symbol, a bad path or a read error is logged and turns into a null item
                    // instead of stopping the conversion.
                    try
                    {
                        // The service is created on each call with the same fixed argument, and
                        // the field's ImageFileName is used as the symbol name to look up.
                        var imagePath = new SvgSymbolsService("SimplePacking").GetSvgSymbolFilePathByName(imageLabelItem.ImageFileName);

                        // The whole file is read into SymbolData when the item is built, so later
                        // drawing does not depend on the file.
                        var label = new SymbolLabel()
                        {
                            X = imageLabelItem.X * ((float)Utils.GetDelta().Width / dpi),
                            Y = imageLabelItem.Y * ((float)Utils.GetDelta().Height / dpi),
                            Width = imageLabelItem.Width * ((float)Utils.GetDelta().Width / dpi),
                            Height = imageLabelItem.Height * ((float)Utils.GetDelta().Height / dpi),
                            Angle = imageLabelItem.Direction,
                            SymbolData = File.ReadAllBytes(imagePath),
                            ZIndex = imageLabelItem.ZPosition,
                        };
                        return label;
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged with no rethrow, so a caller sees only the null
                        // result.
                        Logger.Error(ex);
                        return null;
                    }
                }
                // A null or empty Base64 string gives null, so an image field with no picture
                // produces no diagram item.
                if (string.IsNullOrEmpty(imageLabelItem.ImageBase64))
                {
                    return null;
                }
                else
                {
                    // Convert.FromBase64String sits outside any try block. Malformed Base64 throws
                    // a FormatException that reaches the caller instead of giving null.
                    var label = new ImageLabel()
                    {
                        X = imageLabelItem.X * ((float)Utils.GetDelta().Width / dpi),
                        Y = imageLabelItem.Y * ((float)Utils.GetDelta().Height / dpi),
                        Width = imageLabelItem.Width * ((float)Utils.GetDelta().Width / dpi),
                        Height = imageLabelItem.Height * ((float)Utils.GetDelta().Height / dpi),
                        Angle = imageLabelItem.Direction,
                        ZIndex = imageLabelItem.ZPosition,
                        Image = Convert.FromBase64String(imageLabelItem.ImageBase64)
                    };
                    return label;
                }
            }
            else if (labelItem is LineLabelItem lineLabelItem)
            {
                // Lines are drawn as a fixed SVG symbol stretched to the line's extent, not as a
                // shape. As with image symbols, any lookup or read failure is logged and gives
                // null.
                try
                {
                    // The symbol name is fixed and does not come from the field.
                    var imagePath = new SvgSymbolsService("SimplePacking").GetSvgSymbolFilePathByName("ms89");

                    // The item is anchored at (X1, Y1), and its width is the horizontal distance
                    // between X1 and X, regardless of which is larger. Example: X = 10 and X1 = 50
                    // give a width of 40 times the width factor. The line's thickness becomes the
                    // height, and any slope comes only from Angle.
                    var label = new SymbolLabel()
                    {
                        X = lineLabelItem.X1 * ((float)Utils.GetDelta().Width / dpi),
                        Y = lineLabelItem.Y1 * ((float)Utils.GetDelta().Height / dpi),
                        Width = Math.Abs(lineLabelItem.X1 - lineLabelItem.X) * ((float)Utils.GetDelta().Width / dpi),
                        Height = lineLabelItem.LineWidth * ((float)Utils.GetDelta().Height / dpi),
                        Angle = lineLabelItem.Direction,
                        SymbolData = File.ReadAllBytes(imagePath),
                        ZIndex = lineLabelItem.ZPosition,
                    };
                    return label;
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    return null;
                }
            }
            else if (labelItem is RectangleLabelItem rectangleLabelItem)
            {
                // Unlike the ellipse branch, LineWidth is assigned without a cast.
                var label = new ShapeLabel()
                {
                    X = rectangleLabelItem.X * ((float)Utils.GetDelta().Width / dpi),
                    Y = rectangleLabelItem.Y * ((float)Utils.GetDelta().Height / dpi),
                    Width = rectangleLabelItem.Width * ((float)Utils.GetDelta().Width / dpi),
                    Height = rectangleLabelItem.Height * ((float)Utils.GetDelta().Height / dpi),
                    Angle = rectangleLabelItem.Direction,
                    BorderWidth = rectangleLabelItem.LineWidth,
                    Shape = BasicShapes.Rectangle,
                    ZIndex = rectangleLabelItem.ZPosition
                };
                return label;
            }
            else if (labelItem is TextBoxLabelItem textBoxLabelItem)
            {
                // The box size comes from BoxWidth and BoxHeight, while the field's Height is used
                // only as the font point size. The border uses BoxLineWidth. This is the only
                // branch that sets Alignment.
                TextBoxLabel label = new TextBoxLabel
                {
                    X = textBoxLabelItem.X * ((float)Utils.GetDelta().Width / dpi),
                    Y = textBoxLabelItem.Y * ((float)Utils.GetDelta().Height / dpi),
                    Formula = textBoxLabelItem.Formula,
                    Width = textBoxLabelItem.BoxWidth * ((float)Utils.GetDelta().Width / dpi),
                    Height = textBoxLabelItem.BoxHeight * ((float)Utils.GetDelta().Height / dpi),
                    Angle = textBoxLabelItem.Direction,
                    BorderWidth = textBoxLabelItem.BoxLineWidth,
                    Font = MakeFont(textBoxLabelItem.FontName, textBoxLabelItem.Height),
                    Alignment = ConvertToAlignment(textBoxLabelItem.Alignment),
                    ZIndex = textBoxLabelItem.ZPosition
                };
                return label;
            }
            // Reached for any LabelItem subtype not handled above, and also for a null labelItem,
            // because every "is" test is false for null. An unsupported field type therefore
            // throws, while an unsupported barcode type or a failed image returns null.
            throw new Exception("Неверный тип поля этикетки");
        }
    }
}
