/*
 * Uploads each database's zipped backup files to an FTP server and records progress both in the
 * log and in backup history sent to the web service. FTPFileUploadProcess reads the FTP settings,
 * asks the service for the server month and year to name a month folder, creates that folder if
 * needed, then uploads every zip file of every database in order. Each file gets a start record
 * (status 1) and then either an end record (2) or a failure record (5); after a database's files
 * one summary follows, 3 when all uploaded and 6 otherwise. Every history record passes through
 * LogforFileUpload, which logs first and then posts.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Collections.Generic;

namespace ServiceInstall
{
    public struct FTPUploadHelper : IDisposable
    {
        public void FTPFileUploadProcess(BackUpDetailsData data, ServiceSettingsData serviceSettingsData, List<ZipFileData> zipPathList)
        {
            // A null or empty list does nothing, not even the start log line.
            if (zipPathList != null && zipPathList.Count > 0)
            {
                Library.WriteErrorLog("FTP Process Started ");

                using (FTPDetailsHelper _objFTP = new FTPDetailsHelper())
                {
                    FTPSettingsData ftpSettingsData = _objFTP.GetDataByGivenFileName(ConstantData.FileNameForFTP);
                    string ftpServerPath = _objFTP.GetFTPIPAddressWithPortNo(ftpSettingsData);
                    string serverMnthAndYear = GetServerMonthAndYear(serviceSettingsData);
                    // The FTP address, backup folder name and month-year text are joined into one
                    // folder URL; every file of this run goes into it.
                    string ftpMonthFolderUrl = ftpServerPath + ftpSettingsData.BackupFolderName + "/" + serverMnthAndYear;

                    //Directory Creation
                    FTPHelper _ftp = new FTPHelper();
                    // A failure to check or create the folder is logged and the uploads are still
                    // attempted.
                    try
                    {
                        if (!_ftp.FTPDirectoryExists(ftpMonthFolderUrl, ftpSettingsData))
                        {
                            _ftp.FTPDirectoryCreation(ftpMonthFolderUrl, ftpSettingsData);
                        }
                    }
                    catch (Exception ex)
                    {
                        Library.WriteErrorLog("Error 103 : " + ex.Message);
                    }

                    //File Upload
                    foreach (ZipFileData _data in zipPathList)
                    {
                        // Counters are per database: filesCount counts successes, and i is the
                        // 1-based position of the current file, sent as RNo.
                        int filesCount = 0;
                        List<string> failedFileUploads = new List<string>();
                        string fName = string.Empty;
                        int i = 0;
                        foreach (ZipFileInfoData zData in _data.ZipFileInfoList)
                        {
                            i++;
                            fName = Path.GetFileName(zData.ZipFileNameWithExt);
                            string starttimedbt = MessagesforLogFile(_data.BackupDBDetails);
                            string StartMessage = starttimedbt + " - File(" + fName + ") Upload Process Started";
                            LogforFileUpload(data, serviceSettingsData, _data.BackupDBDetails, 1, fName, i, StartMessage, _data.ZipFileInfoList.Count);

                            try
                            {
                                // A false result is turned into an exception so it follows the
                                // same path as a thrown error: the file is listed as failed and a
                                // status 5 record carries the message.
                                if (!_ftp.FTPUploadProcess(ftpMonthFolderUrl, fName, zData.ZipFileNameWithExt, ftpSettingsData))
                                {
                                    throw new Exception("Error 105 : File(" + fName + ") Upload Process Failed");
                                }
                                filesCount++;

                                string endtimedbt = MessagesforLogFile(_data.BackupDBDetails);
                                string endMessage = endtimedbt + " - File(" + fName + ") Upload Process Ended";
                                LogforFileUpload(data, serviceSettingsData, _data.BackupDBDetails, 2, fName, i, endMessage, _data.ZipFileInfoList.Count);
                            }
                            catch (Exception ex)
                            {
                                failedFileUploads.Add(fName);
                                LogforFileUpload(data, serviceSettingsData, _data.BackupDBDetails, 5, fName, i, ex.Message, _data.ZipFileInfoList.Count);
                            }
                        }
                        // Called once per database after all its files, with the final position,
                        // so j equals the number of files tried.
                        MessagesForDatabasesUploadintoFTP(data, serviceSettingsData, _data.BackupDBDetails, filesCount, _data.ZipFileInfoList.Count, failedFileUploads, fName, i);

                        i = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Asks the web service for the server's month and year and joins the two attribute texts
        /// with no separator; if several rows come back the last one wins, and an empty reply gives
        /// an empty string.
        /// </summary>
        private string GetServerMonthAndYear(ServiceSettingsData serviceSettingsData)
        {
            using (FTPDetailsHelper _objFTP = new FTPDetailsHelper())
            {
                XElement xEle = new XElement("Month");
                string serverMnthAndYear = string.Empty;
                string resultData = _objFTP.ServiceHittingProcess(serviceSettingsData, "USP_BackupsHelper", xEle, "GetServerMonth");
                if (!string.IsNullOrEmpty(resultData))
                {
                    XElement _bodyXele = XElement.Parse(resultData);
                    foreach (XElement xelement in _bodyXele.Elements())
                    {
                        string serverMnth = xelement.Attribute("ServerMonth").Value;
                        string serverYr = xelement.Attribute("ServerYear").Value;
                        serverMnthAndYear = serverMnth + serverYr;
                    }
                }
                return serverMnthAndYear;
            }
        }

        /// <summary>
        /// Picks the summary record: with 3 files of which 2 uploaded, filesCount 2 differs from 3,
        /// so a status 6 record lists the failed file name. An empty file list gives 0 equal to 0
        /// and so a status 3 success record.
        /// </summary>
        private void MessagesForDatabasesUploadintoFTP(BackUpDetailsData data, ServiceSettingsData serviceSettingsData, BackupDBData dbData,
            int filesCount, int countFilesList, List<string> filesList, string fName, int j)
        {
            if (filesCount == countFilesList)
            {
                string fileUploadMessage = "(" + dbData.DataBaseName + ") uploaded to FTP server successfully.";
                LogforFileUpload(data, serviceSettingsData, dbData, 3, "", j, fileUploadMessage, countFilesList);
            }
            else
            {
                string failedFileErrorMessage = "(" + dbData.DataBaseName + ") Files are uploaded partially, ";
                foreach (string failedFile in filesList)
                {
                    failedFileErrorMessage = failedFileErrorMessage + Environment.NewLine + failedFile;
                }
                failedFileErrorMessage = failedFileErrorMessage + Environment.NewLine + "(" + dbData.DataBaseName + ") are Failed to upload.";
                LogforFileUpload(data, serviceSettingsData, dbData, 6, "", j, failedFileErrorMessage, countFilesList);
            }
        }

        /// <summary>
        /// Builds a prefix such as "Timer2(9:5)" from Timer, Hours and Minutes, without zero
        /// padding.
        /// </summary>
        private string MessagesforLogFile(BackupDBData dbData)
        {
            return (dbData.Timer + "(" + dbData.Hours + ":" + dbData.Minutes + ")");
        }

        /// <summary>
        /// The log line is written before the web service call, so it is kept even if the history
        /// insert fails.
        /// </summary>
        private void LogforFileUpload(BackUpDetailsData data, ServiceSettingsData serviceSettingsData, BackupDBData dbData, int status,
            string fileName, int Rno, string msg, int noOfFiles)
        {
            Library.WriteErrorLog(msg);
            InsertFileUploadDetailsInDataBase(data, serviceSettingsData, dbData, status, fileName, Rno, msg, noOfFiles);
        }

        /// <summary>
        /// Posts one BackupsHistoryData element to the USP_BackupsHelper operation; any error is
        /// only logged, and the return value stays the initial empty string.
        /// </summary>
        private string InsertFileUploadDetailsInDataBase(BackUpDetailsData data, ServiceSettingsData serviceSettingsData, BackupDBData dbData, int status, string filenames, int i,
            string info, int noOfFiles)
        {
            string resultData = string.Empty;
            try
            {
                // Same unpadded form as the log prefix, e.g. 9:5.
                string Time = dbData.Hours + ":" + dbData.Minutes;
                XElement xEle = new XElement("BackupsHistory",
                                    new XElement("BackupsHistoryData",
                                    new XAttribute("MachineId", data.MachineId),
                                    new XAttribute("ClientId", data.ClientId),
                                    new XAttribute("DBId", dbData.DataBaseId),
                                    new XAttribute("DBName", dbData.DataBaseName),
                                    new XAttribute("Timer", dbData.Timer),
                                    new XAttribute("BackupTime", Time),
                                    new XAttribute("NoOfBackupFiles", noOfFiles),
                                    new XAttribute("RNo", i),
                                    new XAttribute("BackupFileName", filenames),
                                    new XAttribute("Status", status),
                                    new XAttribute("Info", info)
                                    ));
                using (FTPDetailsHelper _objFTP = new FTPDetailsHelper())
                {
                    _objFTP.ServiceHittingProcess(serviceSettingsData, "USP_BackupsHelper", xEle, "InsertFileUpLoadFiles");
                }
            }
            catch (Exception ex)
            {
                Library.WriteErrorLog(ex.Message);
            }

            return resultData;
        }
        #region IDisposable Members

        public void Dispose()
        {

        }
        #endregion
    }
}
