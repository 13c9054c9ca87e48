/*
 * Data Matrix view that adds shape, size and ECI settings, held in this view's own fields rather
 * than bound to BarcodeAdvanced in the constructor. A change of shape or size raises a property
 * change and then redraws through UpdateBarcodeImage, while a change of ECI support only raises
 * the change. Two static tables key Size values by index, 1–24 for squares and 1–6 for rectangles.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using SimplePacking.Common;
using SimplePacking.Common.Label;
using SimplePacking.Common.Utils;
using SimplePacking.Label.Sticker.Utils;

namespace SimplePacking.Label.Sticker.Views.Barcodes {
    public class DatamatrixBarcodeLabelItemView : BarcodeLabelItemView {

        public DatamatrixBarcodeLabelItemView(Project project, BarcodeLabelItem labelItem)
            : base(project, labelItem) {
        }

        #region Переопределяемый код

        protected override string GetDefaultText() {
            return "This is a Data Matrix";
        }

        public override string ItemType => "Штрих-код DataMatrix";

        #endregion

        /// <summary>
        /// Square table: keys 1 to 24, one Size per key, shared by every instance because it is
        /// static.
        /// </summary>
        private static Hashtable mS_squareDimensions = new Hashtable() 
        {
            { 1, new Size(10, 10) },
            { 2, new Size(12, 12) },
            { 3, new Size(14, 14) },
            { 4, new Size(16, 16) },
            { 5, new Size(18, 18) },
            { 6, new Size(20, 20) },
            { 7, new Size(22, 22) },
            { 8, new Size(24, 24) },
            { 9, new Size(26, 26) },
            { 10, new Size(32, 32) },
            { 11, new Size(36, 36) },
            { 12, new Size(40, 40) },
            { 13, new Size(44, 44) },
            { 14, new Size(48, 48) },
            { 15, new Size(52, 52) },
            { 16, new Size(64, 64) },
            { 17, new Size(72, 72) },
            { 18, new Size(80, 80) },
            { 19, new Size(88, 88) },
            { 20, new Size(96, 96) },
            { 21, new Size(104, 104) },
            { 22, new Size(120, 120) },
            { 23, new Size(132, 113) },
            { 24, new Size(144, 144) }
        };

        /// <summary>
        /// Rectangle table: keys 1 to 6. A Hashtable returns null for a missing key, so any lookup
        /// must handle an index outside that range.
        /// </summary>
        private static Hashtable mS_rectangleDimensions = new Hashtable 
        {
            { 1, new Size(8, 18) },
            { 2, new Size(8, 32) },
            { 3, new Size(12, 26) },
            { 4, new Size(12, 36) },
            { 5, new Size(16, 36) },
            { 6, new Size(16, 48) }
        };

        /// <summary>
        /// Raw shape value, 0 for Square and 1 for Rectangular as in BarcodeShapeEnum; null until
        /// assigned.
        /// </summary>
        private int? m_barcodeShape;

        /// <summary>
        /// Тип отображения данных штрих-кода: 
        /// </summary>
        [Browsable(false)]
        //0 - Square - квадрат, Rectangular - прямоугольник
        public int? BarcodeShape {
            get => m_barcodeShape;
            // Equal values, null to null included, return early with no notification or redraw;
            // otherwise the property change is raised before UpdateBarcodeImage runs.
            set {
                if (m_barcodeShape == value)
                    return;

                m_barcodeShape = value;
                OnPropertyChanged("BarcodeShape");
                UpdateBarcodeImage();
            }
        }
        
        /// <summary>
        /// Тип отображения данных штрих-кода: 
        /// </summary>
        [Browsable(false)]
        [Description("Тип отображения: Square - квадрат, Rectangular - прямоугольник")]
        [DisplayName("Тип отображения")]
        public BarcodeShapeEnum? BarcodeShapeView {
            // A null BarcodeShape reads as Square. Example: with nothing stored the view shows
            // Square, and choosing Square then compares null with 0, finds them unequal and stores
            // 0.
            get => BarcodeShape != null ? (BarcodeShapeEnum?)BarcodeShape.Value : BarcodeShapeEnum.Square;
            set {
                // (int)value throws InvalidOperationException when value is null, before the
                // comparison; the change notification comes from BarcodeShape under
                // "BarcodeShape", not under "BarcodeShapeView".
                if (BarcodeShape == (int)value)
                    return;
                BarcodeShape = (int)value;
            }
        }

        private int? m_barcodeSize;

        [Browsable(false)]
        [DisplayName("Размер DataMatrix")]
        [Description("Размер DataMatrix. Квадрат - 1-24, прямоугольник - 1-6")]
        public int? BarcodeSize {
            get => m_barcodeSize;
            // Same early return and notify-then-redraw order as BarcodeShape.
            set {
                if (m_barcodeSize == value)
                    return;

                m_barcodeSize = value;
                OnPropertyChanged("BarcodeSize");
                UpdateBarcodeImage();
            }
        }

        private bool? m_eciSupport;

        [Browsable(false)]
        public bool? ECISupport {
            get => m_eciSupport;
            // Unlike shape and size, a change here raises only the property change and does not
            // call UpdateBarcodeImage.
            set {
                if (m_eciSupport == value)
                    return;

                m_eciSupport = value;
                OnPropertyChanged("ECISupport");
            }
        }

        /// <summary>
        /// Member values equal the integers stored in BarcodeShape, which BarcodeShapeView casts in
        /// both directions.
        /// </summary>
        public enum BarcodeShapeEnum {
            Square = 0,
            Rectangular = 1
        }

    }

}
