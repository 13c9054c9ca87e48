using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using ZintNet;



namespace Common.Labels.BarcodeLabels
{
  #region class AusPostRoutingBarcodeLabel  -   -  -  -  -  -  -  -  -  -  -  -  -  -  -  -  -  
  /// <summary>
  /// Barcode element that always encodes as AusPostRouting in standard mode; it has no options of
  /// its own beyond the shared base settings.
  /// </summary>
  public class AusPostRoutingBarcodeLabel : BarcodeLabel 
  {
    #region свойства
    public override Symbology Symbology
    {
      get { return Symbology.AusPostRouting; }
    }

    public override string DefaultValue
    {
      // The value is quoted because Formula is evaluated as an expression, so a bare string
      // literal is needed for the sample to render as text.
      get { return "'12345678'"; }
    }
    #endregion

    #region методы

    #region Draw(int? dpi)
    public override void Draw(int? dpi)
    {
      // Создаем объект библиотеки Zint.NET
      var barcodeLib = new ZintNetLib();

      // Задаем его свойства
      barcodeLib.ElementXDimension = Utils.GetContraDelta().Width; // ширина элемента баркода в мм
      barcodeLib.Multiplier = Multiplier;                      //  Множитель размера баркода, работает только для растровых баркодов. При <=0 размер рассчитывается по ширине и высоте.
      barcodeLib.TextVisible = ShowText;                   //  Отображать ли текст под баркодом. Отображение можно включить или выключить для определенных символов.
      barcodeLib.Font = TextFont;                       //  Шрифт
      barcodeLib.BarcodeHeight = BarcodeHeight;                //  If zero BarcodeHeight and BarcodeWidth refer to the symbol's dimensions (excluding quiet zones if present and outside text - not supported by all symbologies); if non-zero they refer to the height and width of the barcode including any quiet zones, and outside text
      barcodeLib.EncodingMode = EncodingMode.Standard;

      // Если текст баркода не введен, то отображаяем только формулу привязки
      if (string.IsNullOrWhiteSpace(Formula))
        Formula = DefaultValue;

      // This class has no fallback: an invalid Value lets the library exception escape Draw, and
      // Image keeps its previous bytes.
      barcodeLib.CreateBarcode(Symbology, Value);

      // The bitmap size must be measured after CreateBarcode, since it depends on the encoded
      // symbol.
      var size = Utils.GetSize(barcodeLib, dpi);

      using(Bitmap bitmap = new Bitmap(size.Width, size.Height))
      {
        // Without a dpi the bitmap keeps its default resolution, so the same pixel size can print
        // at a different physical size.
        if (dpi.HasValue)
          bitmap.SetResolution(dpi.Value, dpi.Value);
        
        using(Graphics graphics = Graphics.FromImage(bitmap))
        {
          // A new bitmap starts transparent; clearing to white gives the barcode its background
          // before saving as Bmp, which has no alpha.
          graphics.Clear(Color.White);
          barcodeLib.DrawBarcode(graphics, new PointF(0, 0));
        }

        Image = Utils.ImageToByteArray(bitmap, System.Drawing.Imaging.ImageFormat.Bmp);
      }
    } 
    #endregion

    #endregion
  } 
  #endregion

}
