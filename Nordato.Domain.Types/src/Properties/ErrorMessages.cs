namespace Nordato.Domain.Types.Properties
{
    /// <summary>
    /// Error message texts of this assembly (public, so DataAnnotations can name it as
    /// ErrorMessageResourceType).
    /// </summary>
    public class ErrorMessages
    {
        /// <summary>
        /// Each text is a literal, so it is the same in every culture.
        /// </summary>
        public static string AlreadyDisposed
        {
            get { return "The object has already been disposed."; }
        }

        public static string InvalidFormatProductId
        {
            get { return "The product id is not in a valid format; a Guid is expected."; }
        }

        public static string InvalidMetadataTextFormatMissingEq
        {
            get { return "Invalid metadata text format: '=' is missing between a name and its value."; }
        }

        public static string InvalidSettingName
        {
            get { return "The setting name is not valid."; }
        }

        /// <summary>
        /// The _0_ suffix marks a text with one {0} placeholder for string.Format. Keep the
        /// placeholder when changing the wording.
        /// </summary>
        public static string InvalidSettingName_0_
        {
            get { return "The setting name '{0}' is not valid."; }
        }

        public static string StringMetadata_UnexpectedQuoteIn_0_
        {
            get { return "Unexpected quote in '{0}'."; }
        }

        public static string ValueCanOnlyBeSetOnceOnProperty_0_
        {
            get { return "The value can only be set once on property '{0}'."; }
        }
    }
}
