/*
 * Describes a document's keywords as an event property under a parent. Only the identity and text
 * members are overridden.
 */
using System;

namespace Nordato.Domain.Common.Template.Properties
{
    public class DocumentKeywordsEventPropertySpecification : EventPropertySpecification
    {
        /// <summary>
        /// The parent reference is passed unchanged to the base constructor. This class keeps no
        /// state.
        /// </summary>
        public DocumentKeywordsEventPropertySpecification(EventPropertySpecification parent) : base(parent)
        {
        }

        public override Guid Id
        {
            get { return Guid.Parse("E73CF7D3-C7EA-4D2A-B066-79397CB0D3B1");}
        }

        public override string LocalName
        {
            get { return "Keywords"; }
        }

        public override string Description
        {
            get { return "The document keywords."; }
        }
    }
}
