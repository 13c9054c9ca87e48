/*
 * Shows the errors of a failed FluentResults result, generic or not, as one translated message
 * dialog owned by the given window. Both overloads behave the same way.
 */
using System.Windows.Forms;
using FluentResults;
using SimplePacking.Presenter.OperatorWorkplace.ErrorHandling;
using SimplePacking.View.OperatorWorkplace.Impl.MessageDialogs;

namespace SimplePackingDesktop.Controls
{
    internal static class FluentResultExtensions
    {
      internal static void ShowErrors<T>(this Result<T> resultWithError, IWin32Window window)
      {
            MessageDialogs.ShowError(ErrorTranslator.Translate(resultWithError.Errors), window);
      }
      
      internal static void ShowErrors(this Result resultWithError, IWin32Window window)
      {
            MessageDialogs.ShowError(ErrorTranslator.Translate(resultWithError.Errors), window);
      }
     
    }
}
