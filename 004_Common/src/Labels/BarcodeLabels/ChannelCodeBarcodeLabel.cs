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
  #region class ChannelCodeBarcodeLabel  -   -  -  -  -  -  -  -  -  -  -  -  -  -  -  -  -  
  /// <summary>
  /// ChannelCode element with a selectable channel count, stored through custom serialization.
  /// </summary>
  [Serializable]
  public class ChannelCodeBarcodeLabel : BarcodeLabel 
  {
    #region Enum-ы
    [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
    public enum NumberOfChanels
    {
      /// <summary>
      /// Automatic has no Description and a value of 2; the value is passed straight to
      /// ChannelCodeLevel, so it is not a channel count like the other members.
      /// </summary>
      Automatic = 2, 
      [Description("3")]
      c3 = 3,
      [Description("4")]
      c4 = 4,
      [Description("5")]
      c5 = 5,
      [Description("6")]
      c6 = 6,
      [Description("7")]
      c7 = 7,
      [Description("8")]
      c8 = 8,
    }
    #endregion

    #region Переменные
    /// <summary>
    /// Default for new objects only; deserialization overwrites it.
    /// </summary>
    NumberOfChanels m_numberOfChanel = NumberOfChanels.Automatic;
    #endregion

    #region Методы
    #region переопределение сериализации
    [SecurityPermission(SecurityAction.LinkDemand,
    Flags = SecurityPermissionFlag.SerializationFormatter)]
    public override void GetObjectDataEx(SerializationInfo info,
                                        StreamingContext context)
    {
      if (info == null)
        throw new ArgumentNullException("info");

      // The key "NumberOfChanel" must match the one read in the deserializing constructor.
      info.AddValue("NumberOfChanel", NumberOfChanel);
    }
    #endregion

    #region constructors
    public ChannelCodeBarcodeLabel(SerializationInfo info,
                                    StreamingContext context)
      : base(info, context)
    {
      if (info == null)
        throw new ArgumentNullException("info");

      // A stream without this key makes GetValue throw.
      NumberOfChanel = (NumberOfChanels)info.GetValue("NumberOfChanel", NumberOfChanel.GetType());
    }
    #endregion

    #region ..ctor
    public ChannelCodeBarcodeLabel()
      : base()
    {
    }
    #endregion 
    #endregion

    #region свойства

    #region Общие
    public override Symbology Symbology
    {
      get { return Symbology.ChannelCode; }
    }
    public override string DefaultValue
    {
      get { return "'1234567'"; }
    }
    #endregion

    [Browsable(true)]
    [DisplayName("Число каналов")]
    [Description("Число каналов")]
    [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
    public NumberOfChanels NumberOfChanel
    {
      get { return m_numberOfChanel; }
      set
      {
        if (value == m_numberOfChanel)
          return;
        NumberOfChanels m_numberOfChanelOld = m_numberOfChanel;
        m_numberOfChanel = value;
        // The events are raised under the enum type's name "NumberOfChanels", not the property
        // name "NumberOfChanel", so listeners filtering on the property name will not match.
        OnPropertyChanged("NumberOfChanels");
        OnPropertyChangedEx("NumberOfChanels", m_numberOfChanelOld, value);
      }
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
      // The enum value is passed as an int, so 2 goes to the library for Automatic and 3 to 8 for
      // the fixed counts.
      barcodeLib.ChannelCodeLevel = (int)NumberOfChanel;

      // Если текст баркода не введен, то отображаяем только формулу привязки
      if (string.IsNullOrWhiteSpace(Formula))
        Formula = DefaultValue;

      // No error fallback here; invalid data makes Draw throw.
      barcodeLib.CreateBarcode(Symbology, Value);

      var size = Utils.GetSize(barcodeLib, dpi);

      using (Bitmap bitmap = new Bitmap(size.Width, size.Height))
      {
        if (dpi.HasValue)
          bitmap.SetResolution(dpi.Value, dpi.Value);

        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
          // A new bitmap is transparent and Bmp keeps no alpha, so the background is filled white
          // first.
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
