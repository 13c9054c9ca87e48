/*
 * Severity levels for ErrorInfo, with explicit int values 0 to 2.
 */
namespace SimplePacking.View.Base.ErrorHandling
{
    public enum ErrorSeverity: int
    {
        Warning = 0,
        Error = 1,
        Critical = 2
    }
}
