/*
 * Acts as both installer and host of the Windows service named by ConstantData.SERVICE_NAME. Main
 * scans the installed services. If the service is absent, it installs this executable and starts
 * it, waiting up to one second for Running. If the service is found in StartPending, the process
 * runs Service1 as the service itself. If the service exists in any other state, Main does
 * nothing.
 */
using System;
using System.Configuration.Install;
using System.ServiceProcess;
using System.Reflection;
namespace ServiceInstall
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            bool isServiceExisted = false;
            bool isServicePending = false;
            ServiceController[] scServices;
            scServices = ServiceController.GetServices();

            foreach (ServiceController scTemp in scServices)
            {
                // Equals compares names exactly and case-sensitively, and the loop stops at the
                // first match.
                if (scTemp.ServiceName.Equals(ConstantData.SERVICE_NAME))
                {
                    isServiceExisted = true;
                    if (scTemp.Status == ServiceControllerStatus.StartPending)
                    {
                        isServicePending = true;
                    }
                    break;
                }
            }
            if (!isServicePending)
            {
                if (!isServiceExisted)
                {
                    if (SelfInstaller.InstallMe())
                    {
                        // 1000 is the timeout in milliseconds passed to WaitForStatus.
                        StartService(ConstantData.SERVICE_NAME, 1000);
                        Library.WriteErrorLog("'" + ConstantData.SERVICE_NAME + "' Service Installed Successfully and the service is in running");
                    }
                }
            }
            else
            {
                ServiceBase[] ServicesToRun; ServicesToRun = new ServiceBase[] { new Service1() };
                ServiceBase.Run(ServicesToRun);
            }
        }
        public static void StartService(string serviceName, int timeoutMilliseconds)
        {
            ServiceController service = new ServiceController(serviceName);
            try
            {
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
                service.Start();
                // If Running is not reached within the timeout, WaitForStatus throws, and the
                // exception is only logged, so the caller gets no signal.
                service.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
            catch (Exception ex)
            {
                Library.WriteErrorLog(ex.Message);
            }
        }
        public static class SelfInstaller
        {
            /// <summary>
            /// The path of this assembly is passed to the installer, so the installers it defines
            /// are the ones run.
            /// </summary>
            private static readonly string _exePath =
                Assembly.GetExecutingAssembly().Location;
            public static bool InstallMe()
            {
                try
                {
                    // Runs the installer classes in this assembly the way installutil does; any
                    // exception maps to false.
                    ManagedInstallerClass.InstallHelper(new[] { _exePath });
                }
                catch
                {
                    return false;
                }
                return true;
            }
        }
    }
}
