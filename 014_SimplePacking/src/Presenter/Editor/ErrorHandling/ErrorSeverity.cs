/*
 * Severity levels for ErrorInfo; underlying values are Warning 0, Error 1, Critical 2.
 */
namespace SimplePacking.Presenter.Editor.ErrorHandling
{
    public enum ErrorSeverity
    {
        Warning,
        Error,
        Critical
    }
}
