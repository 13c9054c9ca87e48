/*
 * Window extensions for subscription messages. Each one turns its condition into text with
 * ErrorTranslator and passes it to MessageDialogs.ShowError, with the window as owner.
 */
using System.Windows.Forms;
using SimplePacking.Model.Common.Services.Signing;
using SimplePacking.Presenter.OperatorWorkplace.ErrorHandling;
using SimplePacking.View.OperatorWorkplace.Impl.MessageDialogs;

namespace SimplePackingDesktop.Controls
{
    static class ControlExtensions
    {
        internal static void ShowSubscriptionExpired(this IWin32Window window)
        {
            // The single SubscriptionExpiredError instance goes in a one-element array, the
            // collection form Translate receives.
            var error = new[] { SubscriptionExpiredError.Instance };
            MessageDialogs.ShowError(ErrorTranslator.Translate(error), window);
        }

        internal static void ShowIsAboutToBeExpiredMessage(this IWin32Window window, System.DateTime expiresAt)
        {
            MessageDialogs.ShowError(ErrorTranslator.TranslateSubsriptionAboutToBeExpired(expiresAt), window);
        }
        
    }
}
