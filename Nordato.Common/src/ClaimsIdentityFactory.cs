using System;
using System.Collections.Generic;
using System.Security.Claims;

namespace Nordato.Common
{
    /// <summary>
    /// Constructs a new ClaimsIdentity based on the given information.
    /// </summary>
    public static class ClaimsIdentityFactory
    {
        /// <summary>
        /// This seems to be a constant within .Net itself. The .Net Type "System.IdentityModel.Service.ClaimTypes" contains this constant within External.
        /// However, that type is not available within .Net 4.5 at this time; meaning it doesn't exist within System.IdentityModel.Service.dll.
        /// </summary>
        private const string NameClaimKey = "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name";

        /// <summary>
        /// Constructs a new ClaimsIdentity with a Name property claim for the given user name.
        /// </summary>
        /// <param name="userName">The user name.</param>
        /// <exception cref="ArgumentNullException">Thrown if the <paramref name="userName" /> is null or empty.</exception>
        /// <returns></returns>
        public static ClaimsIdentity NewClaimsIdentity(string userName)
        {
            // An empty string is rejected too, still with ArgumentNullException.
            if (String.IsNullOrEmpty(userName))
            {
                throw new ArgumentNullException("userName");
            }
            // No authentication type is passed, so IsAuthenticated is false. Name still returns
            // userName, because this key is the default name claim type.
            return new ClaimsIdentity(new List<Claim> { new Claim(NameClaimKey, userName) });
        }
    }
}
