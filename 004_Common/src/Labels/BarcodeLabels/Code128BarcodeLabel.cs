/*
 * Describes a Code 128 barcode label with an encoding mode and, in GS1 mode, an optional composite
 * part whose text comes from a formula. Setting the formula string compiles it into an NCalc
 * Expression, and this also happens on deserialization. The private CompositeMessage property
 * evaluates that expression each time it is read. Draw configures a ZintNet object, adds the
 * composite part and GS1-converts both texts when the mode is GS1, falls back to the default text
 * on rejected data, and stores the drawn bitmap in Image as BMP bytes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using ZintNet;
using Melvania.Logs;
using System.Runtime.Serialization;
using System.Security.Permissions;
using NCalc;
using System.Drawing.Design;



namespace Common.Labels.BarcodeLabels
{
  #region class Code128BarcodeLabel  -   -  -  -  -  -  -  -  -  -  -  -  -  -  -  -  -  
  [Serializable]    
  public class Code128BarcodeLabel : BarcodeLabel 
  {
    #region Переменные
    /// <summary>
    /// Only the formula string is serialized; the compiled expression field is always rebuilt by
    /// the CompositeMessageFormula setter.
    /// </summary>
    EncodingMode m_encodingMode;
    CompositeMode m_compositeMode;
    string m_compositeMessageFormula;
    /// <summary>
    /// Выражение по вычислению содержимого 
    /// </summary>
    Expression m_compositeMessageExpression; 
    #endregion

    #region Методы
    #region переопределение сериализации
    /// <summary>
    /// The three keys written here are read back by the same names in the serialization
    /// constructor.
    /// </summary>
    [SecurityPermission(SecurityAction.LinkDemand,
    Flags = SecurityPermissionFlag.SerializationFormatter)]
    public override void GetObjectDataEx(SerializationInfo info,
                                        StreamingContext context)
    {
      if (info == null)
        throw new ArgumentNullException("info");

      info.AddValue("CompositeMode", CompositeMode);
      info.AddValue("EncodingMode", EncodingMode);
      info.AddValue("CompositeMessageFormula", CompositeMessageFormula);
    }
    #endregion

    #region constructors
    public Code128BarcodeLabel(SerializationInfo info,
                                    StreamingContext context)
      : base(info, context)
    {
      if (info == null)
        throw new ArgumentNullException("info");

      // EncodingMode goes through its setter, which rejects HIBC unless Value is all digits at
      // this point, so a stored HIBC mode is dropped without notice in that case.
      CompositeMode = (CompositeMode)info.GetValue("CompositeMode", CompositeMode.GetType());
      EncodingMode = (EncodingMode)info.GetValue("EncodingMode", EncodingMode.GetType());
      // Going through the setter recompiles the expression from the stored formula; a null or
      // blank string leaves no expression and so no composite part.
      CompositeMessageFormula = info.GetString("CompositeMessageFormula");
    }
    #endregion

    #region ..ctor
    public Code128BarcodeLabel()
      : base()
    {
    }
    #endregion 
    #endregion

    #region свойства

    #region Общие
    public override Symbology Symbology
    {
      get { return Symbology.Code128; }
    }

    public override string DefaultValue
    {
      get { return "'ABC-abc-1234'"; }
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
        if (value == m_encodingMode)
          return;

        // Switching to HIBC is ignored, with no event, unless every character of Value is a digit:
        // 12345 is accepted, ABC-abc-1234 is not. An empty Value passes, since All is true for an
        // empty sequence.
        if (value == EncodingMode.HIBC && !Value.All(char.IsDigit))
          return;

        EncodingMode m_encodingModeOld = m_encodingMode;
        m_encodingMode = value;
        OnPropertyChanged("EncodingMode");
        OnPropertyChangedEx("EncodingMode", m_encodingModeOld, m_compositeMode);
      }
    }

    [Browsable(true)]
    [DisplayName("Композитный режим")]
    [Description("Композитный режим")]
    public CompositeMode CompositeMode
    {
      get { return m_compositeMode; }
      set
      {
        if (value == m_compositeMode)
          return;
        CompositeMode m_compositeModeOld = m_compositeMode;
        m_compositeMode = value;
        OnPropertyChanged("CompositeMode");
        OnPropertyChangedEx("CompositeMode", m_compositeModeOld, m_compositeMode);
      }
    }

    [Browsable(true)]
    [DisplayName("Композитная часть")]
    [Description("Композитная часть")]
    [Editor(typeof(Common.Formula.FormulaEditor.FormulaUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public string CompositeMessageFormula
    {
      get { return m_compositeMessageFormula; }
      set
      {
        if (value == m_compositeMessageFormula)
          return;
        string oldValue = m_compositeMessageFormula;
        m_compositeMessageFormula = value;

        // A blank formula clears the expression, so CompositeMessage returns empty; otherwise a
        // fresh Expression is built and the project's formula functions are attached to resolve
        // custom function calls.
        if (!string.IsNullOrWhiteSpace(m_compositeMessageFormula))
        {
          m_compositeMessageExpression = new Expression(m_compositeMessageFormula);
          m_compositeMessageExpression.EvaluateFunction += Common.Formula.Functions.EvaluateFunction;
        }
        else
          m_compositeMessageExpression = null;

        OnPropertyChanged("CompositeMessageFormula");
        OnPropertyChangedEx("CompositeMessageFormula", oldValue, value);
        // A second event is raised under the CompositeMessage name, since the computed text
        // depends on the formula.
        OnPropertyChangedEx("CompositeMessage", oldValue, value);
      }
    }
    #endregion

    #region Промежуточные
    /// <summary>
    /// Получаемый при расчете текст композитной части
    /// </summary>
    [Browsable(false)]
    string CompositeMessage
    {
      // The formula is evaluated on every read. The result is empty when there is no expression,
      // when it has parse errors, or when it yields null or an empty string; exceptions from
      // Evaluate reach the caller.
      get
      {
        if (m_compositeMessageExpression == null)
          return string.Empty;
        if (m_compositeMessageExpression.HasErrors())
          return string.Empty;
        try
        {
          object val = m_compositeMessageExpression.Evaluate();
          if (val == null || string.IsNullOrEmpty(val.ToString()))
            return string.Empty;
          else
            return val.ToString();
        }
        catch (Exception)
        {
          throw;
        }
      }
    } 
    #endregion
    #endregion

    #region method Draw(int? dpi)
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


      // Если текст баркода не введен, то отображаяем только формулу привязки
      if (string.IsNullOrWhiteSpace(Formula))
        Formula = DefaultValue;

      string barcodeValue = Value;

      if (EncodingMode == EncodingMode.GS1)
      {
        // This check and the next line each read CompositeMessage, so the formula is evaluated
        // twice. A whitespace-only result leaves the library's composite settings untouched.
        if (!string.IsNullOrWhiteSpace(CompositeMessage))
        {
          barcodeLib.CompositeMode = CompositeMode;
          barcodeLib.CompositeMessage = Utils.ConvertBarcodeDataToGS1(CompositeMessage);
        }

        // The main data is GS1-converted into barcodeValue whether or not a composite part was
        // added; Value itself stays unchanged.
        barcodeValue = Utils.ConvertBarcodeDataToGS1(Value);
      }
      // Rejected data falls back to DefaultValue, without its formula quotes, and is logged. The
      // composite settings stay applied to the fallback, and a second failure escapes Draw.
      try
      {
        barcodeLib.CreateBarcode(Symbology, barcodeValue);
      }
      catch (ZintNetDLLException ex)
      {
        barcodeLib.CreateBarcode(Symbology, DefaultValue.Replace("'", string.Empty));
        Logger.Error(ex);
      }

      // The pixel size comes from Utils.GetSize, based on the configured library object and the
      // optional dpi.
      var size = Utils.GetSize(barcodeLib, dpi);

      // This bitmap is disposed once the image bytes are taken.
      Bitmap bitmap = new Bitmap(size.Width, size.Height);
      if (dpi.HasValue)
        bitmap.SetResolution(dpi.Value, dpi.Value);

      using (Graphics graphics = Graphics.FromImage(bitmap))
      {
        // A new bitmap starts transparent, so it is filled white before the symbol is drawn at the
        // top-left corner.
        graphics.Clear(Color.White);
        barcodeLib.DrawBarcode(graphics, new PointF(0, 0));
      }

      // The BMP bytes are copied into Image before the bitmap is disposed on the next line.
      Image = Utils.ImageToByteArray(bitmap, System.Drawing.Imaging.ImageFormat.Bmp);
      bitmap.Dispose();
    } 
    #endregion

  } 
  #endregion
}
