using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using ZintNet;

namespace Common.Labels.BarcodeLabels
{
  #region class AztecRunesBarcodeLabel  -   -  -  -  -  -  -  -  -  -  -  -  -  -  -  -  -  
  /// <summary>
  /// AztecRunes element with no options of its own; the deserializing constructor reads only base
  /// data.
  /// </summary>
  [Serializable]
  public class AztecRunesBarcodeLabel : BarcodeLabel 
  {

    #region constructors
    public AztecRunesBarcodeLabel(SerializationInfo info,
                                    StreamingContext context)
      : base(info, context)
    {
      // This check runs after the base constructor has already used info, so a null reaches the
      // base first.
      if (info == null)
        throw new ArgumentNullException("info");
    }
    #endregion

    #region ..ctor
    public AztecRunesBarcodeLabel()
      : base()
    {
    }
    #endregion 

    #region свойства

    #region Общие
    public override Symbology Symbology
    {
      get { return Symbology.AztecRunes; }
    }
    /// <summary>
    /// Quoted so that the formula expression returns the literal text.
    /// </summary>
    public override string DefaultValue
    {
      get { return "'123'"; }
    }
    #endregion

    #region method Draw(int? dpi)
    /// <summary>
    /// Renders with no error fallback: a value the library rejects makes Draw throw and Image keeps
    /// its old bytes.
    /// </summary>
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

      barcodeLib.CreateBarcode(Symbology, Value);
    
      // Measured after CreateBarcode because the size follows from the encoded symbol.
      var size = Utils.GetSize(barcodeLib, dpi);

      using (Bitmap bitmap = new Bitmap(size.Width, size.Height))
      {
        if (dpi.HasValue)
          bitmap.SetResolution(dpi.Value, dpi.Value);

        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
          // White fill replaces the transparent start of the bitmap, since Bmp output has no alpha
          // channel.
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
