/*
 * Abstract presenter base that keeps the view given at construction and returns it, while
 * subclasses supply RunAsync.
 */
using System.Threading.Tasks;
using SimplePacking.Presenter.Base;
using SimplePacking.View.Base;

namespace SimplePacking.Presenter.Editor
{
    internal abstract class PresenterBase : IPresenter
    {
        public abstract Task RunAsync();

        private readonly IView _view;

        public IView GetView() => _view;

        internal PresenterBase(IView view)
        {
            // The view is set only here and never replaced afterwards.
            _view = view;
        }
    }
}
