/*
 * Presents a metadata container as a stream of XAML nodes that XAML writers can consume. The
 * constructor flattens the container into a list: a StartObject named after the container, then a
 * StartMember, Value and EndMember triple for each enabled top-level field carrying its policy
 * property value, and a closing EndObject. Read walks that list with one enumerator, clears the
 * previous node's state and fills in the properties for the current node. Type, Member, Value and
 * NodeType therefore hold only until the next Read.
 */
using System;
using System.Collections.Generic;
using System.Xaml;

using Nordato.Domain.Types.MetadataSystem;

namespace Nordato.Runtime.MetadataSystem.Data
{
    /// <summary>
    /// Serializes and deserializes a container instance.
    /// </summary>
    public class MetadataContainerXamlReader : XamlReader
    {
        private class ContainerReadItem
        {
            public XamlNodeType XamlNodeType;
            public string Name;
            public object Value;
            /// <summary>
            /// Set only on the StartObject item; Read does not use it.
            /// </summary>
            public RuntimeObject MetaNode;
        }

        private bool isEof;

        private XamlMember member;

        private NamespaceDeclaration nameSpace;

        private XamlNodeType nodeType;

        private readonly XamlSchemaContext schemaContext;

        private XamlType type;

        private readonly List<ContainerReadItem> readItems;

        private readonly IEnumerator<ContainerReadItem> enumerator;

        private object value;

        /// <summary>
        /// Type of the most recent StartObject; it survives Reset so member nodes can name their
        /// declaring type.
        /// </summary>
        private XamlType lastType;

        public MetadataContainerXamlReader(MetadataContainer container)
        {
            schemaContext = new XamlSchemaContext();
            // Leaves NodeType as None and IsEof as false before the first Read.
            Reset();
            readItems = new List<ContainerReadItem>
                            {
                                new ContainerReadItem
                                    {
                                       XamlNodeType = XamlNodeType.StartObject,
                                       MetaNode = container,
                                       Name = container.Name,
                                    }
                            };

            // Lists only the container's direct fields; Flatten does not descend into nested
            // fields.
            foreach (var field in container.Fields)
            {
                Flatten(field, readItems);
            }

            readItems.Add(new ContainerReadItem { XamlNodeType = XamlNodeType.EndObject });
            // The enumerator is created once, so the reader can be read through only once.
            enumerator = readItems.GetEnumerator();
        }

        public override bool IsEof
        {
            get { return isEof; }
        }

        public override XamlMember Member
        {
            get { return member; }
        }

        public override NamespaceDeclaration Namespace
        {
            get { return nameSpace; }
        }

        public override XamlNodeType NodeType
        {
            get { return nodeType; }
        }

        public override XamlSchemaContext SchemaContext
        {
            get { return schemaContext; }
        }

        public override XamlType Type
        {
            get { return type; }
        }

        public override object Value
        {
            get { return value; }
        }

        /// <summary>
        /// Advances one item. Example for a container with one enabled field: successive calls
        /// report StartObject, StartMember, Value, EndMember and EndObject, then the next call
        /// returns false with IsEof set.
        /// </summary>
        public override bool Read()
        {
            if (enumerator.MoveNext())
            {
                var item = enumerator.Current;
                Reset();

                switch (item.XamlNodeType)
                {
                    case XamlNodeType.EndObject:
                    case XamlNodeType.EndMember:
                        break;
                    case XamlNodeType.StartObject:
                        var name = item.Name;
                        // Each object node gets a new XamlType in a fixed namespace string, named
                        // after the container and with no type arguments.
                        type = new XamlType("TMI", name, new XamlType[0], schemaContext);
                        lastType = Type;
                        break;
                    case XamlNodeType.StartMember:
                        // Members are declared on lastType, the type of the enclosing StartObject.
                        member = new XamlMember(item.Name, lastType, false);
                        break;
                    case XamlNodeType.Value:
                        value = item.Value;
                        break;
                    // Any other node type ends the stream as if the last item had been reached.
                    default:
                        isEof = true;
                        return false;
                }

                nodeType = item.XamlNodeType;
                return true;
            }

            // After the last item, all node state is cleared before end of file is reported.
            Reset();
            isEof = true;
            return false;
        }

        /// <summary>
        /// Leaves lastType untouched, so members read after a StartObject still refer to it.
        /// </summary>
        private void Reset()
        {
            isEof = false;
            member = null;
            nameSpace = null;
            nodeType = XamlNodeType.None;
            type = null;
            value = null;
        }

        /// <summary>
        /// Disabled fields produce no nodes at all, so they are absent from the output.
        /// </summary>
        private void Flatten(Nodes.Field field, List<ContainerReadItem> toList)
        {
            if (field.IsEnabled)
            {
                toList.Add(new ContainerReadItem { XamlNodeType = XamlNodeType.StartMember, Name = field.Name });
                var fieldValue = field.GetPolicyPropertyValue();
                toList.Add(new ContainerReadItem { XamlNodeType = XamlNodeType.Value, Value = fieldValue });
                toList.Add(new ContainerReadItem { XamlNodeType = XamlNodeType.EndMember });
            }
        }
    }
}
