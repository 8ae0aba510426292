using System;
using System.Data;
using System.Reflection;
using System.Runtime.Serialization;
using System.Data.Objects.DataClasses;
using Nordato.Bus.Messages;
using Nordato.Domain.Types.Api;
using System.Linq;
using Nordato.Domain.Common.Extensions;
using System.Collections.Generic;

namespace Nordato.Domain.Common
{
    /// <summary>
    /// Base class which saves us from having to generate PK columns on all tables, which for repeated fields is a bit of a waste.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/ent/d/1", IsReference = true)]
    [Serializable]
    public class BaseEntityObject : EntityObject , IEquatable<BaseEntityObject>, IDtoTransform
    {
        #pragma warning disable 169

        /// <summary>
        /// Returns the key from the attached EntityKey when present; otherwise reads the property
        /// flagged as an entity key and, if it is still Guid.Empty, assigns a new Guid to it so the
        /// object has a stable identity before it is saved.
        /// </summary>
        public virtual Guid Id
        {
            get
            {
                if (EntityKey == null || EntityKey.EntityKeyValues == null)
                {
                    PropertyInfo pk = GetPrimaryKeyPropertyInfo(GetType());
                    if (pk == null)
                    {
                        // Thrown when no property carries an EdmScalarProperty attribute with
                        // EntityKeyProperty set.
                        throw new Exception("No Primary Key Defined for" + GetType().Name);
                    }

                    Guid id = GetPrimaryKeyValue(pk);
                    Guid zero = Guid.Empty;
                    if (id == zero)
                    {
                        id = Guid.NewGuid();
                        pk.SetValue(this, id, null);
                    }

                    return id;
                }

                // Only the first key value is read, so composite keys are not distinguished here;
                // a non-Guid key throws below.
                if (EntityKey.EntityKeyValues[0].Value is Guid)
                {
                    return (Guid)EntityKey.EntityKeyValues[0].Value;
                }

                throw new InvalidOperationException("Unknown ID type for " + ToString());
            }
        }

        public String PrimaryKeyName()
        {
            return PrimaryKeyName(GetType());
        }

        public static String PrimaryKeyName(Type entityType)
        {
            String ret = null;

            PropertyInfo pk = GetPrimaryKeyPropertyInfo(entityType);
            if (pk != null)
            {
                ret = pk.Name;
            }

            return ret;
        }

        /// <summary>
        /// Scans every public property and keeps the last one marked as an entity key, so with
        /// several key properties the later one wins. Returns null when none is marked.
        /// </summary>
        private static PropertyInfo GetPrimaryKeyPropertyInfo(Type entityType)
        {
            PropertyInfo pkProperty = null;

            foreach (PropertyInfo propertyInfo in entityType.GetProperties())
            {
                foreach (object attr in propertyInfo.GetCustomAttributes(true))
                {
                    if (attr is EdmScalarPropertyAttribute edmType && edmType.EntityKeyProperty)
                    {
                        pkProperty = propertyInfo;
                    }
                }
            }

            return pkProperty;
        }

        private Guid GetPrimaryKeyValue(PropertyInfo propertyInfo)
        {
            // The cast throws if the key property is not a Guid.
            return (Guid) propertyInfo.GetValue(this, null);
        }

        public Guid GetPrimaryKeyValue()
        {
            return GetPrimaryKeyValue(GetPrimaryKeyPropertyInfo(GetType()));
        }

        /// <summary>
        /// Throws NullReferenceException when the type has no key property.
        /// </summary>
        public void ResetPrimaryKey()
        {
            GetPrimaryKeyPropertyInfo(GetType()).SetValue(this, Guid.NewGuid(), null);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            return Equals(obj as BaseEntityObject);
        }

        /// <summary>
        /// Reading Id can assign a new key to an unsaved entity, so hashing has that side effect
        /// too.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();  
        }
        
        /// <summary>
        /// Equality is by Id only: two distinct instances with the same key are equal, regardless
        /// of their other fields.
        /// </summary>
        public bool Equals(BaseEntityObject other)
        {
                return other != null && other.Id == Id;
        }

        /// <summary>
        /// Create copy of current entity.
        /// </summary>
        /// <returns></returns>
        public BaseEntityObject ShallowCopy()
        {
            // Needs a public parameterless constructor on the runtime type.
            object copy = Activator.CreateInstance(GetType());
            CopyMembersTo(copy);
            return copy as BaseEntityObject;
        }

        ///<summary>
        /// Copy all members to target.
        /// This is very fragile code...
        /// </summary>
        /// <param name="target">Target to copy members to.</param>
        public void CopyMembersTo(object target)
        {
            // Requires the exact same runtime type; a subclass or base-class target is rejected.
            if (target.GetType() != GetType())
            {
                throw new InvalidOperationException("Source and target must be of same type.");
            }

            // GetFields on the runtime type does not return private fields declared in base
            // classes, so those are not copied.
            foreach (FieldInfo fieldInfo in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type type = fieldInfo.FieldType;

                // Guid and Guid? fields are skipped so the copy keeps its own key and does not
                // share identity with the source.
                if (type != typeof(Guid) && type != typeof(Guid?))
                {
                    // Reference-typed fields are shared between source and target, not cloned.
                    fieldInfo.SetValue(target, fieldInfo.GetValue(this));
                }
            }
        }

        #pragma warning restore 169

        /// <summary>
        /// Dumps the contents of the object to a string
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return ObjectDumper.ObjectToString(this, "  "); 
        }

        /// <summary>
        /// Extract the contents of this entity to a DTO.
        /// </summary>
        /// <param name="sessionContext"></param>
        /// <returns></returns>
        public virtual DtoBase ToDto(ISessionContext sessionContext)
        {
            return DtoMappingHelper.CreateDtoForEntity(this);
        }

        /// <summary>
        /// Synchronize entity with DTO. If there is another entity to delete
        /// as a result of this sync, add it to entitiesToDelete to handle later
        /// as we need to remove the reference to the entity being deleted before
        /// we delete that entity object.
        /// </summary>
        /// <param name="dtoBase"></param>
        /// <param name="sessionContext"></param>
        /// <param name="entitiesToDelete"></param>
        public virtual void DtoToEntity(DtoBase dtoBase, ISessionContext sessionContext, List<BaseEntityObject> entitiesToDelete)
        {
            DtoMappingHelper.DtoToEntity(dtoBase, this);
        }

        /// <summary>
        /// Determines whether or not the object is mapped and not ignored.
        /// </summary>
        /// <param name="dto"></param>
        /// <param name="entityPropertyName"></param>
        /// <returns></returns>
        public bool IsEntityToDtoPropertyMapped(DtoBase dto, string entityPropertyName)
        {
            Type sourceType = GetType();
            Type destType = dto.GetType();
            return DtoMappingHelper.IsPropertyMappedAndNotIgnored(sourceType, destType, entityPropertyName);
        }

        /// <summary>
        /// Determines if the entity object is mapped and not ignored.
        /// </summary>
        /// <param name="dtoPropertyName"></param>
        /// <returns></returns>
        public bool IsDtoToEntityPropertyMapped(string dtoPropertyName)
        {
            var dtoType = DtoMappingHelper.DtoTypeFromEntity(this);
            var entityType = GetType();
            return DtoMappingHelper.IsPropertyMappedAndNotIgnored(dtoType, entityType, dtoPropertyName);
        }
    }
}
