/*
 * Works out the server service's endpoint from an XML settings file that is fetched from a base
 * URL set in the app settings. GetDataByGivenFileName loads the file through GetFileValue and maps
 * it with FillServiceSettingsData. When loading or mapping fails, the built-in defaults of
 * ServiceSettingsData are kept. GetServiceIpAddress then turns the result into an .svc URL. Errors
 * are swallowed, not reported, so GetDataByGivenFileName always returns a non-null object.
 */
using System;
using System.Configuration;
using System.Xml;
using System.Xml.Linq;

namespace Scheduler.CommonLib
{
    /// <summary>
    /// These defaults stay in effect until a loaded settings file replaces them.
    /// </summary>
    public class ServiceSettingsData
    {
        public string ServerServiceIPWithPortNo { get { return serverServiceIPWithPortNo; } set { serverServiceIPWithPortNo = value; } }
        public string ServerServiceName { get { return serverServiceName; } set { serverServiceName = value; } }
        //Default Values are assigned
        private string serverServiceIPWithPortNo = "203.0.113.20:59877";
        private string serverServiceName = "ServerServices";
    }

    public struct ServiceDetailsHelper : IDisposable
    {
        public ServiceSettingsData GetDataByGivenFileName(string fileName)
        {
            ServiceSettingsData serviceSettingsData = new ServiceSettingsData();
            XElement xele = GetFileValue(fileName);
            if (xele != null)
            {
                serviceSettingsData = FillServiceSettingsData(xele);
            }
            return serviceSettingsData;
        }

        private XElement GetFileValue(string fileName)
        {
            // The file name is appended to the configured base as it stands, so the setting has to
            // end with a path separator. A missing key yields null, which concatenates as empty,
            // so the file name alone becomes the URL.
            string xmlContentUrl = ConfigurationManager.AppSettings["SettingsServerUrl"] + fileName;
            try
            {
                XmlReaderSettings readerSettings = new XmlReaderSettings();
                readerSettings.DtdProcessing = DtdProcessing.Ignore;
                XmlDocument xmldoc = new XmlDocument();
                using (XmlReader reader = XmlReader.Create(xmlContentUrl, readerSettings))
                {
                    xmldoc.Load(reader);
                }
                // Each child of the root element has its inner XML parsed as a standalone element,
                // and the first one that has child elements wins. A parse error leaves the loop
                // through the catch below, so null is returned.
                foreach (XmlNode xmlNode in xmldoc.DocumentElement.ChildNodes)
                {
                    XElement xele = XElement.Parse(xmlNode.InnerXml);
                    if (xele.HasElements)
                    {
                        return xele;
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        private ServiceSettingsData FillServiceSettingsData(XElement xele)
        {
            ServiceSettingsData serviceSetting = new ServiceSettingsData();
            try
            {
                // Only the first child element is read. If the first attribute is missing, the
                // NullReferenceException is caught before anything is assigned, so both defaults
                // stay. If only the second is missing, the address is taken and the name keeps its
                // default.
                foreach (XElement item in xele.Elements())
                {
                    serviceSetting.ServerServiceIPWithPortNo = item.Attribute("ServerServiceIPWithPortNo").Value;
                    serviceSetting.ServerServiceName = item.Attribute("ServerServiceName").Value;
                    break;
                }
            }
            catch
            {
            }
            return serviceSetting;
        }

        public string GetServiceIpAddress(ServiceSettingsData serviceSettingsData)
        {
            return "http://" + serviceSettingsData.ServerServiceIPWithPortNo + "/" + serviceSettingsData.ServerServiceName + ".svc";
        }

        public void Dispose()
        {
        }
    }
}
