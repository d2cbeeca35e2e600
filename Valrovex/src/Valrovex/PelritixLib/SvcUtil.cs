/*
 * Controls the Windows service named by ServiceName and grants an account rights on a service.
 * StopService and StartService each open a fresh ServiceController and act only when the service
 * is not already in the wanted state. Each waits up to Wait for the change and logs any exception
 * instead of throwing; RestartService runs them in that order. SetServicePermissions reads the
 * service's security descriptor through advapi32, adds an allow entry to its DACL and writes the
 * descriptor back.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using log4net;

namespace Valrovex.PelritixLib
{
    /// <summary>
    /// Stops and starts the comm service (ValrovexCommSrv) through the service manager. A failure
    /// is logged and the caller carries on.
    /// </summary>
    public static class SvcUtil
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public const string ServiceName = "ValrovexCommSrv";
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(30);

        public static void StopService()
        {
            try
            {
                using (ServiceController sc = new ServiceController(ServiceName))
                {
                    // Stop on a service that is already stopped throws, so this check keeps the
                    // normal case from being logged as an error.
                    if (sc.Status != ServiceControllerStatus.Stopped)
                    {
                        sc.Stop();
                        // If the service does not reach Stopped within 30 seconds, WaitForStatus
                        // throws a timeout, which is logged below like any other failure.
                        sc.WaitForStatus(ServiceControllerStatus.Stopped, Wait);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("StopService", ex);
            }
        }

        public static void StartService()
        {
            try
            {
                using (ServiceController sc = new ServiceController(ServiceName))
                {
                    if (sc.Status != ServiceControllerStatus.Running)
                    {
                        sc.Start();
                        sc.WaitForStatus(ServiceControllerStatus.Running, Wait);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("StartService", ex);
            }
        }

        public static void RestartService()
        {
            // Stop failures are swallowed, so Start is still tried; if the service is still
            // running, StartService leaves it as is.
            StopService();
            StartService();
        }

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool QueryServiceObjectSecurity(SafeHandle serviceHandle, SecurityInfos secInfo, byte[] securityDescriptor, uint bufSize, out uint bufSizeNeeded);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern bool SetServiceObjectSecurity(SafeHandle serviceHandle, SecurityInfos secInfos, byte[] securityDescriptor);

        /// <summary>
        /// Gives the account full control of the service (start, stop, configure). Unlike the calls
        /// above it throws on failure, so that the caller can say so (BrateFen, also as ServUtil).
        /// </summary>
        public static void SetServicePermissions(string serviceName, NTAccount account)
        {
            const int SERVICE_ALL_ACCESS = 0xF01FF;
            using (ServiceController sc = new ServiceController(serviceName))
            {
                SafeHandle handle = sc.ServiceHandle;
                // This call is made with an empty buffer only to learn the needed size; its return
                // value is ignored because the call is expected to fail.
                QueryServiceObjectSecurity(handle, SecurityInfos.DiscretionaryAcl, new byte[0], 0, out uint size);
                byte[] buffer = new byte[size];
                if (!QueryServiceObjectSecurity(handle, SecurityInfos.DiscretionaryAcl, buffer, size, out size))
                    throw new Win32Exception();
                // Only the DACL was requested, so the descriptor holds just that part.
                RawSecurityDescriptor rsd = new RawSecurityDescriptor(buffer, 0);
                DiscretionaryAcl dacl = new DiscretionaryAcl(false, false, rsd.DiscretionaryAcl);
                // The account name is turned into its SID, and a name that cannot be resolved
                // throws here.
                dacl.AddAccess(AccessControlType.Allow, (SecurityIdentifier)account.Translate(typeof(SecurityIdentifier)), SERVICE_ALL_ACCESS, InheritanceFlags.None, PropagationFlags.None);
                byte[] rawDacl = new byte[dacl.BinaryLength];
                dacl.GetBinaryForm(rawDacl, 0);
                // The changed DACL is put back into the descriptor as raw bytes, since
                // SetServiceObjectSecurity takes the whole self-relative descriptor.
                rsd.DiscretionaryAcl = new RawAcl(rawDacl, 0);
                byte[] rawSd = new byte[rsd.BinaryLength];
                rsd.GetBinaryForm(rawSd, 0);
                if (!SetServiceObjectSecurity(handle, SecurityInfos.DiscretionaryAcl, rawSd))
                    throw new Win32Exception();
            }
        }
    }
}
