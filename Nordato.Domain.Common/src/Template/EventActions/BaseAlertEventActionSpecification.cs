/*
 * Shared alert action: subclasses pass a GUID string and an extras list to the protected
 * constructor, and every read of Parameters returns three default parameters followed by those
 * extras in their given order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordato.Domain.Common.Template.Parameters;

namespace Nordato.Domain.Common.Template.EventActions
{
	public class BaseAlertEventActionSpecification : EventActionSpecification
	{
		private readonly string _id;

		private readonly List<ParameterSpecification> _extraParameters;
		protected BaseAlertEventActionSpecification(string id, List<ParameterSpecification> extraParameters)
		{
			_id = id;
			_extraParameters = extraParameters;
		}

		/// <summary>
		/// The id is parsed on every read, so a malformed subclass id throws FormatException here
		/// rather than at construction; hex letter case does not matter.
		/// </summary>
		public override Guid Id => Guid.Parse(_id);
		public override string Name => "Alert";
		public override string DisplayName => "Alert";
		public override string Description => "Provides a warning and optionally allows blocking of emails with policy violations";

		/// <summary>
		/// Sealed so derived alerts can change the extras but not the three leading parameters.
		/// </summary>
		public sealed override IList<ParameterSpecification> Parameters
		{
			get
			{
				var defaultParams = new List<ParameterSpecification>
				{
					new PolicyNameParameterSpecification(),
					new ContentPolicyMessageParameterSpecification(),
					new AlertExpandDescriptionParameterSpecification()
				};

				// An empty extras list leaves just the three defaults; a null list throws from
				// Any.
				if (_extraParameters.Any())
				{
					defaultParams.AddRange(_extraParameters);
				}

				return defaultParams;
			}
		}
	}
}
