/*
 * Contract for mapping an entity to a DtoBase and back within a session context. DtoToEntity also
 * takes a list named entitiesToDelete. The two Is…Mapped checks report whether a property is
 * mapped in each direction: one takes a dto and an entity property name, the other only a dto
 * property name.
 */
using Nordato.Domain.Common.DataAccess;
using Nordato.Domain.Common.Products;
using Nordato.Domain.Common.Security;
using Nordato.Domain.Common.Template;
using Nordato.Domain.Types;
using Nordato.Domain.Types.Api;
using Nordato.Domain.Types.MetadataSystem;
using System.Collections.Generic;
using System.Linq.Expressions;
using Nordato.Domain.Common.Global;
using Nordato.Domain.Common.Licensing;
using Nordato.Domain.Common.Cache.PersistentCache;
using Nordato.Domain.Common.ValueSetProvider;
using Nordato.Domain.Types.MetadataSystem.ValueSetProvider;

namespace Nordato.Domain.Common
{
    public interface IDtoTransform
    {
        DtoBase ToDto(ISessionContext sessionContext);
        void DtoToEntity(DtoBase dtoBase, ISessionContext sessionContext, List<BaseEntityObject> entitiesToDelete);
        bool IsEntityToDtoPropertyMapped(DtoBase dto, string entityPropertyName);
        bool IsDtoToEntityPropertyMapped(string dtoPropertyName);
    }

}
