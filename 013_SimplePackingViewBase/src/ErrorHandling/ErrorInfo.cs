/*
 * Read-only error details passed to IView.ShowError; the values are fixed when the object is
 * constructed.
 */
namespace SimplePacking.View.Base.ErrorHandling
{
    public class ErrorInfo
    {
        public string Message { get; }
        public string Title { get; }
        public ErrorSeverity Severity { get; }

        public ErrorInfo(string message, string title, ErrorSeverity severity)
        {
            // Arguments are stored without checks, so a null message or title passes through.
            Message = message;
            Title = title;
            Severity = severity;
        }
    }
}
