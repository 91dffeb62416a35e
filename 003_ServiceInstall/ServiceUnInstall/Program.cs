/*
 * Uninstalls the service by running the installer in uninstall mode on ServiceInstall.exe from
 * this program's directory, then logs either success or the error message.
 */
using System;
using System.Configuration.Install;
using ServiceInstall;

namespace ServiceUnInstall
{
    static class Program
    {
        /// <summary>
        /// Removes the service that ServiceInstall.exe installs.
        /// </summary>
        static void Main()
        {
            try
            {
                // BaseDirectory normally ends with a path separator, so plain concatenation forms
                // a valid file path.
                ManagedInstallerClass.InstallHelper(new[] { "/u", AppDomain.CurrentDomain.BaseDirectory + "ServiceInstall.exe" });
                Library.WriteErrorLog("'" + ConstantData.SERVICE_NAME + "' Service UnInstalled Successfully");
            }
            catch (Exception ex)
            {
                Library.WriteErrorLog(ex.Message);
            }
        }
    }
}
