/*
 * Root of all the data contracts below. Each subclass gets reference-preserving serialization, and
 * the serializer calls GetKnownTypes to learn which derived types may stand behind a base-typed
 * member.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives


    #endregion


    [DataContract(Namespace = "http://nordato.example/ent/ws/1/d/c", IsReference = true)]
    [KnownType("GetKnownTypes")]
    public abstract class DtoBase
    {

        protected DtoBase() { }

        /// <summary>
        /// KnownType on the class finds this method by its name as a string, so renaming it without
        /// changing the attribute breaks known-type lookup.
        /// </summary>
        internal static IEnumerable<Type> GetKnownTypes()
        {
            return KnownTypesProvider.GetKnownTypesByInheritance(KnownTypeContext.Both, Assembly.GetExecutingAssembly(), typeof(DtoBase));
        }
    }
}
