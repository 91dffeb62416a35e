// Stand-in for the Windows Service Control Manager, which is missing on Linux: it starts
// ServiceInstall's Service1 as that manager does (OnStart, no arguments), keeps it running
// until Enter or the end of its input, then stops it (OnStop). Run it from the output folder.
using System;
using ServiceInstall;

namespace ServiceControlManager
{
    class HostedService : Service1
    {
        public void Start() { OnStart(new string[0]); }
        public void Halt() { OnStop(); }
    }

    static class Program
    {
        static void Main()
        {
            HostedService service = new HostedService();
            // Runs OnStart on this thread with no time limit. The Service Control Manager fails a
            // start that takes too long.
            service.Start();
            Console.WriteLine("'" + ConstantData.SERVICE_NAME + "' started; press Enter to stop.");
            Console.ReadLine();
            service.Halt();
        }
    }
}
