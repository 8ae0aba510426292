using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;

namespace Nordato.Common
{
    public static class DataContractHelper
    {
        public const string NamespaceMicrosoftSerialization = "http://schemas.microsoft.com/2003/10/Serialization/";

        public const string NamespacePrefixDataContract = "http://schemas.datacontract.org/2004/07/";

        /// <summary>
        /// Returns an XName for the specified DataContract class type
        /// </summary>
        /// <param name="type">The class type to return an XName for</param>
        /// <returns>An XName for the specified class</returns>
        public static XName GetWcfXName(Type type)
        {
            // set defaults if no DataContractAttribute
            string name = type.Name;
            string ns = NamespacePrefixDataContract + type.Namespace;

            // check for DataContractAttribute
            object[] attributes = type.GetCustomAttributes(typeof (DataContractAttribute), true);
            if (attributes.Length != 0)
            {
                var contractAttribute = (DataContractAttribute) attributes[0];
                // Name and Namespace on the attribute override the defaults independently; an
                // unset one keeps its default.
                name = contractAttribute.Name ?? name;
                ns = contractAttribute.Namespace ?? ns;
            }

            // return XName
            return XName.Get(name, ns);
        }

        /// <summary>
        /// Returns the string value of the first text node of the first XElement of the supplied DataContract PropertyName,
        /// or null if not valid Xml or DataContract
        /// </summary>
        public static string GetXmlPropertyValueAsString(XElement element, XName contractPropertyName)
        {
            string value = null;

            var propertyElement = element.Element(contractPropertyName);
            if (propertyElement != null)
            {
                var valueNode = propertyElement.Nodes().FirstOrDefault(node => node.NodeType == XmlNodeType.Text) as XText;
                if (valueNode != null)
                {
                    value = valueNode.Value;
                }
            }

            return value;
        }

        /// <summary>
        /// Returns a guid for the string value of the first text node of the first XElement for the supplied DataContract PropertyName,
        /// or null if not valid Xml or DataContract or GUID.
        /// </summary>
        public static Guid? GetXmlPropertyValueAsGuid(XElement element, XName contractPropertyName)
        {
            Guid? guid = null;

            string value = GetXmlPropertyValueAsString(element, contractPropertyName);
            if (!string.IsNullOrWhiteSpace(value))
            {
                guid = new Guid(value);
            }

            return guid;
        }
    }
}
