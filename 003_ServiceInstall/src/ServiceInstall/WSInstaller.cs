/*
 * Lets installer tools such as InstallUtil register the program as a Windows service:
 * RunInstaller(true) makes them pick up this class, and the service runs under LocalSystem, starts
 * automatically, and uses ConstantData.SERVICE_NAME as both service and display name.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace ServiceInstall
{
    [RunInstaller(true)]
    public class WSInstaller : Installer
    {
        public WSInstaller()
        {
            ServiceProcessInstaller objProcessInstaller = new ServiceProcessInstaller();
            objProcessInstaller.Account = ServiceAccount.LocalSystem;
            ServiceInstaller objServiceInstaller = new ServiceInstaller();
            objServiceInstaller.StartType = ServiceStartMode.Automatic;
            objServiceInstaller.ServiceName = ConstantData.SERVICE_NAME;
            objServiceInstaller.DisplayName = ConstantData.SERVICE_NAME;
            objServiceInstaller.Description = ConstantData.SERVICE_Desc;           
            Installers.Add(objProcessInstaller);
            Installers.Add(objServiceInstaller);
        }
    }

}
