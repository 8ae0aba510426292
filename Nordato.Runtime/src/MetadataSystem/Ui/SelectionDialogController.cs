using System;
using Nordato.Domain.Types.MetadataSystem.Policy;
using Nordato.Runtime.MetadataSystem.Data;

namespace Nordato.Runtime.MetadataSystem.Ui
{
	public abstract class SelectionDialogController
	{
		/// <summary>
		/// A default configuration exists, so ShowDialog works without LoadConfig.
		/// </summary>
		protected SelectionDialogConfiguration Configuration { get; private set; } = new SelectionDialogConfiguration();
		public bool UserAccepted { get; private set; }

		public SelectionDialogController LoadConfig(
			SelectionDialogConfiguration configuration )
		{
			// Replaces the whole configuration; passing null leaves Configuration null for
			// ExecuteShowDialog.
			Configuration = configuration;
			return this;
		}

		public SelectionDialogController ShowDialog(
			MetadataContainer metadataContainer, IntPtr? parentWindowHandle = null )
		{
			UserAccepted = ExecuteShowDialog( metadataContainer, parentWindowHandle );

			//If the warnings are dismissed automatically we are not changing
			//values after all. So a fieldvalues changed alert is not important.
			if ( UserAccepted )
			{
				// Only on acceptance: an accepted dialog sets the values deliberately, so a
				// pending field-values-changed alert is no longer relevant.
				metadataContainer.DismissCurrentWarningsOfType<FieldValuesChangedAlert>();
			}

			return this;
		}

		protected abstract bool ExecuteShowDialog( MetadataContainer metadataContainer,
			IntPtr? parentWindowHandle = null );
	}
}
