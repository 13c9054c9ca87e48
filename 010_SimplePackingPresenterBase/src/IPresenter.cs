/*
 * Presenter contract: an asynchronous run step and access to its view.
 */
using SimplePacking.View.Base;

using System.Threading.Tasks;

namespace SimplePacking.Presenter.Base
{
    public interface IPresenter
    {
        Task RunAsync();
        IView GetView();
    }
}
