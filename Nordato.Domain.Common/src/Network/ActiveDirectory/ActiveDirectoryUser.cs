/*
 * Holds a domain name and a user name as two settable strings.
 */
namespace Nordato.Domain.Common.Network.ActiveDirectory
{
    public class ActiveDirectoryUser
    {
        #region Public Fields

		public string DomainName { get; set; }
		public string UserName { get; set; }
        
		#endregion Public Fields
    }
}
