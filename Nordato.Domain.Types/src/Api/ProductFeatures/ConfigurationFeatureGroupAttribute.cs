/*
 * Attribute that stamps each FeatureDefinitionGroup subclass in FeatureGroups.cs with a guid
 * string, an internal name, a display name and a display order. All four are fixed at construction
 * and exposed read-only.
 */
using System;

namespace Nordato.Domain.Types.Api.ProductFeatures
{
    public class ConfigurationFeatureGroupAttribute : Attribute
    {
        private readonly string guid;
        private readonly string internalName;
        private readonly string displayName;
        private readonly int displayOrder;

        public ConfigurationFeatureGroupAttribute(string guid, string internalName, string displayName,
            int displayOrder)
        {
            this.guid = guid;
            this.internalName = internalName;
            this.displayName = displayName;
            this.displayOrder = displayOrder;
        }

        public String DisplayName
        {
            get { return this.displayName; }
        }

        public String InternalName
        {
            get { return this.internalName; }
        }

        public string Guid
        {
            get { return this.guid; }
        }

        /// <summary>
        /// Parses the stored string on every read. The constructor does not validate, so a null
        /// guid throws ArgumentNullException here, and a malformed one throws FormatException here,
        /// only when Id is first used.
        /// </summary>
        public Guid Id
        {
            get { return new Guid(this.Guid); }
        }

        public int DisplayOrder
        {
            get { return displayOrder; }
        }
    }
}
