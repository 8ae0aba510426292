using System.Collections.Generic;

namespace Nordato.Domain.Types.ActiveDirectory
{
    /// <summary>
    /// A sealed group; its member list is fixed at construction.
    /// </summary>
    public sealed class Group : ResultItem
    {
        #region Fields

        private readonly List<string> members;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="Group" /> class. 
        /// </summary>
        public Group(string samAccountName, IEnumerable<string> members = null) : base(samAccountName)
        {
            // Copies the supplied names so later changes to the caller's sequence do not affect
            // the group.
            this.members = new List<string>();

            if (members != null)
            {
                this.members.AddRange(members);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets the members of the group
        /// </summary>
        public IEnumerable<string> Members
        {
            // Returns a fresh array each call, so callers cannot change the internal list.
            get { return this.members.ToArray(); }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Converts the specified item to a group
        /// </summary>
        /// <param name="sourceItem">The result item</param>
        internal Group(ResultItem sourceItem) : base(sourceItem.SamAccountName)
        {
            this.members = new List<string>();

            foreach (var attribute in sourceItem.Attributes)
            {
                // The base constructor already set the SAM account name, so an existing key is
                // skipped rather than overwritten.
                if (!Attributes.ContainsKey(attribute.Key))
                {
                    Attributes.Add(attribute.Key, attribute.Value);
                }
            }
        }

        #endregion
    }
}
