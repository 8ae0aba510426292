/*
 * Models one entry in a selection tree. Each node carries a caption, name, value, an optional
 * Favorite, a selected flag and a list of child nodes of the same type, plus its own runtime id
 * and runtime data. The owning DirectSelectionTree points Root at itself for every node it
 * receives, and later sets IsSelected from the node's Favorite and its children. DebugFormat
 * writes the node and all its descendants as indented XML-like text, which the tree uses for its
 * ToString.
 */
using Nordato.Common;
using Nordato.Domain.Types.MetadataSystem;
using Nordato.Runtime.MetadataSystem.Favorites;
using System;
using System.Collections.Generic;
using System.ComponentModel;
#pragma warning disable 1591

namespace Nordato.Runtime.MetadataSystem
{
    public class DirectSelectionNode : INotifyPropertyChanged, IContainDirectSelectionNodes, IHaveRuntimeData
    {
        /// <summary>
        /// Starts with an empty child list, so HasSubNodes and the recursive walks can read Nodes
        /// without a null check; each node gets its own new Guid.
        /// </summary>
        internal DirectSelectionNode()
        {
            Nodes = new List<DirectSelectionNode>();

            RuntimeId = Guid.NewGuid();
            RuntimeData = new Nordato.Domain.Types.MetadataSystem.RuntimeData();
        }

        /// <summary>
        /// The Root given here is overwritten when the node is part of a list assigned to a tree's
        /// Nodes.
        /// </summary>
        public DirectSelectionNode(DirectSelectionTree root) : this()
        {
            Root = root;
        }

        internal DirectSelectionTree Root { get; set; }

        public Guid RuntimeId { get; private set; }
        public string Caption { get; set; }
        public string Name { get; set; }

        public bool IsRequired { get; set; }
        public bool AllowUnknownValues { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// True only when Nodes holds at least one element; Nodes is publicly settable, and reading
        /// this throws if it has been set to null.
        /// </summary>
        public bool HasSubNodes
        {
            get { return Nodes.Count > 0; }
        }
        
        public bool IsSelected { get; set; }

        public Favorite Favorite { get; set; }

        public IList<DirectSelectionNode> Nodes { get; set; }

        #region "Events"

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Passes the caller's sender through unchanged; nothing is raised when there are no
        /// subscribers.
        /// </summary>
        protected void RaisePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (PropertyChanged != null)
                PropertyChanged(sender, args);
        }

        public RuntimeData RuntimeData { get; private set; }

        /// <summary>
        /// Each nesting level adds one tab, and child nodes are written inside this node's Nodes
        /// element; a null Caption or Favorite concatenates as empty text.
        /// </summary>
        internal void DebugFormat(System.IO.StringWriter writer, string indent = "")
        {
            writer.WriteLine(indent + "<Node>");
            writer.WriteLine(indent + "\t<Caption>" + this.Caption + "</Caption>");
            writer.WriteLine(indent + "\t<Favorites>" + this.Favorite + "</Favorites>");
            writer.WriteLine(indent + "\t<HasSubNodes>" + this.HasSubNodes.ToString() + "</HasSubNodes>");
            writer.WriteLine(indent + "\t<Nodes>");
            foreach (var node in Nodes.Safe())
                node.DebugFormat(writer, indent + "\t");
            writer.WriteLine(indent + "\t</Nodes>");
            writer.WriteLine(indent + "</Node>");
        }
        #endregion
    }
}
