/*
 * Contract for a presenter whose work is started and awaited through RunAsync.
 */
using System.Threading.Tasks;

namespace SimplePacking.Presenter.Editor
{
    public interface IPresenter
    {
        Task RunAsync();
    }
}
