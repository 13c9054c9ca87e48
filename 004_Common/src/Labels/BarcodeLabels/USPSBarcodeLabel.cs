/*
 * Selects the USPS symbology for a barcode label; drawing and the default value are inherited from
 * BarcodeLabel, since this class overrides neither.
 */
using System;
using System.Drawing.Imaging;
using System.Runtime.Serialization;

namespace Common.Labels.BarcodeLabels
{
    [Serializable]
    public class USPSBarcodeLabel : BarcodeLabel
    {
        public USPSBarcodeLabel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
                throw new ArgumentNullException("info");
        }

        public USPSBarcodeLabel()
            : base()
        { }

        public override ZintNet.Symbology Symbology
        {
            get { return ZintNet.Symbology.USPS; }
        }
    }
}
