/*
 * Project settings form contract: callers read and write each field through get/set properties,
 * and the form raises events when a checkbox toggles, when settings are applied and when it
 * closes. Enable states are exposed as properties separate from the values they guard. This lets a
 * handler of BoxesMarkCheckedChanged, for example, set BoxGroupIsEnabled from BoxesMark.
 */
using System;

namespace SimplePacking.View.Editor.Settings
{
    /// <summary>
    /// Представление для настроек проекта
    /// </summary>
    public interface IProjectSettingsView: IView, IDisposable
    {
        event EventHandler<EventArgs> ApplySettings;
        event EventHandler<EventArgs> BoxesMarkCheckedChanged;
        event EventHandler<EventArgs> PalletesMarkCheckedChanged;
        event EventHandler<EventArgs> ParseBarcodeCheckedChanged;
        event EventHandler<EventArgs> BoxCustomLabelSizeCheckedChanged;
        event EventHandler<EventArgs> PalletCustomLabelSizeCheckedChanged;
        event EventHandler<EventArgs> CloseView;

        #region Get/Set
        string ProjectName { get; set; }

        bool OperatorSelection { get; set; }

        bool BoxesMark { get; set; }

        bool PalletesMark { get; set; }

        bool ParseBarcode { get; set; }

        int PortionLabelCopies { get; set; }

        int PortionLabelWidth { get; set; }

        int PortionLabelHeight { get; set; }

        int BoxLabelCopies { get; set; }

        bool MySizeBoxLabel { get; set; }

        /// <summary>
        /// Nullable, unlike PortionLabelWidth and PortionLabelHeight, so the box label width and
        /// height can be left without a value.
        /// </summary>
        int? BoxLabelWidth { get; set; }

        int? BoxLabelHeight { get; set; }

        int PalleteLabelCopies { get; set; }

        bool MySizePalleteLabel { get; set; }

        int? PalleteLabelWidth { get; set; }

        int? PalleteLabelHeight { get; set; }

        /// <summary>
        /// Position and length pairs for the product code and weight. These sit beside ParseBarcode
        /// and ParceBarcodeGroupIsEnabled.
        /// </summary>
        int ProductCodePosition { get; set; }

        int ProductCodeLength { get; set; }

        int WeightPosition { get; set; }

        int WeightLength { get; set; }

        int DigitCountAfterComa { get; set; }

        bool BoxGroupIsEnabled { get; set; }

        bool PalleteGroupIsEnabled { get; set; }

        bool ParceBarcodeGroupIsEnabled { get; set; }

        bool IsBoxMyWidthEnabled { get; set; }

        bool IsBoxMyHeightEnabled { get; set; }

        bool IsPalleteMyWidthEnabled { get; set; }

        bool IsPalleteMyHeightEnabled { get; set; }
        #endregion // Get/Set
    }
}
