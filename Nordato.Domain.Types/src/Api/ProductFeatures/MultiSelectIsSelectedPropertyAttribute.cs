/*
 * A marker attribute with no data, applied to MultiSelectEntryBase.Selected.
 */
namespace Nordato.Domain.Types.Api.ProductFeatures
{
    public class MultiSelectIsSelectedPropertyAttribute : System.Attribute
    {
        public MultiSelectIsSelectedPropertyAttribute()
        {
        }
    }
}
