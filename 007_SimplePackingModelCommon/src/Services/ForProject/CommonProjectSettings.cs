/*
 * Mutable settings holder for a project: its name, the layout used to parse barcodes and a nested
 * project settings object.
 */
using SimplePacking.Model.Editor;

namespace SimplePacking.Model.Common.Services.ForProject
{
    /// <summary>
    /// No property checks its value; positions, lengths and DigitCountAfterComa accept any int,
    /// negatives included, so callers must keep them within the barcode.
    /// </summary>
    public class CommonProjectSettings
    {
        /// <summary>
        /// Имя проекта
        /// </summary>
        public string? ProjectName { get; set; }

        /// <summary>
        /// Парсить ли штрих-код
        /// </summary>
        public bool ParceBarcode { get; set; }

        /// <summary>
        /// Позиция кода товара
        /// </summary>
        public int ProductCodePosition { get; set; }

        /// <summary>
        /// Длина кода товара
        /// </summary>
        public int ProductCodeLength { get; set; }

        /// <summary>
        /// Позиция весовой части штрих-кода
        /// </summary>
        public int WeightPosition { get; set; }

        /// <summary>
        /// Длина весовой части
        /// </summary>
        public int WeightLength { get; set; }

        /// <summary>
        /// Количество знаков после запятой
        /// </summary>
        public int DigitCountAfterComa { get; set; }

        /// <summary>
        /// Nullable reference to the program's Common.ProjectSettings, null until something assigns
        /// it.
        /// </summary>
        public global::Common.ProjectSettings? ProjectSettings { get; set; }
    }
}
