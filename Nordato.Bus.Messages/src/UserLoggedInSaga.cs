/*
 * Commands that request and deliver the list of logged-in users, both tied to one fixed saga
 * identifier.
 */
using System;
using System.Collections.Generic;

using Nordato.Bus;

namespace Nordato.Bus.Messages
{
    public class RequestLoggedInUsers : IBusCommand
    {
        public RequestLoggedInUsers()
        {
            Id = UpdateLoggedInUsers.LoggedInUsersSagaIdentifier;
        }

        public Guid Id { get; set; }

    }

    public class UpdateLoggedInUsers : IBusCommand
    {
        /// <summary>
        /// The same Id is assigned by RequestLoggedInUsers, UpdateLoggedInUsers and
        /// LocalCacheUpdated, so all such messages carry one value.
        /// </summary>
        public static Guid LoggedInUsersSagaIdentifier { get; } = new Guid("448DD59A-CBF0-4ACF-94EC-C14093AE836D");

        public UpdateLoggedInUsers()
        {
            Id = LoggedInUsersSagaIdentifier;
        }

        public Guid Id { get; private set; }

        public List<string> Users { get; set; }
    }
}
