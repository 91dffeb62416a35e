/*
 * Defines the shared data types of the backup scheduler and a holder for the ServerServicesClient
 * web service proxy. SchedulerHelper fills a BackUpDetailsData from the scheduler XML, putting
 * BackupDBData entries into its two lists. Service1 keeps that object and picks due entries by
 * comparing Hours and Minutes with the clock. FTPUploadHelper reads the same entries to build log
 * text and history records. CommonHelper stands apart from that path: constructing it builds and
 * opens the proxy at once.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using ServiceInstall.ServiceReference1;
using System.ServiceModel.Channels;

namespace ServiceInstall
{
    /// <summary>
    /// Wraps one ServerServicesClient proxy whose binding is built in code; the binding name and
    /// address given to the constructor are kept in fields for OpenConnectionManually.
    /// </summary>
    public class CommonHelper
    {
        public ServerServicesClient _client;
        private String _binding = string.Empty;
        private String _address = string.Empty;
        /// <summary>
        /// The fields must be set before OpenConnectionManually runs, since it reads them; a bad
        /// address therefore makes construction itself throw.
        /// </summary>
        public CommonHelper(String binding, String address)
        {
            _binding = binding;
            _address = address;
            OpenConnectionManually();
        }

        public void OpenConnectionManually()
        {
            // A default BasicHttpBinding: only its Name comes from the caller, so timeouts,
            // message sizes and security stay at the library defaults.
            BasicHttpBinding _basicHttpBinding = new BasicHttpBinding();
            _basicHttpBinding.Name = _binding;
            // EndpointAddress parses the text as an absolute URI and throws on a malformed or
            // relative one.
            EndpointAddress _endPoint = new EndpointAddress(_address);
            _client = new ServerServicesClient(_basicHttpBinding, _endPoint);
            _client.Open();
        }
    }

    /// <summary>
    /// One database paired with one scheduled time of day; a database with three timing elements
    /// yields three entries sharing ServerName, DataBaseName and DataBaseId.
    /// </summary>
    public class BackupDBData
    {
        private string serverName = string.Empty;
        public string ServerName
        {
            get
            {
                return serverName;
            }
            set
            {
                serverName = value;
            }
        }
        private string dataBaseName = string.Empty;
        public string DataBaseName
        {
            get
            {
                return dataBaseName;
            }
            set
            {
                dataBaseName = value;
            }
        }
        private int dataBaseId = 0;
        public int DataBaseId
        {
            get
            {
                return dataBaseId;
            }
            set
            {
                dataBaseId = value;
            }
        }
        /// <summary>
        /// Positional label such as "Timer2" for the second timing of a database, used in log text
        /// and history records.
        /// </summary>
        private string timer = string.Empty;
        public string Timer
        {
            get
            {
                return timer;
            }
            set
            {
                timer = value;
            }
        }
        private int hours = 0;

        /// <summary>
        /// Compared with DateTime.Now.Hour each minute, so only 0 to 23 can ever match; a missing
        /// Hours attribute leaves 0, meaning midnight.
        /// </summary>
        public int Hours
        {
            get { return hours; }
            set { hours = value; }
        }
        private int minutes = 0;

        public int Minutes
        {
            get { return minutes; }
            set { minutes = value; }
        }
        /// <summary>
        /// Set from the database element's Status attribute, read as an integer where 0 is false
        /// and any other value true.
        /// </summary>
        private bool clientStatus = false;
        public bool ClientStatus
        {
            get { return clientStatus; }
            set { clientStatus = value; }
        }

        private bool licenseStatus = false;

        public bool LicenseStatus
        {
            get { return licenseStatus; }
            set { licenseStatus = value; }
        }

        private int dbStatus = 0;

        public int DBStatus
        {
            get { return dbStatus; }
            set { dbStatus = value; }
        }
        private int clientId = 0;

        public int ClientId
        {
            get { return clientId; }
            set { clientId = value; }
        }
    }

    /// <summary>
    /// Scheduler configuration held by the service for its whole run: output path, mail flag,
    /// machine and client identity, release numbers and the two database lists.
    /// </summary>
    public class BackUpDetailsData : System.ComponentModel.INotifyPropertyChanged
    {
        #region Datamembers
        string path = string.Empty;
        bool sendmail = false;
        string machineId = string.Empty;
        string name = string.Empty;
        long clientId = 0;
        int scheduler_Major_RelNo = 0;
        int scheduler_Minor_RelNo = 0;
        int scheduler_Latest_Major_RelNo = 0;
        int scheduler_Latest_Minor_RelNo = 0;

        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;

        #endregion

        #region Constructors
        public BackUpDetailsData()
        {

        }
        #endregion

        #region Properties
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string MachineId
        {
            get { return machineId; }
            set { machineId = value; }
        }
        /// <summary>
        /// Only SendMail and Path raise PropertyChanged; setting any other property notifies no
        /// one.
        /// </summary>
        public bool SendMail
        {
            get { return sendmail; }
            set
            {
                sendmail = value;
                FirePropertyChanged("SendMail");
            }
        }

        public string Path
        {
            get { return path; }
            set
            {
                path = value;
                FirePropertyChanged("Path");
            }
        }

        public long ClientId
        {
            get { return clientId; }
            set { clientId = value; }
        }
        /// <summary>
        /// Filled from the executing assembly's version when the configuration loads.
        /// </summary>
        public int Scheduler_Major_RelNo
        {
            get { return scheduler_Major_RelNo; }
            set { scheduler_Major_RelNo = value; }
        }
        public int Scheduler_Minor_RelNo
        {
            get { return scheduler_Minor_RelNo; }
            set { scheduler_Minor_RelNo = value; }
        }

        public int Scheduler_Latest_Major_RelNo
        {
            get { return scheduler_Latest_Major_RelNo; }
            set { scheduler_Latest_Major_RelNo = value; }
        }
        public int Scheduler_Latest_Minor_RelNo
        {
            get { return scheduler_Latest_Minor_RelNo; }
            set { scheduler_Latest_Minor_RelNo = value; }
        }

        #endregion

        #region NotifyOnPropertyChange
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { this.PropertyChangedEvent += value; }
            remove { this.PropertyChangedEvent -= value; }
        }
        /// <summary>
        /// Does nothing for a null or empty name, or when no handler is attached.
        /// </summary>
        private void FirePropertyChanged(string PropertyName)
        {
            if (!String.IsNullOrEmpty(PropertyName))
            {
                if (this.PropertyChangedEvent != null)
                {
                    PropertyChangedEvent(this, new System.ComponentModel.PropertyChangedEventArgs(PropertyName));
                }
            }
            
        }
        #endregion

        /// <summary>
        /// One entry per database and scheduled time; Service1 filters it by the current hour and
        /// minute.
        /// </summary>
        public List<BackupDBData> _databaseDataSource = new List<BackupDBData>();

        /// <summary>
        /// One entry per configured database element, with the time fields left at 0.
        /// </summary>
        public List<BackupDBData> _databaseList = new List<BackupDBData>();
    }
}
