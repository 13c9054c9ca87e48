using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using ZintNet;
using Melvania.Logs;
using System.Runtime.Serialization;



namespace Common.Labels.BarcodeLabels
{
  #region class CodabarBarcodeLabel  -   -  -  -  -  -  -  -  -  -  -  -  -  -  -  -  -  
  /// <summary>
  /// Codabar element with only the shared base settings.
  /// </summary>
  [Serializable]
  public class CodabarBarcodeLabel : BarcodeLabel 
  {

    #region constructors
    public CodabarBarcodeLabel(SerializationInfo info,
                                    StreamingContext context)
      : base(info, context)
    {
      if (info == null)
        throw new ArgumentNullException("info");
    }
    #endregion

    #region ..ctor
    public CodabarBarcodeLabel()
      : base()
    {
    }
    #endregion 

    #region свойства

    #region Общие
    public override Symbology Symbology
    {
      get { return Symbology.Codabar; }
    }

    public override string DefaultValue
    {
      // The sample uses the A start and stop characters; it is quoted so the formula yields the
      // literal text.
      get { return "'A-12345-A'"; }
    }
    #endregion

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

      // Without a catch, data the library rejects propagates out of Draw and Image is not updated.
      barcodeLib.CreateBarcode(Symbology, Value);



      // Size depends on the symbol just created, so this call must follow CreateBarcode.
      var size = Utils.GetSize(barcodeLib, dpi);
      
      using(Bitmap bitmap = new Bitmap(size.Width, size.Height))
      {
        // Without a dpi the bitmap keeps its default resolution.
        if (dpi.HasValue)
          bitmap.SetResolution(dpi.Value, dpi.Value);

        using(Graphics graphics = Graphics.FromImage(bitmap))
        {
          // White fill is needed because the bitmap starts transparent and Bmp drops alpha.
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
