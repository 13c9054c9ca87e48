/*
 * Fills the about view from IApplicationData before showing it. The version is turned into text
 * with ToString, and the licence is passed as RTF. RunAsync does no asynchronous work and returns
 * a completed task once Show returns.
 */
using SimplePacking.Model.Common.Services.ApplicationData;
using SimplePacking.View.Editor.Settings;
using System.Threading.Tasks;

namespace SimplePacking.Presenter.Editor.Settings
{
    /// <summary>
    /// Shows the program's name, version, copyright and licence text from IApplicationData.
    /// </summary>
    internal class AboutPresenter : IAboutPresenter
    {
        private readonly IAboutView _view;

        private readonly IApplicationData _applicationData;

        public AboutPresenter(IAboutView view, IApplicationData applicationData)
        {
            _view = view;
            _applicationData = applicationData;
        }

        public Task RunAsync()
        {
            _view.AppName = _applicationData.Name;
            _view.Version = _applicationData.Version.ToString();
            _view.CopyRight = _applicationData.CopyRight;
            _view.LicenseRtf = _applicationData.LicenseRtf;

            _view.Show();
            return Task.CompletedTask;
        }
    }
}
