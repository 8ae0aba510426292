/*
 * Declares an enabled metadata plugin tied to ProductFeature.MetadataPluginPdfProperties with
 * Priority 6, one above PdfPluginSpecification's 5. WritePriority stays at the base value 0.
 */
namespace Nordato.Domain.Common.Template.Plugins
{
	using System;
	using System.Collections.Generic;
	using Nordato.Domain.Types.Licensing;

	public class PdfDocumentInformationPluginSpecification : PluginSpecification
	{
		public override Guid Id
		{
			get { return new Guid("FE521925-00E5-4E35-A11C-E7507B276EC3"); }
		}

		public override int Priority
		{
			get { return 6; }
		}

		public override bool Enabled
		{
			get { return true; }
		}

		public override bool AlwaysRead
		{
			get { return false; }
		}

		public override bool AlwaysWrite
		{
			get { return false; }
		}

		public override IEnumerable<ProductFeature> ProductFeatures()
		{
			return new List<ProductFeature> {ProductFeature.MetadataPluginPdfProperties};
		}
	}
}
