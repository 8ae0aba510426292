/*
 * Builds Sequence activities from lists of children and walks an activity tree depth-first,
 * calling the handler on each node before its children. Each node reached through VisitAll is
 * validated before its handler runs. Every child is visited through VisitAll again, so each
 * subtree is validated on its own.
 */
using System;
using System.Activities;
using System.Activities.Statements;
using System.Activities.Validation;
using System.Collections.Generic;

namespace Nordato.Domain.Types.MetadataSystem.Behaviors
{
	public static class Behavior
	{
		public static Activity Sequence(IEnumerable<Activity> activities)
		{
			var sequence = new Sequence();
			foreach (var arg in activities)
			{
				sequence.Activities.Add(arg);
			}
			return sequence;
		}

		public static Activity Sequence(params Activity[] activities)
		{
			return Sequence((IEnumerable<Activity>)activities);
		}

		public static void VisitAll(Activity activity, Action<Activity> handler)
		{
			ValidateAndReCache(activity);
			InternalVisitAll(activity, handler);
		}

		internal static void ValidateAndReCache(Activity activity)
		{
			ActivityValidationServices.Validate(activity);
		}

		internal static void InternalVisitAll(Activity activity, Action<Activity> handler)
		{
			handler(activity);
			foreach (var child in WorkflowInspectionServices.GetActivities(activity))
			{
				VisitAll(child, handler);
			}
		}
	}
}
