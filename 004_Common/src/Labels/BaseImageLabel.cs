using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using Common.Labels.BarcodeLabels;
using Common.Utils;
using DevExpress.XtraDiagram;

namespace Common.Labels
{
    /// <summary>
    /// Base of the label elements shown as a picture (images, barcodes). The picture is kept as encoded bytes in
    /// Image and made anew by Draw, at the given printer resolution or at the screen's when none is given.
    /// </summary>
    [Serializable]
    public abstract class BaseImageLabel : DiagramImage, ISerializable, IZindex, INotifyPropertyChanged, INotifyPropertyChangedEx
    {
        private int m_zIndex;
        private byte[] m_image;

        protected BaseImageLabel()
        {
        }

        protected BaseImageLabel(SerializationInfo info, StreamingContext context)
        {
            X = info.GetSingle("X");
            Y = info.GetSingle("Y");
            Width = info.GetSingle("Width");
            Height = info.GetSingle("Height");
            Angle = info.GetSingle("Angle");
            ZIndex = info.GetInt32("ZIndex");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<PropertyChangedEx> PropertyChangedEx;

        [Browsable(false)]
        public int ZIndex
        {
            get { return m_zIndex; }
            set
            {
                if (m_zIndex == value)
                {
                    return;
                }
                int oldValue = m_zIndex;
                m_zIndex = value;
                OnPropertyChanged("ZIndex");
                OnPropertyChangedEx("ZIndex", oldValue, value);
            }
        }

        /// <summary>
        /// The picture as encoded bytes (BMP); the diagram shows it decoded.
        /// </summary>
        [Browsable(false)]
        public new virtual byte[] Image
        {
            get { return m_image; }
            set
            {
                m_image = value;
                Bitmap bitmap = value == null || value.Length == 0 ? null : new Bitmap(new MemoryStream(value));
                // The resolution of a BMP is taken from its header, which not every decoder reads.
                if (bitmap != null && value.Length >= 46 && value[0] == 'B' && value[1] == 'M' && BitConverter.ToInt32(value, 38) > 0)
                {
                    bitmap.SetResolution(BitConverter.ToInt32(value, 38) * 0.0254f, BitConverter.ToInt32(value, 42) * 0.0254f);
                }
                base.Image = bitmap;
            }
        }

        public abstract void Draw(int? dpi = null);

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("X", X);
            info.AddValue("Y", Y);
            info.AddValue("Width", Width);
            info.AddValue("Height", Height);
            info.AddValue("Angle", Angle);
            info.AddValue("ZIndex", ZIndex);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChangedEx(string propertyName, object beforeValue, object afterValue)
        {
            PropertyChangedEx?.Invoke(this, new PropertyChangedEx(propertyName, beforeValue, afterValue));
        }
    }
}
