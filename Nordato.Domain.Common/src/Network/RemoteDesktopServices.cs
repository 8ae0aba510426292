/*
 * Lists the users with sessions on a Remote Desktop server through the native wtsapi32 calls, and
 * logs who logged in or out since the previous call. ListUsers opens a server handle, walks the
 * native session array, and queries each session's user and domain names. It frees the array and
 * closes the handle in its finally block. The instance keeps the last server name and the last
 * user list between calls, and the login and logout lines come from comparing the new list with
 * that stored list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Nordato.Domain.Common.Global;

namespace Nordato.Domain.Common.Network
{
    public class RemoteDesktopServices : IRemoteDesktopServices
    {
        private string currentServerName = "";
        /// <summary>
        /// The stored list is not keyed by server, so after a call for a different server the
        /// comparison is between the users of two servers.
        /// </summary>
        private IList<string> currentUsers = new List<string>();

		public static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(RemoteDesktopServices));

		/// <summary>
		/// Values follow the implicit 0, 1, 2 order and are read from the native session records,
		/// so members must not be reordered or removed.
		/// </summary>
		public enum WTS_CONNECTSTATE_CLASS
		{
			WTSActive,
			WTSConnected,
			WTSConnectQuery,
			WTSShadow,
			WTSDisconnected,
			WTSIdle,
			WTSListen,
			WTSReset,
			WTSDown,
			WTSInit
		}

		/// <summary>
		/// Passed to WTSQuerySessionInformation as its integer position, so the order must match
		/// the native enumeration.
		/// </summary>
		public enum WTS_INFO_CLASS
		{
			WTSInitialProgram,
			WTSApplicationName,
			WTSWorkingDirectory,
			WTSOEMId,
			WTSSessionId,
			WTSUserName,
			WTSWinStationName,
			WTSDomainName,
			WTSConnectState,
			WTSClientBuildNumber,
			WTSClientName,
			WTSClientDirectory,
			WTSClientProductId,
			WTSClientHardwareId,
			WTSClientAddress,
			WTSClientDisplay,
			WTSClientProtocolType,
		}

		[DllImport("wtsapi32.dll")]
		private static extern bool WTSQuerySessionInformation(IntPtr hServer,
			int sessionId, WTS_INFO_CLASS wtsInfoClass, out IntPtr ppBuffer, out UInt32 pBytesReturned);

		[DllImport("wtsapi32.dll", CharSet = CharSet.Ansi, EntryPoint = "WTSOpenServer")]
		private static extern IntPtr WTSOpenServer([MarshalAs(UnmanagedType.LPStr)] String pServerName);

		[DllImport("wtsapi32.dll")]
		private static extern void WTSCloseServer(IntPtr hServer);

		[DllImport("wtsapi32.dll", CharSet = CharSet.Ansi, EntryPoint = "WTSEnumerateSessions")]
		private static extern int WTSEnumerateSessions(
			IntPtr hServer,
			[MarshalAs(UnmanagedType.U4)] Int32 Reserved,
			[MarshalAs(UnmanagedType.U4)] Int32 Version,
			ref IntPtr ppSessionInfo,
			[MarshalAs(UnmanagedType.U4)] ref Int32 pCount);

		[DllImport("wtsapi32.dll", CharSet = CharSet.Ansi, EntryPoint = "WTSFreeMemory")]
		private static extern void WTSFreeMemory(IntPtr pMemory);

		public static IntPtr OpenServer(string name)
		{
			IntPtr server = WTSOpenServer(name);

			return server;
		}

		public static void CloseServer(IntPtr serverHandle)
		{
			WTSCloseServer(serverHandle);
		}

		/// <summary>
		/// Field order and types mirror the native session record, which PtrToStructure reads using
		/// the default sequential layout.
		/// </summary>
		struct WTS_SESSION_INFO
		{
			public readonly Int32 SessionID;

			[MarshalAs(UnmanagedType.LPStr)]
			public readonly String pWinStationName;

			public readonly WTS_CONNECTSTATE_CLASS State;
		}

        public IList<string> ListUsers(string serverName)
		{
            IList<string> userNames = new List<string>();

            IntPtr server = OpenServer(serverName);

            if(!currentServerName.Equals(serverName, StringComparison.OrdinalIgnoreCase))
            {
                currentServerName = serverName;
                log.Info("Computer Name: " + serverName + ".");
            }

            IntPtr ppSessionInfo = IntPtr.Zero;

            try
            {
                Int32 count = 0;

                Int32 retval = WTSEnumerateSessions(server, 0, 1, ref ppSessionInfo, ref count);

                // A return value of zero means the enumeration failed. An empty list is returned,
                // and the stored user list is left as it was.
                if (retval == 0)
                {
                    return userNames;
                }

                Int32 dataSize = Marshal.SizeOf(typeof(WTS_SESSION_INFO));

                IntPtr current = ppSessionInfo;

                for (int i = 0; i < count; i++)
                {
                    WTS_SESSION_INFO si = (WTS_SESSION_INFO)Marshal.PtrToStructure(current, typeof(WTS_SESSION_INFO));

                    // Advances by the marshalled record size to the next element of the native
                    // array.
                    current += dataSize;
                    String userName = GetSessionInformation(server, si, WTS_INFO_CLASS.WTSUserName);
                    String domainName = GetSessionInformation(server, si, WTS_INFO_CLASS.WTSDomainName);

                    if (!string.IsNullOrEmpty(domainName) && !string.IsNullOrEmpty(userName))
                    {
                        var userDomain = domainName + "\\" + userName;

                        if (!userNames.Contains(userDomain))
                        {
                            userNames.Add(userDomain);
                        }
                    }
                }

                WTSFreeMemory(ppSessionInfo);
                // Set to zero so the finally block does not free the array a second time.
                ppSessionInfo = IntPtr.Zero;

                // Except yields the names that are in the new list but not in the old one; the
                // next loop does the reverse.
                foreach(string user in userNames.Except(currentUsers).ToArray())
                {
                    log.Info(user + " logged in");
                }

                foreach(string user in currentUsers.Except(userNames).ToArray())
                {
                    log.Info(user + " logged out");
                }

                currentUsers = userNames;

                return userNames;
            }
            finally
            {
                if (ppSessionInfo != IntPtr.Zero)
                {
                    WTSFreeMemory(ppSessionInfo);
                }

                CloseServer(server);
            }
        }

		private static String GetSessionInformation(IntPtr serverHandle, WTS_SESSION_INFO sessionInfo, WTS_INFO_CLASS wtsInfoClass)
		{
			IntPtr buffer;
			UInt32 strLen;

			WTSQuerySessionInformation(serverHandle, sessionInfo.SessionID, wtsInfoClass, out buffer, out strLen);
			// The buffer is read as a null-terminated ANSI string and then released with
			// WTSFreeMemory.
			string sessionInformation = Marshal.PtrToStringAnsi(buffer);
			WTSFreeMemory(buffer);

			return sessionInformation;
		}
	}
}
