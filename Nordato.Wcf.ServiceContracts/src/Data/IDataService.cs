/*
 * Declares the WCF data service contract. Each operation takes one request object and returns one
 * response object, grouped roughly by subject: products, configurations and profiles, content
 * validation and matching, rules, policy actions, dynamic properties, licenses, schema and audit
 * data. Every operation declared here is two-way and names ServiceFault as its typed fault under
 * one shared fault action. A service-side failure that is raised as FaultException<ServiceFault>
 * therefore reaches clients as that typed fault. Implementers must also provide the members of
 * IClientDataService, ICoreServiceRefresh, ICoreService and IDisposable, since the interface
 * inherits all four.
 */
namespace Nordato.Wcf.ServiceContracts.Data
{
    using System;
    using System.ServiceModel;
    using Nordato.Wcf.FaultContracts;

    /// <summary>
    /// The Namespace becomes the WSDL target namespace and the prefix of every default SOAP action,
    /// which is built from it, the contract name IDataService and the method name. Changing the
    /// namespace, or renaming any method below, changes the wire contract, and clients generated
    /// against the old one stop matching.
    /// </summary>
    [ServiceContract(Namespace = "http://nordato.example/ent/ws/1/s/data")]
    public interface IDataService : IClientDataService, ICoreServiceRefresh, ICoreService, IDisposable
    {
        /// <summary>
        /// IsOneWay = false makes the caller block until a reply or fault arrives. That is also
        /// what allows the FaultContract on the next line, because WCF rejects fault contracts on
        /// one-way operations. GetProduct takes the same GetProductsRequest as GetProducts, so the
        /// two differ only in their action and response type.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetProductResponse GetProduct(GetProductsRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetProductsResponse GetProducts(GetProductsRequest request);

        /// <summary>
        /// Single and plural configuration reads have separate request and response types, unlike
        /// the product pair above, so a change to one request type does not affect the other.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetConfigurationResponse GetConfiguration(GetConfigurationRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetConfigurationsResponse GetConfigurations(GetConfigurationsRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetMultilingualResponse GetMultilingual(GetMultilingualRequest request);
        
        /// <summary>
        /// SetData, SetConfiguration and SetConfigurationFeature all reply with SetDataResponse.
        /// Client code that reads that response works for any of the three, and any change to
        /// SetDataResponse affects all three operations at once.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        SetDataResponse SetData(SetDataRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        SetMultilingualResponse SetMultilingual(SetMultilingualRequest setMultiRequest);

        /// <summary>
        /// Content validation settings use a get, add, update and delete set of operations, each
        /// with its own request and response pair.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetContentValidationSettingResponse GetContentValidationSetting(GetContentValidationSettingRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        AddContentValidationSettingResponse AddContentValidationSetting(AddContentValidationSettingRequest resuest);

        /// <summary>
        /// The method is named Update but its types are named Set. The wire action follows the
        /// method name, so renaming the types leaves the action unchanged, while renaming the
        /// method changes it.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        SetContentValidationSettingResponse UpdateContentValidationSetting(SetContentValidationSettingRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        DeleteContentValidationSettingResponse DeleteContentValidationSetting(DeleteContentValidationSettingRequest request);

        /// <summary>
        /// Content matches use the same get, add, update and delete set as validation settings,
        /// including an Update method that carries Set-named types.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetContentMatchResponse GetContentMatch(GetContentMatchRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        AddContentMatchResponse AddContentMatch(AddContentMatchRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        SetContentMatchResponse UpdateContentMatch(SetContentMatchRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        DeleteContentMatchResponse DeleteContentMatch(DeleteContentMatchRequest request);

        /// <summary>
        /// GetContentExpressions is plural while its response type GetContentExpressionResponse is
        /// singular. Only the method name reaches the action, so the mismatch has no effect on the
        /// wire.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetContentExpressionResponse GetContentExpressions(GetContentExpressionsRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetContentExpressionSelectionResponse GetContentExpressionSelection(GetContentExpressionSelectionRequest request);

        /// <summary>
        /// Expression selections can only be read, added and deleted through this contract. No
        /// update operation is declared, so a change to a selection goes through a delete followed
        /// by an add.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        AddContentExpressionSelectionsResponse AddContentExpressionSelections(AddContentExpressionSelectionsRequest requeset);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        DeleteContentExpressionSelectionsResponse DeleteContentExpressionSelections(DeleteContentExpressionSelectionsRequest request);

        /// <summary>
        /// Reads the configuration container tied to the calling user. The request type is what
        /// identifies the call; nothing in the signature names a user explicitly.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetLoggedInUserConfigurationContainerResponse GetLoggedInUserConfigurationContainer(GetLoggedInUserConfigurationContainerRequest request);

        /// <summary>
        /// Configuration profiles can be read as full objects, singly or as a list, or as
        /// summaries, singly or as a list. Each of the four has its own request and response types,
        /// so one can change shape without touching the others.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetConfigurationProfilesResponse GetConfigurationProfiles(GetConfigurationProfilesRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetConfigurationProfileResponse GetConfigurationProfile(GetConfigurationProfileRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetConfigurationProfileSummariesResponse GetConfigurationProfileSummaries(GetConfigurationProfileSummariesRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetConfigurationProfileSummaryResponse GetConfigurationProfileSummary(GetConfigurationProfileSummaryRequest request);

        /// <summary>
        /// The global configuration container has its own read, separate from the per-user
        /// container read above.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetGlobalConfigContainerResponse GetGlobalConfigContainer(GetGlobalConfigContainerRequest request);

        /// <summary>
        /// GetGroups and GetUsers are plural methods over singular request and response types,
        /// which follows the same method-versus-type naming freedom noted for
        /// GetContentExpressions.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetGroupResponse GetGroups(GetGroupRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetUserResponse GetUsers(GetUserRequest request);

        /// <summary>
        /// SetConfiguration and SetConfigurationFeature take different request types but share
        /// SetDataResponse with SetData.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        SetDataResponse SetConfiguration(SetConfigurationRequest setDataRequest);
        
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        SetDataResponse SetConfigurationFeature(SetConfigurationFeatureRequest setDataRequest);

        /// <summary>
        /// Schema is read at three levels, whole schema, item and value, through three separate
        /// request and response pairs.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetSchemaResponse GetSchema(GetSchemaRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetSchemaItemResponse GetSchemaItem(GetSchemaItemRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetSchemaValueResponse GetSchemaValue(GetSchemaValueRequest request);

        /// <summary>
        /// Export and Import form a pair over the configuration container, each with its own
        /// request and response. Nothing in the contract checks that an import payload came from an
        /// earlier export.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        ExportConfigContainerResponse ExportConfigContainer(ExportConfigContainerRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        ImportConfigContainerResponse ImportConfigContainer(ImportConfigContainerRequest request);

        /// <summary>
        /// Copy, draft and publish are separate operations on a configuration profile. The contract
        /// itself enforces no order among them.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        ConfigurationProfileCopyResponse ConfigurationProfileCopy(ConfigurationProfileCopyRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        ConfigurationProfileDraftResponse ConfigurationProfileDraft(ConfigurationProfileDraftRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        ConfigurationProfilePublishResponse ConfigurationProfilePublish(ConfigurationProfilePublishRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetDynamicFunctionsResponse GetDynamicFunctions(GetDynamicFunctionsRequest request);

        /// <summary>
        /// GetRootRule and GetRule both return GetRuleDtoResponse, so the root and any other rule
        /// arrive in the same response shape and client code can handle them alike.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetRuleDtoResponse GetRootRule(GetRootRuleDtoRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetRuleDtoResponse GetRule(GetRuleDtoRequest request);

        /// <summary>
        /// Rules have set, create, delete and position operations, each with its own DTO request
        /// and response pair.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        SetRuleDtoResponse SetRule(SetRuleDtoRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        CreateRuleDtoResponse CreateRule(CreateRuleDtoRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        DeleteRuleDtoResponse DeleteRule(DeleteRuleDtoRequest request);

        /// <summary>
        /// Positioning is a separate call from SetRule, so moving a rule does not go through a full
        /// rule update.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        PositionRuleDtoResponse PositionRule(PositionRuleDtoRequest request);

        /// <summary>
        /// Policy actions have create, get, set and delete operations. Linking an action to a rule
        /// branch is a separate add or remove call, so creating an action and attaching it takes
        /// two round trips.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        CreatePolicyActionDtoResponse CreatePolicyAction(CreatePolicyActionDtoRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetPolicyActionDtoResponse GetPolicyAction(GetPolicyActionDtoRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        SetPolicyActionDtoResponse SetPolicyAction(SetPolicyActionDtoRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        DeletePolicyActionDtoResponse DeletePolicyAction(DeletePolicyActionDtoRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        AddPolicyActionToRuleBranchDtoResponse AddPolicyActionToRuleBranch(AddPolicyActionToRuleBranchDtoRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        RemovePolicyActionFromRuleBranchDtoResponse RemovePolicyActionFromRuleBranch(RemovePolicyActionFromRuleBranchDtoRequest request);

        /// <summary>
        /// Positioning a policy action is its own call, in the same way PositionRule is separate
        /// from SetRule.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        PositionPolicyActionDtoResponse PositionPolicyAction(PositionPolicyActionDtoRequest request);

        /// <summary>
        /// Dynamic properties have create, get, set, delete and position operations.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        CreateDynamicPropertyDtoResponse CreateDynamicProperty(CreateDynamicPropertyDtoRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetDynamicPropertyDtoResponse GetDynamicProperty(GetDynamicPropertyDtoRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        SetDynamicPropertyDtoResponse SetDynamicProperty(SetDynamicPropertyDtoRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        DeleteDynamicPropertyDtoResponse DeleteDynamicProperty(DeleteDynamicPropertyDtoRequest request);

        /// <summary>
        /// DynamicPropertyDeleteValidation is a separate call from DeleteDynamicProperty. The
        /// contract does not make the delete depend on it, so whether it runs first is up to the
        /// caller and the implementation.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        DynamicPropertyDeleteValidationResponse DynamicPropertyDeleteValidation(DynamicPropertyDeleteValidationRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        PositionDynamicPropertyDtoResponse PositionDynamicProperty(PositionDynamicPropertyDtoRequest request);

        /// <summary>
        /// Dynamic property assignments have their own create, get, set and delete operations,
        /// separate from the properties themselves.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        CreateDynamicPropertyAssignmentDtoResponse CreateDynamicPropertyAssignment(CreateDynamicPropertyAssignmentDtoRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetDynamicPropertyAssignmentDtoResponse GetDynamicPropertyAssignment(GetDynamicPropertyAssignmentDtoRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        SetDynamicPropertyAssignmentDtoResponse SetDynamicPropertyAssignment(SetDynamicPropertyAssignmentDtoRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        DeleteDynamicPropertyAssignmentDtoResponse DeleteDynamicPropertyAssignment(DeleteDynamicPropertyAssignmentDtoRequest request);

        /// <summary>
        /// Event actions are exposed read-only here; no create, set or delete operation is declared
        /// for them.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetEventActionDtoResponse GetEventAction(GetEventActionDtoRequest request);

        /// <summary>
        /// Licenses can be read singly or as a list, written, deleted, and summarised singly or as
        /// a list, each through its own request and response pair.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetLicenseResponse GetLicense(GetLicenseRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetLicensesResponse GetLicenses(GetLicensesRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        SetLicenseResponse SetLicense(SetLicenseRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetLicenseSummaryResponse GetLicenseSummary(GetLicenseSummaryRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        DeleteLicenseResponse DeleteLicense(DeleteLicenseRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetLicenseSummariesResponse GetLicenseSummaries(GetLicenseSummariesRequest request);

        /// <summary>
        /// File extensions and plugins are plain reads with no matching write operations in this
        /// contract.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetFileExtensionsResponse GetFileExtensions(GetFileExtensionsRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetPluginsResponse GetPlugins(GetPluginsRequest request);

        /// <summary>
        /// Attaching a license to a configuration profile is its own operation, distinct from
        /// SetLicense.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        SetConfigurationProfileLicenseResponse SetConfigurationProfileLicense(SetConfigurationProfileLicenseRequest request);

        /// <summary>
        /// GetRulesAtLevel and GetAllPolicyActions are bulk reads alongside the single-item GetRule
        /// and GetPolicyAction above.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetRulesAtLevelResponse GetRulesAtLevel(GetRulesAtLevelRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetAllPolicyActionsResponse GetAllPolicyActions(GetAllPolicyActionsRequest request);

        /// <summary>
        /// This is the one operation whose name and types carry the product prefix, mapping a
        /// product to a configuration id.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetNordatoConfigurationIdForProductResponse GetNordatoConfigurationIdForProduct(GetNordatoConfigurationIdForProductRequest request);

        /// <summary>
        /// Feature definitions, configuration features and settings, and the shared feature matrix
        /// are read-only queries in this contract.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetFeatureDefinitionGroupsResponse GetFeatureDefinitionGroups(GetFeatureDefinitionGroupsRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetConfigurationFeaturesAndSettingsResponse GetConfigurationFeaturesAndSettings(GetConfigurationFeaturesAndSettingsRequest request);

        /// <summary>
        /// GetSharedFeatureMatrix takes and returns GetFeatureMatrix types. The method name, not
        /// the type name, forms the action, so the types can be renamed without changing the wire
        /// action.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetFeatureMatrixResponse GetSharedFeatureMatrix(GetFeatureMatrixRequest request);

        /// <summary>
        /// Configuration state has its own read, separate from the configuration reads near the top
        /// of the contract.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetConfigurationsStateResponse GetConfigurationsState(GetConfigurationsStateRequest request);

        /// <summary>
        /// Audit event types and audit property definitions are read-only.
        /// GetAuditPropertyDefinitions uses GetAuditProperties types, which follows the same naming
        /// freedom as the operations above.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetAuditEventTypesResponse GetAuditEventTypes(GetAuditEventTypesRequest request);

        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        GetAuditPropertiesResponse GetAuditPropertyDefinitions(GetAuditPropertiesRequest request);

        /// <summary>
        /// SerializeConfigurations is the last operation and follows the same two-way, ServiceFault
        /// pattern as every other operation declared here.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        [FaultContract(typeof(ServiceFault), Action = "http://nordato.example/ent/ws/1/f/data/FaultAction")]
        SerializeConfigurationsResponse SerializeConfigurations(SerializeConfigurationsRequest request);

    }

}
