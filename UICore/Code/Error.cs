/*
 * Describes the errors shown to the user and how each kind is shown. Each subclass fixes the
 * topic, the visualization and the fatal flag it passes to the one base constructor. An exception
 * passed in becomes the detailed text, or an empty string when it is null. SimpleErrorHandler
 * stores these errors and clears them by topic. The notification bar lists every error that is not
 * a ModalDialog error, and GetLocalizedErrorMessage chooses its text from LocalizationKey.
 */
using System;

namespace UICore.Code
{
    /// <summary>
    /// SimpleErrorHandler.ClearErrors removes errors by this value, so it groups errors that are
    /// cleared together.
    /// </summary>
    public enum ErrorTopic
    {
        General,
        Initialization,
        Run,
        Validation,
        OnlineValidation
    }

    /// <summary>
    /// ModalDialog errors are shown in a dialog; FatalError ones end the please-wait state and
    /// stay in the notification bar until their topic is cleared.
    /// </summary>
    public enum ErrorVisualization
    {
        ModalDialog,
        FatalError
    }

    public enum HelpTopic
    {
        Requirements,
        Results
    }

    /// <summary>
    /// The member's name becomes part of LocalizationKey, so renaming a member changes which
    /// localized text is found.
    /// </summary>
    public enum MessageCodeEnum
    {
        Undefined,
        GeneralError,
        UnspecifiedInternalError,
        SYSTEM_INFO_FAILURE,
        DirectXCompatibilityInitializationError,
        InvalidDirectXVersion,
        WorkloadCancelled,
        FocusLostWhileRunning,
        SystemMonitoringError,
        ResultLoadError,
        ResultSaveError,
        ResultExportError,
        LoadingResultFileFailed,
        NotSent,
        ServerNotReachable,
        ProblemInOnlineValidation,
        OnlineValidationFailed
    }

    /// <summary>
    /// An error for the user: a short message, the details, where it came from, and how it is
    /// shown. The localization key is "error." and the message code.
    /// </summary>
    public abstract class Error
    {
        /// <summary>
        /// All of the state is fixed here except the support link, which only a subclass can set.
        /// </summary>
        protected Error(object sender, ErrorTopic topic, MessageCodeEnum messageCode, string shortHelpfulMessage, string longDetailedError, ErrorVisualization visualization, bool isFatal)
        {
            Sender = sender;
            Topic = topic;
            MessageCode = messageCode;
            ShortHelpfulMessage = shortHelpfulMessage;
            LongDetailedError = longDetailedError;
            Visualization = visualization;
            IsFatal = isFatal;
        }

        public object Sender { get; private set; }
        public ErrorTopic Topic { get; private set; }
        public MessageCodeEnum MessageCode { get; private set; }
        public string ShortHelpfulMessage { get; private set; }
        public string LongDetailedError { get; private set; }
        public ErrorVisualization Visualization { get; private set; }
        public bool IsFatal { get; private set; }
        /// <summary>
        /// Of the classes shown, only OnlineValidationError sets these; every other error keeps a
        /// null link and no auto-open.
        /// </summary>
        public Uri SupportUri { get; protected set; }
        public bool IsSupportUriAutoOpen { get; protected set; }

        /// <summary>
        /// Example: ServerNotReachable gives "error.ServerNotReachable"; without a text for that
        /// key, the short message is shown.
        /// </summary>
        public string LocalizationKey
        {
            get { return "error." + MessageCodeString; }
        }

        public string TopicString
        {
            get { return Topic.ToString(); }
        }

        public string MessageCodeString
        {
            get { return MessageCode.ToString(); }
        }
    }

    /// <summary>
    /// A general error is modal and not fatal; a null exception leaves the details empty.
    /// </summary>
    public class GeneralError : Error
    {
        public GeneralError(object sender, MessageCodeEnum messageCode, string message, Exception exception)
            : base(sender, ErrorTopic.General, messageCode, message, exception == null ? "" : exception.ToString(), ErrorVisualization.ModalDialog, false)
        {
        }
    }

    /// <summary>
    /// The program cannot start: shown in a dialog, after which the program ends.
    /// </summary>
    public class InitializationError : Error
    {
        /// <summary>
        /// This is the only class shown that always passes true for fatal.
        /// </summary>
        public InitializationError(object sender, MessageCodeEnum messageCode, string title, string detail)
            : base(sender, ErrorTopic.Initialization, messageCode, title, detail, ErrorVisualization.ModalDialog, true)
        {
        }
    }

    /// <summary>
    /// Both constructors file the error under the Run topic as a modal, non-fatal error.
    /// </summary>
    public class WorkloadError : Error
    {
        public WorkloadError(object sender, MessageCodeEnum messageCode, string message, Exception exception)
            : this(sender, messageCode, message, exception == null ? "" : exception.ToString())
        {
        }

        public WorkloadError(object sender, MessageCodeEnum messageCode, string message, string detail)
            : base(sender, ErrorTopic.Run, messageCode, message, detail, ErrorVisualization.ModalDialog, false)
        {
        }
    }

    /// <summary>
    /// The only class shown that uses FatalError visualization, so these errors stay in the
    /// notification bar until their topic is cleared.
    /// </summary>
    public class OnlineValidationError : Error
    {
        /// <summary>
        /// This constructor passes no link, so IsSupportUriAutoOpen is false.
        /// </summary>
        public OnlineValidationError(object sender, MessageCodeEnum messageCode, string message, string detail, OnlineInstructions onlineInstructions)
            : this(sender, messageCode, message, detail, null, onlineInstructions)
        {
        }

        /// <summary>
        /// A support link from the server is opened at once when only validation was asked for.
        /// </summary>
        public OnlineValidationError(object sender, MessageCodeEnum messageCode, string message, string detail, Uri supportUri, OnlineInstructions onlineInstructions)
            : base(sender, ErrorTopic.OnlineValidation, messageCode, message, detail, ErrorVisualization.FatalError, false)
        {
            OnlineInstructions = onlineInstructions;
            SupportUri = supportUri;
            // Example: a link together with instructions where Validate is true and ViewOnline is
            // false gives true; a null link or null instructions gives false.
            IsSupportUriAutoOpen = supportUri != null && onlineInstructions != null && onlineInstructions.IsOnlyValidation;
        }

        /// <summary>
        /// The exception's full text becomes the details; no support link is set.
        /// </summary>
        public OnlineValidationError(object sender, MessageCodeEnum messageCode, string message, Exception exception, OnlineInstructions onlineInstructions)
            : this(sender, messageCode, message, exception == null ? "" : exception.ToString(), null, onlineInstructions)
        {
        }

        public OnlineInstructions OnlineInstructions { get; private set; }
    }

    public class ErrorUnhandledException : Error
    {
        /// <summary>
        /// The error is fatal exactly when the runtime reports the process as terminating.
        /// </summary>
        public ErrorUnhandledException(object sender, UnhandledExceptionEventArgs args)
            : base(sender, ErrorTopic.General, MessageCodeEnum.UnspecifiedInternalError, "An unexpected error occurred.", args.ExceptionObject == null ? "" : args.ExceptionObject.ToString(), ErrorVisualization.ModalDialog, args.IsTerminating)
        {
        }
    }
}
