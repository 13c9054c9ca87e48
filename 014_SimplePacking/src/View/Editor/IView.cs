using System;
using SimplePacking.Presenter.Editor.ErrorHandling;

namespace SimplePacking.View.Editor
{
    /// <summary>
    /// Mvp View interface for window view implementations MVP
    /// </summary>
    public interface IView: IDisposable
    {
        /// <summary>
        /// Displays the window. Sets visible parameter of the window to true.
        /// </summary>
        void Show();
        /// <summary>
        /// Closes the window. Opposite action to Show method.
        /// </summary>
        void Close();
        /// <summary>
        /// Return IAwait interface to provide ability to control the close process of the window within presenter.
        /// </summary>
        IAwait Await();

        /// <summary>
        /// Displays an error message to the user.
        /// </summary>
        /// <param name="errorInfo">The error information to display.</param>
        void ShowError(ErrorInfo errorInfo);
    }
}
