using System;
using System.Linq;
using System.Reflection;
using AutoMapper;
using Nordato.Domain.Common.Extensions;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;

namespace Nordato.Domain.Common
{
	/// <summary>
	/// Helper to templatize the mapping between a BaseEntityObject object and a DTO.  This is in Core because BaseEntityObject is in Core.
	/// 
	/// Assumes that all relationships are identical.
	/// 
	/// If the DTO does not want to be updated via a particular Entity property then decorate the property with AutoMapIgnore attribute.
	/// </summary>
	public class DtoMappingHelper
	{
		protected DtoMappingHelper()
		{ }

		/// <summary>
		/// Creates a DTO based on the default DTO type configured for the entity type
		/// </summary>
		/// <param name="baseEntityObject"></param>
		/// <returns></returns>
		public static DtoBase CreateDtoForEntity(BaseEntityObject baseEntityObject)
		{
			DtoBase ret = null;

			Type dtoType = DtoTypeFromEntity(baseEntityObject);
			if (dtoType != null)
			{
				// Stays null when the mapped type is not a DtoBase, and then nothing is mapped.
				ret = Activator.CreateInstance(dtoType) as DtoBase;

				if (ret != null)
				{
					PerformAutoMapping(baseEntityObject, ret, baseEntityObject.GetType(), ret.GetType());
				}
			}

			return ret;
		}

		/// <summary>
		/// Updates the entity with the mapped values of the DTO.
		/// </summary>
		/// <param name="dtoBase"></param>
		/// <param name="baseEntityObject"></param>
		public static void DtoToEntity(DtoBase dtoBase, BaseEntityObject baseEntityObject)
		{
			PerformAutoMapping(dtoBase, baseEntityObject, dtoBase.GetType(), baseEntityObject.GetType());
		}

        /// <summary>
        /// Get the default DTO for a given entity.
        /// </summary>
        /// <param name="baseEntityObject"></param>
        /// <returns></returns>
        public static Type DtoTypeFromEntity(BaseEntityObject baseEntityObject)
		{
			Type result = null;

			// Only the attribute's DefaultType is used; any other listed DTO types are ignored
			// here.
			var entityDtoMapping = baseEntityObject.GetType().GetAttribute<DtoTypeMapAttribute>();
			if (entityDtoMapping != null)
			{
				result = entityDtoMapping.DefaultType;
			}

			return result;
		}

		/// <summary>
		/// Performs an AutoMap mapping.   If the mapping fails, we will unwind all of the AutoMappingExceptions.
		/// 
		/// </summary>
		/// <param name="source"></param>
		/// <param name="destination"></param>
		/// <param name="sourceType"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>
		public static void PerformAutoMapping(object source, object destination, Type sourceType, Type destinationType)
		{
			try
			{
				AutoMapper.Mapper.Map(source, destination, sourceType, destinationType);
			}
			catch (AutoMapperMappingException ex)
			{
				// Unwraps nested AutoMapper wrappers so callers see the real cause, for example a
				// validation exception thrown inside a resolver.
				var theEx = (Exception)ex;

				//The first element is always the AutoMapperMappingException wrapper,
				//so we don't want that.
				if (theEx.InnerException != null)
					theEx = theEx.InnerException;

				while (theEx.InnerException != null
						&& theEx.GetType() == typeof(AutoMapperMappingException))
				{
					theEx = theEx.InnerException;
				}

				if (theEx != null && theEx.GetType() != typeof(AutoMapperMappingException))
				{
					// Rethrowing the inner exception this way resets its stack trace.
					throw theEx;
				}

				// When only AutoMapper wrappers are found, the original exception is rethrown
				// unchanged.
				throw;
			}
		}

		/// <summary>
		/// Returns whether the property map was configured and not ignored.
		/// </summary>
		/// <param name="sourceType"></param>
		/// <param name="destType"></param>
		/// <param name="propertyName"></param>
		/// <returns></returns>
		public static bool IsPropertyMappedAndNotIgnored(Type sourceType, Type destType, string propertyName)
		{
			var result = false;

			// Returns false when no type map is configured for this pair of types.
			var typeMap = AutoMapper.Mapper.Configuration.FindTypeMapFor(sourceType, destType);
			if (typeMap != null)
			{
				var customPropertyMaps = typeMap.PropertyMaps;
				if (customPropertyMaps != null)
				{
					foreach (var customPropertyMap in customPropertyMaps)
					{
						// Matches on the source member name, so when mapping DTO to entity the
						// name is a DTO property name.
						if (customPropertyMap.SourceMember != null && customPropertyMap.SourceMember.Name == propertyName)
						{
							result = customPropertyMap.IsMapped && !customPropertyMap.Ignored;
							break;
						}
					}
				}
			}

			return result;
		}

		public static Guid GetDtoPrimaryKeyValue(DtoBase dto)
		{
			PropertyInfo pkInfo = GetDtoPrimaryKeyProperty(dto);

			return GetDtoPrimaryKeyValue(dto, pkInfo);
		}
		
		public static PropertyInfo GetDtoPrimaryKeyProperty(Type dtoType)
		{
		    // The first property marked PrimaryKeyProperty is the key; null if none.
		    return dtoType.GetProperties().FirstOrDefault(propInfo => propInfo.GetAttribute<PrimaryKeyPropertyAttribute>() != null);
		}

		/// <summary>
		/// GetDtoPrimaryKeyValue
		/// </summary>
		/// <param name="dto"></param>
		/// <param name="primaryKeyPropertyInfo"></param>
		/// <returns></returns>
		public static Guid GetDtoPrimaryKeyValue(DtoBase dto, PropertyInfo primaryKeyPropertyInfo)
		{
			var result = Guid.Empty;

			if (primaryKeyPropertyInfo != null)
			{
				// A null property value throws here; an unparsable value leaves result as
				// Guid.Empty.
				Guid.TryParse(primaryKeyPropertyInfo.GetValue(dto, null).ToString(), out result);
			}

			return result;
		}

		private static PropertyInfo GetDtoPrimaryKeyProperty(DtoBase dto)
		{
			return GetDtoPrimaryKeyProperty(dto.GetType());
		}
	}
}
