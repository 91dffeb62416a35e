/*
 * Runs two python3 processes from a fresh temp folder that has a server subfolder and an ftp
 * subfolder. Before that, it writes the three settings files that the code under test fetches by
 * name. Start returns only once each port accepts a TCP connection, so tests never race the
 * servers' startup. ServersCollection makes xUnit build one instance for every class marked
 * [Collection("Servers")] and call Dispose after their last test.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace ServiceInstall.Tests
{
    /// <summary>
    /// Starts the company's server stand-in (stubs/company_server.py) and pyftpdlib on this machine,
    /// with the settings files that point the service at them, and stops both at the end.
    /// </summary>
    public class ServersFixture : IDisposable
    {
        /// <summary>
        /// Fixed ports, which tests compare against directly.
        /// </summary>
        public const int StubPort = 18731;
        public const int FtpPort = 18721;
        public readonly string StubFolder;
        public readonly string FtpFolder;
        private readonly Process stub;
        private readonly Process ftp;

        public ServersFixture()
        {
            string folder = TestFiles.NewFolder();
            StubFolder = Path.Combine(folder, "server");
            FtpFolder = Path.Combine(folder, "ftp");
            Directory.CreateDirectory(StubFolder);
            Directory.CreateDirectory(Path.Combine(FtpFolder, "Backups"));
            Directory.CreateDirectory(Path.Combine(FtpFolder, "Releases"));
            WriteSettings(ConstantData.FileNameForService, "ServerServiceIPWithPortNo=\"127.0.0.1:" + StubPort + "\" ServerServiceName=\"ServerServices\"");
            // Both FTP settings files share host, port and login and differ only in the target
            // folder.
            WriteSettings(ConstantData.FileNameForFTP, FtpSettings("Backups"));
            WriteSettings(ConstantData.FileNameForReleaseFTP, FtpSettings("Releases"));

            // The script gets its port and the folder that WriteServerFile fills. The tests also
            // read BackupsHistory.xml from that folder.
            stub = Start("\"" + FindStub() + "\" " + StubPort + " \"" + StubFolder + "\"", StubPort);
            ftp = Start("-m pyftpdlib -i 127.0.0.1 -p " + FtpPort + " -w -d \"" + FtpFolder + "\" -u backup -P secret", FtpPort);
        }

        public void WriteServerFile(string name, string content)
        {
            File.WriteAllText(Path.Combine(StubFolder, name), content);
        }

        private void WriteSettings(string name, string attributes)
        {
            WriteServerFile(name, "<Settings><SettingsData " + attributes + "/></Settings>");
        }

        private static string FtpSettings(string folder)
        {
            return "FTPIP=\"127.0.0.1\" FTPProtNo=\"" + FtpPort + "\" FTPUser=\"backup\" FTPPWD=\"secret\" BackupFolderName=\"" + folder + "\"";
        }

        private static string FindStub()
        {
            // Walks up from the output folder toward the filesystem root until a
            // stubs/company_server.py is found.
            for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "stubs", "company_server.py");
                if (File.Exists(path))
                {
                    return path;
                }
            }
            throw new FileNotFoundException("stubs/company_server.py");
        }

        private static Process Start(string arguments, int port)
        {
            ProcessStartInfo info = new ProcessStartInfo("/usr/bin/python3", arguments);
            info.UseShellExecute = false;
            // Output and error are read asynchronously, so the pipes are drained and cannot fill
            // up and block the child process.
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            Process process = Process.Start(info);
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            // Polls up to 100 times at 100 ms, about ten seconds in all, and returns on the first
            // successful connection.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (TcpClient client = new TcpClient("127.0.0.1", port))
                    {
                        return process;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("nothing listens on port " + port);
        }

        /// <summary>
        /// Kills both servers and waits for each to exit.
        /// </summary>
        public void Dispose()
        {
            foreach (Process process in new[] { stub, ftp })
            {
                process.Kill();
                process.WaitForExit();
            }
        }
    }

    [CollectionDefinition("Servers")]
    public class ServersCollection : ICollectionFixture<ServersFixture>
    {
    }
}
