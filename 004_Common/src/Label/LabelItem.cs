using System.Xml.Linq;

namespace Common.Label
{
    /// <summary>
    /// A field of a first-format label. Positions and sizes are in printer dots; Direction is the angle in degrees
    /// and ZPosition the drawing order.
    /// </summary>
    public abstract class LabelItem
    {
        /// <summary>
        /// Where text sits in its box.
        /// </summary>
        public enum AlignmentEnum
        {
            LeftTop,
            CenterTop,
            RightTop,
            LeftMiddle,
            CenterMiddle,
            RightMiddle,
            LeftBottom,
            CenterBottom,
            RightBottom
        }

        public int X { get; set; }

        public int Y { get; set; }

        public int Direction { get; set; }

        public int ZPosition { get; set; }

        /// <summary>
        /// The field for an element name of the stored label, or null for a name that is no field.
        /// </summary>
        public static LabelItem Create(string elementName)
        {
            switch (elementName)
            {
                case "BarcodeLabelItem": return new BarcodeLabelItem();
                case "EllipseLabelItem": return new EllipseLabelItem();
                case "ImageLabelItem": return new ImageLabelItem();
                case "LineLabelItem": return new LineLabelItem();
                case "RectangleLabelItem": return new RectangleLabelItem();
                case "TextBoxLabelItem": return new TextBoxLabelItem();
                default: return null;
            }
        }

        public virtual void Deserialize(XElement element)
        {
            XmlSerializerHelper.DeserializeProperties(this, element);
        }
    }

    /// <summary>
    /// A field whose content is the result of a formula.
    /// </summary>
    public abstract class DynamicLabelItem : LabelItem
    {
        public string Formula { get; set; }

        public object Value
        {
            get
            {
                var expression = new NCalc.Expression(Formula ?? string.Empty);
                expression.EvaluateFunction += Common.Formula.Functions.EvaluateFunction;
                return expression.Evaluate();
            }
        }
    }

    /// <summary>
    /// A formula field with settings of its own (barcodes).
    /// </summary>
    public abstract class DynamicLabelItemEx : LabelItem
    {
        public string Formula { get; set; }

        public object Value
        {
            get
            {
                var expression = new NCalc.Expression(Formula ?? string.Empty);
                expression.EvaluateFunction += Common.Formula.Functions.EvaluateFunction;
                return expression.Evaluate();
            }
        }
    }

    public class TextBoxLabelItem : DynamicLabelItem
    {
        public int BoxWidth { get; set; }

        public int BoxHeight { get; set; }

        public int BoxLineWidth { get; set; }

        /// <summary>
        /// Font family, followed by style words such as "Bold".
        /// </summary>
        public string FontName { get; set; }

        /// <summary>
        /// Font height.
        /// </summary>
        public int Height { get; set; }

        public AlignmentEnum Alignment { get; set; }
    }

    public class BarcodeLabelItem : DynamicLabelItemEx
    {
        /// <summary>
        /// Text under the bars.
        /// </summary>
        public class TextSettings
        {
            public bool Enabled { get; set; }

            public string FontName { get; set; }

            public float Height { get; set; }
        }

        /// <summary>
        /// Settings of the stacked symbologies.
        /// </summary>
        public class AdvancedSettings
        {
            public int? SegmentsPerRow { get; set; }

            public int? SeparatorRowHeight { get; set; }
        }

        /// <summary>
        /// Symbology name: CODE39, CODE93, CODE128, EAN8, EAN13, EAN128, INT2OF5C, UPCA, UPCE, RSS14E, RSS14ES,
        /// AZTEC, DATAMATRIX, PDF417, QRCODE.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Height of the bars.
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Width of the narrowest bar.
        /// </summary>
        public int WidthEnlargement { get; set; } = 1;

        public TextSettings Text { get; } = new TextSettings();

        public AdvancedSettings BarcodeAdvanced { get; } = new AdvancedSettings();

        public override void Deserialize(XElement element)
        {
            base.Deserialize(element);
            var textElement = element.Element("Text");
            if (textElement != null)
            {
                XmlSerializerHelper.DeserializeProperties(Text, textElement);
            }
            var advancedElement = element.Element("BarcodeAdvanced");
            if (advancedElement != null)
            {
                XmlSerializerHelper.DeserializeProperties(BarcodeAdvanced, advancedElement);
            }
        }
    }

    public class EllipseLabelItem : LabelItem
    {
        public int Width { get; set; }

        public int Height { get; set; }

        public float LineWidth { get; set; }
    }

    public class RectangleLabelItem : LabelItem
    {
        public int Width { get; set; }

        public int Height { get; set; }

        public int LineWidth { get; set; }
    }

    /// <summary>
    /// A line from X,Y to X1,Y1.
    /// </summary>
    public class LineLabelItem : LabelItem
    {
        public int X1 { get; set; }

        public int Y1 { get; set; }

        public int LineWidth { get; set; }
    }

    /// <summary>
    /// A picture carried in the label (ImageBase64) or an SVG symbol of the symbols folder (ImageFileName).
    /// </summary>
    public class ImageLabelItem : LabelItem
    {
        public int Width { get; set; }

        public int Height { get; set; }

        public bool IsSvgSymbol { get; set; }

        public string ImageFileName { get; set; }

        public string ImageBase64 { get; set; }
    }
}
