/*
 * Turns the error list of a failed FluentResults result into an ErrorInfo for the view. The single
 * error is matched by its runtime type against five known credential and license errors, and each
 * of these gives its own localized message. Any other error type falls back to an unexpected-error
 * message.
 */
using FluentResults;
using SimplePacking.Model.Common.Services.Credentials;
using SimplePacking.Model.Common.Services.License;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SimplePacking.Presenter.Editor.ErrorHandling
{
    public class ErrorTranslator
    {
        public static ErrorInfo Translate(IEnumerable<IError> errors)
        {
            // Single throws when the list is empty or holds more than one error, so callers must
            // pass the errors of a failed result that carries exactly one.
            var error = errors.Single();

            // All six branches share the same severity title and ErrorSeverity.Error; only the
            // message resource differs.
            switch(error)
            {
                case CredsNotFoundError credsNotFoundError:
                    return new ErrorInfo(Resource.Error_CredsNotFoundError, Resource.Error_ErrorSeverityError, ErrorSeverity.Error);

                case UnathorizedError unathorizedError:
                    return new ErrorInfo(Resource.Error_UnathorizedError, Resource.Error_ErrorSeverityError, ErrorSeverity.Error);

                case LicenseServerUnavailableError licenseServerError:
                    return new ErrorInfo(Resource.Error_LicenseServerUnavailableError, Resource.Error_ErrorSeverityError, ErrorSeverity.Error);

                case NoDevicesAreRegisteredError noDevicesAreRegisteredError:
                    return new ErrorInfo(Resource.Error_NoDevicesAreRegisteredError, Resource.Error_ErrorSeverityError, ErrorSeverity.Error);

                case SubscriptionExpiredError subscriptionExpiredError:
                    return new ErrorInfo(Resource.Error_SubscriptionExpiredError, Resource.Error_ErrorSeverityError, ErrorSeverity.Error);

                default:
                    return new ErrorInfo(Resource.Error_UnexpectedError, Resource.Error_ErrorSeverityError, ErrorSeverity.Error);
            }
        }
    }
}
