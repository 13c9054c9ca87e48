/*
 * Immutable error record: message, title and severity are fixed in the constructor and exposed
 * read-only for IView.ShowError to display.
 */
namespace SimplePacking.Presenter.Editor.ErrorHandling
{
    public class ErrorInfo
    {
        public string Message
        {
            get;
        }
        public string Title
        {
            get;
        }
        public ErrorSeverity Severity
        {
            get;
        }

        public ErrorInfo(string message, string title, ErrorSeverity severity)
        {
            Message = message;
            Title = title;
            Severity = severity;
        }
    }
}
