/*
 * Implements IUserAttributes as a plain event. Attributes stays null until it is assigned.
 */
using System.Collections.Generic;

namespace Nordato.Bus.Messages
{

    public class UserAttributes : IUserAttributes
    {
        public string UserName { get; set; }

        public Dictionary<string, string> Attributes { get; set; }

        public UserAttributes()
        {

        }
    }
}
