/*
 * Collects policy obligations that can be enumerated, filtered by type and extended with the +
 * operator. A collector created locked rejects Add. The + operator builds a new collector that
 * copies the lock state and leaves the original untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Nordato.Domain.Types.MetadataSystem.Policy;

namespace Nordato.Runtime.MetadataSystem
{
    public class PolicyObligationCollector : IEnumerable<PolicyObligation>, IObligationCollector
    {
        public PolicyObligationCollector()
        {
            this.obligations = new List<PolicyObligation>();
        }

        public PolicyObligationCollector(bool isLocked) : this()
        {
            this.isLocked = isLocked;
        }

        List<PolicyObligation> obligations;
        bool isLocked;

        public bool IsLocked
        {
            get { return isLocked; }
            // This setter can only turn the lock on; once true, it stays true.
            private set { isLocked = isLocked || value; }
        }

        public void Add(PolicyObligation obligation)
        {
            if (IsLocked)
                throw new InvalidOperationException("Cannot add to locked collection");

            obligations.Add(obligation);
        }

        public System.Collections.Generic.IEnumerator<PolicyObligation> GetEnumerator()
        {
            return this.obligations.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.obligations.GetEnumerator();
        }

        public void ClearOfType<T>()
        {
            // Builds a new list instead of removing items in place, so enumerators obtained
            // earlier keep the old list; this does not check IsLocked.
            this.obligations = obligations.Where(n => !(n is T)).ToList();
        }

        #region operators

        /// <summary>
        /// Adds a PolicyObligation to a collection to create a new collection
        /// </summary>
        public static PolicyObligationCollector operator +(PolicyObligationCollector obls, PolicyObligation obl)
        {
            var result = new PolicyObligationCollector();
            result.isLocked = obls.isLocked;
            // Union drops duplicates by default equality, so adding an obligation already present
            // leaves the count unchanged. It bypasses Add and therefore works on locked collectors
            // too.
            result.obligations = obls.Union(new[] { obl }).ToList();

            return result;
        }

        #endregion

    }

}
