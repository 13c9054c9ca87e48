/*
 * Exposes the label editor's view and label settings as one object for a property grid. Grid
 * display, rulers, grid spacing, zoom and rotation are applied straight to the DevExpress
 * DiagramControl. Label width and height are read from and written to the editor's LabelTemplate.
 * The constructor takes the diagram control from the editor and sets the first grid spacing;
 * Refresh resets the rotation state and shows or hides the size and angle properties depending on
 * whether a template is loaded. Choosing a new Angle runs Rotate, which turns only by the
 * difference from the angle already applied, swaps width and height on quarter turns, shifts the
 * items to follow the page centre and then rotates them.
 */
using Common;
using Common.Utils;
using DevExpress.Diagram.Core;
using DevExpress.Utils.Extensions;
using DevExpress.XtraDiagram;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows;
using static WelriLia.CommonProperties;
using static Common.Labels.Utils;

namespace WelriLia
{
    /// <summary>
    /// Common properties of the WelriLia 
    /// </summary>
    public class CommonProperties : INotifyPropertyChangedEx, INotifyPropertyChanged
    {
        /// <summary>
        /// Diagram control
        /// </summary>
        private readonly DiagramControl m_diagramControl;

        /// <summary>
        /// Project
        /// </summary>
        private readonly Project m_project;

        /// <summary>
        /// The control that contains common properties
        /// </summary>
        private readonly LabelEditorControl m_labelEditorControl;

        /// <summary>
        /// Constructor
        /// </summary>
        public CommonProperties(LabelEditorControl labelEditorControl, Project project)
        {
            m_labelEditorControl = labelEditorControl;
            // The diagram control is taken from the editor once, so every view property here acts
            // on that same control instance.
            m_diagramControl = m_labelEditorControl.DiagramControl;
            m_project = project;
            // Grid size
            m_diagramControl.OptionsView.GridSize = new SizeF(
                (int)m_gridSize * GetDelta().Width,
                (int)m_gridSize * GetDelta().Height);
            ZoomFactor = ZoomFactorEnum.p100;

            // Refresh runs last so that the Browsable state of the size and angle properties
            // matches whether the editor already has a template.
            Refresh();
        }

        /// <summary>
        /// Refresh
        /// </summary>
        public void Refresh()
        {
            // A template is shown as it was saved, so the angle starts again from 0°.
            m_angle = AngleEnum.a0;
            // The applied rotation is reset together with the selected angle without turning any
            // item. The next Rotate then measures its turn from 0, and the two fields stay in
            // step, as Rotate also leaves m_rotatedAngle equal to the degrees of m_angle.
            m_rotatedAngle = 0;
            // The Browsable flag is written by reflection into the attribute taken from the type's
            // property descriptors, looked up by property name, not into a setting of this object.
            // If neither private field is found, SetValue is called on null and throws. While no
            // template exists, these three properties are hidden; their setters and Rotate read
            // LabelTemplate without a null check.
            SetLabelSizePartVisible("LabelWidth", m_labelEditorControl.LabelTemplate != null);
            SetLabelSizePartVisible("LabelHeight", m_labelEditorControl.LabelTemplate != null);
            SetLabelSizePartVisible("Angle", m_labelEditorControl.LabelTemplate != null);
        }

        /// <summary>
        /// Set visible to the <see cref="sizePart"/> specified by <see cref="value"/>
        /// </summary>
        private void SetLabelSizePartVisible(string sizePart, bool value)
        {
            // Description of the current property
            BrowsableAttribute attributes = (BrowsableAttribute)TypeDescriptor
                    .GetProperties(typeof(CommonProperties))[sizePart].Attributes[typeof(BrowsableAttribute)];
            // Get the browsable field of this object
            FieldInfo descriptionValue = attributes.GetType()
                    .GetField("browsable", BindingFlags.Instance | BindingFlags.NonPublic)
                    // Mono keeps the value in the backing field of its auto-property.
                    ?? attributes.GetType().GetField("<Browsable>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic);
            // Set value
            descriptionValue.SetValue(attributes, value);
        }

        /// <summary>
        /// Show grid
        /// </summary>
        [DisplayName("Показывать сетку")]
        public bool ShowGrid
        {
            // The value lives only in the diagram's OptionsView, not in this object, and setting
            // it raises no change event.
            get { return m_diagramControl.OptionsView.ShowGrid; }
            set
            {
                // Equal values return early, so the control's option is written only on an actual
                // change.
                if (m_diagramControl.OptionsView.ShowGrid == value)
                {
                    return;
                }
                m_diagramControl.OptionsView.ShowGrid = value;
            }
        }

        /// <summary>
        /// Show rulers
        /// </summary>
        [DisplayName("Показывать линейки")]
        public bool ShowRulers
        {
            // Same pass-through as ShowGrid, applied to the rulers option; no change event is
            // raised.
            get { return m_diagramControl.OptionsView.ShowRulers; }
            set
            {
                if (m_diagramControl.OptionsView.ShowRulers == value)
                {
                    return;
                }
                m_diagramControl.OptionsView.ShowRulers = value;
            }
        }

        /// <summary>
        /// Grid size
        /// </summary>
        private GridSizeEnum m_gridSize = GridSizeEnum.OneMM;
        /// <summary>
        /// The enum's numeric value is the multiplier. ThreeMM (3) gives a grid of 3 times
        /// GetDelta().Width by 3 times GetDelta().Height, the same formula the constructor uses
        /// with the initial OneMM. The setter raises no change event.
        /// </summary>
        [DisplayName("Размер сетки, мм")]
        [TypeConverter(typeof(Label2024EnumConverter))]
        public GridSizeEnum GridSize
        {
            get { return m_gridSize; }
            set
            {
                if (m_gridSize == value)
                {
                    return;
                }
                m_gridSize = value;
                // The spacing is recomputed from the new multiplier on each change, so the field
                // and the control's grid follow the same enum value.
                m_diagramControl.OptionsView.GridSize = new SizeF(
                    (int)m_gridSize * GetDelta().Width,
                    (int)m_gridSize * GetDelta().Height);
            }
        }

        /// <summary>
        /// Event for implementing <see cref="INotifyPropertyChangedEx"/>
        /// </summary>
        public event System.EventHandler<PropertyChangedEx> PropertyChangedEx;

        /// <summary>
        /// Event for implementing <see cref="INotifyPropertyChanged"/>
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Implementing <see cref="INotifyPropertyChangedEx"/>
        /// </summary>
        protected void OnPropertyChangedEx(string name, object before, object after)
        {
            // Carries the old and new values; in this class only the LabelWidth and LabelHeight
            // setters raise it, right after PropertyChanged.
            PropertyChangedEx?.Invoke(this, new PropertyChangedEx(name, before, after));
        }

        /// <summary>
        /// Implementing <see cref="INotifyPropertyChanged"/>
        /// </summary>
        /// <param name="propertyName"></param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Raised by the ZoomFactor, Angle, LabelWidth and LabelHeight setters. ShowGrid,
            // ShowRulers and GridSize change the control without it.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Zoom factor
        /// </summary>
        private ZoomFactorEnum m_zoomFactor = ZoomFactorEnum.p100;
        /// <summary>
        /// The switch in the setter maps each member to a scale factor for ZoomActions.SetZoom; for
        /// example p150 gives 1.5 and p25 gives 0.25.
        /// </summary>
        [DisplayName("Масштаб")]
        [TypeConverter(typeof(Label2024EnumConverter))]
        public ZoomFactorEnum ZoomFactor
        {
            get { return m_zoomFactor; }
            set
            {
                if (m_zoomFactor == value)
                {
                    return;
                }
                m_zoomFactor = value;
                // Every current member has a case. A member added without one would still be
                // stored and raise PropertyChanged, but it would leave the control's zoom as it
                // was.
                switch (m_zoomFactor)
                {
                    case ZoomFactorEnum.p25:
                        DevExpress.Diagram.Core.Native.ZoomActions.SetZoom(m_diagramControl, 0.25);
                        break;
                    case ZoomFactorEnum.p50:
                        DevExpress.Diagram.Core.Native.ZoomActions.SetZoom(m_diagramControl, 0.50);
                        break;
                    case ZoomFactorEnum.p75:
                        DevExpress.Diagram.Core.Native.ZoomActions.SetZoom(m_diagramControl, 0.75);
                        break;
                    case ZoomFactorEnum.p100:
                        DevExpress.Diagram.Core.Native.ZoomActions.SetZoom(m_diagramControl, 1.0);
                        break;
                    case ZoomFactorEnum.p125:
                        DevExpress.Diagram.Core.Native.ZoomActions.SetZoom(m_diagramControl, 1.25);
                        break;
                    case ZoomFactorEnum.p150:
                        DevExpress.Diagram.Core.Native.ZoomActions.SetZoom(m_diagramControl, 1.50);
                        break;
                    case ZoomFactorEnum.p175:
                        DevExpress.Diagram.Core.Native.ZoomActions.SetZoom(m_diagramControl, 1.75);
                        break;
                    case ZoomFactorEnum.p200:
                        DevExpress.Diagram.Core.Native.ZoomActions.SetZoom(m_diagramControl, 2.0);
                        break;
                    case ZoomFactorEnum.p225:
                        DevExpress.Diagram.Core.Native.ZoomActions.SetZoom(m_diagramControl, 2.25);
                        break;
                    case ZoomFactorEnum.p250:
                        DevExpress.Diagram.Core.Native.ZoomActions.SetZoom(m_diagramControl, 2.50);
                        break;
                    case ZoomFactorEnum.p275:
                        DevExpress.Diagram.Core.Native.ZoomActions.SetZoom(m_diagramControl, 2.75);
                        break;
                    case ZoomFactorEnum.p300:
                        DevExpress.Diagram.Core.Native.ZoomActions.SetZoom(m_diagramControl, 3.0);
                        break;
                }
                OnPropertyChanged(nameof(ZoomFactor));
            }
        }

        /// <summary>
        /// Angle
        /// </summary>
        private AngleEnum m_angle;

        /// <summary>
        /// Angle in degrees that the items and the label currently carry
        /// </summary>
        private int m_rotatedAngle;
        /// <summary>
        /// The four values are absolute orientations, but the items are turned only by the
        /// difference from the orientation already applied.
        /// </summary>
        [DisplayName("Поворот")]
        [TypeConverter(typeof(Label2024EnumConverter))]
        [Browsable(true)]
        public AngleEnum Angle
        {
            get { return m_angle; }
            set
            {
                if (m_angle == value)
                {
                    return;
                }
                // The field must be stored before Rotate, because Rotate reads the Angle getter to
                // find the target degrees. The notification follows once the items have been
                // turned.
                m_angle = value;
                Rotate();
                OnPropertyChanged(nameof(Angle));
            }
        }

        /// <summary>
        /// Rotate
        /// </summary>
        private void Rotate()
        {
            // a0, and any value without a case, leaves the angle at 0.
            int angle = 0;
            switch (Angle)
            {
                case AngleEnum.a90:
                    angle = 90;
                    break;
                case AngleEnum.a180:
                    angle = 180;
                    break;
                case AngleEnum.a270:
                    angle = 270;
                    break;
            }
            // Only the turn from the angle already applied to the selected one is performed.
            int delta = ((angle - m_rotatedAngle) % 360 + 360) % 360;
            // The added 360 and the second modulo keep the turn in 0 to 359 when C#'s % gives a
            // negative remainder. From 270 to 90: (-180 % 360 + 360) % 360 = 180. From 270 to 0:
            // (-270 + 360) % 360 = 90. The applied angle is recorded before the turn is carried
            // out.
            m_rotatedAngle = angle;
            angle = delta;
            // Half the page size before any swap gives the old page centre, which is later
            // compared with the centre after the swap.
            float oldDX = m_diagramControl.OptionsView.PageSize.Width / 2.0f;
            float oldDY = m_diagramControl.OptionsView.PageSize.Height / 2.0f;
            // Only quarter turns swap the label's sides. A 180 turn keeps them, so the offset
            // below is 0 and the items only rotate.
            if (angle == 90 || angle == 270)
            {
                // The current width becomes the new height and the current height the new width,
                // so a 58 by 60 label becomes 60 by 58. Both setters report their change through
                // PropertyChangedEx.
                int newLabelHeight = m_labelEditorControl.LabelTemplate.Width;
                // LabelTemplate must be non-null here. Each setter writes without a check and
                // raises both change events.
                int newLabelWidth = m_labelEditorControl.LabelTemplate.Height;
                LabelWidth = newLabelWidth;
                LabelHeight = newLabelHeight;
            }
            // The centre is read again after the size setters, and the items move by the change in
            // half the page size. If the page goes from 200 by 300 to 300 by 200, dx = 150 - 100 =
            // 50 and dy = 100 - 150 = -50. If PageSize is unchanged, both are 0.
            float newDX = m_diagramControl.OptionsView.PageSize.Width / 2.0f;
            float newDY = m_diagramControl.OptionsView.PageSize.Height / 2.0f;
            float dx = newDX - oldDX;
            float dy = newDY - oldDY;
            // Every item is shifted before the rotation centre is computed, so the centre comes
            // from the items' new positions.
            DevExpress.Utils.Extensions.EnumerableExtensions.ForEach(m_diagramControl.Items, diagramItem =>
            {
                diagramItem.X = diagramItem.X + dx;
                diagramItem.Y = diagramItem.Y + dy;
            });
            // The centre is derived from the rotated bounds of all items, using the same negated
            // turn that is applied next, so the items turn as one group around a common point.
            System.Windows.Point rotationCenter = DevExpress.Diagram.Core.Native.MathHelper
                .GetRotationCenter(m_diagramControl.Items.Select(z =>
                        DevExpress.Diagram.Core.Native.IDiagramItemExtensions.RotatedDiagramBounds(z)), -angle);
            // The items are turned by the negated delta about that centre, inside the diagram's
            // ExecuteWithSelectionRestore action.
            DevExpress.Diagram.Core.Native.SelectionActions
                .ExecuteWithSelectionRestore(m_diagramControl, transaction =>
                    DevExpress.Diagram.Core.Native.DiagramControlRotationActions
                    .RotateItems(m_diagramControl, m_diagramControl.Items, -angle, ItemsActionSource.Direct, rotationCenter, true));
        }

        /// <summary>
        /// Width
        /// </summary>
        [Category("Размер этикетки")]
        [DisplayName("Ширина этикетки, мм")]
        [Browsable(true)]
        public int LabelWidth
        {
            // Without a control or template, the getter falls back to 58 instead of throwing;
            // LabelHeight does the same with 60.
            get
            {
                if (m_labelEditorControl == null || m_labelEditorControl.LabelTemplate == null)
                {
                    return 58;
                }
                return m_labelEditorControl.LabelTemplate.Width;
            }
            set
            {
                // There is no equality check, so writing the same width still raises both events,
                // with equal old and new values. The template must be non-null.
                int oldValue = m_labelEditorControl.LabelTemplate.Width;
                m_labelEditorControl.LabelTemplate.Width = value;
                OnPropertyChanged(nameof(LabelWidth));
                OnPropertyChangedEx(nameof(LabelWidth), oldValue, value);
            }
        }

        /// <summary>
        /// Height
        /// </summary>
        [Category("Размер этикетки")]
        [DisplayName("Высота этикетки, мм")]
        [Browsable(true)]
        public int LabelHeight
        {
            get
            {
                if (m_labelEditorControl == null || m_labelEditorControl.LabelTemplate == null)
                {
                    // Fallback height that pairs with the width's default of 58.
                    return 60;
                }
                return m_labelEditorControl.LabelTemplate.Height;
            }
            set
            {
                // The old height is captured before writing so that PropertyChangedEx can report
                // it. A quarter turn of a 58 by 60 label passes old 60 and new 58 here.
                int oldValue = m_labelEditorControl.LabelTemplate.Height;
                m_labelEditorControl.LabelTemplate.Height = value;
                OnPropertyChanged(nameof(LabelHeight));
                OnPropertyChangedEx(nameof(LabelHeight), oldValue, value);
            }
        }

        /// <summary>
        /// Angle enumeration
        /// </summary>
        [TypeConverter(typeof(Label2024EnumConverter))]
        public enum AngleEnum
        {
            /// <summary>
            /// Rotate maps the four members to 0, 90, 180 and 270 degrees; a0 is also the value
            /// Refresh resets to.
            /// </summary>
            [Description("0°")]
            a0,
            [Description("90°")]
            a90,
            [Description("180°")]
            a180,
            [Description("270°")]
            a270
        };

        /// <summary>
        /// Grid size enumeration
        /// </summary>
        [TypeConverter(typeof(Label2024EnumConverter))]
        public enum GridSizeEnum
        {
            /// <summary>
            /// The numeric values are the grid multipliers used by GridSize and the constructor, so
            /// renumbering a member changes the spacing it produces.
            /// </summary>
            [Description("1")]
            OneMM = 1,
            [Description("2")]
            TwoMM = 2,
            [Description("3")]
            ThreeMM = 3,
            [Description("4")]
            FourMM = 4,
            [Description("5")]
            FiveMM = 5,
            [Description("6")]
            SixMM = 6,
            [Description("7")]
            SevenMM = 7,
            [Description("8")]
            EightMM = 8,
            [Description("9")]
            NineMM = 9,
            [Description("10")]
            TenMM = 10
        };

        /// <summary>
        /// Zoom factor enumeration
        /// </summary>
        [TypeConverter(typeof(Label2024EnumConverter))]
        public enum ZoomFactorEnum
        {
            /// <summary>
            /// The members have no explicit values. The ZoomFactor switch decides the scale, not
            /// the numeric value, so each new member needs its own case.
            /// </summary>
            [Description("25%")]
            p25,
            [Description("50%")]
            p50,
            [Description("75%")]
            p75,
            [Description("100%")]
            p100,
            [Description("125%")]
            p125,
            [Description("150%")]
            p150,
            [Description("175%")]
            p175,
            [Description("200%")]
            p200,
            [Description("225%")]
            p225,
            [Description("250%")]
            p250,
            [Description("275%")]
            p275,
            [Description("300%")]
            p300
        };
    }
}
