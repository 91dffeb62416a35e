/*
 * Keeps a scheduler up to date. It asks the service for the latest scheduler release, compares it
 * with the release recorded in the BackUpDetailsData, and on any difference downloads
 * "SchedulerRelease<major>.<minor>.zip" over FTP. The zip is extracted into the program's base
 * directory, the extracted folder path is appended to the file named by
 * ConstantData.SchedulerFilePath, and the updater executable is started. SchedulerVersionChecking
 * drives the sequence: FTP settings are loaded, the version check writes the latest numbers into
 * the data object, and the download builds its file name from those numbers. Every step logs its
 * progress and failures instead of throwing.
 */
using System;
using System.Linq;
using System.IO;
using System.Net;
using Ionic.Zip;
using System.Xml;

namespace ServiceInstall
{
    public struct FTPDownLoadHelper : IDisposable
    {
        public void SchedulerVersionChecking(BackUpDetailsData data, ServiceSettingsData serviceSettingsData)
        {
            using (FTPDetailsHelper ftpDetailsHelper = new FTPDetailsHelper())
            {
                Library.WriteErrorLog("Scheduler Version Checking Process Started.");
                FTPSettingsData ftpSettingsData = ftpDetailsHelper.GetDataByGivenFileName(ConstantData.FileNameForReleaseFTP);
                // Returns false on any failure, so errors in the version check suppress the
                // download rather than forcing it.
                bool isNeedToChange = SchedulerVersionCheckingProcess(data, serviceSettingsData);
                Library.WriteErrorLog("Scheduler Version No " + data.Scheduler_Latest_Major_RelNo + "." + data.Scheduler_Latest_Minor_RelNo);
                if (isNeedToChange)
                {
                    string ftpAddress = ftpDetailsHelper.GetFTPIPAddressWithPortNo(ftpSettingsData);
                    Library.WriteErrorLog("Latest Scheduler Download Process Started.");
                    DownloadFileFromFTP(data, ftpSettingsData, ftpAddress);
                }
            }
        }

        private bool SchedulerVersionCheckingProcess(BackUpDetailsData data, ServiceSettingsData serviceSettingsData)
        {
            try
            {
                using (FTPDetailsHelper ftpDetailsHelper = new FTPDetailsHelper())
                {
                    System.Xml.Linq.XElement xeleDetails = new System.Xml.Linq.XElement("AppVer",
                                new System.Xml.Linq.XElement("AppVerData",
                                     new System.Xml.Linq.XAttribute("AppId", ConstantData.Sch_ApplicationId)));
                    // The request is an AppVer element holding one AppVerData with the scheduler
                    // application id. The reply is expected to be XML whose child elements carry
                    // Major_RelNo and Minor_RelNo attributes.
                    string resData = ftpDetailsHelper.ServiceHittingProcess(serviceSettingsData, "USP_SchedulerHelper", xeleDetails, "GetLatestAppVersion");
                    if (!string.IsNullOrEmpty(resData))
                    {
                        System.Xml.Linq.XElement xele = System.Xml.Linq.XElement.Parse(resData);
                        if (xele != null && xele.HasElements)
                        {
                            // When several children carry the attributes, the last one wins,
                            // because each assignment overwrites the previous one.
                            foreach (System.Xml.Linq.XElement item in xele.Elements())
                            {
                                if (item.Attribute("Major_RelNo") != null)
                                {
                                    data.Scheduler_Latest_Major_RelNo = Convert.ToInt32(item.Attribute("Major_RelNo").Value);
                                }
                                if (item.Attribute("Minor_RelNo") != null)
                                {
                                    data.Scheduler_Latest_Minor_RelNo = Convert.ToInt32(item.Attribute("Minor_RelNo").Value);
                                }
                            }
                        }
                        // A latest major number of 0 (no usable reply row) means no update.
                        // Otherwise any difference counts, including a lower latest number. For
                        // example, installed 2.3 against latest 2.4 gives true, 2.3 gives false,
                        // and 3.0 gives true.
                        if (data.Scheduler_Latest_Major_RelNo > 0)
                        {
                            if (data.Scheduler_Latest_Major_RelNo.Equals(data.Scheduler_Major_RelNo))
                            {
                                if (data.Scheduler_Latest_Minor_RelNo.Equals(data.Scheduler_Minor_RelNo))
                                {
                                    Library.WriteErrorLog("Scheduler Version matched.");
                                    return false;
                                }
                                else
                                {
                                    Library.WriteErrorLog("Scheduler Minor Version missmatched.");
                                    return true;
                                }
                            }
                            else
                            {
                                Library.WriteErrorLog("Scheduler Major Version missmatched.");
                                return true;
                            }
                        }
                    }                    
                }
            }
            catch (Exception ex)
            {
                Library.WriteErrorLog(ex.Message);
            }
            return false;
        }

        private void DownloadFileFromFTP(BackUpDetailsData data, FTPSettingsData ftpSettingsData, string ftpUrlBase)
        {
            try
            {
                // The directory listing works as a connection and login check. GetResponse throws
                // on an unreachable server or rejected credentials, which jumps to the catch
                // before any download.
                FtpWebRequest requestDir = (FtpWebRequest)WebRequest.Create(ftpUrlBase);
                requestDir.Credentials = new NetworkCredential(ftpSettingsData.FTPUser, ftpSettingsData.FTPPWD);
                requestDir.Method = WebRequestMethods.Ftp.ListDirectory;
                FtpWebResponse responseDir = (FtpWebResponse)requestDir.GetResponse();

                using (WebClient ftpClient = new WebClient())
                {
                    ftpClient.Credentials = new NetworkCredential(ftpSettingsData.FTPUser, ftpSettingsData.FTPPWD);
                    // Example: latest 2.4 gives "SchedulerRelease2.4", fetched from ftpUrlBase +
                    // BackupFolderName + "/SchedulerRelease2.4.zip" and saved as
                    // SchedulerRelease2.4.zip in the base directory.
                    string fileName = "SchedulerRelease" + data.Scheduler_Latest_Major_RelNo + "." + data.Scheduler_Latest_Minor_RelNo;
                    string ftpFilePath = ftpUrlBase + ftpSettingsData.BackupFolderName + "/" + fileName + ".zip";
                    string localFilePath = AppDomain.CurrentDomain.BaseDirectory + fileName + ".zip";
                    string localFolderPath = AppDomain.CurrentDomain.BaseDirectory;
                    // This folder path assumes the archive's entries sit under a top-level folder
                    // named like the zip, since extraction targets the base directory itself.
                    string localFolderPathWithFileName = localFolderPath + fileName + "\\";

                    ftpClient.DownloadFile(ftpFilePath, localFilePath);
                    Library.WriteErrorLog("'" + fileName + "' file downloaded successfully from FTP.");
                    if (File.Exists(localFilePath))
                    {
                        // Removes an earlier copy of the same release folder so extraction starts
                        // from an empty target.
                        if (Directory.Exists(localFolderPathWithFileName))
                        {
                            Directory.Delete(localFolderPathWithFileName, true);
                        }

                        ZipFile zip = ZipFile.Read(localFilePath);
                        zip.ExtractAll(localFolderPath);
                        zip.Dispose();
                        Library.WriteErrorLog("'" + fileName + "' file extracted successfully.");
                        // The zip is deleted only after a successful extraction. The recorded path
                        // and updater launch follow, so the updater sees the extracted files.
                        File.Delete(localFilePath);
                        WriteSchedulerFilePath(localFolderPathWithFileName);
                        ExecuteSchedulerFilesUpdater();
                    }
                }
            }
            catch (Exception ex)
            {
                // Recognises the connection failure by its message text, so the extra hint only
                // appears when that exact English text is present.
                if (ex.Message.Contains("Unable to connect to the remote server"))
                {
                    string exp = "Unable to connect to the remote server, Please check your internet Connection.";
                    Library.WriteErrorLog(ex.Message + Environment.NewLine + exp);
                }
                else
                {
                    Library.WriteErrorLog(ex.Message);
                }
            }
        }

        /// <summary>
        /// Appends the value as a new line rather than overwriting, so paths from earlier updates
        /// stay in the file. Any error here is swallowed without logging.
        /// </summary>
        public void WriteSchedulerFilePath(string value)
        {
            StreamWriter log = null;
            try
            {
                string filePath = AppDomain.CurrentDomain.BaseDirectory + "\\" + ConstantData.SchedulerFilePath;
                DirectoryInfo Folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                if (!Folder.Exists)
                {
                    Folder.Create();
                }
                log = new StreamWriter(filePath, true);
                log.WriteLine(value);
                log.Flush();
                log.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Starts the updater only when its executable exists in the base directory, and does not
        /// wait for it to finish.
        /// </summary>
        public void ExecuteSchedulerFilesUpdater()
        {
            Library.WriteErrorLog("Scheduler Files Updater Execution started.");
            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + ConstantData.SchedulerFileUpdater))
            {
                System.Diagnostics.Process.Start(AppDomain.CurrentDomain.BaseDirectory + ConstantData.SchedulerFileUpdater);
            }
        }

        public void Dispose()
        {
        }
    }
}
