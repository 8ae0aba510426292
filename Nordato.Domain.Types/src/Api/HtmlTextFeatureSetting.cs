/*
 * String feature setting marked as HTML text; it adds no members of its own.
 */
namespace Nordato.Domain.Types.Api
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "http://nordato.com/ent/ws/1/d/data", IsReference = true)]
    public class HtmlTextFeatureSetting : StringFeatureSetting
    {
    }
}
