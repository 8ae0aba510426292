/*
 * Describes the send event: its name, a fixed predefined value id, the sixteen event actions it
 * offers and a permit outcome used as its default. EventActions builds a new list of new action
 * specifications on every read, while the default outcome is created once on first use and then
 * reused.
 */
using System;
using System.Collections.Generic;

namespace Nordato.Domain.Common.Template.Events
{
	public class TmcOnSendEventSpecification : EventSpecification
	{
		/// <summary>
		/// Backing field for the lazily created permit outcome; it stays null until
		/// DefaultEventOutcome or PermitOutcomeSpecification is first read.
		/// </summary>
		private EventOutcomeSpecification permitOutcomeSpecification;

		public override string EventName => "OnSend";
		public override Guid PredefinedValueIdForEvent => Guid.Parse("3A25F96D-A542-4A2F-AA0F-496C175D3ED7");
		public override string Description => "Occurs when a message is sent";
		public override EventOutcomeSpecification DefaultEventOutcome => PermitOutcomeSpecification;

		/// <summary>
		/// Only the preventing alert, classification alert, content alert, recipient alert and
		/// set-classification variants appear; none of the no-prevent variants are listed.
		/// </summary>
		public override IList<EventActionSpecification> EventActions => new List<EventActionSpecification>
		{
			new Nordato.Domain.Common.Template.EventActions.AcknowledgementEventActionSpecification(),
			new Nordato.Domain.Common.Template.EventActions.BccAuditingEventActionSpecification(),
			new Nordato.Domain.Common.Template.EventActions.BodyTaggingEventActionSpecification(),
			new Nordato.Domain.Common.Template.EventActions.CustomXHeaderEventActionSpecification(),
			new Nordato.Domain.Common.Template.EventActions.OutlookCategoriesEventActionSpecification(),
			new Nordato.Domain.Common.Template.EventActions.RmsEventActionSpecification(),

			new Nordato.Domain.Common.Template.EventActions.TMCExternalProcessingEventActionSpecification(),
			
		new Nordato.Domain.Common.Template.EventActions.SMimeSignEncryptEventActionSpecification(),
			new Nordato.Domain.Common.Template.EventActions.SubjectLabelingEventActionSpecification(),
		

			new Nordato.Domain.Common.Template.EventActions.AlertEventActionSpecification(),
			new Nordato.Domain.Common.Template.EventActions.ClassificationAlertEventActionSpecification(),
			new Nordato.Domain.Common.Template.EventActions.ContentAlertEventActionSpecification(),
			new Nordato.Domain.Common.Template.EventActions.RecipientAlertEventActionSpecification(),
			new Nordato.Domain.Common.Template.EventActions.SetClassificationEventActionSpecification(),

			new Nordato.Domain.Common.Template.EventActions.MapiPropertyEventActionSpecification(),
			new Nordato.Domain.Common.Template.EventActions.PasswordProtectOfficeAttachmentsEventActionSpecification()
		};

		/// <summary>
		/// The null-coalescing assignment runs only while the field is null, so later reads return
		/// the same instance.
		/// </summary>
		private EventOutcomeSpecification PermitOutcomeSpecification => permitOutcomeSpecification ?? (permitOutcomeSpecification = new Nordato.Domain.Common.Template.Shared.Outcomes.PermitEventOutcomeSpecification());
	}
}
