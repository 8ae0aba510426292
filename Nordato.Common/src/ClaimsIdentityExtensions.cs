using log4net;
using System;
using System.Linq;
using System.Security.Authentication;
using System.Security.Claims;

namespace Nordato.Common
{
    /// <summary>
    /// Contains extension methods for getting claims information from a ClaimsIdentity.
    /// </summary>
    public static class ClaimsIdentityExtensions
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(ClaimsIdentityExtensions));

        // This seems to be a constant within .Net itself. The .Net Type "System.IdentityModel.Service.ClaimTypes" contains this constant within External.
        // However, that type is not available within .Net 4.5 at this time; meaning it doesn't exist within System.IdentityModel.Service.dll.
        private const string NameClaimKey = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name";


        /// <summary>
        /// Gets the user name from the calling ClaimsIdentity.
        /// </summary>
        /// <param name="claimsIdentity">The calling ClaimsIdentity.</param>
        /// <exception cref="AuthenticationException">Thrown if the supplied ClaimsIdentity does not have a "Name" claim.</exception>
        /// <returns>The user name from the Claim value.</returns>
        public static string GetUserName(this ClaimsIdentity claimsIdentity)
        {
            // This key must match ClaimsIdentityFactory.NameClaimKey so identities built there can
            // be read here. Only the first matching claim is used. A null claimsIdentity throws
            // NullReferenceException here.
            var nameClaim = claimsIdentity.FindFirst(c => c.Type == NameClaimKey);
            // An empty value is rejected the same way as a missing claim, and the error is logged
            // before the throw.
            if (nameClaim == null || String.IsNullOrEmpty(nameClaim.Value))
            {
                var message = "Could not find a Name claim for this ClaimsIdentity";
                Logger.Error(message);
                throw new AuthenticationException(message);
            }
            return nameClaim.Value;
        }
    }
}
