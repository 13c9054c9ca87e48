/*
 * Renders label templates through a DevExpress DiagramControl to a temporary PNG and sends it to
 * one of three printers looked up by the IDs in Settings. The constructor starts AssignPrinters
 * without waiting for it, so the printer fields stay null until enumeration finishes, and
 * PrintAsync throws PrintException meanwhile. PrintAsync picks the printer, refreshes the template
 * items, builds or reuses a cached control, exports, prints and keeps the file path. RepeatLast
 * reuses that path and Dispose deletes it. Services come from ServiceLocator, so Program.Main must
 * have set it first.
 */
using System.Drawing;

using Common;
using Common.Label;
using Common.Labels;
using Common.Labels.BarcodeLabels;

using DevExpress.Diagram.Core;
using DevExpress.XtraDiagram;

using Microsoft.Extensions.DependencyInjection;

using SimplePacking.Model.OperatorWorkplace.Services.Printer;

namespace SimplePackingDesktop
{
    public class Printer : IDisposable
    {
        private SimplePacking.Model.OperatorWorkplace.Services.Printer.Printer m_portionPrinter;
        private SimplePacking.Model.OperatorWorkplace.Services.Printer.Printer m_boxPrinter;
        private SimplePacking.Model.OperatorWorkplace.Services.Printer.Printer m_palletPrinter;

        /// <summary>
        /// Set by each PrintAsync. RepeatLast prints to it and CreateDiagramControl reads its DPI,
        /// so both depend on an earlier PrintAsync.
        /// </summary>
        private SimplePacking.Model.OperatorWorkplace.Services.Printer.Printer m_currentPrinter;

        /// <summary>
        /// One control per template, built on the first print and kept until Dispose.
        /// </summary>
        private readonly Dictionary<LabelTemplate2024, DiagramControl> _cachedControls = [];

        /// <summary>
        /// Path of the latest exported PNG; it stays empty until the first print.
        /// </summary>
        private string imgFilePath = string.Empty;

        private Common.Fonts.IFontsService m_fontsService;

        public Printer(Common.Project project)
        {
            m_fontsService = Program.FontsService;
            AssignPrinters();

        }

        /// <summary>
        /// Each role gets the first enumerated printer whose Id equals its setting. With no match
        /// the field stays null, and printing that kind of label throws NoPrinter.
        /// </summary>
        private async void AssignPrinters()
        {
            using var scope = ServiceLocator.ServiceProvider.CreateScope();
            var printersService = scope.ServiceProvider.GetRequiredService<IPrinterEnumeratorService>();
            using var cts = new CancellationTokenSource();
            var printers = await printersService.EnumerablePrintersAsync(cts.Token);
            m_portionPrinter = printers.FirstOrDefault(p => p.Id == Settings.Instance.PrinterPortionId);
            m_boxPrinter = printers.FirstOrDefault(p => p.Id == Settings.Instance.PrinterBoxId);
            m_palletPrinter = printers.FirstOrDefault(p => p.Id == Settings.Instance.PrinterPalletId);
        }
        /// <summary>
        /// Предварительное кэширование шаблона этикетки, упрощает процесс дальнейшей печати
        /// </summary>
        /// <param name="labelTemplate"></param>
        public void CacheLabelTemplate(LabelTemplate2024 labelTemplate)
        {
            // Replaces any earlier control for the same template. Building the control reads
            // m_currentPrinter.DPI.
            _cachedControls[labelTemplate] = CreateDiagramControl(labelTemplate);
        }

        /// <summary>
        /// Renders the template at the DPI of the printer it is for (pallet, box or else portion)
        /// to a new image file, prints that image and returns its path. RepeatLast prints the same
        /// file again. With no printer chosen for the template, throws PrintException.
        /// </summary>
        public async Task<string> PrintAsync(LabelTemplate2024 labelTemplate, int copies)
        {
            // A template flagged as both pallet and box goes to the pallet printer; one with
            // neither flag goes to the portion printer.
            m_currentPrinter = labelTemplate.IsPalletTemplate ? m_palletPrinter
                : labelTemplate.IsBoxTemplate ? m_boxPrinter
                : m_portionPrinter;
            if (m_currentPrinter == null)
                throw new PrintException(State.NoPrinter, $"Не выбран принтер для этикетки {labelTemplate.Name}");

            // The items show the current values: text formulas are evaluated again and pictures
            // (barcodes) are drawn anew at the printer's resolution.
            foreach (var item in labelTemplate.Items)
            {
                if (item is TextBoxLabel textBoxLabel)
                    textBoxLabel.Invalidate();
                else if (item is BaseImageLabel imageLabel)
                    imageLabel.Draw(m_currentPrinter.DPI);
            }

            // ExportDPI is fixed when the control is built, so a template cached under one printer
            // keeps that DPI.
            if (!_cachedControls.ContainsKey(labelTemplate))
                CacheLabelTemplate(labelTemplate);

            // Only the latest PNG is kept on disk, and a new GUID name gives each export its own
            // file.
            if (File.Exists(imgFilePath))
                File.Delete(imgFilePath);
            imgFilePath = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.png");
            _cachedControls[labelTemplate].ExportDiagram(imgFilePath);

            using var scope = ServiceLocator.ServiceProvider.CreateScope();
            var serviceManager = scope.ServiceProvider.GetRequiredService<IPrinterServiceManager>();
            using var cts = new CancellationTokenSource();
            // A Bitmap loaded from a file keeps the file open until it is disposed. The using
            // releases it, so the next call can delete the file.
            using var bitmap = new Bitmap(imgFilePath);
            await serviceManager.PrintAsync(m_currentPrinter, bitmap, copies, cts.Token);
            return imgFilePath;
        }


        private void DiagramControl_CustomDrawBackground(object sender, CustomDrawBackgroundEventArgs e)
        {
            // Fills the page background with white, so the exported PNG has a white background.
            e.GraphicsCache.Clear(Color.White);
        }


        /// <summary>
        /// Does nothing before the first print or after the file is gone. Otherwise it prints one
        /// copy, whatever the earlier copy count was, to the printer used by the last PrintAsync.
        /// </summary>
        public async Task RepeatLast()
        {
            if (string.IsNullOrEmpty(imgFilePath) || !File.Exists(imgFilePath)) return;

            using var scope = ServiceLocator.ServiceProvider.CreateScope();
            var serviceManager = scope.ServiceProvider.GetRequiredService<IPrinterServiceManager>();
            using var cts = new CancellationTokenSource();
            using var bitmap = new Bitmap(imgFilePath);
            await serviceManager.PrintAsync(m_currentPrinter, bitmap, 1, cts.Token);
        }

        private DiagramControl CreateDiagramControl(LabelTemplate2024 labelTemplate)
        {
            DiagramControl diagramControl = new DiagramControl();
            diagramControl.CustomDrawBackground += DiagramControl_CustomDrawBackground;

            // Sizes are in the editor's units, millimetres × Utils.GetDelta() (screen pixels per
            // millimetre), e.g. Width 58 and Height 40 give a page of about 219×151 pixels at 96 dpi.
            diagramControl.OptionsView.PageSize = new SizeF(labelTemplate.Width * Common.Labels.Utils.GetDelta().Width, labelTemplate.Height * Common.Labels.Utils.GetDelta().Height);
            diagramControl.OptionsView.MeasureUnit = MeasureUnits.Millimeters;
            diagramControl.OptionsExport.PrintExportMode = PrintExportMode.Page;
            diagramControl.OptionsExport.ExportDPI = m_currentPrinter.DPI;

            // Only items implementing both IZindex and DiagramItem are added, in ascending ZIndex.
            // OrderBy is stable, so items with equal ZIndex keep the template's order.
            foreach (var item in labelTemplate.Items.OfType<IZindex>().OrderBy(x => x.ZIndex).ToList().OfType<DiagramItem>())
            {
                diagramControl.Items.Add(item);
            }

            return diagramControl;
        }

        #region Члены IDisposable

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    foreach (DiagramControl diagramControl in _cachedControls.Values)
                    {
                        diagramControl.Dispose();
                    }
                    _cachedControls.Clear();
                }
                // The temp file is removed even when disposing is false; the cached controls are
                // released only when disposing is true.
                if (File.Exists(imgFilePath))
                    File.Delete(imgFilePath);
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Не изменяйте этот код. Разместите код очистки в методе "Dispose(bool disposing)".
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion Члены IDisposable
    }
}
