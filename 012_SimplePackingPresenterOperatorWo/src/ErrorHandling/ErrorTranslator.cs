/*
 * Maps model-layer errors to ErrorInfo values for the view, with localized text. An error is
 * matched by its type to a message. Every outcome gets the same error title and Error severity,
 * and any unrecognized error falls back to the unexpected-error message. A separate method builds
 * a Warning for a subscription that is about to lapse, combining the humanized time remaining with
 * the expiry date.
 */
using FluentResults;
using Humanizer;
using SimplePacking.Model.Common.Services.Signing;
using SimplePacking.Model.OperatorWorkplace.Services.ForProject;
using SimplePacking.Model.OperatorWorkplace.Services.KeyboardDevice;
using SimplePacking.View.Base.ErrorHandling;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SimplePacking.Presenter.OperatorWorkplace.ErrorHandling
{
    public static class ErrorTranslator
    {
        public static ErrorInfo Translate(IEnumerable<IError> errors)
        {
            // Single requires exactly one error: an empty sequence, or one with two or more
            // errors, throws instead of being translated.
            return Translate(errors.Single());
        }
        public static ErrorInfo Translate(IError err)
        {
            // Type tests also match subclasses, and the first matching branch wins; both
            // project-loading failures share one message.
            if (err is RequiredFileMissedError || err is LegacyProjectLoadingError)
            {
                return new ErrorInfo(Resource.Error_ProjectLoadingError, Resource.Error_ErrorSeverityError, ErrorSeverity.Error);
            }
            else if (err is SubscriptionExpiredError)
            {
                return new ErrorInfo(Resource.Error_SubscriptionExpiredError, Resource.Error_ErrorSeverityError, ErrorSeverity.Error);
            }
            else if (err is SpbFileProjectNotFoundError)
            {
                return new ErrorInfo(Resource.Error_SpbProjectFileNotFound, Resource.Error_ErrorSeverityError, ErrorSeverity.Error);
            }
            else if (err is RefreshingDeviceListError)
            {
                return new ErrorInfo(Resource.Error_FailedToUpdateDevices, Resource.Error_ErrorSeverityError, ErrorSeverity.Error);
            }
            else if (err is NoDevicesAreRegisteredError)
            {
                return new ErrorInfo(Resource.Error_DeviceIsNotAllowed, Resource.Error_ErrorSeverityError, ErrorSeverity.Error);
            }
            else
            {
                return new ErrorInfo(Resource.Error_UnexpectedError, Resource.Error_ErrorSeverityError, ErrorSeverity.Error);
            }
        }

        public static ErrorInfo TranslateSubsriptionAboutToBeExpired(DateTime expiresAt)
        {
            // Time left is measured from the local clock. For an expiry three days away the span
            // is about three days, which Humanize turns into readable text for the first
            // placeholder, and the short date fills the second.
            var untilExpiration = expiresAt - DateTime.Now;
            return new ErrorInfo(string.Format(Resource.Warning_SubsriptionAboutToBeExpiredMessage,
                    TimeSpan.FromDays(untilExpiration.TotalDays).Humanize(),
                    expiresAt.ToShortDateString()), 
                Resource.Warning_SubsriptionAboutToBeExpiredTitle, 
                ErrorSeverity.Warning);
        }
    }
}
