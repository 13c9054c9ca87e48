/*
 * Builds a presenter for a requested IPresenter type; the license presenter uses it to run the
 * add-device presenter.
 */
namespace SimplePacking.Presenter.Editor
{
    public interface IPresentersFactory
    {
        T CreatePresenter<T>() where T: IPresenter;
    }
}
