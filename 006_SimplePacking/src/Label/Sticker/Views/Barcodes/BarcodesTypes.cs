/*
 * Turns a barcode type enum value into the matching label item view: one switch picks a view class
 * and builds it with the project and barcode item passed in. Several enum values share one view
 * class, so they share its displayed item name, sample text and bound settings. Values with no
 * view class throw NotImplementedException, so every call either yields a new view or throws. The
 * class keeps no state, and each call creates a fresh view.
 */
using System;
using SimplePacking.Common.Label;
using SimplePacking.Common.Utils;
using SimplePacking.Common;

namespace SimplePacking.Label.Sticker.Views.Barcodes {

    /// <summary>
    /// Static holder for the one factory method; nothing is cached, so two calls for the same item
    /// give two separate view objects.
    /// </summary>
    public static class BarcodesTypes {

        /// <summary>
        /// Only barcodeType decides the class; project and barcodeLabelItem go unchanged to the
        /// chosen constructor. For example Rss14T yields RSS14TruncatedBarcodeLabelItemView,
        /// whereas Rss14S falls into the shared RSS14BarcodeLabelItemView case.
        /// </summary>
        public static BarcodeLabelItemView BarcodeType(Project project, Utils.BarcodesTypesEnum barcodeType, Sticker control,
            BarcodeLabelItem barcodeLabelItem) {

            switch (barcodeType) {
                case Utils.BarcodesTypesEnum.Addon5:
                    return new Asson5BarcodeLabelItemView(project, barcodeLabelItem);
                case Utils.BarcodesTypesEnum.Aztec:
                    return new AztecBarcodeLabelItemView(project, barcodeLabelItem);
                case Utils.BarcodesTypesEnum.Code11:
                    return new Code11BarcodeLabelItemView(project, barcodeLabelItem);
                case Utils.BarcodesTypesEnum.Code39:
                    return new Code39BarcodeLabelItemView(project, barcodeLabelItem);
                // Code39A, Code39C and Code49 throw here, while plain Code39 above returns its own
                // view.
                case Utils.BarcodesTypesEnum.Code39A:
                case Utils.BarcodesTypesEnum.Code39C:
                case Utils.BarcodesTypesEnum.Code49:
                    throw new System.NotImplementedException();
                case Utils.BarcodesTypesEnum.Code93:
                    return new Code93BarcodeLabelItemView(project, barcodeLabelItem);
                // The four Code 128 values each get a separate class, and the classes differ in
                // sample text: Code128 and Code128B give "ABC-abc-1234", Code128A gives "ABC-1234"
                // and Code128C gives "12345678".
                case Utils.BarcodesTypesEnum.Code128:
                    return new Code128BarcodeLabelItemView(project, barcodeLabelItem);
                case Utils.BarcodesTypesEnum.Code128A:
                    return new Code128ABarcodeLabelItemView(project, barcodeLabelItem);
                case Utils.BarcodesTypesEnum.Code128B:
                    return new Code128BBarcodeLabelItemView(project, barcodeLabelItem);
                case Utils.BarcodesTypesEnum.Code128C:
                    return new Code128CBarcodeLabelItemView(project, barcodeLabelItem);
                case Utils.BarcodesTypesEnum.Datamatrix:
                    return new DatamatrixBarcodeLabelItemView(project, barcodeLabelItem);
                case Utils.BarcodesTypesEnum.Dotcode:
                case Utils.BarcodesTypesEnum.Dun:
                    throw new System.NotImplementedException();
                case Utils.BarcodesTypesEnum.Ean8:
                    return new EAN8BarcodeLabelItemView(project, barcodeLabelItem);
                case Utils.BarcodesTypesEnum.Ean8Cc:
                    throw new System.NotImplementedException();
                case Utils.BarcodesTypesEnum.Ean13:
                    return new EAN13BarcodeLabelItemView(project, barcodeLabelItem);
                case Utils.BarcodesTypesEnum.Ean13Cc:
                    throw new System.NotImplementedException();
                // All six EAN 128 values, the Ccab and Ccc ones included, build the same
                // EAN128BarcodeLabelItemView, so they show "Штрих-код EAN 128", start from one
                // sample text and bind the same CharacterExclusion setting.
                case Utils.BarcodesTypesEnum.Ean128:
                case Utils.BarcodesTypesEnum.Ean128A:
                case Utils.BarcodesTypesEnum.Ean128B:
                case Utils.BarcodesTypesEnum.Ean128C:
                case Utils.BarcodesTypesEnum.Ean128Ccab:
                case Utils.BarcodesTypesEnum.Ean128Ccc:
                    return new EAN128BarcodeLabelItemView(project, barcodeLabelItem);
                // These seven types have no view of their own and get ITF14LabelItemView. Each
                // shows the name "Штрих-код ITF-14" and starts with the sample 98765432109213.
                case Utils.BarcodesTypesEnum.Gridmatrix:
                case Utils.BarcodesTypesEnum.Hibc39:
                case Utils.BarcodesTypesEnum.Hibc128:
                case Utils.BarcodesTypesEnum.C2Of5Ind:
                case Utils.BarcodesTypesEnum.C2Of5Indc:
                case Utils.BarcodesTypesEnum.Int2Of5:
                case Utils.BarcodesTypesEnum.Int2Of5C:
                    return new ITF14LabelItemView(project, barcodeLabelItem);
                // These six values throw NotImplementedException, so any list that lets a user
                // pick a type must leave them out or catch the exception.
                case Utils.BarcodesTypesEnum.I2Of5A:
                case Utils.BarcodesTypesEnum.Isbt128:
                case Utils.BarcodesTypesEnum.Isbtdm:
                case Utils.BarcodesTypesEnum.C2Of5Mat:
                case Utils.BarcodesTypesEnum.Maxicode:
                case Utils.BarcodesTypesEnum.Micropdf417:
                    throw new System.NotImplementedException();
                // The Msi, Planet and Postnet views override only the item name, so they keep the
                // base class sample text.
                case Utils.BarcodesTypesEnum.Msi:
                    return new MSIBarcodeLabelItemView(project, barcodeLabelItem);
                case Utils.BarcodesTypesEnum.Planet:
                    return new PlanetBarcodeLabelItemView(project, barcodeLabelItem);
                case Utils.BarcodesTypesEnum.Pdf417:
                    return new PDF417BarcodeLabelItemView(project, barcodeLabelItem);
                case Utils.BarcodesTypesEnum.Plessey:
                    throw new System.NotImplementedException();
                case Utils.BarcodesTypesEnum.Postnet:
                    return new POSTNETBarcodeLabelItemView(project, barcodeLabelItem);
                case Utils.BarcodesTypesEnum.Qrcode:
                    return new QrcodeBarcodeLabelItemView(project, barcodeLabelItem);
                // Rss14, Rss14S and Rss14So share RSS14BarcodeLabelItemView and its five bound
                // settings; the truncated, expanded stacked, limited and expanded forms each have
                // their own class.
                case Utils.BarcodesTypesEnum.Rss14:
                case Utils.BarcodesTypesEnum.Rss14S:
                case Utils.BarcodesTypesEnum.Rss14So:
                    return new RSS14BarcodeLabelItemView(project, barcodeLabelItem);
                case Utils.BarcodesTypesEnum.Rss14T:
                    return new RSS14TruncatedBarcodeLabelItemView(project, barcodeLabelItem);
                // The expanded stacked view range-checks SegmentsPerRow to 2–22, and checks
                // SeparatorRowHeight against the item's WidthEnlargement, whenever they are set.
                case Utils.BarcodesTypesEnum.Rss14Es:
                    return new RSS14ExpandedStackedBarcodeLabelItemView(project, barcodeLabelItem);
                case Utils.BarcodesTypesEnum.C2Of5:
                case Utils.BarcodesTypesEnum.Addon2:
                case Utils.BarcodesTypesEnum.Ucc128:
                case Utils.BarcodesTypesEnum.Sccaddon:
                    throw new System.NotImplementedException();
                case Utils.BarcodesTypesEnum.Rss14L:
                    return new RSSLimitedBarcodeLabelItemView(project, barcodeLabelItem);
                case Utils.BarcodesTypesEnum.Rss14E:
                    return new RSSExpandedBarcodeLabelItemView(project, barcodeLabelItem);
                // Upca and Upce are the only UPC-related values here with a view; the other
                // UPC-related values and Usps4Cb throw.
                case Utils.BarcodesTypesEnum.Upca:
                    return new UpcaBarcodeLabelItemView(project, barcodeLabelItem);
                case Utils.BarcodesTypesEnum.UpcaCc:
                case Utils.BarcodesTypesEnum.Upcd1:
                case Utils.BarcodesTypesEnum.Upcd2:
                case Utils.BarcodesTypesEnum.Upcd3:
                case Utils.BarcodesTypesEnum.Upcd4:
                case Utils.BarcodesTypesEnum.Upcd5:
                case Utils.BarcodesTypesEnum.UpceCc:
                case Utils.BarcodesTypesEnum.Upcscc:
                case Utils.BarcodesTypesEnum.Usps4Cb:
                    throw new System.NotImplementedException();
                case Utils.BarcodesTypesEnum.Upce:
                    return new UpceBarcodeLabelItemView(project, barcodeLabelItem);
                // The default arm catches enum members not listed above and any integer cast to
                // the enum outside its named members, so a newly added enum member throws until it
                // gets a case.
                default:
                    throw new System.NotImplementedException();
            }
        }

    }

}
