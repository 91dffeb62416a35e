/*
 * Runs one scheduled backup pass for SQL Server databases: DataBaseBackUpProcess prepares the
 * backup folder, fills in each BackupDBData entry's name, client id and status through SQL scripts
 * and a remote service call, then backs up, zips and deletes each .bak file. The resulting zip
 * lists feed an FTP upload (only entries whose status is 0 or 1) and an optional e-mail that
 * attaches every zip file, and a version check runs last. The BackupDBData objects are shared
 * mutable state: each enrichment step writes fields that later steps read, so the call order
 * inside DataBaseBackUpProcess matters. Library appends timestamped lines to log files under the
 * application directory, and ConstantData holds the file names and settings path the helpers read.
 * Several entry points catch exceptions and log only the message instead of rethrowing.
 */
namespace ServiceInstall
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceProcess;
    using System.Diagnostics;

    /// <summary>
    /// Static logging helpers; both overloads open, write, flush and close an append-mode
    /// StreamWriter on each call and swallow every exception, so a failed log write never reaches
    /// the caller.
    /// </summary>
    public static class Library
    {
        /// <summary>
        /// Write Exceptions to the text file with Date & Time, Exception Source & Exception Message
        /// </summary>
        /// <param name="ex">C# Exception</param>
        public static void WriteErrorLog(Exception ex)
        {
            System.IO.StreamWriter sw = null;
            try
            {
                // The exception overload writes to one fixed LogFile.txt beside the executable
                // rather than to the monthly files used by the string overload.
                sw = new System.IO.StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "\\LogFile.txt", true);
                // Line format is the current-culture date and time, a colon, the trimmed exception
                // source, a semicolon and the message.
                sw.WriteLine(DateTime.Now.ToString() + ":" + ex.Source.Trim() + ";" + ex.Message);
                sw.Flush();
                sw.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Write Exceptions to the text file with Date & Time, Exception Source & Exception Message
        /// </summary>
        /// <param name="Message">Exception String as Message</param>
        public static void WriteErrorLog(string Message)
        {
            System.IO.StreamWriter sw = null;
            try
            {

                // The string overload keeps logs in a LogInfo subfolder; concatenating without a
                // separator relies on BaseDirectory ending in one.
                string logPath = AppDomain.CurrentDomain.BaseDirectory + "LogInfo";
                // One file per month: the month name comes from the current culture's full month
                // format, followed by the four-digit year, so entries roll into a new file when
                // the month changes.
                string logPathWithFileName = logPath + "\\LogFile" + DateTime.Now.ToString("MMMM") + DateTime.Now.Year + ".txt";
                System.IO.DirectoryInfo logFolder = new System.IO.DirectoryInfo(logPath);
                // The folder is created on first use; StreamWriter would fail on a missing
                // directory, and that failure would be swallowed silently.
                if (!(logFolder.Exists))
                {
                    logFolder.Create();
                }
                sw = new System.IO.StreamWriter(logPathWithFileName, true);
                sw.WriteLine(DateTime.Now.ToString() + ":" + Message);
                sw.Flush();
                sw.Close();
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Holds the backup workflow; it keeps no fields, so every method opens its own
    /// DBConnectionHelper and SQLCommonScript and passes state only through the BackUpDetailsData
    /// and BackupDBData arguments, which it mutates in place.
    /// </summary>
    public class BackupHelper
    {
        /// <summary>
        /// Data Base Backup Process
        /// Description : This method is for validating the scheduer is having Local Database or not.Backup the database and convert to zip format and upload to FTP
        /// </summary>
        /// <param name="_data"></param>
        /// <param name="SchDBList"></param>
        public void DataBaseBackUpProcess(BackUpDetailsData _data, List<BackupDBData> SchDBList)
        {
            try
            {
                Library.WriteErrorLog("Timer ticked and Backup process started.");

                // zipPathList collects archives to upload together with their database entry;
                // zipFilesInfoList collects every archive file or segment for mail, regardless of
                // status.
                List<ZipFileData> zipPathList = new List<ZipFileData>();
                List<ZipFileInfoData> zipFilesInfoList = new List<ZipFileInfoData>();

                // Creates the backup folder and grants the service SID access before any BACKUP
                // command writes into it.
                FolderCreationForBackups(_data.Path);
                // Names are resolved from ids first, because the status reads and the backups
                // below connect using DataBaseName.
                GetDataBaseNameBasedonDBId(SchDBList);
                // Client ids are filled in on the full database list, which
                // GetClientWiseBackupStatus groups by ClientId; a non-numeric result throws in
                // Convert.ToInt32 and ends this pass in the catch below.
                GetDataBaseClientId(_data._databaseList);
                // The service settings read here are kept for the whole pass: the remote status
                // call, the FTP upload and the version check all take them.
                using (FTPDetailsHelper _fTPDetailsHelper = new FTPDetailsHelper())
                {
                    //Get Service data from xml file
                    ServiceSettingsData serviceSettingsData = _fTPDetailsHelper.GetServiceDataByGivenFileName(ConstantData.FileNameForService);

                    //call server for scheduler DB backup status based on client basis
                    GetClientWiseBackupStatus(serviceSettingsData,_data._databaseList);

                    //offline db backup status
                    GetDataBaseBackUpStatus(SchDBList);


                    // Each database runs backup then zip in sequence; an exception from any step
                    // escapes the loop to the outer catch, so later databases, the upload, the
                    // mail and the version check are skipped for this pass.
                    foreach (var data in SchDBList)
                    {
                        // Entries whose status is 8, as read by GetDataBaseBackUpStatus, are
                        // skipped entirely and produce no backup or zip.
                        if (data.DBStatus != 8)
                        {
                            // PrepareFileName appends a timestamped .bak name to _data.Path
                            // directly, so the path must end with a separator.
                            string filePath = PrepareFileName(_data.Path, data.DataBaseName); //Get Backup Path

                            BackUpTakenProcess(filePath, data); // backup the data base

                            // The first argument is the folder where archives are written; the
                            // second is the .bak file, which CreateZipFile deletes after zipping.
                            BackUpConvertTOZipProcess(_data.Path, filePath, data, zipPathList, zipFilesInfoList); //convert to zip format
                        }
                    }

                   

                    // Upload runs only when at least one archive belonged to a database with
                    // status 0 or 1.
                    if (zipPathList != null && zipPathList.Count > 0)
                    {
                        using (FTPUploadHelper _fTPUploadHelper = new FTPUploadHelper())
                        {
                            _fTPUploadHelper.FTPFileUploadProcess(_data, serviceSettingsData, zipPathList); //upload the data base backups details to ftp
                        }
                    }

                    // Mail is sent only when enabled and at least one zip file or segment exists;
                    // it covers all zipped databases, not only those queued for upload.
                    if (_data.SendMail)
                    {
                        if (zipFilesInfoList !=null && zipFilesInfoList.Count > 0)
                        {
                            using (EMailHelper _eMailHelper = new EMailHelper())
                            {
                                _eMailHelper.EMailProcess(zipFilesInfoList);//sending mail process
                            }
                        }
                    }

                    // The version check runs on every pass, even when nothing was backed up.
                    VersionCheckingProcess(_data, serviceSettingsData); //scheduler application version checking

                }

            }
            catch (Exception ex)
            {
                // Only the message is logged; stack trace and source are dropped.
                Library.WriteErrorLog(ex.Message);
            }
        }

        /// <summary>
        /// Version Cheking Process
        /// Description : It is used to check Update Scheduler Application
        /// </summary>
        /// <param name="data"></param>
        /// <param name="serviceSettingsData"></param>
        /// <returns></returns>
        private bool VersionCheckingProcess(BackUpDetailsData data, ServiceSettingsData serviceSettingsData)
        {
            // Delegates to FTPDownLoadHelper; the result is always true, so an exception from the
            // check is the only failure signal and propagates to the caller's catch.
            using (FTPDownLoadHelper _fTPDownLoadHelper = new FTPDownLoadHelper())
            {

                _fTPDownLoadHelper.SchedulerVersionChecking(data, serviceSettingsData);
           }
            return true;
        }

        /// <summary>
        /// Get Data Base Name Based on Id
        /// Description : To get Data Base Name
        /// </summary>
        /// <param name="SchDBList"></param>
        private void GetDataBaseNameBasedonDBId(List<BackupDBData> SchDBList)
        {
            // Each id is resolved against the master database of its own server; an empty result
            // keeps whatever DataBaseName the entry already had.
            foreach (var data in SchDBList)
            {

                string result = GetDataBaseNameBasedonId(data.ServerName, data.DataBaseId);
                if (!string.IsNullOrEmpty(result))
                {
                    data.DataBaseName = result;
                }
            }

        }

        /// <summary>
        /// Get Data Base Client Id
        /// </summary>
        /// <param name="totalDBList"></param>
        private void GetDataBaseClientId(List<BackupDBData> totalDBList)
        {
            // Queries each database for its client id; an empty result leaves ClientId unchanged.
            foreach (var data in totalDBList)
            {
                string result = GetDataBaseClientId(data);
                if (!string.IsNullOrEmpty(result))
                {
                    data.ClientId = Convert.ToInt32(result);
                }
            }
        }

        /// <summary>
        /// Get Data Base Backup Status
        /// </summary>
        /// <param name="SchDBList"></param>
        private void GetDataBaseBackUpStatus(List<BackupDBData> SchDBList)
        {
            // The status script is built once and run against every database; an empty result
            // leaves DBStatus unchanged, and a non-numeric one throws out of the loop.
            using (DBConnectionHelper _dBConnectionHelper = new DBConnectionHelper())
            {
                using (SQLCommonScript _sQLCommonScript = new SQLCommonScript())
                {
                    string inputscript = _sQLCommonScript.GetBackUpStatusScript();
                    foreach (var data in SchDBList)
                    {
                        string result2 = _dBConnectionHelper.CommandExecutionAndReturnResult(inputscript, data.ServerName, data.DataBaseName);
                        if (!string.IsNullOrEmpty(result2))
                        {
                            data.DBStatus = Convert.ToInt32(result2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get Data Base Name Based on Id
        /// </summary>

        /// <param name="serverName"></param>
        /// <param name="dbId"></param>
        /// <returns></returns>
        private string GetDataBaseNameBasedonId(string serverName, int dbId)
        {
            // The name lookup runs in master because the database name is not yet known; it
            // returns an empty string rather than null when nothing comes back.
            using (DBConnectionHelper _dBConnectionHelper = new DBConnectionHelper())
            {
                using (SQLCommonScript _sQLCommonScript = new SQLCommonScript())
                {
                    string resultscript = _sQLCommonScript.GetDataBaseNameBasedonIdScript(dbId);
                    string result = _dBConnectionHelper.CommandExecutionAndReturnResult(resultscript, serverName, "master");
                    string dbresult = string.Empty;
                    if (!string.IsNullOrEmpty(result))
                    {
                        dbresult = result;
                    }
                    return dbresult;
                }
            }
        }

        /// <summary>
        /// Get Data Base Client Id
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private string GetDataBaseClientId(BackupDBData data)
        {
            // Runs the client id script inside the database itself; an empty result maps to an
            // empty string, which the caller treats as no value.
            using (DBConnectionHelper _dBConnectionHelper = new DBConnectionHelper())
            {
                using (SQLCommonScript _sQLCommonScript = new SQLCommonScript())
                {
                    string resultscript = _sQLCommonScript.GetDataBaseClientIdScript();
                    string result = _dBConnectionHelper.CommandExecutionAndReturnResult(resultscript, data.ServerName, data.DataBaseName);
                    string dbresult = string.Empty;
                    if (!string.IsNullOrEmpty(result))
                    {
                        dbresult = result;
                    }
                    return dbresult;
                }
            }
        }

        /// <summary>
        /// Executes the backup script for filePath on the database's own connection; nothing is
        /// returned, so a failed backup surfaces only as an exception here or as CreateZipFile
        /// failing to open the missing .bak.
        /// </summary>
        private void BackUpTakenProcess(string filePath, BackupDBData data)
        {
            using (DBConnectionHelper _dBConnectionHelper = new DBConnectionHelper())
            {
                using (SQLCommonScript _sQLCommonScript = new SQLCommonScript())
                {
                    string commonscript = _sQLCommonScript.GetDBBackupScript(filePath);
                    _dBConnectionHelper.CommandExecution(commonscript, data.ServerName, data.DataBaseName);
                }
            }
        }

        /// <summary>
        /// Get Machine Id And Client Id
        /// Get Scheduler machine Id and  clientid from database
        /// </summary>
        /// <param name="_data"></param>
        /// <param name="dbData"></param>
        public void GetMachineIdAndClientId(BackUpDetailsData _data, BackupDBData dbData)
        {
            // Reads machine and client ids as XML from the database; each child element is applied
            // in turn, so when several children exist the last non-empty values win.
            try
            {
                using (DBConnectionHelper _dBConnectionHelper = new DBConnectionHelper())
                {
                    using (SQLCommonScript _sQLCommonScript = new SQLCommonScript())
                    {
                        string commonscript = _sQLCommonScript.CommonScriptProcess();
                        string result = _dBConnectionHelper.CommandExecutionAndReturnResult(commonscript, dbData.ServerName, dbData.DataBaseName);
                        if (!string.IsNullOrEmpty(result))
                        {
                            // XElement.Parse needs a single root element, so the script's result
                            // must be one well-formed XML document.
                            System.Xml.Linq.XElement xele = System.Xml.Linq.XElement.Parse(result);
                            foreach (System.Xml.Linq.XElement item in xele.Elements())
                            {
                                // A child without the MachineId or ClientId attribute makes
                                // Attribute return null and .Value throw; the catch logs it,
                                // keeping values applied from earlier children.
                                if (!string.IsNullOrEmpty(item.Attribute("MachineId").Value))
                                {
                                    _data.MachineId = item.Attribute("MachineId").Value;
                                }

                                if (!string.IsNullOrEmpty(item.Attribute("ClientId").Value))
                                {
                                    // ClientId is parsed as a 64-bit integer here, while
                                    // per-database client ids are parsed as 32-bit.
                                    _data.ClientId = Convert.ToInt64(item.Attribute("ClientId").Value);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Library.WriteErrorLog(ex.Message);
            }
        }

        /// <summary>
        /// Fills MachineId and ClientId into _data from dbData's database, then validates them; the
        /// fill logs its own errors, so a failure shows up here only as false.
        /// </summary>
        public bool GetLocalDataBaseValidation(BackUpDetailsData _data, BackupDBData dbData)
        {
            GetMachineIdAndClientId(_data, dbData);
            if (!CommonListpreparation(_data))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Common List Preparation
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool CommonListpreparation(BackUpDetailsData data)
        {
            // Returns true when MachineId is non-empty and ClientId is positive; otherwise false
            // only for an empty MachineId or a ClientId of exactly zero. Example: MachineId "M1"
            // with ClientId -3 fails the first test but neither failure check, so it returns true.
            if (!string.IsNullOrEmpty(data.MachineId) && data.ClientId > 0)
            {
            }
            else
            {
                if (string.IsNullOrEmpty(data.MachineId))
                {
                    return false;
                }
                if (data.ClientId == 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// call Server for scheduler DB backup status based on client basis
        /// </summary>
        /// <param name="serviceSettingsData"></param>
        /// <param name="list"></param>
        private void GetClientWiseBackupStatus(ServiceSettingsData serviceSettingsData, List<BackupDBData> list)
        {
            try
            {
                // Builds the request as a Client element with one ClientData child per distinct
                // client id; entries with ClientIds 4, 4 and 7 send two children.
                using (FTPDetailsHelper _fTPDetailsHelper = new FTPDetailsHelper())
                {
                    System.Xml.Linq.XElement xele = new System.Xml.Linq.XElement("Client");
                    var distinctClientIds = list.Select(x => x.ClientId).Distinct().ToList();
                    foreach (var id in distinctClientIds)
                    {
                        System.Xml.Linq.XElement xe = new System.Xml.Linq.XElement("ClientData", new System.Xml.Linq.XAttribute("ClientId", id));
                        xele.Add(xe);
                    }
                    // Calls the remote service with a procedure name and transaction type; an
                    // empty reply leaves all databases untouched.
                    string backUpStatus = _fTPDetailsHelper.ServiceHittingProcess(serviceSettingsData, "USP_SchedulerHelper", xele, "GetDBBackupStatus");

                    if (!string.IsNullOrEmpty(backUpStatus))
                    {
                        xele = System.Xml.Linq.XElement.Parse(backUpStatus);
                        if (xele != null && xele.HasElements)
                        {
                            foreach (System.Xml.Linq.XElement item in xele.Elements())
                            {
                                // Defaults apply when the reply lacks an attribute: empty machine
                                // id, database id "0" and status "1"; an empty Narration3 also
                                // falls back to "1".
                                string machineId ="";
                                string dbId = "0";
                                string schStatus = "1";

                                if (item.Attribute("MachineId") != null)
                                {
                                    machineId = item.Attribute("MachineId").Value;
                                }

                                if (item.Attribute("DataBaseId") != null)
                                {
                                    dbId = item.Attribute("DataBaseId").Value;
                                }

                                if (item.Attribute("Narration3") != null)
                                {
                                    if (!string.IsNullOrEmpty(item.Attribute("Narration3").Value))
                                     schStatus = item.Attribute("Narration3").Value;                            
                                }

                                // Matches by comparing DataBaseId's ToString with the reply's
                                // string, so id 12 matches "12" but not "012"; every list entry
                                // with that id gets the status written.
                                var dbData = list.Where(x => x.DataBaseId.ToString().Equals(dbId)).ToList();
                                if (dbData != null && dbData.Count > 0)
                                {
                                    SetDataBaseScheduleStatus(dbData, machineId, dbId, schStatus); 
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Library.WriteErrorLog(ex.Message);
            }
        }

        /// <summary>
        /// Builds and runs the status-setting script on each matching database; the returned result
        /// is discarded.
        /// </summary>
        private void SetDataBaseScheduleStatus(List<BackupDBData> list, string machineId, string dbId, string scheduleStatus)
        {
            using (DBConnectionHelper _dBConnectionHelper = new DBConnectionHelper())
            {
                using (SQLCommonScript _sQLCommonScript = new SQLCommonScript())
                {
                    foreach (var data in list)
                    {
                        string commonscript = _sQLCommonScript.SetDataBaseSchedulerStatusScript(machineId, dbId, scheduleStatus);
                        _dBConnectionHelper.CommandExecutionAndReturnResult(commonscript, data.ServerName, data.DataBaseName);
                    }
                }
            }
        }
                
        /// <summary>
        /// Zips one .bak file; the zip goes to the upload list only for status 0 or 1, but its
        /// files always go to the mail list, and a zip that produced no entries adds nothing to
        /// either.
        /// </summary>
        public void BackUpConvertTOZipProcess(string filePath, string filepathWithName, BackupDBData data, List<ZipFileData> zipPathList, List<ZipFileInfoData> zipFilesInfoList)
        {
            // The last argument is the size threshold in bytes: larger backups are split into
            // segments of this size.
            ZipFileData zipFileData = CreateZipFile(filePath, data.DataBaseName, filepathWithName, 10485760);
            if (zipFileData.ZipFileInfoList != null && zipFileData.ZipFileInfoList.Count > 0)
            {
                if (data.DBStatus.Equals(1) || data.DBStatus.Equals(0))
                {
                    zipFileData.BackupDBDetails = data;
                    zipPathList.Add(zipFileData);
                }
                zipFilesInfoList.AddRange(zipFileData.ZipFileInfoList);
            }
        }

        /// <summary>
        /// Compresses bakpath into a zip in bakBasepath, splitting it into segments when it exceeds
        /// eachfilesize, records each resulting file in the returned ZipFileData and deletes the
        /// .bak on success. Any exception is logged and the partly filled ZipFileData is returned,
        /// leaving the .bak in place.
        /// </summary>
        public ZipFileData CreateZipFile(string bakBasepath, string dataBaseName, string bakpath, int eachfilesize)
        {
            ZipFileData zipFileData = new ZipFileData();

            try
            {

                int nooffiles = 0;
                string backupfilename = System.IO.Path.GetFileName(bakpath);
                // Example: Sales_<date>(9.5.7).bak becomes Sales_<date>(9.5.7).zip, and
                // fileextention is then .zip.
                string zipfilename = backupfilename.Replace(".bak", ".zip");
                string fileextention = System.IO.Path.GetExtension(zipfilename);
                //get file information for get the file size
                System.IO.FileStream fs = new System.IO.FileStream(bakpath, System.IO.FileMode.Open, System.IO.FileAccess.Read);

                // The stream is opened only to read the length and is disposed before the delete
                // below, since an open handle would block File.Delete.
                long filesize = fs.Length;
                string backupSplitFilesPath = bakBasepath;

                // Base name for the split archive and for every info entry: folder plus database
                // name, date and unpadded hour.minute.second, so 9:05:07 gives (9.5.7).
                string zipSecuredFiles = System.IO.Path.Combine(backupSplitFilesPath, dataBaseName + "_" + DateTime.Now.Date.ToString("dd-MM-yyyy") + "(" + DateTime.Now.Hour + "." + DateTime.Now.Minute + "." + DateTime.Now.Second + ")");
                // A file exactly eachfilesize bytes long takes the single-archive branch.
                if (filesize > eachfilesize)
                {
                    // The split branch uses BZip2 compression and Zip64 only when needed;
                    // MaxOutputSegmentSize makes DotNetZip write a spanned archive.
                    using (Ionic.Zip.ZipFile _zip = new Ionic.Zip.ZipFile(backupfilename))
                    {
                        _zip.UseZip64WhenSaving = Ionic.Zip.Zip64Option.AsNecessary;
                        _zip.CompressionMethod = Ionic.Zip.CompressionMethod.BZip2;
                        _zip.MaxOutputSegmentSize = eachfilesize;
                        _zip.AddFile(bakpath, dataBaseName + "_" + DateTime.Now.Date.ToString("dd-MM-yyyy") + "(" + DateTime.Now.Hour + "." + DateTime.Now.Minute + "." + DateTime.Now.Second + ")");
                        _zip.Save(zipSecuredFiles + fileextention);
                        // The segment count comes from the library after Save and drives the loop
                        // below.
                        nooffiles = _zip.NumberOfSegmentsForMostRecentSave;
                    }

                    // Entry names follow spanned-archive naming: segment 0 is recorded as the
                    // .zip, segment i as .z plus i padded to two digits. Example: three segments
                    // give .zip, .z01 and .z02.
                    for (int i = 0; i < nooffiles; i++)
                    {
                        if (i == 0)
                        {
                            ZipFileInfoData zipFileInfoData = new ZipFileInfoData();
                            zipFileInfoData.ZipFileName = zipSecuredFiles;
                            zipFileInfoData.ZipFileNameWithExt = zipSecuredFiles + fileextention;
                            zipFileData.ZipFileInfoList.Add(zipFileInfoData);
                        }
                        else
                        {
                            string fileno = string.Empty;
                            // Only one- or two-digit numbers are handled; from segment 100 on the
                            // suffix stays empty, giving a bare .z.
                            if (i.ToString().Length == 1)
                                fileno = "0" + i;
                            else if (i.ToString().Length == 2)
                                fileno = i.ToString();
                            ZipFileInfoData zipFileInfoData = new ZipFileInfoData();
                            zipFileInfoData.ZipFileName = zipSecuredFiles;
                            zipFileInfoData.ZipFileNameWithExt = zipSecuredFiles + ".z" + fileno;
                            zipFileData.ZipFileInfoList.Add(zipFileInfoData);
                        }
                    }
                    Library.WriteErrorLog("\'" + dataBaseName + "\' compressed to Zip format.");
                }
                else
                {
                    // The single-archive branch saves to bakBasepath concatenated with
                    // zipfilename, so bakBasepath must end with a separator; ZipFileName still
                    // holds the timestamped base name, used for mail subjects and logs.
                    using (Ionic.Zip.ZipFile _zip = new Ionic.Zip.ZipFile())
                    {
                        _zip.AddFile(bakpath, dataBaseName + "_" + DateTime.Now.Date.ToString("dd-MM-yyyy") + "(" + DateTime.Now.Hour + "." + DateTime.Now.Minute + "." + DateTime.Now.Second + ")");
                        _zip.Save(bakBasepath + zipfilename);
                        Library.WriteErrorLog("\'" + dataBaseName + "\' compressed to Zip format.");
                    }
                    ZipFileInfoData zipFileInfoData = new ZipFileInfoData();
                    zipFileInfoData.ZipFileName = zipSecuredFiles;
                    zipFileInfoData.ZipFileNameWithExt = bakBasepath + zipfilename;
                    zipFileData.ZipFileInfoList.Add(zipFileInfoData);
                }

                fs.Dispose();
                // The .bak is removed only after a successful zip; if anything above throws, the
                // catch skips this line and the backup file remains.
                System.IO.File.Delete(bakpath); //file deleting after converting to zip file

            }
            catch (Exception ex)
            {
                Library.WriteErrorLog(ex.Message);
            }
            return zipFileData;
        }

        /// <summary>
        /// Adds an inheritable allow rule for the service SID to the folder's access control list
        /// and writes the list back.
        /// </summary>
        public void FolderPermission(string sourcepath)
        {
            //get the access control
            System.Security.AccessControl.DirectorySecurity sec = System.IO.Directory.GetAccessControl(sourcepath);
            // Using this instead of the "SERVICE" string means we work on non-English systems; it holds the SQL Server service that writes the backups here.
            System.Security.Principal.SecurityIdentifier services = new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.ServiceSid, null);
            // Rights cover reading, writing, appending, deleting and attributes but not changing
            // permissions or ownership; ContainerInherit and ObjectInherit with no propagation
            // flags apply the rule to the folder, its subfolders and its files.
            sec.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(services, System.Security.AccessControl.FileSystemRights.ReadData | System.Security.AccessControl.FileSystemRights.WriteData | System.Security.AccessControl.FileSystemRights.AppendData | System.Security.AccessControl.FileSystemRights.ReadExtendedAttributes | System.Security.AccessControl.FileSystemRights.WriteExtendedAttributes | System.Security.AccessControl.FileSystemRights.ExecuteFile | System.Security.AccessControl.FileSystemRights.ReadAttributes | System.Security.AccessControl.FileSystemRights.WriteAttributes | System.Security.AccessControl.FileSystemRights.Delete | System.Security.AccessControl.FileSystemRights.ReadPermissions | System.Security.AccessControl.FileSystemRights.Synchronize, System.Security.AccessControl.InheritanceFlags.ContainerInherit | System.Security.AccessControl.InheritanceFlags.ObjectInherit, System.Security.AccessControl.PropagationFlags.None, System.Security.AccessControl.AccessControlType.Allow));
            System.IO.Directory.SetAccessControl(sourcepath, sec);
        }

        /// <summary>
        /// Creates the folder if needed and then always applies the permissions, so
        /// FolderPermission runs even for an existing folder.
        /// </summary>
        private void FolderCreationForBackups(string path)
        {
            System.IO.DirectoryInfo masterFolder = new System.IO.DirectoryInfo(path);
            if (!masterFolder.Exists)
            {
                masterFolder.Create();
            }
            FolderPermission(path);
        }

        /// <summary>
        /// Prepare File Name
        /// </summary>
        /// <param name="path">Get Back up Path</param>
        /// <param name="dbName">Data Base Name</param>
        /// <returns> File Name</returns>
        private string PrepareFileName(string path, string dbName)
        {
            // Example: path C:\B\ and dbName Sales at 14:03:09 give
            // C:\B\Sales_<dd-MM-yyyy>(14.3.9).bak; the time parts are not zero-padded.
            return path + dbName + "_" + DateTime.Now.Date.ToString("dd-MM-yyyy") + "(" + DateTime.Now.Hour + "." + DateTime.Now.Minute + "." + DateTime.Now.Second + ")" + ".bak";
        }
    }

    /// <summary>
    /// Constant Data
    /// </summary>
    public static class ConstantData
    {
        public static int Sch_ApplicationId = 110001;
        /// <summary>
        /// FilePath is absolute, built from the application base directory; the other file names
        /// are bare names without a directory.
        /// </summary>
        public static string FilePath = AppDomain.CurrentDomain.BaseDirectory + "Scheduler.xml";
        public static string FileNameForService = "LandevelServiceDetails.xml";
        public static string FileNameForFTP = "LandevelFTPDetails.xml";
        public static string FileNameForReleaseFTP = "LandevelReleaseFTPDetails.xml"; 
        public static string SchedulerFilePath = "SchedulerFilePath.txt";
        public static string SchedulerFileUpdater = "SchedulerFilesUpdater.exe";
        public static string SERVICE_NAME = "LANDEVEL SQL BackUp Scheduler";
        public static string SERVICE_Desc = "This service generates the scheduled database backups automatically.";
    }

    /// <summary>
    /// A struct that can sit in a using block; it holds no state and Dispose does nothing.
    /// </summary>
    public struct EMailHelper : IDisposable
    {
        /// <summary>
        /// Reads the mail settings on each call; when the settings file or its EmailSchedulerData
        /// element is missing, no mail is sent and nothing is logged.
        /// </summary>
        public void EMailProcess(List<ZipFileInfoData> zipPathList)
        {
            try
            {
                EMailSettingsData eMailSettingsData = GetMailConfigData();
                if (eMailSettingsData != null)
                    SendingMailProcess(zipPathList, eMailSettingsData.SMTP, eMailSettingsData.PortNo, eMailSettingsData.To, eMailSettingsData.Password, eMailSettingsData.From, eMailSettingsData.Subject , eMailSettingsData.Body);
            }
            catch (Exception ex)
            {
                Library.WriteErrorLog(ex.Message);
            }
        }

        /// <summary>
        /// Sends one message per zip file or segment, each with that single file attached, so a
        /// split archive arrives as several mails. The first missing file or failed send logs and
        /// returns false, leaving later files unsent.
        /// </summary>
        private bool SendingMailProcess(List<ZipFileInfoData> zipPathList, string _smtp, int _portNo, string _toMail, string _password, string _fromMail, string _subject, string _body)
        {
            try
            {
                // Sender, recipient, password and host must all be non-empty and the port
                // positive; otherwise, as with an empty list, nothing is sent and control falls
                // through to the success log and true.
                if (!string.IsNullOrEmpty(_fromMail) && !string.IsNullOrEmpty(_toMail) && !string.IsNullOrEmpty(_password) && !string.IsNullOrEmpty(_smtp) && _portNo > 0)
                {
                    if (zipPathList != null && zipPathList.Count > 0)
                    {
                        foreach (var item in zipPathList)
                        {
                            string subject = string.Empty;
                            // Without a configured subject, the file name of the timestamped base
                            // name is used, so each segment of a split archive gets the same
                            // subject.
                            if (string.IsNullOrEmpty(_subject))
                                subject = System.IO.Path.GetFileName(item.ZipFileName);
                            else
                                subject = _subject;

                            System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage(_fromMail, _toMail, subject, _body);
                            mail.IsBodyHtml = false;

                            if (System.IO.File.Exists(item.ZipFileNameWithExt))
                            {
                                System.Net.Mail.Attachment attachment = new System.Net.Mail.Attachment(item.ZipFileNameWithExt);
                                attachment.TransferEncoding = System.Net.Mime.TransferEncoding.QuotedPrintable;
                                mail.Attachments.Add(attachment);
                            }
                            else
                            {
                                Library.WriteErrorLog("Filepath doesnot exists");
                                return false;
                            }
                            System.Net.NetworkCredential NetworkCred = new System.Net.NetworkCredential(_fromMail, _password);
                            System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient(_smtp, _portNo);
                            smtp.Timeout = 15000000;
                            try
                            {
                                // The three listed hosts get UseDefaultCredentials false; every
                                // other host gets true. SSL is enabled in both cases.
                                if (_smtp == "smtp.gmail.com" || _smtp == "smtp.live.com" || _smtp == "smtp.mail.yahoo.com")
                                {
                                    smtp.EnableSsl = true;
                                    smtp.UseDefaultCredentials = false;
                                }
                                else
                                {
                                    smtp.EnableSsl = true;
                                    smtp.UseDefaultCredentials = true;
                                }

                                try
                                {
                                    smtp.Credentials = NetworkCred;
                                    try
                                    {
                                        // Send failures are handled by this innermost catch, so
                                        // the two outer catches only see exceptions thrown while
                                        // configuring the client.
                                        smtp.Send(mail);
                                        Library.WriteErrorLog("'" + item.ZipFileName + "' file attached and mail sent successfully.");
                                    }
                                    catch (Exception _ex)
                                    {
                                        // A server reply containing the sign-in text is logged as
                                        // a login prompt; any other send error is logged with its
                                        // own message.
                                        if (_ex.Message.Contains("To continue sending messages, please sign in to your account"))
                                        {
                                            Library.WriteErrorLog("Please Login Your Mail Account");
                                            return false;
                                        }
                                        Library.WriteErrorLog(_ex.Message);
                                        return false;
                                    }
                                }
                                catch
                                {
                                    Library.WriteErrorLog("Invalid Sender MailId or Password.");
                                    return false;
                                }
                            }
                            catch
                            {
                                Library.WriteErrorLog("Internet Connection is not available,we can't send a mail.");
                                return false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Library.WriteErrorLog(ex.Message);
                return false;
            }
            Library.WriteErrorLog("Mail sent successfully.");
            return true;
        }

        /// <summary>
        /// Walks the first two levels of the settings XML and builds settings from each
        /// EmailSchedulerData element found at the second level; when several exist, the last one
        /// wins. Missing attributes leave the property at its default, so a missing PortNo stays 0
        /// and SendingMailProcess sends nothing.
        /// </summary>
        private EMailSettingsData GetMailConfigData()
        {
            EMailSettingsData eMailSettingsData = null;
            if (System.IO.File.Exists(ConstantData.FilePath))
            {
                //Create an instance for Xelement
                System.Xml.Linq.XElement xele = System.Xml.Linq.XElement.Load(ConstantData.FilePath);
                if (xele != null)//checking xml element is not null
                {
                    foreach (System.Xml.Linq.XElement item in xele.Elements()) //First level node data
                    {
                        foreach (System.Xml.Linq.XElement item1 in item.Elements()) //Second level node data
                        {
                            if (item1.Name == "EmailSchedulerData")
                            {
                                eMailSettingsData = new EMailSettingsData();

                                if (item1.Attribute("SMTP") != null)
                                {
                                    eMailSettingsData.SMTP = item1.Attribute("SMTP").Value;
                                }

                                if (item1.Attribute("PortNo") != null)
                                {
                                    // A non-numeric PortNo throws here; EMailProcess catches and
                                    // logs it.
                                    eMailSettingsData.PortNo = Convert.ToInt32(item1.Attribute("PortNo").Value);
                                }

                                if (item1.Attribute("From") != null)
                                {
                                    eMailSettingsData.From = item1.Attribute("From").Value;
                                }

                                if (item1.Attribute("Password") != null)
                                {
                                    eMailSettingsData.Password = item1.Attribute("Password").Value;
                                }


                                if (item1.Attribute("To") != null)
                                {
                                    eMailSettingsData.To = item1.Attribute("To").Value;
                                }

                                if (item1.Attribute("Subject") != null)
                                {
                                    eMailSettingsData.Subject = item1.Attribute("Subject").Value;
                                }


                                if (item1.Attribute("Body") != null)
                                {
                                    eMailSettingsData.Body = item1.Attribute("Body").Value;
                                }
                            }
                        }
                    }
                }
            }
            return eMailSettingsData;
        }

        public void Dispose()
        {
            
        }
    }

    
}
