using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using ZintNet;
using Melvania.Logs;
using System.Runtime.Serialization;



namespace Common.Labels.BarcodeLabels
{
  #region class Code16KBarcodeLabel  -   -  -  -  -  -  -  -  -  -  -  -  -  -  -  -  -  
  /// <summary>
  /// Code16K element with only the shared base settings.
  /// </summary>
  [Serializable]
  public class Code16KBarcodeLabel : BarcodeLabel 
  {

    #region constructors
    public Code16KBarcodeLabel(SerializationInfo info,
                                    StreamingContext context)
      : base(info, context)
    {
      if (info == null)
        throw new ArgumentNullException("info");
    }
    #endregion

    #region ..ctor
    public Code16KBarcodeLabel()
      : base()
    {
    }
    #endregion 

    #region свойства

    #region Общие
    public override Symbology Symbology
    {
      get { return Symbology.Code16K; }
    }

    public override string DefaultValue
    {
      // Quoted so that the formula expression returns the literal text.
      get { return "'123456789'"; }
    }
    #endregion

    #endregion

    #region method Draw(int? dpi)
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

      // No error fallback: rejected data makes Draw throw and Image stays unchanged.
      barcodeLib.CreateBarcode(Symbology, Value);

      // Must follow CreateBarcode because the size depends on the symbol created.
      var size = Utils.GetSize(barcodeLib, dpi);

      // This bitmap is disposed once the image bytes are taken.
      Bitmap bitmap = new Bitmap(size.Width, size.Height);
      if (dpi.HasValue)
        bitmap.SetResolution(dpi.Value, dpi.Value);

      using (Graphics graphics = Graphics.FromImage(bitmap))
      {
        // Cleared to white because the new bitmap is transparent and the Bmp output has no alpha.
        graphics.Clear(Color.White);
        barcodeLib.DrawBarcode(graphics, new PointF(0, 0));
      }

      Image = Utils.ImageToByteArray(bitmap, System.Drawing.Imaging.ImageFormat.Bmp);
      bitmap.Dispose();
    } 
    #endregion
  } 
  #endregion
}
