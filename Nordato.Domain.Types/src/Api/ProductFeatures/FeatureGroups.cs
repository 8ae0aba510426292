/*
 * Defines the feature groups as empty FeatureDefinitionGroup subclasses whose whole identity sits
 * in their ConfigurationFeatureGroup attribute: guid, internal name, display name and display
 * order. Features point at these classes by type, as AboutUiFeature does with
 * AboutSettingsFeatureGroup and both metadata handler features do with
 * MetadataHandlersFeatureGroup. Each class also carries a DataContract in the shared namespace.
 * They live in the assembly that FeatureDefinitionGroup.GetKnownTypes passes to
 * KnownTypesProvider.
 */
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    /// <summary>
    /// Display orders do not follow the order of classes in this file. This one is 20, Unassigned
    /// below is 1 and System is 200, and no two groups share a value, so the range is 1 to 200.
    /// </summary>
    [ConfigurationFeatureGroup("26400ac0-6eec-41eb-848e-cb95d946e7c8", "AboutSettings", "About Settings", 20)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class AboutSettingsFeatureGroup : FeatureDefinitionGroup
    {
    }

    [ConfigurationFeatureGroup("35e832d0-19cc-4e85-ab76-377210bb6015", "AlertTaskPaneSettings", "Task Pane Alert Settings", 137)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class AlertTaskPaneSettingsFeatureGroup : FeatureDefinitionGroup
    {
    }

    /// <summary>
    /// AuditFilterFeature is the feature shown that targets this group.
    /// </summary>
    [ConfigurationFeatureGroup("4e3f6fff-bb43-49a3-aada-4b24f18c149b", "AuditSettings", "AuditSettings", 190)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class AuditSettingsFeatureGroup : FeatureDefinitionGroup
    {
    }

    [ConfigurationFeatureGroup("8af76ff2-14bd-462c-a9d4-1ada7c6085c0", "CheckPolicySettings", "Check Policy Settings", 135)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class CheckPolicySettingsFeatureGroup : FeatureDefinitionGroup
    {
    }

    [ConfigurationFeatureGroup("43e8c3bc-65ef-41b6-a198-aaa4d8e94739", "ClassificationDialog", "Classification Dialog UI", 40)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class ClassificationDialogFeatureGroup : FeatureDefinitionGroup
    {
    }

    [ConfigurationFeatureGroup("d888dd47-3b9b-4094-a694-5a222b2aadfb", "CloudServicesSettings", "Cloud Services Settings", 132)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class CloudServicesSettingsFeatureGroup : FeatureDefinitionGroup
    {
    }

    [ConfigurationFeatureGroup("425a1403-d940-4b61-8784-c65b7b0ce389", "ContentReview", "Content Review", 80)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class ContentReviewFeatureGroup : FeatureDefinitionGroup
    {
    }

    [ConfigurationFeatureGroup("033a1e1c-99cf-4cb0-843a-61d08e853d28", "CustomText", "Custom Text", 130)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class CustomTextFeatureGroup : FeatureDefinitionGroup
    {
    }

    [ConfigurationFeatureGroup("ab0eadf4-bd9c-478b-9897-5268caa00942", "EventLogging", "Event Logging", 105)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class EventLoggingFeatureGroup : FeatureDefinitionGroup
    {
    }

    [ConfigurationFeatureGroup("196d5068-cb88-4df4-93b1-7208c8be20ec", "Favorites", "Favorites", 50)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class FavoritesFeatureGroup : FeatureDefinitionGroup
    {
    }

    /// <summary>
    /// The display name differs from the internal name: FileWatcherSettings appears as 'Patrol
    /// Settings'. Matching a group by its label rather than by InternalName or the guid would
    /// therefore miss it.
    /// </summary>
    [ConfigurationFeatureGroup("2212b46d-917d-4a64-8872-df9efea93a05", "FileWatcherSettings", "Patrol Settings", 170)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class FileWatcherSettingsFeatureGroup : FeatureDefinitionGroup
    {
    }

    /// <summary>
    /// HelpFeature is placed in this group at position 10.
    /// </summary>
    [ConfigurationFeatureGroup("29b1cdfd-ae62-4c0d-87d1-7bd77ed4ef6a", "HelpSettings", "Help Settings", 30)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class HelpSettingsFeatureGroup : FeatureDefinitionGroup
    {
    }

    [ConfigurationFeatureGroup("9782d547-cb07-4b9f-a780-43abbb344e14", "LogCollectorSettings", "Log Collector Settings", 25)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class LogCollectorSettingsFeatureGroup : FeatureDefinitionGroup
    {
    }

    /// <summary>
    /// Shared by AddinMetadataHandlersFeature and AgimoMetadataHandlersFeature, which sit inside it
    /// at positions 10 and 30.
    /// </summary>
    [ConfigurationFeatureGroup("d71bee57-013b-4870-8c04-9e5c4b05cc6a", "MetadataHandlers", "Metadata Handlers", 103)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class MetadataHandlersFeatureGroup : FeatureDefinitionGroup
    {
    }

    /// <summary>
    /// The internal name string, OneClickFeatureGroup, is set apart from the class name, so
    /// renaming the class leaves the group's attribute identity unchanged. The same holds for
    /// RibbonSettingsFeatureGroupFeatureGroup below.
    /// </summary>
    [ConfigurationFeatureGroup("3b2e78c6-2452-4731-9b88-ba5a7ab24e74", "OneClickFeatureGroup", "One Click Settings", 60)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class OneClickFeatureGroupFeatureGroup : FeatureDefinitionGroup
    {
    }

    [ConfigurationFeatureGroup("b5690544-ca3c-42ea-b599-81eed782508e", "PortionMarking", "Portion Marking", 110)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class PortionMarkingFeatureGroup : FeatureDefinitionGroup
    {
    }

    [ConfigurationFeatureGroup("226442e2-8cc2-4914-aeed-d8d394941fe3", "Redaction", "Redaction", 90)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class RedactionFeatureGroup : FeatureDefinitionGroup
    {
    }

    [ConfigurationFeatureGroup("0d59f223-d14f-4c45-996e-750bf952051e", "RibbonSettingsFeatureGroup", "Ribbon Settings", 55)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class RibbonSettingsFeatureGroupFeatureGroup : FeatureDefinitionGroup
    {
    }

    /// <summary>
    /// Another label that departs from its internal name: SchemaView appears as 'Views'.
    /// </summary>
    [ConfigurationFeatureGroup("53354def-758e-49a2-9801-c37a961ecf2a", "SchemaView", "Views", 138)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class SchemaViewFeatureGroup : FeatureDefinitionGroup
    {
    }

    [ConfigurationFeatureGroup("76e7c2e0-90b0-4dba-8aa5-ce17e8ce0ae2", "System", "System", 200)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class SystemFeatureGroup : FeatureDefinitionGroup
    {
    }

    /// <summary>
    /// The three add-in groups use internal names TMCAddInSettings, TCOAddInSettings and
    /// TCDAddInSettings at orders 140, 150 and 160.
    /// </summary>
    [ConfigurationFeatureGroup("f7e7bb62-8f76-4f29-860b-b05be3ad8a19", "TCDAddInSettings", "Desktop Add-In Settings", 160)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class TCDAddInSettingsFeatureGroup : FeatureDefinitionGroup
    {
    }

    [ConfigurationFeatureGroup("0f96bda8-c7ae-442c-80e1-8543fe8bbabb", "TCOAddInSettings", "Office Add-In Settings", 150)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class TCOAddInSettingsFeatureGroup : FeatureDefinitionGroup
    {
    }

    [ConfigurationFeatureGroup("6994798c-ca6a-491d-9442-25dc45c51a82", "TMCAddInSettings", "Outlook Add-In Settings", 140)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class TMCAddInSettingsFeatureGroup : FeatureDefinitionGroup
    {
    }

    [ConfigurationFeatureGroup("37ab0a7a-e416-483c-b4e1-d39a3888773b", "TrustedLabels", "Trusted Labels", 120)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class TrustedLabelsFeatureGroup : FeatureDefinitionGroup
    {
    }

    /// <summary>
    /// This group has the lowest display order of all, at 1.
    /// </summary>
    [ConfigurationFeatureGroup("9eb4bc31-0534-4513-90c3-aea9af4b08ec", "Unassigned", "Unassigned", 1)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class UnassignedFeatureGroup : FeatureDefinitionGroup
    {
    }

    [ConfigurationFeatureGroup("43ceb2f8-a034-41de-a581-c26487a940dc", "UserSettings", "User Settings", 70)]
    [DataContract(Namespace = DataNamespaceProvider.NAMESPACE)]
    public class UserSettingsFeatureGroup : FeatureDefinitionGroup
    {
    }
}
