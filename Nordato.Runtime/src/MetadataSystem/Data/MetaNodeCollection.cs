/*
 * Holds a node's children and creates them on demand. TryFind walks a MetaPath one segment at a
 * time, asks the container's controller to create any child not yet cached, and continues in that
 * child's own collection for deeper segments. EnsureFields loads every child from the controller
 * once, while enumeration and Count cover only the nodes created so far. The parameterless
 * constructor gives a collection that stays empty and never calls the controller.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Nordato.Domain.Types.MetadataSystem;
using Nordato.Runtime.MetadataSystem.Data.Nodes;

namespace Nordato.Runtime.MetadataSystem.Data
{
    /// <summary>
    /// A collection of materialized and non-materialized MetaNodes.
    /// </summary>
    public class MetaNodeCollection : IEnumerable<MetaNode>
    {
        private readonly MetadataContainer container;
        private readonly MetaNode metaNode;
        private readonly Collection<MetaNode> metaNodes = new Collection<MetaNode>();
        /// <summary>
        /// Once true, EnsureFields does nothing more; the empty collection starts with it set to
        /// true.
        /// </summary>
        private bool allMaterialized;
        private readonly object syncLock = new object();
        private readonly bool isEmptyCollection;

        /// <summary>
        /// Builds the empty collection; container stays null here, so each member that would reach
        /// the controller checks isEmptyCollection or allMaterialized first.
        /// </summary>
        internal MetaNodeCollection()
        {
            allMaterialized = true;
            isEmptyCollection = true;
        }

        internal MetaNodeCollection(MetadataContainer container, MetaNode metaNode = null, FieldValue fieldValue = null)
        {
            this.container = container;
            this.metaNode = metaNode;
        }

        /// <summary>
        /// Matches the segment at pathIndex by name, ignoring case. Example for path a/b: at index
        /// 0 it finds or creates a, then continues with index 1 in a's Nodes and returns b from
        /// there. A created node is cached so later lookups reuse it; if the controller returns
        /// null, the lookup fails.
        /// </summary>
        internal bool TryFind(MetaPath path, int pathIndex, out MetaNode metaNode)
        {
            var segment = path.Segments[pathIndex];
            var found = metaNodes.Where(n => string.Equals(n.Name, segment.Name, System.StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

            if (found == null)
            {
                if (isEmptyCollection)
                {
                    metaNode = null;
                    return false;
                }

                found = container.Controller.CreateNode(container, this.metaNode, null, segment.Name);
                if (found != null)
                {
                    metaNodes.Add(found);
                }
                else
                {
                    metaNode = null;
                    return false;
                }
            }

            if (pathIndex + 1 == path.Segments.Count)
            {
                metaNode = found;
                return true;
            }

            // Intermediate nodes are cast to Field so that their child collection can be searched.
            return ((Field)found).Nodes.TryFind(path, ++pathIndex, out metaNode);
        }

        /// <summary>
        /// Converts the name to a path and returns the node, or null when it can be neither found
        /// nor created.
        /// </summary>
        public MetaNode Find(string name)
        {
            MetaNode node;
            TryFind((MetaPath)name, 0, out node);
            return node;
        }

        /// <summary>
        /// Gets a value indicating whether this collection has no child nodes.
        /// </summary>
        public bool IsEmpty
        {
            // Asks the controller, so this can be false while Count is still zero because no child
            // has been created yet.
            get { return isEmptyCollection || !container.Controller.HasChildNodes(container, metaNode); }
        }

        public IEnumerator<MetaNode> GetEnumerator()
        {
            return metaNodes.GetEnumerator();
        }

        /// <summary>
        /// Materializes all child fields (none-materialized also).
        /// </summary>
        public void EnsureFields()
        {
            lock (syncLock)
            {
                if (!allMaterialized)
                {
                    // Skips any node that Contains reports as already in the list, so nodes added
                    // earlier by TryFind are not added again.
                    container.Controller.GetChildNodes(container, metaNode).ToList().ForEach(item =>
                    {
                        if (!metaNodes.Contains(item))
                        {
                            metaNodes.Add(item);
                        }
                    });
                    allMaterialized = true;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int Count
        {
            // Counts only the nodes created so far; call EnsureFields first to get the full set.
            get { return metaNodes.Count; }
        }
    }
}
