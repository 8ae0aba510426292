using System.Data.Metadata.Edm;
using System.Data.Objects.DataClasses;
using Nordato.Domain.Client.Entities;

// The model's relationships as the entities' navigation properties name them. The entity framework
// reads these to resolve the navigation properties of entities that no context tracks.
[assembly: EdmSchema]
[assembly: EdmRelationship("NordatoClientModel", "FK_ConfigContainer_ConfigContainer", "ConfigContainer", RelationshipMultiplicity.ZeroOrOne, typeof(ConfigContainer), "ConfigContainer1", RelationshipMultiplicity.Many, typeof(ConfigContainer))]
[assembly: EdmRelationship("NordatoClientModel", "FK_ConfigContainer_License", "License", RelationshipMultiplicity.ZeroOrOne, typeof(License), "ConfigContainer", RelationshipMultiplicity.Many, typeof(ConfigContainer))]
[assembly: EdmRelationship("NordatoClientModel", "FK_Group_ConfigContainer", "ConfigContainer", RelationshipMultiplicity.One, typeof(ConfigContainer), "Group", RelationshipMultiplicity.Many, typeof(Group))]
[assembly: EdmRelationship("NordatoClientModel", "FK_SerializedConfigPart_ConfigContainerId", "ConfigContainer", RelationshipMultiplicity.One, typeof(ConfigContainer), "SerializedConfigPart", RelationshipMultiplicity.Many, typeof(SerializedConfigPart))]
[assembly: EdmRelationship("NordatoClientModel", "FK_User_ConfigContainer", "ConfigContainer", RelationshipMultiplicity.One, typeof(ConfigContainer), "User", RelationshipMultiplicity.Many, typeof(User))]
[assembly: EdmRelationship("NordatoClientModel", "FK_GlobalConfigContainer_License", "License", RelationshipMultiplicity.ZeroOrOne, typeof(License), "GlobalConfigContainer", RelationshipMultiplicity.Many, typeof(GlobalConfigContainer))]
[assembly: EdmRelationship("NordatoClientModel", "FK_SerializedGlobalConfigPart_GlobalConfigContainerId", "GlobalConfigContainer", RelationshipMultiplicity.One, typeof(GlobalConfigContainer), "SerializedGlobalConfigPart", RelationshipMultiplicity.Many, typeof(SerializedGlobalConfigPart))]
