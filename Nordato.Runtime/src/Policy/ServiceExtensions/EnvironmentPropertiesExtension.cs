using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using log4net;
using Nordato.Common;
using Nordato.Domain.Types;
using Nordato.Runtime.PolicyServices;

namespace Nordato.Runtime.Policy.ServiceExtensions
{
	/// <summary>
	/// This extension adds the environment properties requested by the 
	/// policies about to be processed to the policy request.
	/// </summary>
	class EnvironmentPropertiesExtension : IRuntimePolicyExtension
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(EnvironmentPropertiesExtension));
		/// <summary>
		/// Shared by all instances, so required properties cached from one client's lookup are used
		/// by every extension instance in the process.
		/// </summary>
		private static readonly Dictionary<string, string[]> RequiredProperties = new Dictionary<string, string[]>();	//This should be static for on demand usage

		/// <summary>
		/// Executes when the extension is attached to the specified evaluation engine.
		/// </summary>
		/// <param name="eventSource">The evaluation engine.</param>
		public void OnAttached(IRuntimePolicyServiceEvents eventSource)
		{
			eventSource.AfterGetRequiredProperties += AfterGetRequiredProperties;
			eventSource.BeforeEvaluatePolicyRequest += BeforeEvaluatePolicyRequest;
		}

		/// <summary>
		/// Executes when the extension is detached from the specified evaluation engine.
		/// </summary>
		/// <param name="eventSource">The evaluation engine.</param>
		public void OnDetached(IRuntimePolicyServiceEvents eventSource)
		{
			eventSource.AfterGetRequiredProperties -= AfterGetRequiredProperties;
			eventSource.BeforeEvaluatePolicyRequest -= BeforeEvaluatePolicyRequest;
		}

		/// <summary>
		/// Adds or updates the required property cache.
		/// </summary>
		/// <param name="request">The policy engine get required properties request.</param>
		/// <param name="response">The policy engine get required properties response.</param>
		public void AfterGetRequiredProperties(GetRequiredPropertiesRequest request, GetRequiredPropertiesResponse response)
		{
			this.SetRequiredPropertiesCache(request, response);
		}

		/// <summary>
		/// Chance to extend the evaluation engine request (typically by adding and 
		/// updating context properties) prior to policy evaluation.
		/// </summary>
		/// <param name="request">The policy engine request.</param>
		/// <param name="evaluationContext"></param>
		public void BeforeEvaluatePolicyRequest(PolicyRequest request, Nordato.Domain.Types.Helpers.TextTemplating.ITextTemplateContext evaluationContext)
		{
			this.SetEnvironmentProperties(request);
		}

		private void SetRequiredPropertiesCache(GetRequiredPropertiesRequest request, GetRequiredPropertiesResponse policyResponse)
		{
			if (policyResponse.RequiredProperties != null)
			{
				//Need the below information because of policies with a default set the required properties
				var contextProductName = request.ContextProperties[0].SubProperties.First(p => p.Name == "Product").Value;
				var contextVersion = request.ContextProperties[0].SubProperties.First(p => p.Name == "Version").Value;
				var contextEvent = request.ContextProperties[0].SubProperties.First(p => p.Name == "Event").Value;
				// The key joins event, version and product with no separator, so distinct triples
				// whose joined text is the same share one entry; a later lookup for the same key
				// replaces the earlier one.
				RequiredProperties[contextEvent + contextVersion + contextProductName] = policyResponse.RequiredProperties.ToArray();
			}
		}

		private string[] GetRequiredPropertiesFromCache(PolicyRequestProperty contextProperty)
		{
			if (contextProperty == null)
			{
				return new string[] { };
			}
			var productName = contextProperty.SubProperties.First(p => p.Name == "Product").Value;
			var version = contextProperty.SubProperties.First(p => p.Name == "Version").Value;
			var eventName = contextProperty.SubProperties.First(p => p.Name == "Event").Value;

			// A request whose context has no cached entry gets no Environment property added.
			return RequiredProperties.ContainsKey(eventName + version + productName) ? RequiredProperties[eventName + version + productName] : new string[] { };
		}

		/// <summary>
		/// Sets the environment properties.
		/// </summary>
		/// <param name="request">The request.</param>
		protected void SetEnvironmentProperties(PolicyRequest request)
		{
			if (request != null && request.Properties != null && request.Properties.Count > 0)
			{
				var context = request.Properties.FirstOrDefault(p => p.Name == "Context");

				#region Set User Debug Properties

				if (context != null)
				{
					// The user name and domain come from the process environment only, and the
					// final true argument is passed to every named property set here.
					context.SetValueForNamedProperty("UserName", this.GetEnvironmentVariable("UserName", EnvironmentVariableTarget.Process), true);
					context.SetValueForNamedProperty("UserDomainName", this.GetEnvironmentVariable("UserDomain", EnvironmentVariableTarget.Process), true);
				}

				#endregion


				var requiredProperties = GetRequiredPropertiesFromCache(context);
				// The outer test matches any name starting with "Environment", but only names
				// starting with "Environment." are read, so "EnvironmentX" alone adds an empty
				// Environment property.
				if (requiredProperties.Any(p => p.StartsWith("Environment", StringComparison.InvariantCultureIgnoreCase)))
				{
					PolicyRequestProperty environmentProperty = new PolicyRequestProperty("Environment");
					foreach (string requiredEnvironmentProperty in requiredProperties.Where(p => p.StartsWith("Environment.", StringComparison.InvariantCultureIgnoreCase)))
					{
						// For example "Environment.MachineName" gives the name "MachineName".
						string environmentPropertyName = requiredEnvironmentProperty.Substring("Environment.".Length);

						var value = this.GetEnvironmentVariable(environmentPropertyName);

						environmentProperty.SetValueForNamedProperty(environmentPropertyName, value, true);
					}

					// Only create the EnvironmentProperty set if it's actually requested
					request.Properties.Add(environmentProperty);
				}
			}
		}


		/// <summary>
		/// Gets a specified environment variable using what we believe to be the most reliable way to source it.
		/// </summary>
		/// <param name="variable">The name of the environment variable to source.</param>
		/// <returns>The value of the named environment variable.</returns>
		private string GetEnvironmentVariable(string variable)
		{
			string result = string.Empty;
			try
			{
				// Lookups run from the default process scope through user to machine scope, and
				// the first non-empty value wins, so a real variable overrides the built-in names
				// below.
				result = Environment.GetEnvironmentVariable(variable);

				if (string.IsNullOrEmpty(result))
				{
					result = Environment.GetEnvironmentVariable(variable, EnvironmentVariableTarget.Process);
				}
				if (string.IsNullOrEmpty(result))
				{
					result = Environment.GetEnvironmentVariable(variable, EnvironmentVariableTarget.User);
				}
				if (string.IsNullOrEmpty(result))
				{
					result = Environment.GetEnvironmentVariable(variable, EnvironmentVariableTarget.Machine);
				}
			}
			catch (Exception exc)
			{
				Log.Warn("Error when attempting to retrieve environment variable: " + variable, exc);
			}

			if (string.IsNullOrEmpty(result))
			{
				try
				{
					// Built-in names are matched case-insensitively and used only when no
					// environment variable of that name has a value.
					switch (variable.ToLower())
					{
						case "machinename":
						case "workstationname":
							result = Environment.MachineName;
							break;
						case "osversion":
							result = Environment.OSVersion.ToString();
							break;
						case "version":
							result = Environment.Version.ToString();
							break;
						case "datetime":
						case "now":
							result = DateTime.Now.ToString("u");
							break;
						case "datetimeutc":
						case "utcdatetime":
						case "nowutc":
						case "utcnow":
							result = DateTime.UtcNow.ToString("u");
							break;
						case "date":
							result = DateTime.Now.ToString("yyyy-MM-dd");
							break;
						case "dateutc":
						case "utcdate":
							result = DateTime.UtcNow.ToString("yyyy-MM-dd");
							break;
						case "time":
							result = DateTime.Now.ToString("T");
							break;
						case "timeutc":
						case "utctime":
							result = DateTime.UtcNow.ToString("T");
							break;
						case "ipv4":
						case "ipv4address":
							result = new ComputerInfo(Environment.MachineName).ComputerIpV4Address;
							break;
						case "ipv6":
						case "ipv6address":
							result = new ComputerInfo(Environment.MachineName).ComputerIpV6Address;
							break;
						case "macaddress":
							var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
							for (int i = 0; i < networkInterfaces.Length; i++)
							{
								var networkInterface = networkInterfaces[i];
								if (networkInterface.OperationalStatus == OperationalStatus.Up)
								{
									// Uses the first interface that is up, in the order the system
									// lists them; if none is up the result stays empty.
									result = networkInterface.GetPhysicalAddress().ToString();
									break;
								}
							}
							break;
						case "userdomainname":
							result = Environment.UserDomainName;
							break;
						case "username":
							result = Environment.UserName;
							break;
						case "processorcount":
							result = Environment.ProcessorCount.ToString(CultureInfo.InvariantCulture);
							break;
						case "systemdirectory":
							result = Environment.SystemDirectory;
							break;
						case "systempagesize":
							result = Environment.SystemPageSize.ToString(CultureInfo.InvariantCulture);
							break;
						case "tickcount":
							result = Environment.TickCount.ToString(CultureInfo.InvariantCulture);
							break;
						case "commandline":
							result = Environment.CommandLine;
							break;
						case "is64bitoperatingsystem":
							result = Environment.Is64BitOperatingSystem.ToString();
							break;
						case "is64bitprocess":
							result = Environment.Is64BitProcess.ToString();
							break;
						case "workingset":
							result = Environment.WorkingSet.ToString(CultureInfo.InvariantCulture);
							break;
						case "userinteractive":
							result = Environment.UserInteractive.ToString();
							break;
						default:
							if (variable.ToLower().StartsWith("date"))
							{
								//Day offset relative to today (ex: date-1, date+2)
								long daysToOffset = long.Parse(variable.Substring(4).Replace(" ", ""));
								result = DateTime.Now.AddDays(daysToOffset).ToString("yyyy-MM-dd");
							}
							break;
					}
				}
				catch (Exception exc)
				{
					Log.Warn("Error when attempting to retrieve environment variable: " + variable, exc);
				}
			}

			return result;
		}

		/// <summary>
		/// Gets a specific environment variable from a specific target (user, process, machine).
		/// </summary>
		/// <param name="variable">The name of the environment variable to retrieve.</param>
		/// <param name="target">The target to retrieve the environment variable from.</param>
		/// <returns>The environment variable's value.</returns>
		private string GetEnvironmentVariable(string variable, EnvironmentVariableTarget target)
		{
			string result = string.Empty;
			try
			{
				// On failure the empty string is returned; a missing variable gives null.
				result = Environment.GetEnvironmentVariable(variable, target);
			}
			catch (Exception exc)
			{
				Log.Error("Error when attempting to retrieve environment variable '" + variable + "' value.", exc);
			}
			return result;
		}
	}
}
