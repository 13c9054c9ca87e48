// Stand-in for the ZintNet barcode library: the enumerations its callers use.
namespace ZintNet
{
    public enum Symbology
    {
        CodeOne = 0, Code39, Code39Extended, LOGMARS, Code32, PharmaZentralNummer, Pharmacode, Pharmacode2Track,
        Code93, ChannelCode, Telepen, TelepenNumeric, Code128, EAN14, SSCC18, Standard2of5, Interleaved2of5,
        Matrix2of5, IATA2of5, DataLogic2of5, ITF14, DeutschePostIdentCode, DeutshePostLeitCode, Codabar,
        MSIPlessey, UKPlessey, Code11, ISBN, EAN13, EAN8, UPCA, UPCE, DatabarOmni, DatabarOmniStacked,
        DatabarStacked, DatabarTruncated, DatabarLimited, DatabarExpanded, DatabarExpandedStacked, DataMatrix,
        QRCode, MicroQRCode, RectangularMicroQRCode, UPNQR, Aztec, AztecRunes, MaxiCode, PDF417, PDF417Truncated,
        MicroPDF417, AusPostStandard, AusPostReplyPaid, AusPostRedirect, AusPostRouting, USPS, PostNet, Planet,
        KoreaPost, FIM, RoyalMail, KixCode, DaftCode, Flattermarken, JapanPost, CodablockF, Code16K, DotCode,
        GridMatrix, Code49, HanXin, VINCode, RoyalMailMailmark, Ultracode
    }

    public enum EncodingMode { Standard = 0, GS1, HIBC }

    public enum CompositeMode { CCA = 0, CCB, CCC }

    public enum QRCodeEccLevel { Low = 0, Medium, Quartile, High }

    public enum ITF14BearerStyle { None = 0, Horizontal, Rectangle }

    public enum MaxicodeMode { Mode2 = 2, Mode3, Mode4, Mode5, Mode6 }

    /// <summary>DMrrXcc: rows x columns; Automatic lets the encoder choose.</summary>
    public enum DataMatrixSize
    {
        Automatic = 0, DM10X10, DM12X12, DM14X14, DM16X16, DM18X18, DM20X20, DM22X22, DM24X24, DM26X26, DM32X32,
        DM36X36, DM40X40, DM44X44, DM48X48, DM52X52, DM64X64, DM72X72, DM80X80, DM88X88, DM96X96, DM104X104,
        DM120X120, DM132X132, DM144X144, DM8X18, DM8X32, DM12X26, DM12X36, DM16X36, DM16X48
    }
}
