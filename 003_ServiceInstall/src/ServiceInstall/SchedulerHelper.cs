/*
 * Reads the scheduler XML file into a BackUpDetailsData that the service keeps for its run.
 * LoadSchedulerConfigData stamps the assembly's major and minor version, takes Path and SendMail
 * from BackUpSchedulerData elements, then passes the first such element to two parsers: one yields
 * an entry per database per timing child, the other an entry per database. Failures are logged and
 * an object is still returned, so a missing or broken file leaves default settings and empty
 * lists.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using System.Collections.Generic;

namespace ServiceInstall
{
    public class SchedulerHelper
    {
        public BackUpDetailsData LoadSchedulerConfigData()
        {
            Version _version = Assembly.GetExecutingAssembly().GetName().Version;
            BackUpDetailsData config = new BackUpDetailsData();
            config.Scheduler_Major_RelNo = _version.Major;
            config.Scheduler_Minor_RelNo = _version.Minor;

            if (File.Exists(ConstantData.FilePath))
            {
                try
                {
                    XElement _bodyXele = XElement.Load(ConstantData.FilePath);
                    if (_bodyXele != null)
                    {
                        // Only this first BackUpSchedulerData element feeds the database lists; if
                        // there is none it is null, both parsers fail inside their own try blocks
                        // and both lists come back empty.
                        XElement _headXele = _bodyXele.Element("BackUpSchedulerData");
                        // Path and SendMail are read from every BackUpSchedulerData element in
                        // turn, so a later one overrides an earlier one.
                        foreach (XElement _xele in _bodyXele.Elements())
                        {
                            if (_xele.Name == "BackUpSchedulerData")
                            {
                                if (_xele.Attribute("Path") != null)
                                {
                                    config.Path = _xele.Attribute("Path").Value;
                                    // Ensures a trailing backslash so file names can be appended
                                    // directly: D:\Backups becomes D:\Backups\.
                                    if (!config.Path.EndsWith(@"\"))
                                    {
                                        config.Path = config.Path + @"\";
                                    }
                                }
                                if (_xele.Attribute("SendMail") != null)
                                {
                                    // Convert.ToBoolean accepts only "true" or "false" in any
                                    // case; "1" throws FormatException, which lands in the outer
                                    // catch and skips filling the database lists.
                                    config.SendMail = Convert.ToBoolean(_xele.Attribute("SendMail").Value);
                                }
                            }
                        }

                        //check data base details and scheduler time helper 
                        config._databaseDataSource = BackupDatadetails(_headXele);
                        config._databaseList = DataBaseWisedetails(_headXele);

                        if (config._databaseDataSource != null && config._databaseDataSource.Count == 0)
                        {
                            Library.WriteErrorLog("There is no configuration for scheduler process.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Reached for malformed XML too, not only an empty file; the returned config
                    // keeps whatever was set before the error.
                    Library.WriteErrorLog("There is no data in Scheduler.xml file." + ex.Message);
                }
            }
            else
            {
                Library.WriteErrorLog("Scheduler.xml file does not exist.");
            }

            return config;
        }

        /// <summary>
        /// Each DataBase element with at least one child produces one entry per child, whatever the
        /// child's name; elements without children are skipped.
        /// </summary>
        private List<BackupDBData> BackupDatadetails(XElement bodyXele)
        {
            List<BackupDBData> _backupDB = new List<BackupDBData>();
            try
            {
                foreach (XElement _xele in bodyXele.Elements())
                {
                    if (_xele.Name == "DataBase")
                    {
                        if (_xele.HasElements)
                        {
                            string sName = string.Empty;
                            string dbName = string.Empty;
                            int dbId = 0;
                            bool dbStatus = false;
                            int clientId = 0;
                            if (_xele.Attribute("ServerName") != null)
                            {
                                sName = _xele.Attribute("ServerName").Value;
                            }
                            if (_xele.Attribute("DBName") != null)
                            {
                                dbName = _xele.Attribute("DBName").Value;
                            }
                            if (_xele.Attribute("DBId") != null)
                            {
                                dbId = Convert.ToInt32(_xele.Attribute("DBId").Value);
                            }
                            // Status is read as an integer, then as a boolean: "0" gives false,
                            // "1" or "2" give true, an empty value leaves false, and non-numeric
                            // text throws.
                            if (_xele.Attribute("Status") != null)
                            {
                                if (!String.IsNullOrEmpty(_xele.Attribute("Status").Value))
                                    dbStatus = Convert.ToBoolean(Convert.ToInt32(_xele.Attribute("Status").Value));
                            }

                            // Counts children from 1 so the second timing of a database is
                            // labelled Timer2.
                            int timerNo = 0;
                            foreach (XElement _xele1 in _xele.Elements())
                            {
                                timerNo++;
                                BackupDBData _data = new BackupDBData();
                                _data.ServerName = sName;
                                _data.DataBaseName = dbName;
                                _data.DataBaseId = dbId;
                                _data.ClientStatus = dbStatus;
                                _data.DBStatus = clientId;
                                _data.Timer = "Timer" + timerNo;
                                // Missing Hours or Minutes stay 0, so such an entry is due at
                                // 00:00.
                                if (_xele1.Attribute("Hours") != null)
                                {
                                    _data.Hours = Convert.ToInt32(_xele1.Attribute("Hours").Value);
                                }
                                if (_xele1.Attribute("Minutes") != null)
                                {
                                    _data.Minutes = Convert.ToInt32(_xele1.Attribute("Minutes").Value);
                                }

                                _backupDB.Add(_data);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A bad number stops the parse here, yet entries already added are kept and
                // returned.
                Library.WriteErrorLog("DataBase Properties Loading Issue :" + ex.Message);
            }
            return _backupDB;
        }
        /// <summary>
        /// Same DataBase filter as above, but one entry per database with only server, name and id
        /// set.
        /// </summary>
        private List<BackupDBData> DataBaseWisedetails(XElement bodyXele)
        {
            List<BackupDBData> _backupDB = new List<BackupDBData>();
            try
            {
                foreach (XElement _xele in bodyXele.Elements())
                {
                    if (_xele.Name == "DataBase")
                    {
                        if (_xele.HasElements)
                        {
                            BackupDBData _data = new BackupDBData();
                            if (_xele.Attribute("ServerName") != null)
                            {
                                _data.ServerName = _xele.Attribute("ServerName").Value;
                            }
                            if (_xele.Attribute("DBName") != null)
                            {
                                _data.DataBaseName = _xele.Attribute("DBName").Value;
                            }
                            if (_xele.Attribute("DBId") != null)
                            {
                                _data.DataBaseId = Convert.ToInt32(_xele.Attribute("DBId").Value);
                            }

                            _backupDB.Add(_data);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Library.WriteErrorLog("DataBase Properties Loading Issue :" + ex.Message);
            }
            return _backupDB;
        }
    }
}
