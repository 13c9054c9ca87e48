/*
 * Loads the project settings and the current project's operator flag into the view and keeps the
 * loaded objects. On ApplySettings it copies the view back into those same objects and saves them
 * through IProjectSettingsService. The operator flag is the exception: it is written straight onto
 * the current project rather than through the service. Checkbox changes only refresh which input
 * groups are enabled.
 */
using SimplePacking.Model.Common.Services.ForProject;
using SimplePacking.Model.Common.Services.Settings;
using SimplePacking.View.Editor.Settings;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace SimplePacking.Presenter.Editor.Settings
{
    /// <summary>
    /// Settings of the current project. Nothing is written back until ApplySettings, so closing the
    /// view otherwise leaves the project as it was.
    /// </summary>
    internal class ProjectSettingsPresenter : IProjectSettingsPresenter
    {
        private readonly IProjectSettingsView _view;
        private readonly IProjectSettingsService _projectSettingsService;
        private readonly ICurrentProjectService _currentProjectService;

        public ProjectSettingsPresenter(IProjectSettingsView view,
            IProjectSettingsService projectSettingsService,
            ICurrentProjectService currentProjectService)
        {
            _view = view;
            _projectSettingsService = projectSettingsService;
            _currentProjectService = currentProjectService;

            // All five checkboxes share one handler that recomputes every group's enabled state,
            // so the order of changes does not matter.
            _view.BoxesMarkCheckedChanged += OnCheckedChanged;
            _view.PalletesMarkCheckedChanged += OnCheckedChanged;
            _view.ParseBarcodeCheckedChanged += OnCheckedChanged;
            _view.BoxCustomLabelSizeCheckedChanged += OnCheckedChanged;
            _view.PalletCustomLabelSizeCheckedChanged += OnCheckedChanged;
            _view.CloseView += OnCloseView;
        }

        /// <summary>
        /// Only enables or disables the groups; their values are still saved while disabled.
        /// </summary>
        private void OnCheckedChanged(object sender, EventArgs e)
        {
            _view.BoxGroupIsEnabled = _view.BoxesMark;
            _view.PalleteGroupIsEnabled = _view.PalletesMark;
            _view.ParceBarcodeGroupIsEnabled = _view.ParseBarcode;
            _view.IsBoxMyWidthEnabled = _view.IsBoxMyHeightEnabled = _view.MySizeBoxLabel;
            _view.IsPalleteMyWidthEnabled = _view.IsPalleteMyHeightEnabled = _view.MySizePalleteLabel;
        }

        private void OnCloseView(object sender, EventArgs e)
        {
            _view.Close();
        }

        public async Task RunAsync()
        {
            // settings is kept for onApply, which edits it and projectSettings in place and then
            // saves settings, so each apply saves the view values of that moment.
            var settings = await _projectSettingsService.GetProjectSettingsAsync(CancellationToken.None);
            var projectSettings = settings.ProjectSettings;

            _view.ProjectName = settings.ProjectName;
            // CommonProjectSettings does not carry the operator flag, so it comes from the project.
            _view.OperatorSelection = _currentProjectService.Project.ProjectSettings.OperatorEnabled;
            _view.BoxesMark = projectSettings.BoxEnabled;
            _view.PalletesMark = projectSettings.ContainerEnabled;
            _view.ParseBarcode = settings.ParceBarcode;
            _view.PortionLabelCopies = projectSettings.PortionRepeats;
            _view.PortionLabelWidth = projectSettings.Width;
            _view.PortionLabelHeight = projectSettings.Height;
            _view.BoxLabelCopies = projectSettings.BoxRepeats;
            // A custom size counts only with both values present.
            if (projectSettings.BoxLabelWidth.HasValue && projectSettings.BoxLabelHeight.HasValue)
            {
                // When only one value is stored, neither field nor the checkbox is set and the
                // view's own defaults show; an apply with the box unchecked then clears the lone
                // value.
                _view.BoxLabelWidth = projectSettings.BoxLabelWidth;
                _view.BoxLabelHeight = projectSettings.BoxLabelHeight;
                _view.MySizeBoxLabel = true;
            }

            _view.PalleteLabelCopies = projectSettings.ContainerRepeats;
            if (projectSettings.PalletLabelWidth.HasValue && projectSettings.PalletLabelHeight.HasValue)
            {
                _view.PalleteLabelWidth = projectSettings.PalletLabelWidth;
                _view.PalleteLabelHeight = projectSettings.PalletLabelHeight;
                _view.MySizePalleteLabel = true;
            }

            _view.ProductCodePosition = settings.ProductCodePosition;
            _view.ProductCodeLength = settings.ProductCodeLength;
            _view.WeightPosition = settings.WeightPosition;
            _view.WeightLength = settings.WeightLength;
            _view.DigitCountAfterComa = settings.DigitCountAfterComa;
            // Run once after loading so the enabled state follows the loaded flags whether or not
            // setting them raised the changed events.
            OnCheckedChanged(this, EventArgs.Empty);

            // This is an async void handler: RunAsync does not wait for the save, and onApply
            // itself does not close the view.
            async void onApply(object o, EventArgs e)
            {
                settings.ProjectName = _view.ProjectName;
                // Written straight onto the current project object at apply time, before the save;
                // the save call receives only settings.
                _currentProjectService.Project.ProjectSettings.OperatorEnabled = _view.OperatorSelection;
                projectSettings.BoxEnabled = _view.BoxesMark;
                projectSettings.ContainerEnabled = _view.PalletesMark;
                projectSettings.PortionRepeats = _view.PortionLabelCopies;
                projectSettings.Width = _view.PortionLabelWidth;
                projectSettings.Height = _view.PortionLabelHeight;
                projectSettings.BoxRepeats = _view.BoxLabelCopies;
                // An unchecked custom size clears both values.
                projectSettings.BoxLabelWidth = _view.MySizeBoxLabel ? _view.BoxLabelWidth : null;
                projectSettings.BoxLabelHeight = _view.MySizeBoxLabel ? _view.BoxLabelHeight : null;
                projectSettings.ContainerRepeats = _view.PalleteLabelCopies;
                projectSettings.PalletLabelWidth = _view.MySizePalleteLabel ? _view.PalleteLabelWidth : null;
                projectSettings.PalletLabelHeight = _view.MySizePalleteLabel ? _view.PalleteLabelHeight : null;
                settings.ParceBarcode = _view.ParseBarcode;
                settings.ProductCodePosition = _view.ProductCodePosition;
                settings.ProductCodeLength = _view.ProductCodeLength;
                settings.WeightPosition = _view.WeightPosition;
                settings.WeightLength = _view.WeightLength;
                settings.DigitCountAfterComa = _view.DigitCountAfterComa;

                await _projectSettingsService.SetProjectSettingsAsync(settings, CancellationToken.None);
            }

            // The handler is attached only for the duration of Show and detached when it returns,
            // so a later RunAsync does not leave a second handler on the same view.
            _view.ApplySettings += onApply;
            _view.Show();
            _view.ApplySettings -= onApply;
        }
    }
}
