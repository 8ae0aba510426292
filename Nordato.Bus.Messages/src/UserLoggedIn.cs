/*
 * Implements IUserLoggedIn as a plain event. Groups stays null until it is assigned.
 */
using System.Collections.Generic;

using Nordato.Domain.Types.ActiveDirectory;

namespace Nordato.Bus.Messages
{
    public class UserLoggedIn : IUserLoggedIn
    {
        public string UserName { get; set; }

        public List<ActiveDirectoryGroup> Groups { get; set; }

        public UserLoggedIn()
        {

        }
    }
}
