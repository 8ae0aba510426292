/*
 * Implements IUserLoggedOut as a plain event that names the user.
 */
namespace Nordato.Bus.Messages
{

    public class UserLoggedOut : IUserLoggedOut
    {
        public string UserName { get; set; }

        public UserLoggedOut()
        {

        }
    }
}
