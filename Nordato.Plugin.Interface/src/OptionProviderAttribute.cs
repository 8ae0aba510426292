/*
 * Property attribute that stores a method name as a string, at most once per property.
 */
namespace Nordato.Plugin.Interface
{
    [System.AttributeUsage(System.AttributeTargets.Property, AllowMultiple = false)]
    public class OptionProviderAttribute : System.Attribute
    {
        public OptionProviderAttribute(string methodName)
        {
            MethodName = methodName;
        }

        public string MethodName { get; private set; }
    }
}
