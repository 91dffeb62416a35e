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
            ServiceInstaller objServiceInstallerInstall = new ServiceInstaller();
            objServiceInstallerInstall.StartType = ServiceStartMode.Automatic;
            objServiceInstallerInstall.ServiceName = ConstantData.SERVICE_NAME;
            objServiceInstallerInstall.DisplayName = ConstantData.SERVICE_NAME;
            objServiceInstallerInstall.Description = ConstantData.SERVICE_Desc;           
            Installers.Add(objProcessInstaller);
            Installers.Add(objServiceInstallerInstall);
        }
    }

}
