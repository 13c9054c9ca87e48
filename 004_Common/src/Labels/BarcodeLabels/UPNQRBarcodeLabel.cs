/*
 * Selects the UPNQR symbology for a barcode label; Draw and DefaultValue are not overridden here,
 * so both come from BarcodeLabel unchanged.
 */
using System;
using System.Drawing.Imaging;
using System.Runtime.Serialization;

namespace Common.Labels.BarcodeLabels
{
    [Serializable]
    public class UPNQRBarcodeLabel : BarcodeLabel
    {
        public UPNQRBarcodeLabel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
                throw new ArgumentNullException("info");
        }

        public UPNQRBarcodeLabel()
            : base()
        { }

        public override ZintNet.Symbology Symbology
        {
            get { return ZintNet.Symbology.UPNQR; }
        }
    }
}
