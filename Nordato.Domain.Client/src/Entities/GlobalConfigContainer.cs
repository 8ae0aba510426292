/*
 * Entity Framework entity for a global configuration container that may link to a License and owns
 * a collection of SerializedGlobalConfigPart rows. ToDto lets the base class build the transport
 * object, then replaces its part list with DTOs of only the parts whose ConfigurationVersion
 * equals the session's default version. For each kept part it chooses a ProductConfiguration type
 * from the part's stored product number and deserializes the stored payload into it. Scalar
 * setters raise change-tracking notifications around each assignment. The navigation properties
 * keep no fields of their own and read and write through the relationship manager.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using EntityObject = System.Data.Objects.DataClasses.EntityObject;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using log4net;
using Nordato.Domain.Client.Entities;
using Nordato.Domain.Common;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Helpers;
using Newtonsoft.Json;

namespace Nordato.Domain.Client.Entities
{
    /// <summary>
    /// DtoTypeMap names ClientGlobalConfigContainer as the transport type. ToDto depends on the
    /// base conversion producing an instance of it: any other result makes the as-cast null, and
    /// null is returned without further work.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true, Namespace = "http://nordato.com/ent/d/1")]
    [DtoTypeMap(typeof(ClientGlobalConfigContainer))]
    [EdmEntityTypeAttribute(NamespaceName="NordatoClientModel", Name="GlobalConfigContainer")]
    public class GlobalConfigContainer : DomainClientEntityObject
    {
        /// <summary>
        /// Shared by every instance and used only to log deserialization failures before they are
        /// rethrown.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(GlobalConfigContainer));
        /// <summary>
        /// Produces a ClientGlobalConfigContainer whose parts carry their decoded
        /// ProductConfiguration. A part whose own DTO is not a SerializedGlobalConfigPart is
        /// skipped. A payload that cannot be deserialized aborts the whole conversion.
        /// </summary>
        public override DtoBase ToDto(ISessionContext sessionContext)
        {
            var dto = base.ToDto(sessionContext) as ClientGlobalConfigContainer;
            if (dto != null)
            {
                // A fresh list replaces whatever the base conversion placed in
                // SerializedGlobalConfigParts, so only the filtered parts below end up in the DTO.
                dto.SerializedGlobalConfigParts = new List<Nordato.Domain.Types.Api.SerializedGlobalConfigPart>();
                // The enum is cast to int to compare with the stored column. For example, parts
                // with versions 1, 2 and 2 and a default version of 2 yield two part DTOs. If no
                // part matches, the list stays empty.
                foreach (var sgcPart in SerializedGlobalConfigParts.Where(part=>part.ConfigurationVersion==(int)sessionContext.DefaultConfigurationVersion))
                {
                    var sgcPartDto = sgcPart.ToDto(sessionContext) as Nordato.Domain.Types.Api.SerializedGlobalConfigPart;
                    if (sgcPartDto != null)
                    {
                        // The part DTO is added before its ProductConfiguration is set. The list
                        // holds the same object, so the assignment further down still shows in the
                        // result.
                        dto.SerializedGlobalConfigParts.Add(sgcPartDto);
                        // The stored product number picks the concrete configuration type to
                        // deserialize into. The cast accepts any integer, including values that
                        // are not defined in NordatoProduct.
                        var dtoType = NordatoProductToProductConfigurationMap.DtoTypeFromNordatoProduct((NordatoProduct)sgcPart.NordatoProduct);

                        ProductConfiguration productConfiguration;
                        // JSON takes precedence, and the XML text is read only when JsonPart is
                        // null or empty. Both branches use an as-cast, so a payload that
                        // deserializes into something other than a ProductConfiguration gives null
                        // rather than an exception.
                        try
                        {
                            productConfiguration = string.IsNullOrEmpty(sgcPart.JsonPart)
                                                               ? SimpleSerializer.Deserialize(dtoType, sgcPart.XmlPart)
                                                               as ProductConfiguration
                                                               : JsonConvert.DeserializeObject(sgcPart.JsonPart, dtoType)
                                                               as ProductConfiguration;
                        }
                        catch (Exception e)
                        {
                            // The original exception is wrapped, logged at error level and thrown
                            // as the wrapper. Parts after the failing one are not processed, and
                            // no DTO is returned to the caller.
                            var ex = new DtoDeserializationException(e);
                            Logger.Error(ex);
                            throw ex;
                        }

                        // On null, the part DTO keeps whatever ProductConfiguration its own
                        // conversion gave it.
                        if (productConfiguration != null)
                        {
                            sgcPartDto.ProductConfiguration = productConfiguration;
                        }
                    }
                }
            }
            return dto;
        }
    
        #region Factory Method
    
        /// <summary>
        /// Create a new GlobalConfigContainer object.
        /// </summary>
        /// <param name="globalConfigContainerId">Initial value of the GlobalConfigContainerId property.</param>
        /// <param name="lastModified">Initial value of the LastModified property.</param>
        public static GlobalConfigContainer CreateGlobalConfigContainer(global::System.Guid globalConfigContainerId, global::System.DateTime lastModified)
        {
            // Sets only the key and the non-nullable LastModified. ModifiedBy, LicenseId and both
            // relationships stay at their defaults until set separately.
            GlobalConfigContainer globalConfigContainer = new GlobalConfigContainer();
            globalConfigContainer.GlobalConfigContainerId = globalConfigContainerId;
            globalConfigContainer.LastModified = lastModified;
            return globalConfigContainer;
        }

        #endregion

        #region Primitive Properties
    
        /// <summary>
        /// Entity key of the container.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public global::System.Guid GlobalConfigContainerId
        {
            get
            {
                return _GlobalConfigContainerId;
            }
            set
            {
                // The key setter does nothing when the value is unchanged. The other scalar
                // setters in this class notify on every assignment, even when the value is the
                // same.
                if (_GlobalConfigContainerId != value)
                {
                    // Changing has to come before the assignment and Changed after it, so that the
                    // change tracker sees both the old and the new value.
                    ReportPropertyChanging("GlobalConfigContainerId");
                    _GlobalConfigContainerId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("GlobalConfigContainerId");
                }
            }
        }
        private global::System.Guid _GlobalConfigContainerId;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public global::System.String ModifiedBy
        {
            get
            {
                return _ModifiedBy;
            }
            set
            {
                ReportPropertyChanging("ModifiedBy");
                // The true argument permits null, matching IsNullable=true on the attribute above.
                _ModifiedBy = StructuralObject.SetValidValue(value, true);
                ReportPropertyChanged("ModifiedBy");
            }
        }
        private global::System.String _ModifiedBy;
    
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public global::System.DateTime LastModified
        {
            get
            {
                return _LastModified;
            }
            set
            {
                ReportPropertyChanging("LastModified");
                _LastModified = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LastModified");
            }
        }
        private global::System.DateTime _LastModified;
    
        /// <summary>
        /// Nullable Guid, unlike the key. Null is accepted by the setter.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [DataMember()]
        public Nullable<global::System.Guid> LicenseId
        {
            get
            {
                return _LicenseId;
            }
            set
            {
                ReportPropertyChanging("LicenseId");
                _LicenseId = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("LicenseId");
            }
        }
        private Nullable<global::System.Guid> _LicenseId;

        #endregion

        #region Navigation Properties
    
        /// <summary>
        /// Backed by the FK_GlobalConfigContainer_License reference in the relationship manager.
        /// XmlIgnore and SoapIgnore leave it out of XML and SOAP serialization, while DataMember
        /// keeps it in data contract serialization.
        /// </summary>
        [XmlIgnore]
        [SoapIgnore]
        [DataMember()]
        [EdmRelationshipNavigationProperty("NordatoClientModel", "FK_GlobalConfigContainer_License", "License")]
        public License License
        {
            get
            {
                // Value is null when no License is related or none has been loaded.
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<License>("NordatoClientModel.FK_GlobalConfigContainer_License", "License").Value;
            }
            set
            {
                ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<License>("NordatoClientModel.FK_GlobalConfigContainer_License", "License").Value = value;
            }
        }
        [Browsable(false)]
        [DataMember()]
        public EntityReference<License> LicenseReference
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<License>("NordatoClientModel.FK_GlobalConfigContainer_License", "License");
            }
            set
            {
                // A null assignment is ignored. A non-null reference is installed through
                // InitializeRelatedReference.
                if ((value != null))
                {
                    ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<License>("NordatoClientModel.FK_GlobalConfigContainer_License", "License", value);
                }
            }
        }
    
        /// <summary>
        /// Backed by the FK_SerializedGlobalConfigPart_GlobalConfigContainerId collection in the
        /// relationship manager. ToDto reads this collection and filters it by configuration
        /// version.
        /// </summary>
        [XmlIgnore]
        [SoapIgnore]
        [DataMember()]
        [EdmRelationshipNavigationProperty("NordatoClientModel", "FK_SerializedGlobalConfigPart_GlobalConfigContainerId", "SerializedGlobalConfigPart")]
        public EntityCollection<SerializedGlobalConfigPart> SerializedGlobalConfigParts
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<SerializedGlobalConfigPart>("NordatoClientModel.FK_SerializedGlobalConfigPart_GlobalConfigContainerId", "SerializedGlobalConfigPart");
            }
            set
            {
                // A null assignment is ignored and leaves the current collection unchanged.
                if ((value != null))
                {
                    try
                    {
                        ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<SerializedGlobalConfigPart>("NordatoClientModel.FK_SerializedGlobalConfigPart_GlobalConfigContainerId", "SerializedGlobalConfigPart", value);
                    }
                    catch (InvalidOperationException e)
                    {
                        // InitializeRelatedCollection refuses a new collection while the existing
                        // one holds items that are absent from it. That case is recognised only by
                        // matching the exception message text exactly; any other message is
                        // rethrown.
                        if (e.Message == "A navigation property that returns an EntityCollection cannot be changed if the existing EntityCollection contains items that are not in the new EntityCollection.")
                        {
                            // Instead of replacing the collection, the code merges into it. Each
                            // incoming part whose Id is not already present is added, and existing
                            // parts stay. For example, current {A, B} and new {B, C} end as {A, B,
                            // C}.
                            var relatedValues = ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<SerializedGlobalConfigPart>("NordatoClientModel.FK_SerializedGlobalConfigPart_GlobalConfigContainerId", "SerializedGlobalConfigPart");
                            foreach (var entity in value)
                            {
                                // Copies the loop variable, so the lambda captures the entity of
                                // this iteration.
                                var newEntity = entity;
                                if (!relatedValues.Any(i => i.Id == newEntity.Id))
                                {
                                    relatedValues.Add(newEntity);
                                }
                            }
                        }
                        else
                        {
                            // A bare throw keeps the original stack trace.
                            throw;
                        }
                    }
                }
            }
        }

        #endregion

    }
}
