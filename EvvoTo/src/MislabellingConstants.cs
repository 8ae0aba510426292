/*
 * Fixed English reason texts for a document whose classification is missing or inconsistent. They
 * cover an unclassified document and unrecognised label names or values. They also cover labels
 * missing or mismatched in custom properties and metadata, no classification or repeated
 * classifications in the header, footer and FLOT, mislabelled attachments, and lowering a
 * classification. Because these are const, each value is copied into the code that uses it when
 * that code is compiled.
 */
namespace EvvoTo
{
    internal static class MislabellingConstants
    {
        public const string Unclassified = "Unclassified";
        public const string UnrecognizedLabelName = "Unrecognized Classification Label Name";
        public const string UnrecognizedLabelValue = "Unrecognized Classification Label Value";
        public const string LabelNameOrValueMissingFromCustomProperties = "Classification Label Name or Value is missing from Custom Properties";
        public const string DependentLabelNameOrValueMissingFromCustomProperties = "Dependent Label Name or Value is missing from Custom Properties";
        public const string WrongDependentLabelValuesInCustomProperties = "Wrong Dependent Label Values in Custom Properties";
        public const string NoClassificationInHeader = "No Classification in the Header";
        /// <summary>
        /// The header, footer and FLOT each have a pair of reasons: one for no classification and
        /// one for more than one.
        /// </summary>
        public const string MultipleClassificationsInHeaderDisallowed = "Multiple classifications in the Header are disallowed";
        public const string NoClassificationInFooter = "No Classification in the Footer";
        public const string MultipleClassificationsInFooterDisallowed = "Multiple classifications in the Footer are disallowed";
        public const string WrongDependentLabelValuesInMetadata = "Wrong Dependent Label Values in the Metadata";
        public const string IncorrectFLOTMarking = "Incorrect FLOT marking";
        public const string NoClassificationInFLOT = "No Classification in the FLOT";
        public const string MultipleClassificationsInFLOTDisallowed = "Multiple classifications in the FLOT are disallowed";
        public const string MislabelledAttachment = "Mislabelled attachment(s)";
        public const string LowerClassificationDisallowed = "Lower Classification is disallowed";
    }
}
