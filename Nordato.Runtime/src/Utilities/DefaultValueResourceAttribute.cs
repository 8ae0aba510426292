/*
 * A DefaultValueAttribute whose value is looked up by Key in the DefaultValues resources each time
 * Value is read, instead of being fixed when the attribute is created.
 */
namespace Nordato.Runtime.Utilities
{
    using System.ComponentModel;

    using Nordato.Runtime.Properties;

    public class DefaultValueResourceAttribute : DefaultValueAttribute
    {
        private string key;

        public DefaultValueResourceAttribute()
            : base((string)null)
        {
        }

        public string Key
        {
            get
            {
                return key;
            }
            set
            {
                // The key can be set only once; later assignments are ignored.
                if (this.key == null)
                {
                    this.key = value;
                }
            }
        }

        public override object Value
        {
            get
            {
                // Each read is a new lookup; if no key was set, ResourceManager.GetString(null)
                // throws ArgumentNullException.
                return DefaultValues.ResourceManager.GetString(this.key);
            }
        }
    }
}
