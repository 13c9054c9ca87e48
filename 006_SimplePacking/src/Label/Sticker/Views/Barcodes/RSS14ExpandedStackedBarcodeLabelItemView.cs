/*
 * Expanded stacked view whose three extra settings read and write BarcodeAdvanced directly rather
 * than keeping their own fields. Each setter returns early on an unchanged value; otherwise it
 * stores the value, raises a property change and redraws with UpdateBarcodeImage. Segments per row
 * and separator row height go through Utils.CheckRange before they are stored, while the separator
 * character is stored unchecked.
 */
using System;
using System.ComponentModel;
using SimplePacking.Common.Label;
using SimplePacking.Common;
using SimplePacking.Common.Utils;

namespace SimplePacking.Label.Sticker.Views.Barcodes
{

    public class RSS14ExpandedStackedBarcodeLabelItemView : BarcodeLabelItemView
    {
        /// <summary>
        /// Keeps the constructor argument; SegmentsPerRow goes through the base BarcodeLabelItem
        /// property instead, and the separator properties use this field.
        /// </summary>
        private readonly BarcodeLabelItem _barcodeLabelItem;

        public RSS14ExpandedStackedBarcodeLabelItemView(Project project, BarcodeLabelItem barcodeLabelItem)
            : base(project, barcodeLabelItem)
        {
            _barcodeLabelItem = barcodeLabelItem;
        }

        #region Переопределяемый код

        protected override string GetDefaultText()
        {
            return "0112345678901234";
        }

        public override string ItemType => "Штрих-код RSS-14 Expanded Stacked (GS1 DataBar Expanded Stacked)";

        #endregion

        [Description("Кол-во сегментов на строку. Чем больше значение, тем больше простанства в ширину займет штрих код. Минимальное значение - 2, максимальное - 22")]
        [DisplayName("Кол-во сегментов")]
        public int? SegmentsPerRow
        {
            get => BarcodeLabelItem.BarcodeAdvanced.SegmentsPerRow;
            set
            {
                if (BarcodeLabelItem.BarcodeAdvanced.SegmentsPerRow == value)
                    return;
                
                // The check runs after the early return and before the store, so an unchanged
                // value is never checked.
                Common.Utils.Utils.CheckRange(value, "Кол-во сегментов", new Range[] { new Range(2, 22) });

                BarcodeLabelItem.BarcodeAdvanced.SegmentsPerRow = value;
                OnPropertyChanged("SegmentsPerRow");
                UpdateBarcodeImage();
            }
        }

        [Description("Высота разделителя")]
        [DisplayName("Высота разделителя")]
        public int? SeparatorRowHeight
        {
            get => _barcodeLabelItem.BarcodeAdvanced.SeparatorRowHeight;
            set
            {
                // The bounds are recomputed on each set from WidthEnlargement: with a
                // WidthEnlargement of 3 the range passed is 3 to 6. A stored value is not
                // rechecked when WidthEnlargement changes later.
                int min = _barcodeLabelItem.WidthEnlargement;
                int max = _barcodeLabelItem.WidthEnlargement * 2;
                if (_barcodeLabelItem.BarcodeAdvanced.SeparatorRowHeight == value)
                    return;

                Common.Utils.Utils.CheckRange(value, "Высота разделителя", new Range[] { new Range(min, max) });

                _barcodeLabelItem.BarcodeAdvanced.SeparatorRowHeight = value;
                OnPropertyChanged("SeparatorRowHeight");
                UpdateBarcodeImage();
            }
        }

        [Description("Код символа разделителя")]
        [DisplayName("Код символа разделителя")]
        public int? SeparatorCharacter
        {
            get => _barcodeLabelItem.BarcodeAdvanced.SeparatorCharacter;
            set
            {
                // No range check here; any int or null goes straight to BarcodeAdvanced, followed
                // by the notification and the redraw.
                if (_barcodeLabelItem.BarcodeAdvanced.SeparatorCharacter == value)
                    return;
                
                _barcodeLabelItem.BarcodeAdvanced.SeparatorCharacter = value;
                OnPropertyChanged("SeparatorCharacter");
                UpdateBarcodeImage();
            }
        }
    }

}
