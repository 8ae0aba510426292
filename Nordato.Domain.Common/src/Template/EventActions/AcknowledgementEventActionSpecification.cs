/*
 * Describes the acknowledgement event action, identified by a fixed GUID, whose only parameter is
 * a voting options specification; it does not override ProductFeatures.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Parameters;


namespace Nordato.Domain.Common.Template.EventActions
{
	public class AcknowledgementEventActionSpecification : EventActionSpecification
	{
		public override Guid Id => Guid.Parse("d0b42060-c722-4a71-ba56-06b1427ea848");
		public override string Name => "Acknowledgement";
		public override string DisplayName => "Acknowledgement";
		public override string Description => "Allows email message recipients to use the Microsoft Outlook voting buttons to send a customized message";

		/// <summary>
		/// A new list is built on every read, so edits to one result never reach another caller.
		/// </summary>
		public override IList<ParameterSpecification> Parameters => new List<ParameterSpecification>
		{
			new VotingOptionsParameterSpecification()
		};
	}
}
