/*
 * Abstract base for feature descriptors that requires a GUID Id and returns a null Description by
 * default; JustificationFeature parses its MyId constant into a Guid on every Id read.
 */
using System;
using System.ServiceModel;

namespace Nordato.Domain.Types.Licensing
{
    public abstract class ProductFeatureSpec
    {
        public abstract Guid Id { get; }
        public virtual string Description { get { return null; } }
    }

    public class JustificationFeature : ProductFeatureSpec
    {
        public const string MyId = "ba4b88c6-327c-438a-b751-51432d6540ba";
        public override Guid Id
        {
            get
            {
                return Guid.Parse(MyId);
            }
        }
    }
}
