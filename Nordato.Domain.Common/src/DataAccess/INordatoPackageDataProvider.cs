/*
 * Reads and saves entity lists, optionally under an explicit type name, and fetches a JSON part by
 * config container Guid and product id; it is IDisposable, so callers should dispose it.
 */
using System;
using System.Collections.Generic;
using Nordato.Domain.Types;

namespace Nordato.Domain.Common.DataAccess
{
    public interface INordatoPackageDataProvider : IDisposable
    {
        string GetPackageName();
        IList<T> GetEntities<T>();
        IList<T> GetEntities<T>(string typeName);
        string GetJsonPart(Guid configContainerGuid, int productId);
        bool SaveEntities<T>(IList<T> entitiesToSave);
        bool SaveEntities<T>(IList<T> entitiesToSave, string typeName);
    }
}
