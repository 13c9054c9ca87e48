/*
 * Base for label elements drawn as a diagram shape. It adds a drawing-order value and binary
 * serialization of the shape's geometry. Setting ZIndex raises two events in order: first the
 * plain PropertyChanged with the name, then PropertyChangedEx with the old and new values.
 * GetObjectData writes X, Y, Width, Height, Angle and ZIndex under fixed keys, and the protected
 * deserialization constructor reads the same keys back. A subclass that overrides GetObjectData
 * must therefore call the base and keep those names.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Common.Labels.BarcodeLabels;
using Common.Utils;
using DevExpress.Diagram.Core;
using DevExpress.XtraDiagram;

namespace Common.Labels
{
    /// <summary>
    /// Base of the label elements drawn as a shape (text, shapes, symbols). Keeps the drawing order and reports
    /// property changes with their old and new values; position, size and angle are saved by GetObjectData.
    /// </summary>
    [Serializable]
    public abstract class BaseShapeLabel : DiagramShape, ISerializable, IZindex, INotifyPropertyChanged, INotifyPropertyChangedEx
    {
        private int m_zIndex;

        protected BaseShapeLabel()
        {
        }

        protected BaseShapeLabel(SerializationInfo info, StreamingContext context)
        {
            X = info.GetSingle("X");
            Y = info.GetSingle("Y");
            Width = info.GetSingle("Width");
            Height = info.GetSingle("Height");
            Angle = info.GetSingle("Angle");
            // This goes through the setter, so a stored 0 stops at the equality check and leaves
            // the field at its default 0.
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
                // Equal values return early, so an assignment that changes nothing raises no event
                // and carries no misleading old/new pair.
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

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("X", X);
            info.AddValue("Y", Y);
            info.AddValue("Width", Width);
            info.AddValue("Height", Height);
            info.AddValue("Angle", Angle);
            info.AddValue("ZIndex", ZIndex);
        }

        protected void SetShape(ShapeDescription shapeDescription)
        {
            Shape = shapeDescription;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChangedEx(string propertyName, object beforeValue, object afterValue)
        {
            // The values are boxed as object, so handlers must cast BeforeValue and AfterValue
            // back to the property's type, for example int for ZIndex.
            PropertyChangedEx?.Invoke(this, new PropertyChangedEx(propertyName, beforeValue, afterValue));
        }
    }
}
