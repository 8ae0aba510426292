using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Auditing;
using Nordato.Domain.Types.Helpers.TextTemplating;
using Nordato.Domain.Types.Policy.Extensions;
using Nordato.Runtime.Audit;
using Nordato.Runtime.PolicyServices;

namespace Nordato.Runtime.Policy.ServiceExtensions
{
	/// <summary>
	/// This extension sends a system notification through the audit service for each
	/// "System Notification" action in an evaluated policy response.
	/// </summary>
	class SystemNotificationsExtension : IRuntimePolicyExtension
	{
		private const string ActionName = "System Notification";
		private const string ChannelParameter = "Notification Type";
		private const string TopicParameter = "Topic Name";

		private readonly IRuntimeAuditService auditService;

		public SystemNotificationsExtension(IRuntimeAuditService auditService)
		{
			this.auditService = auditService;
		}

		public void OnAttached(IRuntimePolicyServiceEvents eventSource)
		{
			eventSource.AfterEvaluatePolicyRequest += AfterEvaluatePolicyRequest;
		}

		public void OnDetached(IRuntimePolicyServiceEvents eventSource)
		{
			// This removes the same handler that OnAttached added; without it, notifications would
			// still be sent after detaching.
			eventSource.AfterEvaluatePolicyRequest -= AfterEvaluatePolicyRequest;
		}

		/// <summary>
		/// The action's other parameters are sent as the notification's properties.
		/// </summary>
		public void AfterEvaluatePolicyRequest(PolicyRequest request, PolicyResponse response, ITextTemplateContext evaluationContext)
		{
			// With no response or action list, no notification is sent.
			if (response == null || response.Actions == null)
			{
				return;
			}

			// Actions without parameters are skipped, so the property query below never reads a
			// null Parameters list. The name match is exact and case-sensitive.
			foreach (PolicyResultAction action in response.Actions.Where(a => a.ActionName == ActionName && a.Parameters != null))
			{
				string channel;
				string topicName;
				action.ReadParamAsString(ChannelParameter, out channel);
				action.ReadParamAsString(TopicParameter, out topicName);

				// Channel and topic are excluded because they are sent as their own arguments.
				// Every other parameter becomes a notification property.
				var properties = action.Parameters
					.Where(p => p.Key != ChannelParameter && p.Key != TopicParameter)
					.Select(p => new NotificationProperty(p.Key, p.Value))
					.ToList();

				this.auditService.Notify(channel, topicName, properties);
			}
		}
	}
}
