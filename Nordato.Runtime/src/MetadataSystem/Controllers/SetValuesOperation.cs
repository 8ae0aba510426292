/*
 * Carries a value assignment for one path through evaluation. Validate writes Values into that
 * path's property, runs the controller's evaluation over the whole context, and copies the
 * resulting error and warning flags; before that call HasErrors and HasWarnings are null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Domain.Types.MetadataSystem.Behaviors;
using Nordato.Runtime.MetadataSystem.Data;

namespace Nordato.Runtime.MetadataSystem.Controllers
{
	internal class SetValuesRequest
	{
		private bool? hasErrors;
		private bool? hasWarnings;
		private readonly SchemaBasedMetadataController controller;
		internal IEvalContext evalContext;

		public SetValuesRequest(SchemaBasedMetadataController controller, MetadataContainer container, IEvalContext evalContext)
		{
			this.controller = controller;
			this.Container = container;
			this.evalContext = evalContext;
		}

		public bool IsUserInput { get; set; }

		public MetadataContainer Container
		{
			get;
			private set;
		}

		public MetaPath Path { get; set; }

		public object[] Values { get; set; }

		public bool? HasErrors
		{
			get
			{
				return this.hasErrors;
			}
		}

		public bool? HasWarnings
		{
			get
			{
				return this.hasWarnings;
			}
		}

		public bool HasValidated
		{
			get;
			private set;
		}

		public void Validate()
		{
			var prop = evalContext.GetProperty(this.Path, true);
			// A null Values array becomes an empty list, clearing the property rather than leaving
			// its old values in place.
			prop.CurrentValues = new ReadOnlyCollection<object>((IList<object>)this.Values ?? new List<object>());
			prop.ValuesAreFromUser = this.IsUserInput;

			controller.Evaluate(evalContext);
			// Copied from the context, which itself reports null until its HasProcessed flag is
			// set.
			this.hasErrors = evalContext.HasErrors;
			this.hasWarnings = evalContext.HasWarnings;

			HasValidated = true;
		}
	}

	internal class SetValuesResponse
	{
		public bool Success { get; set; }
	}
}
