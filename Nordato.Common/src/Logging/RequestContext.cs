/*
 * Carries per-request data for log calls: a correlation id, a request id, user claims, a language
 * code and an LDAP flag. RequestTime is stamped with local DateTime.Now when the public
 * constructor runs. The private constructor leaves every value at its default so that
 * deserializers can fill them in.
 */
using System;
using System.Security.Claims;
using System.Security.Principal;

namespace Nordato.Common.Logging
{
	public class RequestContext
	{
		private RequestContext()
		{
			//for deserialization
		}

		public RequestContext(String correlationId, Guid requestId, String langCode, ClaimsIdentity userClaims, Boolean isLdapDisabled )
		{
			this.CorrelationId = correlationId;
			this.RequestId = requestId;
			this.RequestTime = DateTime.Now;
			this.LanguageCode = langCode;
			this.Claims = userClaims;
			this.IsLdapDisabled = isLdapDisabled;
		}

		public ClaimsIdentity Claims { get; set; }
		public String CorrelationId { get; private set; }
		public Guid RequestId { get; private set; }
		public DateTime RequestTime { get; private set; }
		public Boolean IsLdapDisabled { get; set; }
		public String LanguageCode { get; set; }
	}
}
