/*
 * Body tagging action with a fixed id and four parameters: HTML content, tag location,
 * reply/forward footer behaviour and outside border; it lists no product features of its own.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Parameters;

namespace Nordato.Domain.Common.Template.EventActions
{
	public class BodyTaggingEventActionSpecification : EventActionSpecification
	{
		public override Guid Id => Guid.Parse("85c2ce76-309e-483c-aa94-8a74b86e2a21");
		public override string Name => "Body Tagging";
		public override string DisplayName => "Body Tagging";
		public override string Description => "Displays configurable information in the body of the message";

		/// <summary>
		/// The order here is the order callers receive.
		/// </summary>
		public override IList<ParameterSpecification> Parameters => new List<ParameterSpecification>
		{
			new HtmlBlobParameterSpecification(),
			new TagLocationParameterSpecification(),
			new ReplyForwardFooterBehaviorParameterSpecification(),
			new OutsideBorderParameterSpecification()
		};
	}
}
