/*
 * Represents a stored license whose Contents string is the source of both of its API DTOs. ToDto
 * and ToSummaryDto each pass Contents to LicenseHelper and then write the entity's own LicenseId
 * onto the result. The scalar setters report changes to the Entity Framework change tracker. The
 * two collections expose the global configuration containers and the configuration containers
 * linked to this license, and they merge on assignment rather than fail when existing items would
 * be dropped.
 */
using System;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Nordato.Domain.Common;
using Nordato.Domain.Common.Licensing;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.Api.ProductFeatures;
using Nordato.Domain.Types.Helpers;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Client.Entities
{
    [EdmEntityTypeAttribute(NamespaceName="NordatoClientModel", Name="License")]
    [Serializable()]
    [DataContractAttribute(Namespace="http://nordato.example/ent/d/1", IsReference=true)]
    public partial class License : DomainClientEntityObject
    {
        /// <summary>
        /// Unlike ConfigContainer.ToDto, this never calls the base mapping: the DTO comes entirely
        /// from parsing Contents, and sessionContext is unused. The LicenseId assignment always
        /// overrides whatever id the parsed string carried, so the DTO matches this record's key.
        /// </summary>
        public override DtoBase ToDto(ISessionContext sessionContext)
        {
            var licenseCustom = Nordato.Domain.Common.Licensing.LicenseHelper.LicenseStringToDto(this.Contents);
            licenseCustom.LicenseId = this.LicenseId;
            return licenseCustom;
        }

        /// <summary>
        /// Same pattern with the summary parser. The id is again taken from the entity row rather
        /// than from Contents.
        /// </summary>
        public DtoBase ToSummaryDto(ISessionContext sessionContext)
        {
            var licenseCustom = Nordato.Domain.Common.Licensing.LicenseHelper.LicenseStringToSummaryDto(this.Contents);
            licenseCustom.LicenseId = this.LicenseId;
            return licenseCustom;
        }

        #region Factory Method
    
        /// <summary>
        /// Create a new License object.
        /// </summary>
        /// <param name="licenseId">Initial value of the LicenseId property.</param>
        /// <param name="company">Initial value of the Company property.</param>
        /// <param name="serialNumber">Initial value of the SerialNumber property.</param>
        /// <param name="contents">Initial value of the Contents property.</param>
        public static License CreateLicense(global::System.Guid licenseId, global::System.String company, global::System.Guid serialNumber, global::System.String contents)
        {
            // All four values are non-nullable. Passing a null company or contents makes its
            // setter throw, because SetValidValue is called with false for both strings.
            License license = new License();
            license.LicenseId = licenseId;
            license.Company = company;
            license.SerialNumber = serialNumber;
            license.Contents = contents;
            return license;
        }

        #endregion
        #region Primitive Properties

        [EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid LicenseId
        {
            get
            {
                return _LicenseId;
            }
            set
            {
                // Equal values are skipped, so the factory given Guid.Empty raises no key
                // notification.
                if (_LicenseId != value)
                {
                    OnLicenseIdChanging(value);
                    ReportPropertyChanging("LicenseId");
                    _LicenseId = StructuralObject.SetValidValue(value);
                    ReportPropertyChanged("LicenseId");
                    OnLicenseIdChanged();
                }
            }
        }
        private global::System.Guid _LicenseId;
        partial void OnLicenseIdChanging(global::System.Guid value);
        partial void OnLicenseIdChanged();

        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Company
        {
            get
            {
                return _Company;
            }
            set
            {
                OnCompanyChanging(value);
                ReportPropertyChanging("Company");
                _Company = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Company");
                OnCompanyChanged();
            }
        }
        private global::System.String _Company;
        partial void OnCompanyChanging(global::System.String value);
        partial void OnCompanyChanged();

        /// <summary>
        /// A Guid kept apart from the key. Nothing here checks it against LicenseId or against
        /// Contents.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.Guid SerialNumber
        {
            get
            {
                return _SerialNumber;
            }
            set
            {
                OnSerialNumberChanging(value);
                ReportPropertyChanging("SerialNumber");
                _SerialNumber = StructuralObject.SetValidValue(value);
                ReportPropertyChanged("SerialNumber");
                OnSerialNumberChanged();
            }
        }
        private global::System.Guid _SerialNumber;
        partial void OnSerialNumberChanging(global::System.Guid value);
        partial void OnSerialNumberChanged();

        /// <summary>
        /// The string both DTO methods parse, and null is rejected. Replacing it changes what ToDto
        /// and ToSummaryDto return on their next call.
        /// </summary>
        [EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=false)]
        [DataMemberAttribute()]
        public global::System.String Contents
        {
            get
            {
                return _Contents;
            }
            set
            {
                OnContentsChanging(value);
                ReportPropertyChanging("Contents");
                _Contents = StructuralObject.SetValidValue(value, false);
                ReportPropertyChanged("Contents");
                OnContentsChanged();
            }
        }
        private global::System.String _Contents;
        partial void OnContentsChanging(global::System.String value);
        partial void OnContentsChanged();

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// Global containers linked through FK_GlobalConfigContainer_License. A null assignment is
        /// ignored.
        /// </summary>
        [XmlIgnoreAttribute]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NordatoClientModel", "FK_GlobalConfigContainer_License", "GlobalConfigContainer")]
        public EntityCollection<GlobalConfigContainer> GlobalConfigContainers
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<GlobalConfigContainer>("NordatoClientModel.FK_GlobalConfigContainer_License", "GlobalConfigContainer");
            }
            set
            {
                if ((null != value))
                {
                    try
                    {
                        ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<GlobalConfigContainer>("NordatoClientModel.FK_GlobalConfigContainer_License", "GlobalConfigContainer", value);
                    }
                    catch (System.InvalidOperationException ioex)
                    {
                        // Handles only the Entity Framework refusal to drop existing items,
                        // matched by its exact text. Items from value with an unseen Id are
                        // appended and existing ones are kept. Example: existing {A} assigned {A,
                        // B} gives {A, B}.
                        if (ioex.Message == "A navigation property that returns an EntityCollection cannot be changed if the existing EntityCollection contains items that are not in the new EntityCollection.")
                        {
                            var col = ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<GlobalConfigContainer>(
                                        "NordatoClientModel.FK_GlobalConfigContainer_License", "GlobalConfigContainer");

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
        /// Many end of FK_ConfigContainer_License. ConfigContainer.License is the reference on the
        /// other end, so adding a container here and setting that container's License describe the
        /// same link.
        /// </summary>
        [XmlIgnoreAttribute]
        [SoapIgnore]
        [DataMemberAttribute()]
        [EdmRelationshipNavigationPropertyAttribute("NordatoClientModel", "FK_ConfigContainer_License", "ConfigContainer")]
        public EntityCollection<ConfigContainer> ConfigContainers
        {
            get
            {
                return ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<ConfigContainer>("NordatoClientModel.FK_ConfigContainer_License", "ConfigContainer");
            }
            set
            {
                if ((null != value))
                {
                    try
                    {
                        ((IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<ConfigContainer>("NordatoClientModel.FK_ConfigContainer_License", "ConfigContainer", value);
                    }
                    catch (System.InvalidOperationException ioex)
                    {
                        if (ioex.Message == "A navigation property that returns an EntityCollection cannot be changed if the existing EntityCollection contains items that are not in the new EntityCollection.")
                        {
                            var col = ((IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<ConfigContainer>(
                                        "NordatoClientModel.FK_ConfigContainer_License", "ConfigContainer");

                            foreach (var item in value)
                            {
                                // Items matching an existing Id are skipped, so repeated
                                // assignments of the same set do not create duplicates.
                                if (!col.Any(i => i.Id == item.Id))
                                    col.Add(item);
                            }
                        }
                        else
                        {
                            // Any other InvalidOperationException propagates unchanged.
                            throw;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
