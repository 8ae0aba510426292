/*
 * Maps a stored configuration container, with its scalar columns and its links to other
 * containers, a license, groups, serialized configuration parts and users, onto API data-transfer
 * objects. ToDto first lets the base class build a ClientConfigContainer. It then rebuilds the
 * DTO's part list from only those stored parts whose ConfigurationVersion matches the session's
 * default version, turning each part's XML or JSON payload into a typed ProductConfiguration.
 * ToSummaryDto instead copies matching members onto a ConfigContainerSummary without touching any
 * parts. Every property setter reports its change to the Entity Framework change tracker, and the
 * collection setters merge items in rather than fail when the replacement would drop existing
 * related items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Objects.DataClasses;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Nordato.Common;
using Nordato.Domain.Common;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Helpers;
using log4net;
using Newtonsoft.Json;

namespace Nordato.Domain.Client.Entities
{
    [EdmEntityTypeAttribute(NamespaceName="NordatoClientModel", Name="ConfigContainer")]
    [Serializable()]
    [DataContractAttribute(Namespace="http://nordato.example/ent/d/1", IsReference=true)]
    [DtoTypeMap(typeof(ClientConfigContainer))]
    public partial class ConfigContainer : DomainClientEntityObject
    {
        /// <summary>
        /// Builds the lightweight summary by letting DtoMappingHelper copy members between the
        /// runtime types of this entity and a new ConfigContainerSummary. sessionContext is not
        /// read, and no serialized part is deserialized, so the summary carries no product
        /// configuration.
        /// </summary>
        public ConfigContainerSummary ToSummaryDto(ISessionContext sessionContext)
        {
            var baseDto = new ConfigContainerSummary();
            DtoMappingHelper.PerformAutoMapping(this, baseDto, this.GetType(), baseDto.GetType());
            return baseDto;
        }
        
        /// <summary>
        /// Produces the full DTO. It returns null when the base mapping does not yield a
        /// ClientConfigContainer, because the "as" cast then gives null and all part handling is
        /// skipped. Otherwise the SerializedConfigParts list from the base mapping is replaced by a
        /// new one, so nothing the base put there survives. Any deserialization failure aborts the
        /// whole call with a DtoDeserializationException, and no partly built DTO is returned.
        /// </summary>
        public override DtoBase ToDto(ISessionContext sessionContext)
        {
            // This timer is lapped after the base mapping, after the filter is built and after
            // each part is deserialized, all under the "ToDto" label on TempLogger.
            var stopwatch = TempLogger.StartTimer("ToDto");
            var baseDto = base.ToDto(sessionContext) as ClientConfigContainer;
            TempLogger.LapTime("ToDto", "base.ToDto", stopwatch);
            
            // Null here means the base result was some other DTO type. The method then falls
            // straight through and returns null.
            if (baseDto != null)
            {
                //Filter config parts by current default config version

                var currentVersionParts = this.SerializedConfigParts
                    .Where(part => part.ConfigurationVersion == (int)sessionContext.DefaultConfigurationVersion);

                // Where is deferred, so this lap only times building the query. The actual version
                // comparison for each part runs lazily inside the foreach below. Example: with the
                // session default at 2 and parts stored for versions 1 and 2, only the version 2
                // parts are visited.
                TempLogger.LapTime("ToDto", "Filters", stopwatch);

                // A new list is assigned so that only current-version parts appear. When no part
                // matches, the DTO ends up with an empty list, not null.
                baseDto.SerializedConfigParts = new List<Nordato.Domain.Types.Api.SerializedConfigPart>();
                // Captured once, outside the loop. A JSON part whose product maps to
                // TmiConfiguration is the one case routed to SimpleSerializer instead of Json.NET.
                var tmiType = typeof (TmiConfiguration);
                foreach (Entities.SerializedConfigPart part in currentVersionParts)
                {
                    // Each part maps itself first. A part whose mapping is not an API
                    // SerializedConfigPart is skipped entirely: it is neither listed nor
                    // deserialized.
                    var partDto = part.ToDto(sessionContext) as Nordato.Domain.Types.Api.SerializedConfigPart;

                    if (partDto != null)
                    {
                        // The part DTO is added before its payload is deserialized. It therefore
                        // stays in the list even if ProductConfiguration is never set, but an
                        // exception below still discards the whole result.
                        baseDto.SerializedConfigParts.Add(partDto);

                        // The target type depends on the part's product; the stored integer is
                        // cast to NordatoProduct to look it up.
                        var dtoType = NordatoProductToProductConfigurationMap.DtoTypeFromNordatoProduct((NordatoProduct)part.NordatoProduct);

                        // Stays null unless a branch below produces an object that is a
                        // ProductConfiguration. The "as" casts leave it null for any other type.
                        ProductConfiguration productConfig = null;
                        try
                        {
                            // Chooses the payload. A null or empty JsonPart means the part is
                            // stored as XML, so XmlPart is read. Any non-empty JsonPart wins over
                            // XmlPart. Example: JsonPart "" with XmlPart set takes the XML branch,
                            // while a non-empty JsonPart takes a JSON branch whatever XmlPart
                            // holds.
                            if (string.IsNullOrEmpty(part.JsonPart))
                            {
                                productConfig = SimpleSerializer.Deserialize(dtoType, part.XmlPart) as ProductConfiguration;
                            }
                            else
                            {
                                // For TmiConfiguration parts, the JSON text goes to
                                // SimpleSerializer. Every other product type goes to JsonConvert
                                // with the runtime dtoType, so the object created is of the mapped
                                // type.
                                productConfig = dtoType == tmiType
                                    ? SimpleSerializer.Deserialize(dtoType, part.JsonPart) as ProductConfiguration
                                    : JsonConvert.DeserializeObject(part.JsonPart, dtoType) as ProductConfiguration;
                            }
                            // Lapped once per successfully deserialized part, so the timing log
                            // shows one "Deserialize" entry for each current-version part.
                            TempLogger.LapTime("ToDto", "Deserialize", stopwatch);
                        }
                        catch (Exception ex)
                        {
                            // Only the deserialization calls are inside this try; the
                            // product-to-type lookup above is not. Any exception from either
                            // serializer is wrapped with the original passed to the constructor,
                            // logged through Logger, and thrown. The wrapper, not the original,
                            // reaches the caller.
                            var dex = new DtoDeserializationException(ex);
                            Logger.Error(dex);
                            throw dex;
                        }

                        // A null result keeps whatever ProductConfiguration the part's own ToDto
                        // set, instead of overwriting it with null.
                        if (productConfig != null)
                            partDto.ProductConfiguration = productConfig;
                    }
                }
            }

            return baseDto;
        }

        #region Factory Method

        /// <summary>
        /// Create a new ConfigContainer object.
        /// </summary>
        /// <param name="configContainerId">Initial value of the ConfigContainerId property.</param>
        /// <param name="name">Initial value of the Name property.</param>
        /// <param name="rank">Initial value of the Rank property.</param>
        /// <param name="isEnabled">Initial value of the IsEnabled property.</param>
        /// <param name="isDraft">Initial value of the IsDraft property.</param>
        /// <param name="isPublished">Initial value of the IsPublished property.</param>
        /// <param name="revision">Initial value of the Revision property.</param>
        /// <param name="version">Initial value of the Version property.</param>
        /// <param name="lastModified">Initial value of the LastModified property.</param>
        /// <param name="isDefault">Initial value of the IsDefault property.</param>
        public static ConfigContainer CreateConfigContainer(global::System.Guid configContainerId, global::System.String name, global::System.Int32 rank,global::System.Boolean isEnabled, global::System.Boolean isDraft, global::System.Boolean isPublished, global::System.Int32 revision, global::System.Int32 version, global::System.DateTime lastModified, global::System.Boolean isDefault)
        {
            // Each value is set through its public setter, so every assignment raises the
            // change-tracking notifications. ParentConfigContainerId, PublishedBy, PublishedDate,
            // ModifiedBy and LicenseId are not parameters, so they keep their defaults, which is
            // null for all of them.
            ConfigContainer configContainer = new ConfigContainer();
            // The key setter ignores a value equal to the current one. Passing Guid.Empty here
            // therefore leaves the default key in place without raising any notification.
            configContainer.ConfigContainerId = configContainerId;
            configContainer.Name = name;
            configContainer.Rank = rank;
            configContainer.IsEnabled = isEnabled;
            configContainer.IsDraft = isDraft;
            configContainer.IsPublished = isPublished;
            configContainer.Revision = revision;
            configContainer.Version = version;
            configContainer.LastModified = lastModified;
            configContainer.IsDefault = isDefault;
            return configContainer;
        }

        #endregion
        #region Primitive Properties

        /// <summary>
        /// Entity key. Unlike the other scalar properties, its setter only acts when the value
        /// differs, so assigning the same Guid raises neither Changing nor Changed.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid ConfigContainerId
        {
            get
            {
                return _ConfigContainerId;
            }
            set
            {
                if (_ConfigContainerId != value)
                {
                    // Every scalar setter here follows the same order: partial hook,
                    // ReportPropertyChanging, field write, ReportPropertyChanged, partial hook.
                    // The Changing report must come before the write, as the Entity Framework
                    // change tracker expects.
                    OnConfigContainerIdChanging(value);
                    ReportPropertyChanging("ConfigContainerId");
                    _ConfigContainerId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("ConfigContainerId");
                    OnConfigContainerIdChanged();
                }
            }
        }
        private global::System.Guid _ConfigContainerId;
        partial void OnConfigContainerIdChanging(global::System.Guid value);
        partial void OnConfigContainerIdChanged();

        /// <summary>
        /// Passing false to SetValidValue marks Name as non-nullable, so assigning null throws
        /// instead of storing it. Unlike the key, this setter reports a change even when the new
        /// value equals the old one.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Name
        {
            get
            {
                return _Name;
            }
            set
            {
                OnNameChanging(value);
                ReportPropertyChanging("Name");
                _Name = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Name");
                OnNameChanged();
            }
        }
        private global::System.String _Name;
        partial void OnNameChanging(global::System.String value);
        partial void OnNameChanged();

        /// <summary>
        /// Rank accepts any int with no range check. Like the other non-key setters, it reports a
        /// change on every assignment.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Rank
        {
            get
            {
                return _Rank;
            }
            set
            {
                OnRankChanging(value);
                ReportPropertyChanging("Rank");
                _Rank = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Rank");
                OnRankChanged();
            }
        }
        private global::System.Int32 _Rank;
        partial void OnRankChanging(global::System.Int32 value);
        partial void OnRankChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                OnIsEnabledChanging(value);
                ReportPropertyChanging("IsEnabled");
                _IsEnabled = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsEnabled");
                OnIsEnabledChanged();
            }
        }
        private global::System.Boolean _IsEnabled;
        partial void OnIsEnabledChanging(global::System.Boolean value);
        partial void OnIsEnabledChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IsDraft
        {
            get
            {
                return _IsDraft;
            }
            set
            {
                OnIsDraftChanging(value);
                ReportPropertyChanging("IsDraft");
                _IsDraft = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsDraft");
                OnIsDraftChanged();
            }
        }
        private global::System.Boolean _IsDraft;
        partial void OnIsDraftChanging(global::System.Boolean value);
        partial void OnIsDraftChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IsPublished
        {
            get
            {
                return _IsPublished;
            }
            set
            {
                OnIsPublishedChanging(value);
                ReportPropertyChanging("IsPublished");
                _IsPublished = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsPublished");
                OnIsPublishedChanged();
            }
        }
        private global::System.Boolean _IsPublished;
        partial void OnIsPublishedChanging(global::System.Boolean value);
        partial void OnIsPublishedChanged();

        /// <summary>
        /// Revision and Version below are plain ints. Neither setter checks ranges or ties the two
        /// values together, so any pair, negatives included, is stored as given.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Revision
        {
            get
            {
                return _Revision;
            }
            set
            {
                OnRevisionChanging(value);
                ReportPropertyChanging("Revision");
                _Revision = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Revision");
                OnRevisionChanged();
            }
        }
        private global::System.Int32 _Revision;
        partial void OnRevisionChanging(global::System.Int32 value);
        partial void OnRevisionChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Int32 Version
        {
            get
            {
                return _Version;
            }
            set
            {
                OnVersionChanging(value);
                ReportPropertyChanging("Version");
                _Version = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("Version");
                OnVersionChanged();
            }
        }
        private global::System.Int32 _Version;
        partial void OnVersionChanging(global::System.Int32 value);
        partial void OnVersionChanged();

        /// <summary>
        /// Nullable scalar, so null is stored as is. Setting it here does not update the
        /// ConfigContainer2 navigation properties further down.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Guid> ParentConfigContainerId
        {
            get
            {
                return _ParentConfigContainerId;
            }
            set
            {
                OnParentConfigContainerIdChanging(value);
                ReportPropertyChanging("ParentConfigContainerId");
                _ParentConfigContainerId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("ParentConfigContainerId");
                OnParentConfigContainerIdChanged();
            }
        }
        private Nullable<global::System.Guid> _ParentConfigContainerId;
        partial void OnParentConfigContainerIdChanging(Nullable<global::System.Guid> value);
        partial void OnParentConfigContainerIdChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String PublishedBy
        {
            get
            {
                return _PublishedBy;
            }
            set
            {
                OnPublishedByChanging(value);
                ReportPropertyChanging("PublishedBy");
                // Passing true to SetValidValue lets PublishedBy hold null, unlike Name.
                _PublishedBy = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("PublishedBy");
                OnPublishedByChanged();
            }
        }
        private global::System.String _PublishedBy;
        partial void OnPublishedByChanging(global::System.String value);
        partial void OnPublishedByChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.DateTime> PublishedDate
        {
            get
            {
                return _PublishedDate;
            }
            set
            {
                OnPublishedDateChanging(value);
                ReportPropertyChanging("PublishedDate");
                _PublishedDate = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("PublishedDate");
                OnPublishedDateChanged();
            }
        }
        private Nullable<global::System.DateTime> _PublishedDate;
        partial void OnPublishedDateChanging(Nullable<global::System.DateTime> value);
        partial void OnPublishedDateChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public global::System.String ModifiedBy
        {
            get
            {
                return _ModifiedBy;
            }
            set
            {
                OnModifiedByChanging(value);
                ReportPropertyChanging("ModifiedBy");
                _ModifiedBy = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("ModifiedBy");
                OnModifiedByChanged();
            }
        }
        private global::System.String _ModifiedBy;
        partial void OnModifiedByChanging(global::System.String value);
        partial void OnModifiedByChanged();

        /// <summary>
        /// Non-nullable, yet nothing in this class stamps it. The value is whatever callers assign,
        /// including through the factory.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.DateTime LastModified
        {
            get
            {
                return _LastModified;
            }
            set
            {
                OnLastModifiedChanging(value);
                ReportPropertyChanging("LastModified");
                _LastModified = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LastModified");
                OnLastModifiedChanged();
            }
        }
        private global::System.DateTime _LastModified;
        partial void OnLastModifiedChanging(global::System.DateTime value);
        partial void OnLastModifiedChanged();

        /// <summary>
        /// Nullable, so a container can be stored with no license id. The key, by contrast, can
        /// never be null.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMemberAttribute()]
        public Nullable<global::System.Guid> LicenseId
        {
            get
            {
                return _LicenseId;
            }
            set
            {
                OnLicenseIdChanging(value);
                ReportPropertyChanging("LicenseId");
                _LicenseId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LicenseId");
                OnLicenseIdChanged();
            }
        }
        private Nullable<global::System.Guid> _LicenseId;
        partial void OnLicenseIdChanging(Nullable<global::System.Guid> value);
        partial void OnLicenseIdChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Boolean IsDefault
        {
            get
            {
                return _IsDefault;
            }
            set
            {
                OnIsDefaultChanging(value);
                ReportPropertyChanging("IsDefault");
                _IsDefault = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("IsDefault");
                OnIsDefaultChanged();
            }
        }
        private global::System.Boolean _IsDefault;
        partial void OnIsDefaultChanging(global::System.Boolean value);
        partial void OnIsDefaultChanged();

        #endregion
        #region Navigation Properties

        /// <summary>
        /// Collection end of the self-association FK_ConfigContainer_ConfigContainer.
        /// ConfigContainer2 below is the single-reference end of the same association, so a
        /// container relates to many others here and to at most one there.
        /// </summary>
        [XmlIgnoreAttribute]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NordatoClientModel", "FK_ConfigContainer_ConfigContainer", "ConfigContainer1")]
        public EntityCollection<ConfigContainer> ConfigContainer1
        {
            get
            {
                // The collection is fetched from the RelationshipManager on every read, so changes
                // made through it are tracked for this entity.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<ConfigContainer>("NordatoClientModel.FK_ConfigContainer_ConfigContainer", "ConfigContainer1");
            }
            set
            {
                // Assigning null is ignored and leaves the current collection in place.
                if ((null != value))
                {
                    try
                    {
                        ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<ConfigContainer>("NordatoClientModel.FK_ConfigContainer_ConfigContainer", "ConfigContainer1", value);
                    }
                    catch (System.InvalidOperationException ioex)
                    {
                        // Entity Framework refuses a replacement that would drop existing items.
                        // That exact message text is matched, and only that case is recovered
                        // from: items in value whose Id is absent are appended, and existing items
                        // stay. Example: existing {A, B} assigned {B, C} yields {A, B, C}.
                        if (ioex.Message == "A navigation property that returns an EntityCollection cannot be changed if the existing EntityCollection contains items that are not in the new EntityCollection.")
                        {
                            var col = ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<ConfigContainer>(
                                        "NordatoClientModel.FK_ConfigContainer_ConfigContainer", "ConfigContainer1");

                            foreach (var item in value)
                            {
                                // The Id comparison prevents duplicates. An item whose Id is
                                // already present is not added again, even if it is a different
                                // object instance.
                                if (!col.Any(i => i.Id == item.Id))
                                    col.Add(item);
                            }
                        }
                        else
                        {
                            // Any InvalidOperationException whose message differs in any way is
                            // rethrown unchanged, with its original stack.
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-reference end (role "ConfigContainer") of the self-association. Reading returns
        /// null when no related container is loaded or set, and assigning null clears the link.
        /// </summary>
        [XmlIgnoreAttribute]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NordatoClientModel", "FK_ConfigContainer_ConfigContainer", "ConfigContainer")]
        public ConfigContainer ConfigContainer2
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ConfigContainer>("NordatoClientModel.FK_ConfigContainer_ConfigContainer", "ConfigContainer").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ConfigContainer>("NordatoClientModel.FK_ConfigContainer_ConfigContainer", "ConfigContainer").Value = value;
            }
        }
        /// <summary>
        /// Exposes the underlying EntityReference and is hidden from property browsers. Its setter
        /// ignores null and otherwise attaches the given reference through
        /// InitializeRelatedReference.
        /// </summary>
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<ConfigContainer> ConfigContainer2Reference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<ConfigContainer>("NordatoClientModel.FK_ConfigContainer_ConfigContainer", "ConfigContainer");
            }
            set
            {
                if ((null != value))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<ConfigContainer>("NordatoClientModel.FK_ConfigContainer_ConfigContainer", "ConfigContainer", value);
                }
            }
        }

        /// <summary>
        /// Follows the same reference pattern through FK_ConfigContainer_License.
        /// License.ConfigContainers is the collection on the other end of that association.
        /// </summary>
        [XmlIgnoreAttribute]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NordatoClientModel", "FK_ConfigContainer_License", "License")]
        public License License
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<License>("NordatoClientModel.FK_ConfigContainer_License", "License").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<License>("NordatoClientModel.FK_ConfigContainer_License", "License").Value = value;
            }
        }
        [BrowsableAttribute(false)]
        [DataMemberAttribute()]
        public EntityReference<License> LicenseReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<License>("NordatoClientModel.FK_ConfigContainer_License", "License");
            }
            set
            {
                if ((null != value))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<License>("NordatoClientModel.FK_ConfigContainer_License", "License", value);
                }
            }
        }

        /// <summary>
        /// Groups linked through FK_Group_ConfigContainer. Assignment follows the same
        /// null-ignoring, merge-on-conflict rule as ConfigContainer1.
        /// </summary>
        [XmlIgnoreAttribute]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NordatoClientModel", "FK_Group_ConfigContainer", "Group")]
        public EntityCollection<Group> Groups
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Group>("NordatoClientModel.FK_Group_ConfigContainer", "Group");
            }
            set
            {
                if ((null != value))
                {
                    try
                    {
                        ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<Group>("NordatoClientModel.FK_Group_ConfigContainer", "Group", value);
                    }
                    catch (System.InvalidOperationException ioex)
                    {
                        if (ioex.Message == "A navigation property that returns an EntityCollection cannot be changed if the existing EntityCollection contains items that are not in the new EntityCollection.")
                        {
                            var col = ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<Group>(
                                        "NordatoClientModel.FK_Group_ConfigContainer", "Group");

                            foreach (var item in value)
                            {
                                if (!col.Any(i => i.Id == item.Id))
                                    col.Add(item);
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is the collection ToDto filters by configuration version. Merging on assignment
        /// means parts of every version can sit here side by side, and ToDto picks the current
        /// ones.
        /// </summary>
        [XmlIgnoreAttribute]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NordatoClientModel", "FK_SerializedConfigPart_ConfigContainerId", "SerializedConfigPart")]
        public EntityCollection<SerializedConfigPart> SerializedConfigParts
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<SerializedConfigPart>("NordatoClientModel.FK_SerializedConfigPart_ConfigContainerId", "SerializedConfigPart");
            }
            set
            {
                if ((null != value))
                {
                    try
                    {
                        ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<SerializedConfigPart>("NordatoClientModel.FK_SerializedConfigPart_ConfigContainerId", "SerializedConfigPart", value);
                    }
                    catch (System.InvalidOperationException ioex)
                    {
                        if (ioex.Message == "A navigation property that returns an EntityCollection cannot be changed if the existing EntityCollection contains items that are not in the new EntityCollection.")
                        {
                            var col = ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<SerializedConfigPart>(
                                        "NordatoClientModel.FK_SerializedConfigPart_ConfigContainerId", "SerializedConfigPart");

                            foreach (var item in value)
                            {
                                if (!col.Any(i => i.Id == item.Id))
                                    col.Add(item);
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Users linked through FK_User_ConfigContainer, with the same assignment and merge rules
        /// as the other collections.
        /// </summary>
        [XmlIgnoreAttribute]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NordatoClientModel", "FK_User_ConfigContainer", "User")]
        public EntityCollection<User> Users
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<User>("NordatoClientModel.FK_User_ConfigContainer", "User");
            }
            set
            {
                if ((null != value))
                {
                    try
                    {
                        ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<User>("NordatoClientModel.FK_User_ConfigContainer", "User", value);
                    }
                    catch (System.InvalidOperationException ioex)
                    {
                        if (ioex.Message == "A navigation property that returns an EntityCollection cannot be changed if the existing EntityCollection contains items that are not in the new EntityCollection.")
                        {
                            var col = ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<User>(
                                        "NordatoClientModel.FK_User_ConfigContainer", "User");

                            foreach (var item in value)
                            {
                                if (!col.Any(i => i.Id == item.Id))
                                    col.Add(item);
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Receives the wrapped deserialization errors from ToDto. TempLogger below is a separate
        /// logger, named by string and used only for ToDto timing, so log4net configuration can
        /// route or silence it apart from this one.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof (ConfigContainer));
        private static readonly ILog TempLogger = LogManager.GetLogger("Temp.ConfigContainer");
        #endregion
    }
}
