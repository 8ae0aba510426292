/*
 * Lets callers reach a property container through C# `dynamic`. ToDynamic wraps the container in a
 * DynamicPropertyContainer. Member access on that wrapper looks up a property by the member name
 * and returns it wrapped as a DynamicProperty. A DynamicProperty also answers Name, Value and
 * indexing over its values, and each value it returns is wrapped again as a container, so chained
 * access such as d.a.b["x"].c walks nested metadata. A cast to a type the wrapped object already
 * implements, or a call to Unwrap(), hands back the underlying object.
 */
namespace Nordato.Domain.Types.MetadataSystem.DynamicExtensions
{
    using System.Dynamic;
    using System.Linq;

    public static class DynamicMetadataExtensions
    {
        public static IDynamicMetaObjectProvider ToDynamic(this IHaveProperties instance)
        {
            return new DynamicPropertyContainer(instance);        
        }
    }

    internal class DynamicProperty : DynamicPropertyContainer
    {
        private readonly IMetadataProperty property;

        public DynamicProperty(IMetadataProperty property)
            : base(property)
        {
            this.property = property;
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            // Name and Value are checked before the base lookup, so a child property literally
            // called Name or Value can't be reached by member access on a property wrapper.
            if (binder.Name == "Name")
            {
                result = property.Name;
                return true;
            }
            if (binder.Name == "Value")
            {
                // Value gives only the first stored value; an empty value set yields null instead
                // of a binding failure.
                if (!this.property.Values.IsEmpty)
                {
                    result = this.property.Values.ToEnumerable().First().Value;
                }
                else
                {
                    result = null;
                }
                return true;
            }
            return base.TryGetMember(binder, out result);
        }

        public override bool TryGetIndex(GetIndexBinder binder, object[] indexes, out object result)
        {
            // Only the first index is used and any further indexes are ignored; the key goes to
            // the value set's Find, and the matching value is wrapped so its own properties stay
            // reachable.
            var key = indexes[0];
            var item = property.Values.Find(key);
            if (item != null)
            {
                result = new DynamicPropertyContainer(item);
                return true;
            }
            // A missing key throws instead of returning false, with the key's text as the message.
            throw new System.IndexOutOfRangeException(string.Empty + key);
        }
    }

    internal class DynamicPropertyContainer : DynamicObject
    {
        private readonly IHaveProperties propertyContainer;

        public DynamicPropertyContainer(IHaveProperties propertyContainer)
        {
            this.propertyContainer = propertyContainer;
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            var prop = this.propertyContainer.Properties.Find(binder.Name);
            if (prop != null)
            {
                result = new DynamicProperty(prop);
                return true;
            }
            // Returning false lets the runtime binder raise its usual missing-member error.
            result = null;
            return false;
        }

        public override bool TryConvert(ConvertBinder binder, out object result)
        {
            // For example, casting the dynamic to IHaveProperties returns the raw container; casts
            // it doesn't satisfy fall back to DynamicObject's default, which fails the conversion.
            if (binder.Type.IsInstanceOfType(this.propertyContainer))
            {
                result = this.propertyContainer;
                return true;
            }
            return base.TryConvert(binder, out result);
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            // Unwrap is only intercepted when called with no arguments; any other call falls
            // through to the default, which fails to bind.
            if (binder.Name == "Unwrap" && args.Length == 0)
            {
                result = this.Unwrap();
                return true;
            }
            return base.TryInvokeMember(binder, args, out result);
        }

        public object Unwrap()
        {
            return this.propertyContainer;
        }
    }
}
