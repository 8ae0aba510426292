/*
 * Gives callers a service proxy of type TService and a disposable context for each call, and turns
 * failed calls into a logged RuntimeServiceException. Subclasses supply the endpoint address, the
 * contract name, the proxy and the context, and may set Factory and
 * PotentialServiceUnavailableExceptions. HandleException builds one message per exception, or one
 * per inner exception of an AggregateException, logs it with the original exception, may mark the
 * parent service not ready, and then always throws. While it formats each message,
 * GenerateErrorMessage raises OnServiceReadinessChanged(false) when the exception's exact type is
 * in the unavailability list.
 */
namespace Nordato.Runtime
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.Text;
    using log4net;
    using Nordato.Domain.Types.Helpers;
    using Nordato.Runtime.Monitoring;

    public abstract class ChannelHelperBase<TService> : IDisposable
        where TService : class
    {
        #region Fields and Properties

        /// <summary>
        /// Used only by HandleException; the constructor guarantees it is non-null.
        /// </summary>
        private readonly ILog logger;
        /// <summary>
        /// Consulted first by GenerateErrorMessage; a non-null detail from it takes priority over
        /// every other message format.
        /// </summary>
        private readonly IFaultExceptionResolver faultExceptionResolver;

        /// <summary>
        /// Attached to every RuntimeServiceException built here; implementations return null when
        /// they have no address to report.
        /// </summary>
        protected abstract Uri EndpointAddress
        {
            get;
        }

        protected abstract string ContractName
        {
            get;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Both dependencies are required; passing null for either throws ArgumentNullException
        /// naming that parameter.
        /// </summary>
        protected ChannelHelperBase(ILog logger, IFaultExceptionResolver faultExceptionResolver)
        {
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
            this.faultExceptionResolver = faultExceptionResolver ?? throw new ArgumentNullException(nameof(faultExceptionResolver));
        }

        #endregion

        #region Events/Delegates

        public delegate void ServiceReadinessChanged(bool isReady);

        /// <summary>
        /// Raised in this class only with false, from GenerateErrorMessage; it is internal, so only
        /// code in this assembly can subscribe.
        /// </summary>
        internal event ServiceReadinessChanged OnServiceReadinessChanged;

        #endregion

        #region Methods

        /// <summary>
        /// Implementations return either a real OperationContextScope or a context whose Dispose
        /// does nothing, so callers can wrap every call in the same using block.
        /// </summary>
        internal abstract IDisposable CreateContext(IClientChannel channel);

        internal abstract TService CreateService();

        public abstract void Dispose();

        protected abstract void Dispose(bool isDisposing);

        #endregion

        #region Helpers

        /// <summary>
        /// Set by the subclasses' Dispose(bool) and read by CheckForIsDisposed.
        /// </summary>
        internal bool IsDisposed
        {
            get;
            set;
        }

        /// <summary>
        /// Set by helpers that build their own WCF channels; ExternalChannelHelper leaves it null.
        /// </summary>
        protected ChannelFactory<TService> Factory
        {
            get;
            set;
        }

        /// <summary>
        /// Exact exception types, not their subclasses, that count as the service being
        /// unreachable; a null collection turns the check off.
        /// </summary>
        protected ICollection<Type> PotentialServiceUnavailableExceptions
        {
            get;
            set;
        }

        /// <summary>
        /// The full name of targetType becomes the object name in the ObjectDisposedException.
        /// </summary>
        public void CheckForIsDisposed(Type targetType)
        {
            if (this.IsDisposed == true)
            {
                throw new ObjectDisposedException(targetType.FullName);
            }
        }

        public Exception CreateRuntimeException(string message, Exception exception)
        {
            return new RuntimeServiceException(message, exception, this.EndpointAddress, this.ContractName);
        }

        internal void SetImpersonationLevel(System.Security.Principal.TokenImpersonationLevel tokenImpersonationLevel)
        {
            // Factory must already be set; the level is applied only when the factory exposes
            // credentials.
            if (this.Factory.Credentials != null)
            {
                this.Factory.Credentials.Windows.AllowedImpersonationLevel = tokenImpersonationLevel;
            }
        }

        /// <summary>
        /// Handles an exception arising from a channel call by logging it
        /// </summary>
        protected internal void HandleException(Exception exception, DateTime requestTime, string userName, [CallerMemberName] string memberName = "", IMonitorableService parentService = null)
        {
            var buffer = new StringBuilder();
            // Each inner exception gets its own message and its own readiness check, and the
            // messages are joined with newlines; a nested AggregateException is formatted as a
            // single exception, not expanded.
            if (exception is AggregateException ag)
            {
                foreach (Exception item in ag.InnerExceptions)
                {
                    var text = this.GenerateErrorMessage(item, requestTime, userName, memberName);
                    if (buffer.Length > 0)
                    {
                        buffer.Append(Environment.NewLine);
                    }

                    buffer.Append(text);
                }
            }
            else
            {
                buffer.Append(this.GenerateErrorMessage(exception, requestTime, userName, memberName));
            }

            // The combined text is logged together with the original exception, which may be the
            // aggregate itself.
            this.logger.Error(buffer, exception);

            // The type test applies to the outer exception only, so an EndpointNotFoundException
            // wrapped in an AggregateException leaves IsReady unchanged.
            if (parentService != null && exception is EndpointNotFoundException)
            {
                parentService.IsReady = false;
            }

            // The method never returns normally; the thrown message is the same text that was
            // logged.
            throw new RuntimeServiceException(buffer.ToString(), exception, this.EndpointAddress, this.ContractName);
        }

        private void SetServiceReadiness(bool isReady)
        {
            if (this.OnServiceReadinessChanged != null)
            {
                this.OnServiceReadinessChanged(isReady);
            }
        }

        private string GenerateErrorMessage(
            Exception exception,
            DateTime requestTime,
            string userName,
            string memberName)
        {
            string errorMessage;

            /* This check decides whether or not to try and set our IsReady status to false.  If an exception was thrown back from the server indicating the server
             * could not handle the request (who knows why), we don't want to report back that the server itself is not available because the only reason we know this
             * is because the server was available. */
            if (this.PotentialServiceUnavailableExceptions != null)
            {
                // Types are compared with ==, so a subclass of a listed type does not match, and a
                // type listed twice raises the event twice.
                foreach (Type ex in this.PotentialServiceUnavailableExceptions)
                {
                    if (exception.GetType() == ex)
                    {
                        this.SetServiceReadiness(false);
                    }
                }
            }

            var fedr = this.faultExceptionResolver.GetServiceFaultDetail(exception);
            if (fedr != null)
            {
                // The placeholders follow argument order: {0} exception, {1} resolved message, {2}
                // resolved type, {3} request time, {4} user, {5} member name.
                errorMessage = string.Format("An exception was thrown when processing {5} request received at {3} for user {4}\n{0}\nMessage={1}\nExceptionType={2}", exception, fedr.ErrorMessage, fedr.ExceptionType, requestTime, userName, memberName);
            }
            else if (exception is FaultException<ExceptionDetail> fe)
            {
                errorMessage = string.Format("An exception was thrown when processing {5} request received at {3} for user {4}\n{0}\nExceptionDetail.Message={1}\nExceptionDetail.Type={2}", exception, fe.Detail.Message, fe.Detail.Type, requestTime, userName, memberName);
            }
            else
            {
                // Fallback for exceptions the resolver does not recognise that are not
                // FaultException<ExceptionDetail>: member, time and user, followed by the
                // exception's ToString output.
                errorMessage = string.Format("An exception was thrown when processing {0} request received at {1} for user {2}\n{3}",
                                                memberName,
                                                requestTime,
                                                userName,
                                                exception);
            }

            return errorMessage;
        }

        #endregion
    }
}
