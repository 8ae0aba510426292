/*
 * Wraps a remote policy service in a client that opens a fresh channel for every call, times it,
 * and reports faults through a channel helper rather than letting them pass straight out. Each
 * request-bearing operation stamps the request, raises a Before event, calls the service inside a
 * helper-created context, raises an After event and closes the channel, aborting it on failure and
 * always disposing it. Extensions subscribe to these events when attached.
 * EnvironmentPropertiesExtension caches the property names returned by GetRequiredProperties and
 * reads them back in BeforeEvaluatePolicyRequest, so a context's required properties must be
 * fetched before evaluation for Environment values to be added. Readiness comes from the channel
 * helper's readiness callback and from a successful ping.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceModel;

using log4net;
using Unity;
using Nordato.Common;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Extensions;
using Nordato.Domain.Types.Helpers.TextTemplating;
using Nordato.Runtime.Logging;
using Nordato.Runtime.Monitoring;
using Nordato.Runtime.Properties;
using Nordato.Runtime.Policy.ServiceExtensions;
using Nordato.Runtime.Audit;
using Nordato.Runtime.PolicyServices;

namespace Nordato.Runtime.Policy
{
	/// <summary>
	/// The runtime client for the policy service.
	/// </summary>
	public sealed class PolicyService : IPolicyService, IMonitorableService, IRuntimePolicyServiceEvents, IDisposable
	{
		#region Private Fields

		private static readonly ILog Logger = LogManager.GetLogger(typeof(PolicyService));

		/// <summary>
		/// Set by one of the two initializers in every constructor and set to null by Dispose;
		/// every operation uses it to create proxies and contexts and to report failures.
		/// </summary>
		private ChannelHelperBase<Nordato.Runtime.PolicyServices.IPolicyService> channelHelper;
		/// <summary>
		/// Starts true once a channel helper exists; later changes go through the IsReady setter so
		/// that IsReadyChanged fires.
		/// </summary>
		private bool isReady = false;
		/// <summary>
		/// Kept in attach order; the same extension added twice is attached twice, so its handlers
		/// run twice per event.
		/// </summary>
		private readonly List<IRuntimePolicyExtension> extensions = new List<IRuntimePolicyExtension>();

		#region Events
		/// <summary>
		/// Raised by the IsReady setter only when the stored value actually changes.
		/// </summary>
		public event EventHandler IsReadyChanged;
		#endregion

		#endregion

		#region Constructor(s)

		/// <summary>
		/// Uses the internal channel with no extensions, so the Before and After events have no
		/// subscribers unless extensions are added later through AddExtension.
		/// </summary>
		public PolicyService ()
		{
			this.InitializeInternalChannel();
		}

		/// <summary>
		/// Unity injection constructor
		/// </summary>
		[InjectionConstructor]
		public PolicyService (IRuntimePolicyExtension[] policyExtensions)
		{
			this.InitializeInternalChannel ();
			this.InitializeExtensions(policyExtensions);
		}


		/// <summary>
		/// Wraps a caller-supplied service implementation; both arguments are required and are
		/// checked before any channel state is built.
		/// </summary>
		public PolicyService (Nordato.Runtime.PolicyServices.IPolicyService policyService, IChannelInformation channelInformation)
		{
			if (policyService == null)
			{
				throw new ArgumentNullException ("policyService");
			}
			if (channelInformation == null)
			{
				throw new ArgumentNullException ("channelInformation");
			}

			this.InitializeExternalChannel(policyService, channelInformation);
		}

		public PolicyService(Nordato.Runtime.PolicyServices.IPolicyService policyService, IChannelInformation channelInformation, IRuntimePolicyExtension[] policyExtensions)
		{
			if (policyService == null)
			{
				throw new ArgumentNullException("policyService");
			}
			if (channelInformation == null)
			{
				throw new ArgumentNullException("channelInformation");
			}

			this.InitializeExternalChannel(policyService, channelInformation);
			// Extensions attach after the channel helper exists, so OnAttached sees a fully
			// initialized service.
			this.InitializeExtensions(policyExtensions);
		}

		#endregion

		#region Public Properties

		public bool IsReady
		{
			get
			{
				return this.isReady;
			}
			set
			{
				// The new value is stored before comparing, so handlers read the new state;
				// assigning the same value again raises nothing.
				bool previous = this.isReady;

				this.isReady = value;

				try
				{
					if ((previous != this.isReady)
						&& (IsReadyChanged != null))
					{
						IsReadyChanged.Invoke(this, EventArgs.Empty);
					}
				}
				catch (Exception exception)
				{
					// A failing handler is logged and swallowed, so readiness updates from the
					// channel helper or VerifyIsReady are never interrupted by a subscriber.
					Logger.Error(ErrorMessages.HandlerFailedProcessingIsReadyChanged, exception);
				}
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Inits the policy request.
		/// </summary>
		/// <param name="request">The request.</param>
		public PolicyInitResponse InitPolicyRequest(PolicyInitRequest request)
		{
			PolicyInitResponse result = null;
			Stopwatch timer = Logs.Policies.StartTimer("InitPolicyRequest");
			this.channelHelper.CheckForIsDisposed(GetType());

			if (request == null)
			{
				throw new ArgumentNullException("request");
			}

			// Stamped here so that HandleException can report when the call arrived even if the
			// service call fails.
			request.RequestReceivedAt = DateTime.UtcNow;

			IClientChannel channel = null;
			try
			{
				Nordato.Runtime.PolicyServices.IPolicyService service = this.channelHelper.CreateService();
				// Null when the service object is not a client channel; the Close, Abort and
				// Dispose steps below are then skipped.
				channel = service as IClientChannel;

				#region events
				try
				{
					// Handlers may edit the request, but only ServiceUser and UserClaims are
					// copied into the outgoing request below, so other edits never reach the
					// service; handler exceptions are logged and do not stop the call.
					BeforeInitPolicyRequest?.Invoke(request);
				}
				catch (Exception ex)
				{
					Logs.Policies.Error("Error Before Init Policy Request", ex);
				}

				#endregion

				Logs.Policies.LapTime("InitPolicyRequest", "ChannelCreation", timer);
				using (this.channelHelper.CreateContext(channel))
				{
					result = service.InitPolicyRequest(new PolicyInitRequest { ServiceUser = request.ServiceUser, UserClaims = request.UserClaims });
				}
				#region events
				try
				{
					// Runs only after the service call has returned, and receives the caller's
					// request rather than the copy that was sent.
					AfterInitPolicyRequest?.Invoke(request, result);
				}
				catch (Exception ex)
				{
					Logs.Policies.Error("Error After Init Policy Request", ex);
				}

				#endregion

				if (channel != null)
				{
					// Close sits inside the try, so a failing close is handled like a failed call:
					// it is reported and the channel is aborted.
					channel.Close();
				}
			}
			catch (Exception exception)
			{
				// Whether the exception escapes depends on HandleException; if it returns, the
				// method returns null, or a result that was already assigned before the failure.
				this.channelHelper.HandleException(exception, request.RequestReceivedAt, request.ServiceUser, "InitPolicyRequest", this);

				if (channel != null)
				{
					channel.Abort();
				}
			}
			finally
			{
				if (channel != null)
				{
					// Runs on both the success and the failure path, after Close or Abort.
					channel.Dispose();
				}

				Logs.Policies.StopTimer("InitPolicyRequest", timer);
			}

			return result;
		}



		/// <summary>
		/// Evaluates the policies.
		/// </summary>
		/// <param name="request">The request.</param>
		public PolicyResponse EvaluatePolicies (PolicyRequest request, ITextTemplateContext extensionContext = null)
		{
			PolicyResponse result = null;
			Stopwatch timer = Logs.Policies.StartTimer("EvaluatePolicies");
			this.channelHelper.CheckForIsDisposed (GetType ());

			if (request == null)
			{
				throw new ArgumentNullException("request");
			}

			request.RequestReceivedAt = DateTime.UtcNow;

			IClientChannel channel = null;
			try
			{
				Nordato.Runtime.PolicyServices.IPolicyService service = this.channelHelper.CreateService();
				channel = service as IClientChannel;

				#region events
				try
				{
					// The same event as in EvaluatePolicyRequest; here the caller's request object
					// itself is sent, so properties a handler adds, such as the Environment set
					// from EnvironmentPropertiesExtension, reach the service.
					this.BeforeEvaluatePolicyRequest?.Invoke(request, extensionContext);
				}
				catch (Exception exception)
				{
					Logs.Policies.Error("Error Before Evaluate Policies", exception);
				}
				#endregion

				Logs.Policies.LapTime("EvaluatePolicies", "ChannelCreation", timer);
				using (this.channelHelper.CreateContext(channel))
				{
					// Unlike EvaluatePolicyRequest, no init call is made first.
					result = service.EvaluatePolicies (request);
				}
				#region events
				try
				{
					// The extension context is never sent to the service; it only travels to the
					// event handlers.
					this.AfterEvaluatePolicyRequest?.Invoke(request, result, extensionContext); 
				}
				catch (Exception exception)
				{
					Logs.Policies.Error("Error After Evaluate Policies", exception);
				}
				#endregion

				if (channel != null)
				{
					channel.Close ();
				}
			}
			catch (Exception exception)
			{
				this.channelHelper.HandleException (exception, request.RequestReceivedAt, request.ServiceUser, "EvaluatePolicies", this);

				if (channel != null)
				{
					channel.Abort ();
				}
			}
			finally
			{
				if (channel != null)
				{
					channel.Dispose ();
				}

				Logs.Policies.StopTimer("EvaluatePolicies", timer);
			}

			return result;
		}

		/// <summary>
		/// Evaluates the policy request.
		/// </summary>
		/// <param name="request">The request.</param>
		public PolicyResponse EvaluatePolicyRequest(PolicyRequest request, ITextTemplateContext extensionContext = null)
		{
			PolicyResponse result = null;
			Stopwatch timer = Logs.Policies.StartTimer("EvaluatePolicyRequest");
			this.channelHelper.CheckForIsDisposed(GetType());

			if (request == null)
			{
				throw new ArgumentNullException("request");
			}

			request.RequestReceivedAt = DateTime.UtcNow;

			IClientChannel channel = null;
			try
			{
				Nordato.Runtime.PolicyServices.IPolicyService service = this.channelHelper.CreateService();
				channel = service as IClientChannel;

				#region events
				try
				{
				// Handlers run before the init call, so changes they make to ServiceUser or
				// UserClaims also reach the init request built below.
				this.BeforeEvaluatePolicyRequest?.Invoke(request, extensionContext);
				}
				catch (Exception exception)
				{
					Logs.Policies.Error("Error Before Evaluate Policy Request", exception);
				}

				#endregion

				Logs.Policies.LapTime("EvaluatePolicyRequest", "ChannelCreation", timer);

				// Perform InitPolicyRequest() stuff too
				using (this.channelHelper.CreateContext(channel))
				{
					// Init and evaluation share one channel and one context, and the init response
					// is discarded; if init throws, evaluation is skipped and the failure is
					// reported under the name EvaluatePolicyRequest.
					service.InitPolicyRequest(new PolicyInitRequest { ServiceUser = request.ServiceUser, UserClaims = request.UserClaims });
					// Successive laps on the same timer separate channel creation, init and
					// evaluation.
					Logs.Policies.LapTime("EvaluatePolicyRequest", "InitPolicyRequest", timer);
					result = service.EvaluatePolicyRequest(request);
				}
				#region events
				try
				{
				this.AfterEvaluatePolicyRequest?.Invoke(request, result,extensionContext);
				}
				catch (Exception exception)
				{
					Logs.Policies.Error("Error After Evaluate Policy Request", exception);
				}
				#endregion
				if (channel != null)
				{
					channel.Close();
				}
			}
			catch (Exception exception)
			{
				this.channelHelper.HandleException(exception, request.RequestReceivedAt, request.ServiceUser, "EvaluatePolicyRequest", this);

				if (channel != null)
				{
					channel.Abort();
				}
			}
			finally
			{
				if (channel != null)
				{
					channel.Dispose();
				}
				Logs.Policies.StopTimer("EvaluatePolicyRequest", timer);
			}

			return result;
		}


		public GetRequiredPropertiesResponse GetRequiredProperties(GetRequiredPropertiesRequest request)
		{
			GetRequiredPropertiesResponse result = null;
			Stopwatch timer = Logs.Policies.StartTimer("GetRequiredProperties");
			this.channelHelper.CheckForIsDisposed(GetType());

			if (request == null)
			{
				throw new ArgumentNullException("request");
			}

			request.RequestReceivedAt = DateTime.UtcNow;

			IClientChannel channel = null;
			try
			{
				Nordato.Runtime.PolicyServices.IPolicyService service = this.channelHelper.CreateService();
				channel = service as IClientChannel;

				#region events
				try
				{
				this.BeforeGetRequiredProperties?.Invoke(request);
				}
				catch (Exception exception)
				{
					Logs.Policies.Error("Error Before Get Required Properties", exception);
				}
				#endregion

				Logs.Policies.LapTime("GetRequiredProperties", "ChannelCreation", timer);
				using (this.channelHelper.CreateContext(channel))
				{
					result = service.GetRequiredProperties(request);
				}

				#region events
				try
				{
				// EnvironmentPropertiesExtension listens here and caches result.RequiredProperties
				// under the Event, Version and Product sub-properties of the request's first
				// context property, which its BeforeEvaluatePolicyRequest handler reads later.
				this.AfterGetRequiredProperties?.Invoke(request, result);
				}
				catch (Exception exception)
				{
					Logs.Policies.Error("Error After Get Required Properties", exception);
				}
				#endregion

				if (channel != null)
				{
					channel.Close();
				}
			}
			catch (Exception exception)
			{
				this.channelHelper.HandleException(exception, request.RequestReceivedAt, request.ServiceUser, "GetRequiredProperties", this);

				if (channel != null)
				{
					channel.Abort();
				}
			}
			finally
			{
				if (channel != null)
				{
					channel.Dispose();
				}

				Logs.Policies.StopTimer("GetRequiredProperties", timer);
			}

			return result;
		}

		/// <summary>
		/// No timer and no events; failures are reported with the local time and an empty user,
		/// since there is no request to take them from.
		/// </summary>
		public void ClearCaches ()
		{
			this.channelHelper.CheckForIsDisposed (GetType ());

			IClientChannel channel = null;
			try
			{
				Nordato.Runtime.PolicyServices.IPolicyService service = this.channelHelper.CreateService();
				channel = service as IClientChannel;

				using (this.channelHelper.CreateContext(channel))
				{
					service.ClearCaches (new Nordato.Runtime.PolicyServices.ClearCachesRequest ());
				}

				if (channel != null)
				{
					channel.Close ();
				}
			}
			catch (Exception exception)
			{
				this.channelHelper.HandleException (exception, DateTime.Now, string.Empty, "ClearCaches", this);

				if (channel != null)
				{
					channel.Abort ();
				}
			}
			finally
			{
				if (channel != null)
				{
					channel.Dispose ();
				}
			}
		}

		/// <summary>
		/// Sends a ping over a fresh channel to test the connection.
		/// </summary>
		public void VerifyIsReady ()
		{
			this.channelHelper.CheckForIsDisposed (GetType ());

			IClientChannel channel = null;
			try
			{
				Nordato.Runtime.PolicyServices.IPolicyService service = this.channelHelper.CreateService();
				channel = service as IClientChannel;

				using (this.channelHelper.CreateContext(channel))
				{
					service.Ping (new Nordato.Runtime.PolicyServices.PingRequest ());
				}

				// Set only after the ping returns; this method itself never sets IsReady to false.
				this.IsReady = true;

				if (channel != null)
				{
					channel.Close ();
				}
			}
			catch (Exception exception)
			{
				this.channelHelper.HandleException (exception, DateTime.Now, string.Empty, "VerifyIsReady", this);

				if (channel != null)
				{
					channel.Abort ();
				}
			}
			finally
			{
				if (channel != null)
				{
					channel.Dispose ();
				}
			}
		}

		/// <summary>
		/// Disposes this instance.
		/// </summary>
		public void Dispose()
		{
			this.Dispose (true);
			GC.SuppressFinalize (this);
		}

		#endregion
		
		#region Internal Methods

		/// <summary>
		/// The extension is listed before OnAttached runs, so it stays in the list even if
		/// OnAttached throws; OnAttached is where it subscribes to this instance's events.
		/// </summary>
		internal void AddExtension (IRuntimePolicyExtension extension)
		{
			this.extensions.Add(extension);

			extension.OnAttached(this);
		}

		private void InitializeExtensions (IRuntimePolicyExtension[] policyExtensions)
		{
			// A null array attaches nothing.
			if (policyExtensions != null)
			{
				foreach (var extension in policyExtensions)
				{
					this.AddExtension(extension);
				}
			}
		}

		#endregion

		#region Private Methods

		private void InitializeInternalChannel()
		{
			// The configuration names and 34320 are passed through unchanged, together with a
			// PolicyFaultExceptionResolver.
			this.channelHelper = new InternalChannelHelper<Nordato.Runtime.PolicyServices.IPolicyService>("PolicyServicePort", "PolicyService", 34320, Logs.Policies, new PolicyFaultExceptionResolver());
			this.channelHelper.OnServiceReadinessChanged += this.ChannelHelperOnOnServiceReadinessChanged;
			// Only the internal channel requests impersonation; the external channel keeps the
			// helper's default.
			this.channelHelper.SetImpersonationLevel(System.Security.Principal.TokenImpersonationLevel.Impersonation);
			// The field is written directly, so IsReadyChanged is not raised during construction.
			this.isReady = true;
		}

		private void InitializeExternalChannel(Nordato.Runtime.PolicyServices.IPolicyService policyService, IChannelInformation channelInformation)
		{
			this.channelHelper = new ExternalChannelHelper<Nordato.Runtime.PolicyServices.IPolicyService>(policyService, channelInformation, Logs.Policies, new PolicyFaultExceptionResolver());
			this.channelHelper.OnServiceReadinessChanged += this.ChannelHelperOnOnServiceReadinessChanged;
			this.isReady = true;
		}

		/// <summary>
		/// The helper is disposed and then nulled, so a second Dispose finds it null and does
		/// nothing.
		/// </summary>
		private void Dispose (bool isDisposing)
		{
			if (isDisposing)
			{
				if (this.channelHelper != null)
				{
					this.channelHelper.Dispose ();
					this.channelHelper = null;
				}
			}
		}

		/// <summary>
		/// Routes the helper's readiness through the IsReady setter so that IsReadyChanged fires on
		/// changes.
		/// </summary>
		private void ChannelHelperOnOnServiceReadinessChanged(bool isServiceReady)
		{
			this.IsReady = isServiceReady;
		}

		#endregion

		public ToggleDebugLoggingResponse ToggleDebugLogging(ToggleDebugLoggingRequest request, ITextTemplateContext evaluationContext = null)
		{
			// Here null is checked before the timer starts and before the disposed check, unlike
			// in the other operations.
			if (request == null)
			{
				throw new ArgumentNullException("request");
			}

			// Enabling and disabling are both timed under this one name.
			Stopwatch timer = Logs.Policies.StartTimer("EnableDebugLoggingRequest");
			this.channelHelper.CheckForIsDisposed(GetType());
			ToggleDebugLoggingResponse result = null;

			IClientChannel channel = null;
			try
			{
				Nordato.Runtime.PolicyServices.IPolicyService service = this.channelHelper.CreateService();
				channel = service as IClientChannel;

				Logs.Policies.LapTime("EnableDebugLoggingRequest", "ChannelCreation", timer);

				using (this.channelHelper.CreateContext(channel))
				{
					// Only Enable, ServiceUser and UserClaims are forwarded, and this operation
					// raises no Before or After events.
					Nordato.Runtime.PolicyServices.ToggleDebugLoggingRequest internalRequest = new Nordato.Runtime.PolicyServices.ToggleDebugLoggingRequest() { Enable = request.Enable, ServiceUser = request.ServiceUser, UserClaims = request.UserClaims };
					if (request.Enable)
					{
						service.EnableDebugLogging(internalRequest);
					}
					else
					{
						service.DisableDebugLogging(internalRequest);
					}
						// The response carries no data; it is non-null only when the enable or
						// disable call returned.
						result = new ToggleDebugLoggingResponse();
				}
				if (channel != null)
				{
					channel.Close();
				}

			}
			catch (Exception exception)
			{
				// This method does not stamp RequestReceivedAt, so the caller's own value is
				// reported.
				this.channelHelper.HandleException(exception, request.RequestReceivedAt, request.ServiceUser, "ToggleDebugLogging", this);

				if (channel != null)
				{
					channel.Abort();
				}
			}
			finally
			{
				if(channel != null)
				{
					channel.Dispose();
				}

				Logs.Policies.StopTimer("EnableDebugLoggingRequest", timer);
			}
			return result;
		}

		#region Required Constructors For Backwards Compatability
		[Obsolete("Use NordatoServices to instantiate the PolicyService. This constructor is only for legacy TCO code which should be changed to use NordatoServices.")]
		public PolicyService(IRuntimeAuditService auditService)
		{
			// After the audit service is checked, the internal channel is set up and
			// EnvironmentPropertiesExtension and a SystemNotificationsExtension built on the audit
			// service are attached, in that order.
			auditService.CheckNotNull("auditService");
			this.InitializeInternalChannel();
			this.InitializeExtensions(new IRuntimePolicyExtension[]
				{
					new EnvironmentPropertiesExtension(),
					new SystemNotificationsExtension(auditService)
				});
		}
		#endregion

		#region Events
		/// <summary>
		/// Before events can change the request before it is sent; After events receive the
		/// caller's request and the response, and are skipped when the service call throws.
		/// </summary>
		public event BeforeInitPolicyRequestHandler BeforeInitPolicyRequest;
		public event AfterInitPolicyRequestHandler AfterInitPolicyRequest;
		public event BeforeGetRequiredPropertiesHandler BeforeGetRequiredProperties;
		public event AfterGetRequiredPropertiesHandler AfterGetRequiredProperties;
		public event BeforeEvaluatePolicyRequestHandler BeforeEvaluatePolicyRequest;
		public event AfterEvaluatePolicyRequestHandler AfterEvaluatePolicyRequest;
		#endregion
	}
}
