/*
 * Contract for a disposable view that can be shown, closed and used to display errors and
 * messages.
 */
using SimplePacking.View.Base.ErrorHandling;

namespace SimplePacking.View.Base
{
    public interface IView : System.IDisposable
    {
        void Show();
        void Close();

        IAwait Await();
        
        void ShowError(ErrorInfo errorInfo);
        void ShowMessage(MessageInfo messageInfo);
    }
}
