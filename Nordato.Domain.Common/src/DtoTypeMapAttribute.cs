using System;
using System.Collections.Generic;
using System.Linq;

namespace Nordato.Domain.Common
{
	/// <summary>
	/// This attribute has the DTO type that should be used by the Client and Server when they transfer the entity between them.
	/// 
	/// One of the primary advantages of using this attribute is so you don't have to associate an entity type with the DTO as a type parameter
	/// on the DTO.  This way a non-core class doesn't get included in the core objects.
	/// </summary>
	public class DtoTypeMapAttribute : Attribute
	{
		private readonly Type defaultType;
		private readonly IList<Type> dtoTypes;
		/// <summary>
		/// dtoTypes must not be null; defaultType is not checked to be in the list.
		/// </summary>
		public DtoTypeMapAttribute(Type[] dtoTypes, Type defaultType)
		{
			this.defaultType = defaultType;
			this.dtoTypes = dtoTypes.ToList();
		}

		/// <summary>
		/// The single type is both the only DTO type and the default.
		/// </summary>
		public DtoTypeMapAttribute(Type dtoType)
		{
		    dtoTypes = new List<Type> {dtoType};
			this.defaultType = dtoType;
		}

		public IEnumerable<Type> DtoTypes
		{
			get { return dtoTypes; }
		}

		public Type DefaultType
		{
			get { return this.defaultType; }
		}
	}
}
