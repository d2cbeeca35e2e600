using System;
using System.Reflection;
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
                    if (sc.Status != ServiceControllerStatus.Stopped)
                    {
                        sc.Stop();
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
            StopService();
            StartService();
        }
    }
}
