/*
 * A marker attribute with no data; without AttributeUsage, it fits any target once.
 */
namespace Nordato.Domain.Types.Api.ProductFeatures
{
    public class MultiSelectIsEnumPropertyAttribute : System.Attribute
    {
        public MultiSelectIsEnumPropertyAttribute()
        {
        }
    }
}
