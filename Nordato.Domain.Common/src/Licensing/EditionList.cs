/*
 * Discovers editions by reflection: each read of LicensableEditions scans EditionBase's own
 * assembly and returns a new list holding one freshly created instance of every concrete class
 * derived from EditionBase, built through its parameterless constructor.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Nordato.Domain.Types.Licensing;

namespace Nordato.Domain.Common.Licensing
{
    public class EditionList
    {
        protected EditionList()
        {
        }

        public static IList<EditionBase> LicensableEditions 
        {
            get
            {
                var editions = new List<EditionBase>();
                var editionTypes = typeof (EditionBase).Assembly.GetTypes();
                foreach (var editionType in editionTypes)
                {
                    // Skips non-classes, EditionBase itself (IsSubclassOf excludes the type
                    // itself) and abstract classes, which Activator.CreateInstance cannot
                    // instantiate.
                    if (!editionType.IsClass || !editionType.IsSubclassOf(typeof (EditionBase)) || editionType.IsAbstract)
                    {
                        continue;
                    }
                    // Get this edition in the list.
                    var edition = Activator.CreateInstance(editionType) as EditionBase;

                    if (edition == null)
                    {
                        throw new Exception("Could not cast " + editionType.Name + " to " + typeof(EditionBase).Name);
                    }
                    editions.Add(edition);
                }
                return editions;
            }
        }
    }
}
