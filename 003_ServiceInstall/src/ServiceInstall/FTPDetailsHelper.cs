/*
 * Reads FTP and service settings from an XML file fetched from the address in the
 * SettingsServerUrl app setting, and uses them to build FTP and service URLs and to call the
 * service. GetFileValue loads the file and picks one element. FillFTPSettingsData or
 * FillServiceSettingsData then copies attributes from that element's first child into a settings
 * object. Load or mapping failures are written to the error log, and the caller gets a settings
 * object with whatever fields were filled before the failure. Dispose does nothing, so a using
 * block around this struct only limits its scope.
 */
using System;
using ServiceInstall.ServiceReference1;
using System.Xml.Linq;
using System.Xml;

namespace ServiceInstall
{
    public struct FTPDetailsHelper:IDisposable
    {
        #region FTP Settings

        /// <summary>
        /// Returns a freshly constructed ServiceSettingsData when the file yields no element, so
        /// callers cannot tell a missing file from empty settings.
        /// </summary>
        public ServiceSettingsData GetServiceDataByGivenFileName(string fileName)
        {
            ServiceSettingsData serviceSettingsData = new ServiceSettingsData();
            XElement xele = GetFileValue(fileName);
            if (xele != null)
            {
                serviceSettingsData = FillServiceSettingsData(xele);
            }

            return serviceSettingsData;
        }
        public FTPSettingsData GetDataByGivenFileName(string fileName)
        {
            FTPSettingsData ftpSettingsData = new FTPSettingsData();
            XElement xele=GetFileValue(fileName);
            if (xele != null)
            {
                ftpSettingsData = FillFTPSettingsData(xele);
            }

            return ftpSettingsData;
        }

        private XElement GetFileValue(string fileName)
        {
            XElement xele = null;
            // Plain concatenation, so the setting must already end with the separator the file
            // name needs.
            string xmlContentUrl = System.Configuration.ConfigurationManager.AppSettings["SettingsServerUrl"] + fileName;
            XmlDocument xmldoc = new XmlDocument();
            try
            {
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                // Skips a DOCTYPE instead of failing; the default setting would make the load
                // throw on one.
                readerSettings.DtdProcessing = DtdProcessing.Ignore;
                using (XmlReader reader = XmlReader.Create(xmlContentUrl, readerSettings))
                {
                    xmldoc.Load(reader);
                }
                // Each child's inner XML must be a single well-formed element: text or several
                // sibling elements make XElement.Parse throw, which the catch below logs. For
                // example, a child whose inner XML is "<S><Item FTPIP=.../></S>" parses to S,
                // which has elements, so S is returned.
                foreach (XmlNode xmlNode in xmldoc.DocumentElement.ChildNodes)
                {
                    //Get Inner Xml text
                    string xmlData = xmlNode.InnerXml;
                    xele = XElement.Parse(xmlData);
                    if (xele.HasElements)
                    {
                        return xele;
                    }
                }
            }
            catch (Exception ex)
            {
                Library.WriteErrorLog("File loading :" + ex.Message);
            }
            // Reached when no child qualified or parsing threw. It holds the last element parsed
            // (possibly one without children) or null when nothing parsed, and the Fill methods
            // read nothing useful from the childless case.
            return xele;
        }

        private FTPSettingsData FillFTPSettingsData(XElement xele)
        {
            FTPSettingsData ftpSettingsData = new FTPSettingsData();
            try
            {
                // Only the first child element is read, and the break stops the loop. A missing
                // attribute makes Attribute return null, so .Value throws. A non-numeric port
                // makes Convert.ToInt32 throw. Either way the catch logs it, and fields set before
                // the failure stay set.
                foreach (XElement item in xele.Elements())
                {
                    ftpSettingsData.FTPIP = item.Attribute("FTPIP").Value;
                    ftpSettingsData.FTPProtNo = Convert.ToInt32(item.Attribute("FTPProtNo").Value);
                    ftpSettingsData.FTPUser = item.Attribute("FTPUser").Value;
                    ftpSettingsData.FTPPWD = item.Attribute("FTPPWD").Value;
                    ftpSettingsData.BackupFolderName = item.Attribute("BackupFolderName").Value;
                    break;
                }
            }
            catch (Exception ex)
            {
                Library.WriteErrorLog("Values filling :" + ex.Message);
            }
            return ftpSettingsData;
        }

        private ServiceSettingsData FillServiceSettingsData(XElement xele)
        {
            ServiceSettingsData serviceSetting = new ServiceSettingsData();
            try
            {
                foreach (XElement item in xele.Elements())
                {
                    serviceSetting.ServerServiceIPWithPortNo = item.Attribute("ServerServiceIPWithPortNo").Value;
                    serviceSetting.ServerServiceName = item.Attribute("ServerServiceName").Value;
                    break;
                }
            }
            catch (Exception ex)
            {
                Library.WriteErrorLog("Values filling :" + ex.Message);
            }
            return serviceSetting;
        }

        /// <summary>
        /// Builds the endpoint from the settings, creates a client over basicHttpBinding through
        /// CommonHelper, and returns the string reply of CommonMst for the given procedure name,
        /// XML input and transaction type.
        /// </summary>
        public string ServiceHittingProcess(ServiceSettingsData serviceSettingsData, string spName, XElement inputXele, string transType)
        {
            string ServiceIP = GetServiceIpAddress(serviceSettingsData);

            CommonHelper objCom = new CommonHelper("basicHttpBinding", ServiceIP);
            return objCom._client.CommonMst(spName, inputXele, transType);
        }
        private string GetServiceIpAddress(ServiceSettingsData serviceSettingsData)
        {
            string servicePath = "http://" + serviceSettingsData.ServerServiceIPWithPortNo + "/" + serviceSettingsData.ServerServiceName + ".svc";
            return servicePath;
        }

        #endregion

        public string GetFTPIPAddressWithPortNo(FTPSettingsData ftpSettingsData)
        {
            string ftpIPWithPortNo = "ftp://" + ftpSettingsData.FTPIP + ":" + ftpSettingsData.FTPProtNo + "/";
            return ftpIPWithPortNo;
        }

        public void Dispose()
        {
        }
    }
}
