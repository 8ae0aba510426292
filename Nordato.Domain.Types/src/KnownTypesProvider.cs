/*
 * Finds, by reflection, the classes in an assembly that derive from any of the given base types.
 * It yields them only when the requested context matches whether the code is currently running
 * inside a service operation.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel;

namespace Nordato.Domain.Types
{
    public static class KnownTypesProvider
    {
        public static bool IsInServerMode
        {
            // A non-null WCF OperationContext means the call is running inside a service
            // operation, and that counts as server mode.
            get { return OperationContext.Current != null; }
        }

        public static IEnumerable<Type> GetKnownTypesByInheritance(
            KnownTypeContext context, Assembly assembly, params Type[] baseTypes)
        {
            bool isInServerMode = IsInServerMode;

            // If both flags are set, types are returned in either mode; if neither is set, nothing
            // is returned.
            if ((isInServerMode && context.HasFlag(KnownTypeContext.Server))
                || (!isInServerMode && context.HasFlag(KnownTypeContext.Client)))
            {
                foreach (var type in assembly.GetTypes())
                {
                    if (type.IsClass)
                    {
                        foreach (var baseType in baseTypes)
                        {
                            // IsSubclassOf is false for the base type itself, and a class that
                            // derives from two listed bases is yielded once for each.
                            if (type.IsSubclassOf(baseType))
                            {
                                yield return type;
                            }
                        }
                    }
                }
            }
        }
    }
}
