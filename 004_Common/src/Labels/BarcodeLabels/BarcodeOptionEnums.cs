/*
 * Declares option values for several two-dimensional and stacked barcode symbologies, each enum
 * bound to Label2024EnumConverter and each member carrying a Description string. Where the encoder
 * may choose, an Automatic member is given; it is 0 unless 0 is itself a valid option, as with the
 * PDF417 error levels. Otherwise a member's number is either the option itself (columns, row
 * height, error level) or a running index into a list (symbol sizes, segments), so code that hands
 * these values on must know which scheme each enum follows.
 */
using System.ComponentModel;

namespace Common.Labels.BarcodeLabels
{
    /// <summary>
    /// Number of data columns of a PDF417 symbol.
    /// </summary>
    [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
    public enum PDF417Columns
    {
        /// <summary>
        /// 0 stands for an automatic column count, and it is also the value a field of this type
        /// holds before it is set.
        /// </summary>
        [Description("Автоматически")]
        Automatic = 0,
        /// <summary>
        /// From c1 on, the value equals the number of data columns, so (int)PDF417Columns.c12 is
        /// 12.
        /// </summary>
        [Description("1")]
        c1 = 1,
        [Description("2")]
        c2 = 2,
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
        [Description("9")]
        c9 = 9,
        /// <summary>
        /// Identifiers cannot start with a digit, hence the c prefix; the Description repeats the
        /// bare number.
        /// </summary>
        [Description("10")]
        c10 = 10,
        [Description("11")]
        c11 = 11,
        [Description("12")]
        c12 = 12,
        [Description("13")]
        c13 = 13,
        [Description("14")]
        c14 = 14,
        [Description("15")]
        c15 = 15,
        [Description("16")]
        c16 = 16,
        [Description("17")]
        c17 = 17,
        [Description("18")]
        c18 = 18,
        [Description("19")]
        c19 = 19,
        [Description("20")]
        c20 = 20,
        [Description("21")]
        c21 = 21,
        [Description("22")]
        c22 = 22,
        [Description("23")]
        c23 = 23,
        [Description("24")]
        c24 = 24,
        [Description("25")]
        c25 = 25,
        [Description("26")]
        c26 = 26,
        [Description("27")]
        c27 = 27,
        [Description("28")]
        c28 = 28,
        [Description("29")]
        c29 = 29,
        /// <summary>
        /// 30 is the largest column count a PDF417 symbol allows, and no member goes beyond it.
        /// </summary>
        [Description("30")]
        c30 = 30,
    }

    /// <summary>
    /// Error correction level of a PDF417 symbol.
    /// </summary>
    [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
    public enum PDF417ErrorCorrections
    {
        /// <summary>
        /// Automatic is -1 because level 0 is a real PDF417 error level, so a field of this type
        /// that was never set means Level0, not automatic.
        /// </summary>
        [Description("Автоматически")]
        Automatic = -1,
        /// <summary>
        /// The value is the level itself; level n uses 2^(n+1) error correction codewords, so
        /// Level0 gives 2 and Level4 gives 32.
        /// </summary>
        [Description("Уровень 0")]
        Level0 = 0,
        [Description("Уровень 1")]
        Level1 = 1,
        [Description("Уровень 2")]
        Level2 = 2,
        [Description("Уровень 3")]
        Level3 = 3,
        [Description("Уровень 4")]
        Level4 = 4,
        [Description("Уровень 5")]
        Level5 = 5,
        [Description("Уровень 6")]
        Level6 = 6,
        [Description("Уровень 7")]
        Level7 = 7,
        /// <summary>
        /// Level8 is the highest PDF417 level, with 2^9 = 512 error correction codewords.
        /// </summary>
        [Description("Уровень 8")]
        Level8 = 8,
    }

    /// <summary>
    /// Height of a PDF417 row, in widths of the narrowest element.
    /// </summary>
    [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
    public enum PDF417RowHeight
    {
        /// <summary>
        /// The value is the row height itself, from 2 to 10; no member is 0, so a field of this
        /// type that was never set holds a value with no name and no Description.
        /// </summary>
        [Description("2")]
        r2 = 2,
        [Description("3")]
        r3 = 3,
        [Description("4")]
        r4 = 4,
        [Description("5")]
        r5 = 5,
        [Description("6")]
        r6 = 6,
        [Description("7")]
        r7 = 7,
        [Description("8")]
        r8 = 8,
        [Description("9")]
        r9 = 9,
        /// <summary>
        /// 10 is the last member, so taller rows cannot be chosen through this enum.
        /// </summary>
        [Description("10")]
        r10 = 10,
    }

    /// <summary>
    /// Size (version) of a Han Xin symbol.
    /// </summary>
    [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
    public enum HanXinSizes
    {
        /// <summary>
        /// 0 leaves the choice of version to the encoder.
        /// </summary>
        [Description("Автоматически")]
        Automatic = 0,
        /// <summary>
        /// Version n is a square of 21 + 2n modules per side: version 1 gives 23, and version 84
        /// gives 189, as the descriptions show.
        /// </summary>
        [Description("23x23 (Version 1)")]
        Version1_23x23 = 1,
        [Description("25x25 (Version 2)")]
        Version2_25x25 = 2,
        [Description("27x27 (Version 3)")]
        Version3_27x27 = 3,
        [Description("29x29 (Version 4)")]
        Version4_29x29 = 4,
        [Description("31x31 (Version 5)")]
        Version5_31x31 = 5,
        [Description("33x33 (Version 6)")]
        Version6_33x33 = 6,
        [Description("35x35 (Version 7)")]
        Version7_35x35 = 7,
        [Description("37x37 (Version 8)")]
        Version8_37x37 = 8,
        [Description("39x39 (Version 9)")]
        Version9_39x39 = 9,
        /// <summary>
        /// The value is the version number, and the name carries both the version and the side
        /// length, so either can be read without the Description.
        /// </summary>
        [Description("41x41 (Version 10)")]
        Version10_41x41 = 10,
        [Description("43x43 (Version 11)")]
        Version11_43x43 = 11,
        [Description("45x45 (Version 12)")]
        Version12_45x45 = 12,
        [Description("47x47 (Version 13)")]
        Version13_47x47 = 13,
        [Description("49x49 (Version 14)")]
        Version14_49x49 = 14,
        [Description("51x51 (Version 15)")]
        Version15_51x51 = 15,
        [Description("53x53 (Version 16)")]
        Version16_53x53 = 16,
        [Description("55x55 (Version 17)")]
        Version17_55x55 = 17,
        [Description("57x57 (Version 18)")]
        Version18_57x57 = 18,
        [Description("59x59 (Version 19)")]
        Version19_59x59 = 19,
        /// <summary>
        /// Each version adds two modules per side, so version 20 is 21 + 40 = 61.
        /// </summary>
        [Description("61x61 (Version 20)")]
        Version20_61x61 = 20,
        [Description("63x63 (Version 21)")]
        Version21_63x63 = 21,
        [Description("65x65 (Version 22)")]
        Version22_65x65 = 22,
        [Description("67x67 (Version 23)")]
        Version23_67x67 = 23,
        [Description("69x69 (Version 24)")]
        Version24_69x69 = 24,
        [Description("71x71 (Version 25)")]
        Version25_71x71 = 25,
        [Description("73x73 (Version 26)")]
        Version26_73x73 = 26,
        [Description("75x75 (Version 27)")]
        Version27_75x75 = 27,
        [Description("77x77 (Version 28)")]
        Version28_77x77 = 28,
        [Description("79x79 (Version 29)")]
        Version29_79x79 = 29,
        [Description("81x81 (Version 30)")]
        Version30_81x81 = 30,
        [Description("83x83 (Version 31)")]
        Version31_83x83 = 31,
        [Description("85x85 (Version 32)")]
        Version32_85x85 = 32,
        [Description("87x87 (Version 33)")]
        Version33_87x87 = 33,
        [Description("89x89 (Version 34)")]
        Version34_89x89 = 34,
        [Description("91x91 (Version 35)")]
        Version35_91x91 = 35,
        [Description("93x93 (Version 36)")]
        Version36_93x93 = 36,
        [Description("95x95 (Version 37)")]
        Version37_95x95 = 37,
        [Description("97x97 (Version 38)")]
        Version38_97x97 = 38,
        [Description("99x99 (Version 39)")]
        Version39_99x99 = 39,
        /// <summary>
        /// Han Xin versions continue well past 40, up to 84.
        /// </summary>
        [Description("101x101 (Version 40)")]
        Version40_101x101 = 40,
        [Description("103x103 (Version 41)")]
        Version41_103x103 = 41,
        [Description("105x105 (Version 42)")]
        Version42_105x105 = 42,
        [Description("107x107 (Version 43)")]
        Version43_107x107 = 43,
        [Description("109x109 (Version 44)")]
        Version44_109x109 = 44,
        [Description("111x111 (Version 45)")]
        Version45_111x111 = 45,
        [Description("113x113 (Version 46)")]
        Version46_113x113 = 46,
        [Description("115x115 (Version 47)")]
        Version47_115x115 = 47,
        [Description("117x117 (Version 48)")]
        Version48_117x117 = 48,
        [Description("119x119 (Version 49)")]
        Version49_119x119 = 49,
        [Description("121x121 (Version 50)")]
        Version50_121x121 = 50,
        [Description("123x123 (Version 51)")]
        Version51_123x123 = 51,
        [Description("125x125 (Version 52)")]
        Version52_125x125 = 52,
        [Description("127x127 (Version 53)")]
        Version53_127x127 = 53,
        [Description("129x129 (Version 54)")]
        Version54_129x129 = 54,
        [Description("131x131 (Version 55)")]
        Version55_131x131 = 55,
        [Description("133x133 (Version 56)")]
        Version56_133x133 = 56,
        [Description("135x135 (Version 57)")]
        Version57_135x135 = 57,
        [Description("137x137 (Version 58)")]
        Version58_137x137 = 58,
        [Description("139x139 (Version 59)")]
        Version59_139x139 = 59,
        [Description("141x141 (Version 60)")]
        Version60_141x141 = 60,
        [Description("143x143 (Version 61)")]
        Version61_143x143 = 61,
        [Description("145x145 (Version 62)")]
        Version62_145x145 = 62,
        [Description("147x147 (Version 63)")]
        Version63_147x147 = 63,
        [Description("149x149 (Version 64)")]
        Version64_149x149 = 64,
        [Description("151x151 (Version 65)")]
        Version65_151x151 = 65,
        [Description("153x153 (Version 66)")]
        Version66_153x153 = 66,
        [Description("155x155 (Version 67)")]
        Version67_155x155 = 67,
        [Description("157x157 (Version 68)")]
        Version68_157x157 = 68,
        [Description("159x159 (Version 69)")]
        Version69_159x159 = 69,
        [Description("161x161 (Version 70)")]
        Version70_161x161 = 70,
        [Description("163x163 (Version 71)")]
        Version71_163x163 = 71,
        [Description("165x165 (Version 72)")]
        Version72_165x165 = 72,
        [Description("167x167 (Version 73)")]
        Version73_167x167 = 73,
        [Description("169x169 (Version 74)")]
        Version74_169x169 = 74,
        [Description("171x171 (Version 75)")]
        Version75_171x171 = 75,
        [Description("173x173 (Version 76)")]
        Version76_173x173 = 76,
        [Description("175x175 (Version 77)")]
        Version77_175x175 = 77,
        [Description("177x177 (Version 78)")]
        Version78_177x177 = 78,
        [Description("179x179 (Version 79)")]
        Version79_179x179 = 79,
        [Description("181x181 (Version 80)")]
        Version80_181x181 = 80,
        [Description("183x183 (Version 81)")]
        Version81_183x183 = 81,
        [Description("185x185 (Version 82)")]
        Version82_185x185 = 82,
        [Description("187x187 (Version 83)")]
        Version83_187x187 = 83,
        /// <summary>
        /// 84 is the last Han Xin version, with 189 modules per side.
        /// </summary>
        [Description("189x189 (Version 84)")]
        Version84_189x189 = 84,
    }

    /// <summary>
    /// Error correction level of a Han Xin symbol.
    /// </summary>
    [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
    public enum HanXinErrorLevels
    {
        /// <summary>
        /// There is no Automatic member and no 0: values 1 to 4 are the levels L1 to L4, and each
        /// Description gives the share of the symbol the level can recover.
        /// </summary>
        [Description("L1 (8%)")]
        Level1 = 1,
        [Description("L2 (15%)")]
        Level2 = 2,
        [Description("L3 (23%)")]
        Level3 = 3,
        /// <summary>
        /// L4 recovers the most damage and leaves the least room for data.
        /// </summary>
        [Description("L4 (30%)")]
        Level4 = 4,
    }

    /// <summary>
    /// Error correction level of an Ultracode symbol.
    /// </summary>
    [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
    public enum UltracodeErrorLevels
    {
        /// <summary>
        /// Automatic takes 0, so every explicit level is shifted up by one: EC0 is 1 and EC5 is 6.
        /// </summary>
        [Description("Автоматически")]
        Automatic = 0,
        [Description("EC0")]
        EC0 = 1,
        [Description("EC1")]
        EC1 = 2,
        [Description("EC2")]
        EC2 = 3,
        [Description("EC3")]
        EC3 = 4,
        [Description("EC4")]
        EC4 = 5,
        /// <summary>
        /// To get the Ultracode level number, subtract one from the value: EC3 is 4, so its level
        /// is 3.
        /// </summary>
        [Description("EC5")]
        EC5 = 6,
    }

    /// <summary>
    /// Size (version) of a QR Code symbol.
    /// </summary>
    [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
    public enum QRCodeSizes
    {
        /// <summary>
        /// 0 leaves the choice of version to the encoder.
        /// </summary>
        [Description("Автоматически")]
        Automatic = 0,
        /// <summary>
        /// Version n is a square of 17 + 4n modules per side: version 1 gives 21, version 10 gives
        /// 57, and version 40 gives 177.
        /// </summary>
        [Description("21x21 (Version 1)")]
        Version1_21x21 = 1,
        [Description("25x25 (Version 2)")]
        Version2_25x25 = 2,
        [Description("29x29 (Version 3)")]
        Version3_29x29 = 3,
        [Description("33x33 (Version 4)")]
        Version4_33x33 = 4,
        [Description("37x37 (Version 5)")]
        Version5_37x37 = 5,
        [Description("41x41 (Version 6)")]
        Version6_41x41 = 6,
        [Description("45x45 (Version 7)")]
        Version7_45x45 = 7,
        [Description("49x49 (Version 8)")]
        Version8_49x49 = 8,
        [Description("53x53 (Version 9)")]
        Version9_53x53 = 9,
        [Description("57x57 (Version 10)")]
        Version10_57x57 = 10,
        [Description("61x61 (Version 11)")]
        Version11_61x61 = 11,
        [Description("65x65 (Version 12)")]
        Version12_65x65 = 12,
        [Description("69x69 (Version 13)")]
        Version13_69x69 = 13,
        [Description("73x73 (Version 14)")]
        Version14_73x73 = 14,
        [Description("77x77 (Version 15)")]
        Version15_77x77 = 15,
        [Description("81x81 (Version 16)")]
        Version16_81x81 = 16,
        [Description("85x85 (Version 17)")]
        Version17_85x85 = 17,
        [Description("89x89 (Version 18)")]
        Version18_89x89 = 18,
        [Description("93x93 (Version 19)")]
        Version19_93x93 = 19,
        /// <summary>
        /// The value is the version number, so the side length can be computed as 17 + 4 × value
        /// instead of read from the Description.
        /// </summary>
        [Description("97x97 (Version 20)")]
        Version20_97x97 = 20,
        [Description("101x101 (Version 21)")]
        Version21_101x101 = 21,
        [Description("105x105 (Version 22)")]
        Version22_105x105 = 22,
        [Description("109x109 (Version 23)")]
        Version23_109x109 = 23,
        [Description("113x113 (Version 24)")]
        Version24_113x113 = 24,
        [Description("117x117 (Version 25)")]
        Version25_117x117 = 25,
        [Description("121x121 (Version 26)")]
        Version26_121x121 = 26,
        [Description("125x125 (Version 27)")]
        Version27_125x125 = 27,
        [Description("129x129 (Version 28)")]
        Version28_129x129 = 28,
        [Description("133x133 (Version 29)")]
        Version29_133x133 = 29,
        [Description("137x137 (Version 30)")]
        Version30_137x137 = 30,
        [Description("141x141 (Version 31)")]
        Version31_141x141 = 31,
        [Description("145x145 (Version 32)")]
        Version32_145x145 = 32,
        [Description("149x149 (Version 33)")]
        Version33_149x149 = 33,
        [Description("153x153 (Version 34)")]
        Version34_153x153 = 34,
        [Description("157x157 (Version 35)")]
        Version35_157x157 = 35,
        [Description("161x161 (Version 36)")]
        Version36_161x161 = 36,
        [Description("165x165 (Version 37)")]
        Version37_165x165 = 37,
        [Description("169x169 (Version 38)")]
        Version38_169x169 = 38,
        [Description("173x173 (Version 39)")]
        Version39_173x173 = 39,
        /// <summary>
        /// 40 is the largest QR Code version.
        /// </summary>
        [Description("177x177 (Version 40)")]
        Version40_177x177 = 40,
    }

    /// <summary>
    /// Size (version) of a rectangular Micro QR Code symbol, rows by columns.
    /// </summary>
    [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
    public enum RectangularMicroQRCodeSizes
    {
        /// <summary>
        /// There is no Automatic and no 0, and the value is a running index rather than a size:
        /// heights run from 7 to 17, and within each height the widths run in ascending order.
        /// </summary>
        [Description("7x43")]
        R7x43 = 1,
        [Description("7x59")]
        R7x59 = 2,
        [Description("7x77")]
        R7x77 = 3,
        [Description("7x99")]
        R7x99 = 4,
        [Description("7x139")]
        R7x139 = 5,
        /// <summary>
        /// Height 9 starts at 6 because height 7 took the values 1 to 5.
        /// </summary>
        [Description("9x43")]
        R9x43 = 6,
        [Description("9x59")]
        R9x59 = 7,
        [Description("9x77")]
        R9x77 = 8,
        [Description("9x99")]
        R9x99 = 9,
        [Description("9x139")]
        R9x139 = 10,
        /// <summary>
        /// Width 27 appears only at heights 11 and 13, which is why those heights have six members
        /// each (11 to 16 and 17 to 22) while the others have five.
        /// </summary>
        [Description("11x27")]
        R11x27 = 11,
        [Description("11x43")]
        R11x43 = 12,
        [Description("11x59")]
        R11x59 = 13,
        [Description("11x77")]
        R11x77 = 14,
        [Description("11x99")]
        R11x99 = 15,
        [Description("11x139")]
        R11x139 = 16,
        [Description("13x27")]
        R13x27 = 17,
        [Description("13x43")]
        R13x43 = 18,
        [Description("13x59")]
        R13x59 = 19,
        [Description("13x77")]
        R13x77 = 20,
        [Description("13x99")]
        R13x99 = 21,
        [Description("13x139")]
        R13x139 = 22,
        /// <summary>
        /// Height 15 goes back to five widths, 43 to 139, taking values 23 to 27.
        /// </summary>
        [Description("15x43")]
        R15x43 = 23,
        [Description("15x59")]
        R15x59 = 24,
        [Description("15x77")]
        R15x77 = 25,
        [Description("15x99")]
        R15x99 = 26,
        [Description("15x139")]
        R15x139 = 27,
        [Description("17x43")]
        R17x43 = 28,
        [Description("17x59")]
        R17x59 = 29,
        [Description("17x77")]
        R17x77 = 30,
        [Description("17x99")]
        R17x99 = 31,
        /// <summary>
        /// 32 is the last value; no arithmetic turns a value into rows and columns, so they come
        /// from the name or the Description.
        /// </summary>
        [Description("17x139")]
        R17x139 = 32,
    }

    /// <summary>
    /// Segments per row of a stacked DataBar Expanded symbol; the value is half the number of segments.
    /// </summary>
    [TypeConverter(typeof(Common.Utils.Label2024EnumConverter))]
    public enum ExpandedStackedSegements
    {
        /// <summary>
        /// The value is half the segment count: s2 is 1, s6 is 3 and s22 is 11, so segments = 2 ×
        /// value.
        /// </summary>
        [Description("2")]
        s2 = 1,
        [Description("4")]
        s4 = 2,
        [Description("6")]
        s6 = 3,
        [Description("8")]
        s8 = 4,
        [Description("10")]
        s10 = 5,
        [Description("12")]
        s12 = 6,
        [Description("14")]
        s14 = 7,
        [Description("16")]
        s16 = 8,
        [Description("18")]
        s18 = 9,
        [Description("20")]
        s20 = 10,
        /// <summary>
        /// 22 segments is the largest choice, with value 11.
        /// </summary>
        [Description("22")]
        s22 = 11,
    }
}
