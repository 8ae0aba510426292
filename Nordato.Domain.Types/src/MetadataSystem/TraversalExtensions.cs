/*
 * Extension methods that find properties by path, walk a property tree and edit a property's
 * values. Lookups are flat: the path's full text is passed as one name to the collection's Find.
 * The value editors unwrap a lone object[] argument before handing the values to the property's
 * value collection.
 */
using System;
using System.Linq;
using System.Collections.Generic;


namespace Nordato.Domain.Types.MetadataSystem
{
    public static class TraversalExtensions
    {
        /// <summary>
        /// Returns false with a null result when the instance or its collection is null or when no
        /// property has that name.
        /// </summary>
        public static bool TryFindProperty(this IHaveProperties instance, MetaPath path, out IMetadataProperty result)
        {
            if(instance != null && instance.Properties != null)
            {
                var model = instance;
                IMetadataProperty candidate = null;
                var prop = model.Properties.Find(path.FullPath);
                if(prop != null)
                {
                    candidate = prop;
                }

                result = candidate;
                return result != null;
            }
            result = null;
            return false;
        }

        public static object[] PropertyValues(this IHaveProperties instance, MetaPath path)
        {
            IMetadataProperty p;
            if(instance != null && instance.Properties != null && instance.TryFindProperty(path, out p))
            {
                // The null-conditional steps give null instead of throwing when the property has
                // no value collection, and a null value entry adds a null element.
                return p?.Values?.ToEnumerable()?.Select(n => n?.Value)?.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Depth-first, pre-order walk that calls doUntilFalse on each descendant of type T; once
        /// the callback returns false, every level stops and returns false. instance must not be
        /// null.
        /// </summary>
        public static bool ForEachDescendant<T>(this IHaveProperties instance, Func<T, bool> doUntilFalse)
            where T : class
        {
            if(instance.Properties != null)
            {
                IEnumerable<IHaveProperties> things = instance.Properties.ToEnumerable().Cast<IHaveProperties>();
                var p = instance as IMetadataProperty;
                var prop = p;
                // For a property, its value entries join the child list too, cast to
                // IHaveProperties; Union drops duplicates.
                if(p != null && prop.Values != null)
                {
                    things = things.Union(prop.Values.ToEnumerable().Cast<IHaveProperties>());
                }
                foreach(var child in things)
                {
                    if(child is T)
                    {
                        var typed = (T)child;
                        if(!doUntilFalse(typed))
                        {
                            return false;
                        }
                    }
                    // Recursing reads each child's Properties, which on SerializableMetadataBase
                    // nodes creates an empty collection where none existed.
                    if(!ForEachDescendant(child, doUntilFalse))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public static IMetadataProperty P(this IHaveProperties instance, string name)
        {
            return instance.Properties.Find(name);
        }

        public static IMetadataValue V(this IMetadataProperty instance, object value)
        {
            return instance.Values.Find(value);
        }

        /// <summary>
        /// Unlike Add and Remove, a null values array is passed through to the collection's SetTo.
        /// </summary>
        public static bool SetTo(this IMetadataProperty instance, params object[] values)
        {
            if(values != null && values.Length == 1 && values[0] is object[])
            {
                values = (object[])values[0];
            }
            return instance.Values.SetTo(values);
        }

        /// <summary>
        /// Returns false without touching the collection when values is null.
        /// </summary>
        public static bool Add(this IMetadataProperty instance, params object[] values)
        {
            if(values == null)
            {
                return false;
            }
            if(values.Length == 1 && values[0] is object[])
            {
                values = (object[])values[0];
            }
            return instance.Values.Add(values);
        }

        public static bool Remove(this IMetadataProperty instance, params object[] values)
        {
            if(values == null)
            {
                return false;
            }
            if(values.Length == 1 && values[0] is object[])
            {
                values = (object[])values[0];
            }
            return instance.Values.Remove(values);
        }
    }

}
