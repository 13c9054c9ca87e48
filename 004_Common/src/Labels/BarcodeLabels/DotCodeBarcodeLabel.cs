/*
 * Renders a DotCode label with ZintNet and adds an encoding mode and a data column count to the
 * base label. Both options are kept in backing fields, written by GetObjectDataEx, and restored
 * through the setters by the serialization constructor, so the setters' rules also apply to stored
 * data. Draw forces a fixed module width and passes the column count as an integer, where zero
 * means automatic. It converts the value to GS1 form when that mode is chosen and stores the
 * drawing as BMP bytes in Image. Encoder errors are not caught.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using ZintNet;

namespace Common.Labels.BarcodeLabels
{
    /// <summary>
    /// Логика BarcodeLabel класса DotCodeBarcodeLabel.
    /// </summary>
    [Serializable()]
    public class DotCodeBarcodeLabel : BarcodeLabel
    {
        #region Размер параметры конструкторы

        /// <summary>
        /// Both fields start at enum value zero, which for the column count is Automatic.
        /// </summary>
        private EncodingMode m_encodingMode;
        private DotCodeColumns m_dotCodeColumn;

        /// <summary>
        /// Writes the column count under the key DotCodeColumn, the same key the constructor reads.
        /// Only these two options are added here.
        /// </summary>
        public override void GetObjectDataEx(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }

            info.AddValue("EncodingMode", EncodingMode);
            info.AddValue("DotCodeColumn", DotCodeColumn);
        }
        /// <summary>
        /// конструктор.
        /// </summary>
        public DotCodeBarcodeLabel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            if (info == null)
            {
                throw new System.ArgumentNullException("info");
            }

            // The values are restored through the setters, so a stored HIBC mode would be dropped
            // and the field would keep its default. A missing key throws SerializationException.
            EncodingMode = (EncodingMode)info.GetValue("EncodingMode", EncodingMode.GetType());
            DotCodeColumn = (DotCodeColumns)info.GetValue("DotCodeColumn", DotCodeColumn.GetType());
        }

        /// <summary>
        /// конструктор.
        /// </summary>
        public DotCodeBarcodeLabel() : base()
        {
        }

        #endregion

        #region Поля и Свойства

        /// <summary>
        /// Тип штриход кода
        /// </summary>
        public override Symbology Symbology
        {
            get
            {
                return Symbology.DotCode;
            }
        }

        /// <summary>
        /// Для машинного чтения кодов.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Кодировка")]
        [Description("Кодировка")]
        public EncodingMode EncodingMode
        {
            get
            {
                return m_encodingMode;
            }

            set
            {
                if (value == m_encodingMode)
                {
                    return;
                }

                // HIBC is refused silently: the field keeps its old value, no change event fires,
                // and the caller gets no sign the assignment did nothing. Every other mode is
                // accepted.
                if (value == EncodingMode.HIBC)
                {
                    return;
                }

                EncodingMode oldValue = m_encodingMode;
                m_encodingMode = value;

                OnPropertyChanged("EncodingMode");
                OnPropertyChangedEx("EncodingMode", oldValue, value);
            }
        }

        /// <summary>
        /// Для машинного чтения кодов.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Колонок данных")]
        [Description("Число колонок данных")]
        [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
        public DotCodeColumns DotCodeColumn
        {
            get
            {
                return m_dotCodeColumn;
            }

            set
            {
                // An unchanged value returns early without events. Any other enum value is
                // accepted, including Automatic.
                if (value == m_dotCodeColumn)
                {
                    return;
                }

                DotCodeColumns oldValue = m_dotCodeColumn;
                m_dotCodeColumn = value;

                OnPropertyChanged("DotCodeColumn");
                OnPropertyChangedEx("DotCodeColumn", oldValue, value);
            }
        }

        /// <summary>
        /// Значение по умолчанию.
        /// </summary>
        public override string DefaultValue
        {
            // Quoted as a string literal for use as Formula. This Draw has no fallback that would
            // strip the quotes.
            get { return "'SimplePacking is the best software for labeling your products!'"; }
        }

        #endregion

        #region DotCodeColumns

        /// <summary>
        /// Each member's number equals its column count, so the cast in Draw passes it through
        /// unchanged: c12 becomes 12, and Automatic becomes 0. The Description strings carry the
        /// same number as display text.
        /// </summary>
        [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
        public enum DotCodeColumns
        {
            /// <summary>Automatic number of columns</summary>
            Automatic = 0,
            /// <summary>1</summary>
            [Description("1")]
            c1 = 1,
            /// <summary>2</summary>
            [Description("2")]
            c2 = 2,
            /// <summary>3</summary>
            [Description("3")]
            c3 = 3,
            /// <summary>4</summary>
            [Description("4")]
            c4 = 4,
            /// <summary>5</summary>
            [Description("5")]
            c5 = 5,
            /// <summary>6</summary>
            [Description("6")]
            c6 = 6,
            /// <summary>7</summary>
            [Description("7")]
            c7 = 7,
            /// <summary>8</summary>
            [Description("8")]
            c8 = 8,
            /// <summary>9</summary>
            [Description("9")]
            c9 = 9,
            /// <summary>10</summary>
            [Description("10")]
            c10 = 10,
            /// <summary>11</summary>
            [Description("11")]
            c11 = 11,
            /// <summary>12</summary>
            [Description("12")]
            c12 = 12,
            /// <summary>13</summary>
            [Description("13")]
            c13 = 13,
            /// <summary>14</summary>
            [Description("14")]
            c14 = 14,
            /// <summary>15</summary>
            [Description("15")]
            c15 = 15,
            /// <summary>16</summary>
            [Description("16")]
            c16 = 16,
            /// <summary>17</summary>
            [Description("17")]
            c17 = 17,
            /// <summary>18</summary>
            [Description("18")]
            c18 = 18,
            /// <summary>19</summary>
            [Description("19")]
            c19 = 19,
            /// <summary>20</summary>
            [Description("20")]
            c20 = 20,
            /// <summary>21</summary>
            [Description("21")]
            c21 = 21,
            /// <summary>22</summary>
            [Description("22")]
            c22 = 22,
            /// <summary>23</summary>
            [Description("23")]
            c23 = 23,
            /// <summary>24</summary>
            [Description("24")]
            c24 = 24,
            /// <summary>25</summary>
            [Description("25")]
            c25 = 25,
            /// <summary>26</summary>
            [Description("26")]
            c26 = 26,
            /// <summary>27</summary>
            [Description("27")]
            c27 = 27,
            /// <summary>28</summary>
            [Description("28")]
            c28 = 28,
            /// <summary>29</summary>
            [Description("29")]
            c29 = 29,
            /// <summary>30</summary>
            [Description("30")]
            c30 = 30,
            /// <summary>31</summary>
            [Description("31")]
            c31 = 31,
            /// <summary>32</summary>
            [Description("32")]
            c32 = 32,
            /// <summary>33</summary>
            [Description("33")]
            c33 = 33,
            /// <summary>34</summary>
            [Description("34")]
            c34 = 34,
            /// <summary>35</summary>
            [Description("35")]
            c35 = 35,
            /// <summary>36</summary>
            [Description("36")]
            c36 = 36,
            /// <summary>37</summary>
            [Description("37")]
            c37 = 37,
            /// <summary>38</summary>
            [Description("38")]
            c38 = 38,
            /// <summary>39</summary>
            [Description("39")]
            c39 = 39,
            /// <summary>40</summary>
            [Description("40")]
            c40 = 40,
            /// <summary>41</summary>
            [Description("41")]
            c41 = 41,
            /// <summary>42</summary>
            [Description("42")]
            c42 = 42,
            /// <summary>43</summary>
            [Description("43")]
            c43 = 43,
            /// <summary>44</summary>
            [Description("44")]
            c44 = 44,
            /// <summary>45</summary>
            [Description("45")]
            c45 = 45,
            /// <summary>46</summary>
            [Description("46")]
            c46 = 46,
            /// <summary>47</summary>
            [Description("47")]
            c47 = 47,
            /// <summary>48</summary>
            [Description("48")]
            c48 = 48,
            /// <summary>49</summary>
            [Description("49")]
            c49 = 49,
            /// <summary>50</summary>
            [Description("50")]
            c50 = 50,
        }

        #endregion

        #region Методы

        public override void Draw(int? dpi)
        {
            ZintNetLib zint = new ZintNetLib();
            zint.ElementXDimension = Utils.GetContraDelta().Width;
            zint.Multiplier = Multiplier;
            zint.TextVisible = ShowText;
            zint.Font = TextFont;
            zint.BarcodeHeight = BarcodeHeight;
            // The chosen mode reaches the encoder unchanged. HIBC cannot arrive here because the
            // setter refuses it.
            zint.EncodingMode = EncodingMode;

            // This fixed width replaces the value from Utils.GetContraDelta assigned a few lines
            // above, so DotCode symbols do not follow that setting.
            zint.ElementXDimension = 0.529166f;

            // The encoder takes the count as a plain integer; the enum above gives the mapping.
            zint.DotCodeColumns = (int)DotCodeColumn;

            // A blank formula is replaced on the label itself by the quoted default.
            if( String.IsNullOrWhiteSpace( Formula ) )
            {
                Formula = DefaultValue;
            }

            string value = Value;
            // GS1 data goes through Utils.ConvertBarcodeDataToGS1 first. Other modes pass Value
            // unchanged.
            if( EncodingMode == EncodingMode.GS1 )
            {
                value = Utils.ConvertBarcodeDataToGS1(Value);
            }

            // This call is not wrapped in a try block, so an encoder exception leaves Image
            // untouched and reaches the caller.
            zint.CreateBarcode(Symbology, value);

            // The bitmap is sized from the encoded symbol and dpi. A non-null dpi is also recorded
            // as the bitmap's resolution.
            Size s = Utils.GetSize(zint, dpi);
            Bitmap bmp = new Bitmap(s.Width, s.Height);
            if (dpi != null)
            {
                bmp.SetResolution((int)dpi, (int)dpi);
            }
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // The bitmap is cleared to white before drawing because a new bitmap starts
                // transparent.
                g.Clear(Color.White);
                zint.DrawBarcode(g, new PointF(0, 0));
            }
            Image = Utils.ImageToByteArray(bmp, ImageFormat.Bmp);
            // The bitmap is freed only after Image holds the BMP bytes.
            bmp.Dispose();
        }

        #endregion
    }
}
