using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Documents;

namespace SchedulerFilesUpdater
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            InitializeProcess();
        }

        /// <summary>
        /// This method is used to call all update, uninstall and install process
        /// </summary>
        private void InitializeProcess()
        {
            // Each step runs only after the previous one: files are replaced after the uninstaller
            // has exited, and the service is installed only when ReplaceFiles returns true.
            // Together the fixed sleeps add 5 + 5 + 10 = 20 seconds before the installer starts.
            if (ServiceUninstallProcess())
            {
                if (ReplaceFiles())
                    ServiceInstallProcess();
            }
            // Close is reached from the constructor on every path, so the window closes whatever
            // the outcome.
            Close();
        }

        /// <summary>
        /// This method is used to call ServiceUnInstall.exe and uninstall the Schduler service from windows
        /// </summary>
        /// <returns></returns>
        private bool ServiceUninstallProcess()
        {
            Thread.Sleep(5000);
            string serviceUnInstallPath = AppDomain.CurrentDomain.BaseDirectory + "ServiceUnInstall.exe";
            if (File.Exists(serviceUnInstallPath))
            {
                // This blocks until the uninstaller exits. A missing uninstaller is skipped, and
                // the method still returns true.
                Process.Start(serviceUnInstallPath).WaitForExit();
                Library.WriteLogData("ServiceUnInstall exe Called");
            }
            return true;
        }

        /// <summary>
        /// This method is used to call ServiceInstall.exe and install the Scheduler service to the windows
        /// </summary>
        /// <returns></returns>
        private bool ServiceInstallProcess()
        {
            Thread.Sleep(10000);

            string serviceInstallPath = AppDomain.CurrentDomain.BaseDirectory + "ServiceInstall.exe";

            if (File.Exists(serviceInstallPath))
            {
                // The installer is not waited for, so the updater can close while it is still
                // running.
                Process.Start(serviceInstallPath);
                Library.WriteLogData("ServiceInstall exe Called");
            }
            return true;
        }

        /// <summary>
        /// This method will replace new update files to current project directory
        /// </summary>
        /// <returns></returns>
        private bool ReplaceFiles()
        {
            Thread.Sleep(5000);

            try
            {
                Library.WriteLogData("Replace process started." );
                string fileDirectory = AppDomain.CurrentDomain.BaseDirectory;
                // The path is the first non-empty line of the scheduler file. It is joined to
                // names without a separator, so it must end with one.
                string filesLocationPath = GetFilesLocationPath(fileDirectory); //File location path

                //File List
                List<string> filesList = GetFilesListFromFile(filesLocationPath); // filesLocationPath will contain filelist
                bool isAllCopied = true; // the update is kept for another try when a file was not copied

                foreach (var fileName in filesList)
                {
                    try
                    {
                        // A missing source file is skipped and does not clear isAllCopied.
                        if (File.Exists(filesLocationPath + fileName))
                            File.Copy((filesLocationPath + fileName), (fileDirectory + fileName), true);
                    }
                    catch (Exception ex)
                    {
                        Library.WriteLogData( ex.Message);
                        isAllCopied = false;
                    }
                }

                // The update folder and the scheduler file are removed only when every copy
                // succeeded, so a failed run can be repeated.
                if (isAllCopied && Directory.Exists(filesLocationPath))
                {
                    Directory.Delete(filesLocationPath, true);
                    Library.WriteLogData(filesLocationPath +" Directory deleted.");
                }

                if (isAllCopied && File.Exists(fileDirectory + ConstantData.SchedulerFilePath))
                {
                    File.Delete(fileDirectory + ConstantData.SchedulerFilePath);
                    Library.WriteLogData(fileDirectory + ConstantData.SchedulerFilePath + " file deleted.");
                }
            }
            catch (Exception ex)
            {
                // Any failure outside the per-file loop returns false, and installation is
                // skipped.
                Library.WriteLogData( ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Get the files location path from file using IO
        /// </summary>
        /// <param name="fileDirectory"></param>
        /// <returns></returns>
        private string GetFilesLocationPath(string fileDirectory)
        {
            // Stays empty when the file is absent or has only blank lines, or when reading fails.
            string fileLocationPath = string.Empty;
            try
            {
                string filePath = fileDirectory + ConstantData.SchedulerFilePath;
                if (File.Exists(filePath))
                {
                    using(StreamReader sr =new StreamReader(filePath))
                    {
                        string fileData;
                        while ((fileData = sr.ReadLine()) != null)
                        {
                            if (!string.IsNullOrEmpty(fileData))
                            {
                                fileLocationPath = fileData;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Library.WriteLogData( ex.Message);
            }
            return fileLocationPath;
        }

        /// <summary>
        /// Read files list from file using IO and return list
        /// </summary>
        /// <param name="fileDirectory"></param>
        /// <returns></returns>
        private List<string> GetFilesListFromFile(string fileDirectory)
        {
            // Blank lines are dropped. Names are kept as written and resolved against both
            // folders.
            List<string> FilesList = new List<string>();
            try
            {
                string filePath = fileDirectory + ConstantData.SchedulerFilesList;
                if (File.Exists(filePath))
                {
                    using (StreamReader sr = new StreamReader(filePath))
                    {
                        string fileData;
                        while ((fileData = sr.ReadLine()) != null)
                        {
                            if (!string.IsNullOrEmpty(fileData))
                            {
                                FilesList.Add(fileData);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Library.WriteLogData(ex.Message);
            }
            return FilesList;
        }
    }
}
