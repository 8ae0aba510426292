/*
 * Acts as the root of a selection tree and holds its top-level nodes. Assigning Nodes walks the
 * whole incoming subtree and points each node's Root at this tree before the list is stored.
 * UpdateSelectionStates recomputes IsSelected depth-first against a metadata container. ToString
 * renders all nodes through their DebugFormat.
 */
using System;
using System.Collections.Generic;
using Nordato.Common;

namespace Nordato.Runtime.MetadataSystem
{
    public class DirectSelectionTree : IContainDirectSelectionNodes, Nordato.Domain.Types.MetadataSystem.IHaveRuntimeData
    {
        public DirectSelectionTree()
        {
            Nodes = new System.Collections.ObjectModel.Collection<DirectSelectionNode>();

            RuntimeId = Guid.NewGuid();
            RuntimeData = new Nordato.Domain.Types.MetadataSystem.RuntimeData();
        }

        public Guid RuntimeId { get; private set; }
        public Nordato.Domain.Types.MetadataSystem.RuntimeData RuntimeData { get; private set; }

        public bool HasSubNodes
        {
            get { return this.Nodes.Count > 0; }
        }

        IList<DirectSelectionNode> nodes;
        public IList<DirectSelectionNode> Nodes
        {
            get { return nodes; }
            set
            {
                // Root is assigned before the list is stored, and only for nodes present at this
                // moment; nodes added to the list or to a node's children later are not visited
                // here.
                SetRootOnAllDescendants(value);

                nodes = value;
            }
        }

        void SetRootOnAllDescendants(IEnumerable<DirectSelectionNode> value)
        {
            foreach (var node in value)
            {
                node.Root = this;

                SetRootOnAllDescendants(node.Nodes);
            }
        }

        internal void DebugFormat(System.IO.StringWriter writer)
        {
            foreach (var node in nodes.Safe())
                node.DebugFormat(writer);
        }

        internal string TextRepresentation
        {
            get { return ToString(); }
        }

        public override string ToString()
        {
            using (var writer = new System.IO.StringWriter())
            {
                DebugFormat(writer);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Returns true when any node in the tree ends up selected; |= does not short-circuit, so
        /// every top-level subtree is visited even after a true result.
        /// </summary>
        public bool UpdateSelectionStates(Nordato.Runtime.MetadataSystem.Data.MetadataContainer container)
        {
            bool result = false;

            foreach (DirectSelectionNode node in Nodes)
                result |= UpdateSelectionStates(container, node);

            return result;
        }

        /// <summary>
        /// A node counts as selected when the container reports its own Favorite as selected or
        /// when any descendant is selected; for example, a leaf with a selected Favorite under a
        /// parent without one makes both true.
        /// </summary>
        private bool UpdateSelectionStates(Nordato.Runtime.MetadataSystem.Data.MetadataContainer container, DirectSelectionNode node)
        {
            bool result = false;

            if (node.Favorite != null)
                    result |= container.IsSelected(node.Favorite);

            foreach (DirectSelectionNode node2 in node.Nodes)
                result |= UpdateSelectionStates(container, node2);

            // Set only after all children are processed, so a parent reflects the final state of
            // its whole subtree.
            node.IsSelected = result;

            return result;
        }
    }
}
