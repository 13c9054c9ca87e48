/*
 * Shared machinery for label item views on a drawing surface. BaseView holds position, rotation
 * and stacking order, clamps X and Y to the parent control's client area, raises PropertyChanged
 * on each real change and asks the parent to repaint. It also controls how the properties appear
 * in a property grid: HackProperties swaps selected descriptors for DisplayNamePropertyDescriptor
 * wrappers, and EnumConverter limits the rotation editor to four fixed strings. Subclasses supply
 * Paint, Bounds and ItemType, and can free drawing resources in Dispose(bool).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Common.Properties;
using TypeConverter = System.ComponentModel.TypeConverter;

namespace SimplePacking.Label.Sticker.Views
{
    /// <summary>
    /// Wraps a property descriptor and overrides only its display name, which starts as the wrapped
    /// descriptor's name and can be replaced with SetDisplayName.
    /// </summary>
    public class DisplayNamePropertyDescriptor : ForwardingPropertyDescriptor
    {
        private string displayName;
        public void SetDisplayName(string displayName)
        {
            this.displayName = displayName;
        }
        public DisplayNamePropertyDescriptor(PropertyDescriptor root) : base(root)
        {
            SetDisplayName(root.DisplayName);
        }
        public override string DisplayName
        {
            get
            {
                return this.displayName;
            }
        }
    }
    public abstract class BaseView : MyCustomDescriptor, INotifyPropertyChanged, IDisposable
    {
        private int m_x;
        private int m_y;
        private int m_direction;
        private int m_zPosition;
        public readonly Common.Project Project;

        /// <summary>
        /// Repaints the whole parent control, and does nothing while the view has no parent.
        /// </summary>
        public void Invalidate()
        {
            if (Parent != null)
            {
                Parent.Invalidate();
            }
        }

        /// <summary>
        /// Limit for X: the right edge of the parent's client rectangle, or int.MaxValue when there
        /// is no parent, so clamping then has no effect.
        /// </summary>
        protected int MaxX
        {
            get
            {
                if (Parent == null) return int.MaxValue;
                return Parent.ClientRectangle.Right;
            }
        }

        protected int MaxY
        {
            get
            {
                if (Parent == null) return int.MaxValue;
                return Parent.ClientRectangle.Bottom;
            }
        }

        protected BaseView(Common.Project project)
        {
            Project = project;
        }

        [DisplayName("X, мм")]
        [Description("Координата X верхнего левого угла представления")]
        public int X
        {
            get
            {
                return m_x;
            }
            set
            {
                // Clamps to [-MaxX, MaxX]. With a parent whose client rectangle ends at 400, 500
                // becomes 400 and -700 becomes -400. No event fires when the clamped value equals
                // the stored one.
                int good = Math.Max(Math.Min(value, MaxX), -MaxX);
                if (good == m_x) return;
                m_x = good;
                OnPropertyChanged("X");
            }
        }

        [DisplayName("Y, мм")]
        [Description("Координата Y верхнего левого угла представления")]
        public int Y
        {
            get
            {
                return m_y;
            }
            set
            {
                // Clamped the same way as X, but against the bottom edge of the parent's client
                // rectangle.
                int good = Math.Max(Math.Min(value, MaxY), -MaxY);
                if (good == m_y) return;
                m_y = good;
                OnPropertyChanged("Y");
            }
        }

        public abstract void Paint(Graphics graphics);

        /// <summary>
        /// Shared by all BaseView instances: descriptors for X, Y and Directiontest, keyed by
        /// property name, which HackProperties puts in place of the originals.
        /// </summary>
        private static readonly Dictionary<string, DisplayNamePropertyDescriptor> m_descriptors = new Dictionary<string, DisplayNamePropertyDescriptor>()
        {
            { "X", new DisplayNamePropertyDescriptor(TypeDescriptor.GetProperties(typeof(BaseView))["X"]) },
            { "Y", new DisplayNamePropertyDescriptor(TypeDescriptor.GetProperties(typeof(BaseView))["Y"]) },
            { "Directiontest", new DisplayNamePropertyDescriptor(TypeDescriptor.GetProperties(typeof(BaseView))["Directiontest"]) },
        };

        [DisplayName("Z Позиция")]
        [Description("Элементы с большей Z-Позицией накладываются на элементы с меньшей Z-Позицией")]
        public int ZPosition
        {
            get
            {
                return m_zPosition;
            }
            set
            {
                // Not clamped, so any int is accepted; only a different value raises the event.
                if (value == m_zPosition) return;
                m_zPosition = value;
                OnPropertyChanged("ZPosition");
            }
        }

        [Browsable(false)]
        public int Direction
        {
            get
            {
                return m_direction;
            }
            set
            {
                if (value == m_direction) return;
                m_direction = value;
                OnPropertyChanged("Direction");
            }
        }

        /// <summary>
        /// String form of the rotation for the property grid. It reads and writes the same
        /// m_direction as Direction, parses with int.Parse (which throws on text that is not a
        /// number) and raises the Direction notification, so listeners on Direction see the change.
        /// </summary>
        [TypeConverter(typeof(EnumConverter))]
        [DisplayName("Поворот, градусы")]
        [Description("Поворот поля, доступные значения: 0, 90, 180, 270")]
        [Browsable(true)]
        public string Directiontest
        {
            get
            {
                return m_direction.ToString();
            }
            set
            {
                if (value == m_direction.ToString()) return;
                m_direction = int.Parse(value);
                OnPropertyChanged("Direction");
            }
        }

        [Browsable(true)]
        [Description("Тип выделенного элемента")]
        [DisplayName("Тип элемента")]
        public abstract string ItemType { get; }

        [Browsable(false)]
        public abstract RectangleF Bounds { get; }

        public void LostFocus()
        {
            Focused = false;
        }

        public void GotFocus()
        {
            Focused = true;
        }

        [Browsable(false)]
        public bool Focused { get; set; }
        [Browsable(false)]
        public Control Parent { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Finalizer path: calls Dispose(false) so that overrides skip managed resources; Dispose()
        /// suppresses this path after a full dispose.
        /// </summary>
        ~BaseView()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Returns a read-only copy of the collection in the same order, with each property whose
        /// name is in m_descriptors replaced by its stored wrapper and all other properties passed
        /// through.
        /// </summary>
        public override PropertyDescriptorCollection HackProperties(PropertyDescriptorCollection properties)
        {
            List<PropertyDescriptor> descriptors = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor property in properties)
            {
                if (m_descriptors.ContainsKey(property.Name))
                {
                    descriptors.Add(m_descriptors[property.Name]);
                }
                else
                {
                    descriptors.Add(property);
                }
            }
            return new PropertyDescriptorCollection(descriptors.ToArray(), true);
        }

        public static void ChangeScales()
        {

        }

        /// <summary>
        /// Hooks for the start and end of a drag; they are empty here and overridden by subclasses.
        /// </summary>
        public virtual void BeginMove()
        {
        }

        public virtual void EndMove()
        {
        }
    }

    /// <summary>
    /// Makes the property grid offer a closed drop-down: because GetStandardValuesExclusive returns
    /// true, only the four listed rotation strings can be chosen.
    /// </summary>
    public class EnumConverter : TypeConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(
                ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new[] {"0", "90", "180", "270" });
        }
    }
}
