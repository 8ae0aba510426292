#region

using System;
using System.Collections.Generic;

#endregion

namespace Nordato.Domain.Types.Licensing
{
    /// <summary>
    /// Identity and terms of a license. LicenseId stays the same across versions of one license,
    /// while SerialNumber identifies each version. A null ExpirationDate means no expiration date
    /// is set. LicensedProductVersions lists the products the license allows.
    /// </summary>
    public interface ILicenseSummary
    {
        /// <summary>
        /// The unique identifier for this license
        /// </summary>
        Guid LicenseId { get; set; }

        /// <summary>
        /// The unique version identifier for this license
        /// </summary>
        Guid SerialNumber { get; set; }

        /// <summary>
        /// The holder of the licens 
        /// </summary>
        string Company { get; set; }

        /// <summary>
        /// The concurrency mode of this license
        /// </summary>
        NordatoLicenseType LicenseType { get; set; }

        /// <summary>
        /// The expiration date for this license
        /// </summary>
        DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// The NORDATO Products that this license allows
        /// </summary>
        IList<LicensedProduct> LicensedProductVersions { get; set; }

        /// <summary>
        /// Gets or sets the license string.
        /// </summary>
        /// <value>The license string.</value>
        string LicenseString{ get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        string Description { get; set; }

    }
}
