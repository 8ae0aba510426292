/*
 * Declares the contracts for bus messages about directory availability, configuration updates,
 * license use, user sessions, attributes and groups. IConfigurationUpdated and ILicenseUsed extend
 * IBusCommand, and the rest extend IBusEvent.
 */
using System;
using System.Collections.Generic;

using Nordato.Bus;

namespace Nordato.Bus.Messages
{
   public interface IActiveDirectoryEventMessage : IBusEvent { bool IsActiveDirectoryAvailable { get; set; } }
   public interface IConfigurationUpdated : IBusCommand { DateTime ConfigurationsLastUpdated { get; set; } }
   /// <summary>
   /// ProductsInstalled holds LicensedProductVersion items, which compare equal only when both name
   /// and version match exactly.
   /// </summary>
   public interface ILicenseUsed : IBusCommand { Guid LicenseId { get; set; } string UserName { get; set; } string MachineName { get; set; } List<LicensedProductVersion> ProductsInstalled { get; set; } }
   public interface IMasterConfigurationUpdated : IBusEvent { DateTime ConfigurationsLastUpdated { get; set; } bool IsNordatoServer { get; set; } }
   public interface IUserAttributes : IBusEvent { string UserName { get; set; } Dictionary<string, string> Attributes { get; set; } }
   public interface IUserGroupsUpdated : IBusEvent { string UserName { get; set; } List<Domain.Types.ActiveDirectory.ActiveDirectoryGroup> Groups { get; set; } }
   public interface IUserLoggedIn : IBusEvent { string UserName { get; set; } List<Domain.Types.ActiveDirectory.ActiveDirectoryGroup> Groups { get; set; } }
   public interface IUserLoggedOut : IBusEvent { string UserName { get; set; } }
}
