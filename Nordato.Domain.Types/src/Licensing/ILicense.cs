using System.Collections.Generic;

namespace Nordato.Domain.Types.Licensing
{
    /// <summary>
    /// License details beyond the summary, adding the domain and feature restrictions that apply to
    /// its users.
    /// </summary>
    public interface ILicense : ILicenseSummary
    {
        /// <summary>
        /// A list of email domains that users of this license has been limited to use 
        /// </summary>
        IList<string> LicensedDomains { get; set; }

        /// <summary>
        /// Internal email domains licensed for this license's users.
        /// </summary>
        IList<string> LicensedInternalDomains { get; set; }

        /// <summary>
        /// Product features this license enables, beyond the licensed products themselves.
        /// </summary>
        IList<LicensedProductFeatures> LicensedProductFeatures { get; set; }

        /// <summary>
        /// A key/value pair lookup collection containing extended license data, that can effectively be used to modify the license information (like changing the expiration date)  or to push properties to various license controlled applications/products
        /// </summary>
        IDictionary<string, string> AdditionalData { get; set; }
    }
}
