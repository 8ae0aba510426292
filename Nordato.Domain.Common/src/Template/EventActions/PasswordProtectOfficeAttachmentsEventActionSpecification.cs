/*
 * Attachment password-protection action with a fixed id, configured entirely through its parameter
 * list and available under the attachment checking product feature.
 */
using System;
using System.Collections.Generic;

using Nordato.Domain.Common.Template.Parameters;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Template.EventActions
{
	public class PasswordProtectOfficeAttachmentsEventActionSpecification : EventActionSpecification
	{
		public override Guid Id => Guid.Parse("7D634CA5-AF3A-4598-84FE-6837C5EDBB1F");
		public override string Name => "Password-Protect Office Attachments";
		public override string DisplayName => "Password-Protect Office Attachments";
		public override string Description => "Password-Protects Office Attachments";

		/// <summary>
		/// Thirteen entries in three blank-line groups: four for unprotected copies and password
		/// storage in an X-Header with its encryption key, five dialog and prompt texts, then four
		/// error, missing-password and progress messages.
		/// </summary>
		public override IList<ParameterSpecification> Parameters => new List<ParameterSpecification>
		{
			new KeepUnprotectedCopiesParameterSpecification(),
			new UnprotectedCopyExtensionParameterSpecification(),
			new PasswordStorageXHeaderNameParameterSpecification(),
			new PasswordStorageXHeaderEncryptionKeyParameterSpecification(),

			new EncryptionPasswordRequestDialogTextParameterSpecification(),
			new DecryptionPasswordRequestDialogTextParameterSpecification(),
			new SinglePasswordTextParameterSpecification(),
			new EncryptPasswordTextParameterSpecification(),
			new RestrictPasswordTextParameterSpecification(),

			new EncryptionErrorMessageParameterSpecification(),
			new DecryptionErrorMessageParameterSpecification(),
			new MissingPasswordMessageParameterSpecification(),
			new ProgressDialogTextParameterSpecification()
		};

		/// <summary>
		/// Only attachment checking is listed, in a list rebuilt on each read.
		/// </summary>
		public override IEnumerable<ProductFeature> ProductFeatures => new List<ProductFeature>
		{
			ProductFeature.AttachmentChecking
		};
	}
}
