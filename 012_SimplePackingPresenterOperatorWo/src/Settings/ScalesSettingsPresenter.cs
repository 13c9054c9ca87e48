using SimplePacking.Model.Common.Services.Settings;
using SimplePacking.Model.OperatorWorkplace.Services.Scales;
using SimplePacking.Model.OperatorWorkplace.Services.WeightProcessor;
using SimplePacking.Presenter.Base;
using SimplePacking.View.Base;
using SimplePacking.View.OperatorWorkplace.Settings;
using System.Threading.Tasks;

namespace SimplePacking.Presenter.OperatorWorkplace.Settings
{
    internal class ScalesSettingsPresenter : IScalesSettingsPresenter
    {
        private readonly IScalesSettingsView _view;
        private readonly ISettingsService _settingsService;

        public ScalesSettingsPresenter(IScalesSettingsView view, ISettingsService settingsService)
        {
            _view = view;
            _settingsService = settingsService;
        }

        public IView GetView()
        {
            return _view;
        }

        public async Task RunAsync()
        {
            // Both settings are loaded before showing the view, so a failed read throws before the
            // screen opens; the values themselves are not passed on.
            var scalesSettings = (await _settingsService.GetSettingsAsync<ScalesSettings>()).Value;
            var wpSettings = (await _settingsService.GetSettingsAsync<WeightProcessorSettings>()).Value;
            _view.Show();
        }
    }
}
