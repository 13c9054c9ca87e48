using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using ZintNet;



namespace Common.Labels.BarcodeLabels
{
  #region class AusPostStandardBarcodeLabel  -   -  -  -  -  -  -  -  -  -  -  -  -  -  -  -  -  
  /// <summary>
  /// Barcode element that always encodes as AusPostStandard in standard mode, with only the shared
  /// base settings.
  /// </summary>
  public class AusPostStandardBarcodeLabel : BarcodeLabel 
  {
    #region свойства
    public override Symbology Symbology
    {
      get { return Symbology.AusPostStandard; }
    }

    public override string DefaultValue
    {
      // Quoted so that the formula expression yields the literal text of the sample.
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

      // No fallback is caught here, so invalid input makes Draw throw and leaves Image unchanged.
      barcodeLib.CreateBarcode(Symbology, Value);

      // Measured after CreateBarcode because the size depends on the generated symbol.
      var size = Utils.GetSize(barcodeLib, dpi);

      using(Bitmap bitmap = new Bitmap(size.Width, size.Height))
      {
        // The resolution is set only when a dpi is given; otherwise the bitmap default applies.
        if (dpi.HasValue)
          bitmap.SetResolution(dpi.Value, dpi.Value);
        
        using(Graphics graphics = Graphics.FromImage(bitmap))
        {
          // White fill is needed because a new bitmap is transparent and Bmp output drops alpha.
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
