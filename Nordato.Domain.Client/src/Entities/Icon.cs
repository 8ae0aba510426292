/*
 * Defines the Icon entity: a Guid key and a required Data string, each written through Entity
 * Framework change notifications so the object context can track edits. Because it derives from
 * DomainClientEntityObject, creating an Icon runs, if it has not run yet, that base class's static
 * setup of the AutoMapper maps, including the one to Types.Api.Icon.
 */
using System;
using System.Runtime.Serialization;
using System.Data.Objects.DataClasses;
using System.Data.EntityClient;
using System.Xml.Serialization;
using Nordato.Domain.Common;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Client.Entities
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [DataContract(IsReference = true, Namespace = "http://schemas.example/ent/d/1")]
    [Serializable()]
    [EdmEntityTypeAttribute (NamespaceName="NordatoClientModel", Name="Icon")]
    [DtoTypeMap (typeof (Types.Api.Icon))]
    public class Icon : DomainClientEntityObject
    {
        /// <summary>
        /// Create a new Icon object.
        /// </summary>
        /// <param name="iconId">Initial value of the IconId property.</param>
        /// <param name="data">Initial value of the Data property.</param>
        public static Icon CreateIcon (global::System.Guid iconId, string data)
        {
            // The factory fills only the two non-nullable properties; a null data argument is
            // rejected by the Data setter, whose SetValidValue call passes isNullable false.
            Icon icon = new Icon ();
            icon.IconId = iconId;
            icon.Data = data;
            return icon;
        }
        #region Primitive Properties

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute (EntityKeyProperty=true, IsNullable=false)]
        [DataMember()]
        public global::System.Guid IconId
        {
            get
            {
                return _IconId;
            }
            set
            {
                // The key raises change notifications only when the new Guid differs, so
                // reassigning the same key does nothing.
                if (_IconId != value)
                {
                    this.ReportPropertyChanging ("IconId");
                    _IconId = StructuralObject.SetValidValue (value);
                    this.ReportPropertyChanged ("IconId");
                }
            }
        }
        private global::System.Guid _IconId;

        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [EdmScalarPropertyAttribute (EntityKeyProperty=false, IsNullable=false)]
        [DataMember()]
        public string Data
        {
            get
            {
                return _Data;
            }
            set
            {
                // Unlike the key, Data reports a change on every assignment, even when the value
                // is unchanged.
                this.ReportPropertyChanging ("Data");
                _Data = StructuralObject.SetValidValue (value, false);
                this.ReportPropertyChanged ("Data");
            }
        }
        private string _Data;

        #endregion
    }
}
