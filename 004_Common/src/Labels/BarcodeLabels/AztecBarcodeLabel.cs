/*
 * Describes an Aztec barcode label and renders it to a bitmap. Its symbol size, error-correction
 * level and encoding mode are editable, serializable properties. GetObjectDataEx writes the three
 * properties and the serialization constructor reads them back under the same keys, and each
 * setter raises change events only when the value really changes. Draw copies the label settings
 * and these options into a ZintNet object, converts the data for GS1 when that mode is chosen, and
 * falls back to the default text if the library rejects the data. It stores the drawn symbol in
 * Image as BMP bytes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using ZintNet;
using Melvania.Logs;
using System.Runtime.Serialization;
using System.Security.Permissions;



namespace Common.Labels.BarcodeLabels
{
  #region class AztecBarcodeLabel  -   -  -  -  -  -  -  -  -  -  -  -  -  -  -  -  -  
  [Serializable]
  public class AztecBarcodeLabel : BarcodeLabel 
  {
    #region Enum-ы
    /// <summary>
    /// The numeric values 1 to 4 are what Draw passes to ZintNet as AztecErrorLevel, so renumbering
    /// members changes the printed symbol.
    /// </summary>
    [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
    public enum AztecErrorLevels
    {
      [Description("10% + 3 Words")]
      p10_3Words = 1,
      [Description("23% + 3 Words")]
      p23_3Words = 2,
      [Description("36% + 3 Words")]
      p36_3Words = 3,
      [Description("50% + 3 Words")]
      p50_3Words = 4,
    }

    /// <summary>
    /// Values 0 to 3 are the compact sizes and 4 to 35 the full sizes; Draw casts the chosen member
    /// to int, so Compact15x15 is sent as 0 and b151x151 as 35.
    /// </summary>
    [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
    public enum AztecSizes
    {
      [Description("15x15 Compact")]
      Compact15x15 = 0, 
      [Description("19x19 Compact")]
      Compact19x19 = 1,    
      [Description("23x23 Compact")]
      Compact23x23 = 2,    
      [Description("27x27 Compact")]
      Compact27x27 = 3,    
      [Description("19x19")]
      b19x19 = 4,  
      [Description("23x23")]
      b23x23 = 5,  
      [Description("27x27")]
      b27x27 = 6,  
      [Description("31x31")]
      b31x31 = 7,  
      [Description("37x37")]
      b37x37 = 8,  
      [Description("41x41")]
      b41x41 = 9,  
      [Description("45x45")]
      b45x45 = 10,  
      [Description("49x49")]
      b49x49 = 11,  
      [Description("53x53")]
      b53x53 = 12,  
      [Description("57x57")]
      b57x57 = 13,  
      [Description("61x61")]
      b61x61 = 14,  
      [Description("67x67")]
      b67x67 = 15,  
      [Description("71x71")]
      b71x71 = 16,  
      [Description("75x75")]
      b75x75 = 17,  
      [Description("79x79")]
      b79x79 = 18,  
      [Description("81x81")]
      b81x81 = 19,  
      [Description("87x87")]
      b87x87 = 20,  
      [Description("91x91")]
      b91x91 = 21,  
      [Description("95x95")]
      b95x95 = 22,  
      [Description("101x101")]
      b101x101 = 23,  
      [Description("105x105")]
      b105x105 = 24,  
      [Description("109x109")]
      b109x109 = 25,  
      [Description("113x113")]
      b113x113 = 26,  
      [Description("117x117")]
      b117x117 = 27,  
      [Description("121x121")]
      b121x121 = 28,  
      [Description("125x125")]
      b125x125 = 29,  
      [Description("131x131")]
      b131x131 = 30,  
      [Description("135x135")]
      b135x135 = 31,  
      [Description("139x139")]
      b139x139 = 32,  
      [Description("143x143")]
      b143x143 = 33,  
      [Description("147x147")]
      b147x147 = 34,  
      [Description("151x151")]
      b151x151 = 35,  
    }
    #endregion

    #region Переменные
    /// <summary>
    /// The size starts at Compact15x15 (0), the enum default, while the error level starts
    /// explicitly at p10_3Words (1).
    /// </summary>
    EncodingMode m_encodingMode;
    AztecSizes m_aztecSize;
    AztecErrorLevels m_aztecErrorLevel = AztecErrorLevels.p10_3Words; 
    #endregion

    #region Методы
    #region переопределение сериализации
    /// <summary>
    /// These keys must match the ones read in the serialization constructor below, or loading
    /// fails.
    /// </summary>
    [SecurityPermission(SecurityAction.LinkDemand,
    Flags = SecurityPermissionFlag.SerializationFormatter)]
    public override void GetObjectDataEx(SerializationInfo info,
                                        StreamingContext context)
    {
      if (info == null)
        throw new ArgumentNullException("info");

      info.AddValue("EncodingMode", EncodingMode);

      info.AddValue("AztecSize", AztecSize);
      info.AddValue("AztecErrorLevel", AztecErrorLevel);
    }
    #endregion

    #region constructors
    /// <summary>
    /// The base constructor runs first, then the three options are restored through their setters,
    /// so change events fire for any value that differs from the field defaults.
    /// </summary>
    public AztecBarcodeLabel(SerializationInfo info,
                                    StreamingContext context)
      : base(info, context)
    {
      if (info == null)
        throw new ArgumentNullException("info");

      // GetType on the current value only supplies the enum type for GetValue; a missing key makes
      // GetValue throw, so data saved without these entries cannot be loaded here.
      EncodingMode = (EncodingMode)info.GetValue("EncodingMode", EncodingMode.GetType());

      AztecSize = (AztecSizes)info.GetValue("AztecSize", AztecSize.GetType());
      AztecErrorLevel = (AztecErrorLevels)info.GetValue("AztecErrorLevel", AztecErrorLevel.GetType());
    }
    #endregion

    #region ..ctor
    public AztecBarcodeLabel()
      : base()
    {
    }
    #endregion 
    #endregion

    #region свойства

    #region Общие
    public override Symbology Symbology
    {
      get { return Symbology.Aztec; }
    }

    public override string DefaultValue
    {
      get { return "'This is an Aztec Code'"; }
    }
    #endregion

    #region Основные
    [Browsable(true)]
    [DisplayName("Кодировка")]
    [Description("Кодировка")]
    public EncodingMode EncodingMode
    {
      get { return m_encodingMode; }
      set
      {
        // An equal value returns at once without events; otherwise the old value is kept so
        // OnPropertyChangedEx can report both the old and the new value.
        if (value == m_encodingMode)
          return;
        EncodingMode m_encodingModeOld = m_encodingMode;
        m_encodingMode = value;
        OnPropertyChanged("EncodingMode");
        OnPropertyChangedEx("EncodingMode", m_encodingModeOld, value);
      }
    }

    [Browsable(true)]
    [DisplayName("Размер")]
    [Description("Размер")]
    [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
    public AztecSizes AztecSize
    {
      get { return m_aztecSize; }
      set
      {
        if (value == m_aztecSize)
          return;
        AztecSizes m_aztecSizeOld = m_aztecSize;
        m_aztecSize = value;
        OnPropertyChanged("AztecSize");
        OnPropertyChangedEx("AztecSize", m_aztecSizeOld, value);
      }
    }

    [Browsable(true)]
    [DisplayName("Уровень корекции ошибок")]
    [Description("Уровень корекции ошибок")]
    [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
    public AztecErrorLevels AztecErrorLevel
    {
      get { return m_aztecErrorLevel; }
      set
      {
        if (value == m_aztecErrorLevel)
          return;
        AztecErrorLevels aztecErrorLevelOld = m_aztecErrorLevel;
        m_aztecErrorLevel = value;
        OnPropertyChanged("AztecErrorLevel");
        OnPropertyChangedEx("AztecErrorLevel", aztecErrorLevelOld, value);
      }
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
      barcodeLib.ElementXDimension = Utils.GetContraDelta().Width; 
      barcodeLib.Multiplier = Multiplier;                    
      barcodeLib.TextVisible = ShowText;                 
      barcodeLib.Font = TextFont;                     
      barcodeLib.BarcodeHeight = BarcodeHeight;              
      barcodeLib.EncodingMode = EncodingMode;

      // ZintNet takes plain ints here, so the enum's numeric value is the contract: b19x19 is sent
      // as 4 and p23_3Words as 2.
      barcodeLib.AztecSize = (int)AztecSize;
      barcodeLib.AztecErrorLevel = (int)AztecErrorLevel;
      
      // Если текст баркода не введен, то отображаяем только формулу привязки
      if (string.IsNullOrWhiteSpace(Formula))
        Formula = DefaultValue;

      // barcodeValue holds the data actually encoded; the GS1 conversion below changes only this
      // copy, not Value.
      string barcodeValue = Value;

      #region Конвертируем данные в соответствии с требованиями GS1-128
      // This is checked on the library object, which was just given this label's EncodingMode, so
      // only GS1 mode triggers the conversion.
      if (barcodeLib.EncodingMode == EncodingMode.GS1)
        barcodeValue = Utils.ConvertBarcodeDataToGS1(Value);
      #endregion

      try
      {
        barcodeLib.CreateBarcode(Symbology, barcodeValue);
      }
      catch (ZintNetDLLException ex)
      {
        // DefaultValue is a quoted formula literal; stripping the quotes turns 'This is an Aztec
        // Code' into This is an Aztec Code, which is encoded instead. The error is logged
        // afterwards, and if this second call throws, Draw ends without setting Image.
        barcodeLib.CreateBarcode(Symbology, DefaultValue.Replace("'", string.Empty));
        Logger.Error(ex);
      }

      // Отрисовываем баркод на точковом рисунке
      var size = Utils.GetSize(barcodeLib, dpi);
      // The pixel size is computed by Utils.GetSize from the configured library object and the
      // optional dpi.
      using (Bitmap bitmap = new Bitmap(size.Width, size.Height))
      {
        // Without a dpi the bitmap keeps its default resolution.
        if (dpi.HasValue)
          bitmap.SetResolution(dpi.Value, dpi.Value);

        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
          // A new bitmap starts transparent, so it is filled white before the symbol is drawn from
          // the top-left corner.
          graphics.Clear(Color.White);
          barcodeLib.DrawBarcode(graphics, new PointF(0, 0));
        }


        // The BMP bytes are taken inside the using block, while the bitmap still exists; Image is
        // the only output of Draw.
        Image = Utils.ImageToByteArray(bitmap, System.Drawing.Imaging.ImageFormat.Bmp);
      }
    }
    #endregion 

    #endregion
  } 
  #endregion
}
