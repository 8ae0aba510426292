/*
 * A plain record of a server installation: its id, server name, setup date and services version.
 * It has no DataContract and does not derive from DtoBase. The constructor copies its four
 * arguments without checks, and the public setters allow later changes.
 */
using System;

namespace Nordato.Domain.Types.Api
{
    #region Using Directives


    #endregion


    public class ServerSetup
    {
        public ServerSetup(Guid serverSetupId, string serverName, DateTime setupDate, string servicesVersion)
        {
            ServerSetupId = serverSetupId;
            ServerName = serverName;
            SetupDate = setupDate;
            ServicesVersion = servicesVersion;
        }

        public Guid ServerSetupId { get; set; }

        public string ServerName { get; set; }

        public DateTime SetupDate { get; set; }

        public string ServicesVersion { get; set; }
    }
}
