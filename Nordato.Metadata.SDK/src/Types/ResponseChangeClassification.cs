/*
 * Describes one schema field's change: the field, an AllowLevel from SimpleFieldChangedActivity,
 * and activity and message text.
 */
using Nordato.Domain.Types.MetadataSystem.Schemas;
using static Nordato.Domain.Types.MetadataSystem.Behaviors.SimpleFieldChangedActivity;

namespace Nordato.Metadata.SDK.Types
{
    public class ResponseChangeClassification
    {
        public SchemaItem Field { get; set; }

        public AllowLevel ChangeLevel { get; set; }

        public string Activity { get; set; }

        public string Message { get; set; }
    }
}
