/*
 * Holds one scheduler record as a bindable object: server and database names, a path, three
 * hour/minute pairs, mail settings, a file size, machine and status strings, and a list of
 * TimerData. Most setters store the value and then call FirePropertyChanged with the property's
 * name, which raises PropertyChanged so WPF bindings refresh. DBName, DBId, MachineId, ClientId,
 * MachineidStatus, AmcStatus, Status and Timers only store the value and raise nothing. Fields
 * start at empty strings, zero or false rather than null, so a new instance can be read without
 * null checks.
 */
using System.ComponentModel;
using System.Collections.Generic;

namespace Scheduler.CommonLib
{
    public class SchedulerData : INotifyPropertyChanged
    {
        #region Variables

        /// <summary>
        /// Every string field starts as string.Empty, so its getter returns "" rather than null
        /// until a caller assigns null explicitly.
        /// </summary>
        private string servername = string.Empty;
        private string databasename = string.Empty;
        private string path = string.Empty;
        private string takebackupdaily = string.Empty;
        /// <summary>
        /// The three hour/minute pairs each start at 0 hours and 0 minutes; the setters store any
        /// int as given, so values outside 0–23 or 0–59 are not rejected here.
        /// </summary>
        private int hours1 = 0;
        private int minutes1 = 0;
        private int hours2 = 0;
        private int minutes2 = 0;
        private int hours3 = 0;
        private int minutes3 = 0;
        private string smtp = string.Empty;
        private int portno = 0;
        private string from = string.Empty;
        private string to = string.Empty;
        private string password = string.Empty;
        private int time = 0;
        private string subject = string.Empty;
        private string body = string.Empty;
        private bool sendmail = false;
        private int filesize = 0;
        private bool selected = false;
        private string name = string.Empty;
        private string dBId = string.Empty;
        private long id = 0;
        private string machineId = string.Empty;
        private long clientId = 0;
        private string machineidStatus = string.Empty;
        private string amcStatus = string.Empty;
        private string status = string.Empty;
        private string timers = string.Empty;

        #endregion

        #region Properties

        /// <summary>
        /// A public field rather than a property, created empty with each instance; adding or
        /// removing items raises no PropertyChanged, since List&lt;T&gt; has no change notification
        /// of its own.
        /// </summary>
        public List<TimerData> TimerList = new List<TimerData>();
        /// <summary>
        /// Starts as a fresh CommonMst instead of null, so DBName can be dereferenced on a newly
        /// built object.
        /// </summary>
        private CommonMst dBName = new CommonMst();
        public SchedulerData() { }
                
        /// <summary>
        /// The setter raises no PropertyChanged, so a binding to DBName will not see a replaced
        /// instance.
        /// </summary>
        public CommonMst DBName
        {
            get { return dBName; }
            set { dBName = value; }
        }
        /// <summary>
        /// The setter raises PropertyChanged with "Id"; the string must match the property name
        /// exactly, or a binding on Id will not update.
        /// </summary>
        public long Id
        {
            get { return id; }
            set
            {
                 id = value;
                FirePropertyChanged("Id");
            }
        }
        /// <summary>
        /// Like DBName, DBId only stores the value and notifies no one.
        /// </summary>
        public string DBId
        {
            get { return dBId; }
            set { dBId = value; }
        }
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                FirePropertyChanged("Name");
            }
        }
        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                FirePropertyChanged("Selected");
            }
        }
        public int FileSize
        {
            get { return filesize; }
            set
            {
                filesize = value;
                FirePropertyChanged("FileSize");
            }
        }
        public bool SendMail
        {
            get { return sendmail; }
            set
            {
                sendmail = value;
                FirePropertyChanged("SendMail");
            }
        }
        public string Body
        {
            get { return body; }
            set {
                body = value;
                FirePropertyChanged("Body");
            }
        }
        public string Subject
        {
            get { return subject; }
            set
            {
                subject = value;
                FirePropertyChanged("Subject");
            }
        }
        public int Time
        {
            get { return time; }
            set
            {
                time = value;
                FirePropertyChanged("Time");
            }
        }
        public string SMTP
        {
            get { return smtp; }
            set
            {
                smtp = value;
                FirePropertyChanged("SMTP");
            }
        }
        public int PortNo
        {
            get { return portno; }
            set
            {
                portno = value;
                FirePropertyChanged("PortNo");
            }
        }
        public string From
        {
            get { return from; }
            set
            {
                from = value;
                FirePropertyChanged("From");
            }
        }
        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                FirePropertyChanged("Password");
            }
        }
        public string To
        {
            get { return to; }
            set
            {
                to = value;
                FirePropertyChanged("To");
            }
        }
        public string ServerName
        {
            get { return servername; }
            set
            {
                servername = value;
                FirePropertyChanged("ServerName");
            }
        }
        public string DataBaseName
        {
            get { return databasename; }
            set
            {
                databasename = value;
                FirePropertyChanged("DataBaseName");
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
        public string TakeBackUpDaily
        {
            get { return takebackupdaily; }
            set
            {
                takebackupdaily = value;
                FirePropertyChanged("TakeBackUpDaily");
            }
        }
        public int Hours1
        {
            get { return hours1; }
            set
            {
                hours1 = value;
                FirePropertyChanged("Hours1");
            }
        }
        public int Hours2
        {
            get { return hours2; }
            set
            {
                hours2 = value;
                FirePropertyChanged("Hours2");
            }
        }
        public int Hours3
        {
            get { return hours3; }
            set
            {
                hours3 = value;
                FirePropertyChanged("Hours3");
            }
        }
        public int Minutes1
        {
            get { return minutes1; }
            set
            {
                minutes1 = value;
                FirePropertyChanged("Minutes1");
            }
        }
        public int Minutes2
        {
            get { return minutes2; }
            set
            {
                minutes2 = value;
                FirePropertyChanged("Minutes2");
            }
        }
        public int Minutes3
        {
            get { return minutes3; }
            set
            {
                minutes3 = value;
                FirePropertyChanged("Minutes3");
            }
        }

        /// <summary>
        /// MachineId through Timers are plain stored values with no change notification, so bound
        /// UI shows only the value present when the binding first read it.
        /// </summary>
        public string MachineId
        {
            get { return machineId; }
            set { machineId = value; }
        }
        public long ClientId
        {
            get { return clientId; }
            set { clientId = value; }
        }
        public string MachineidStatus
        {
            get { return machineidStatus; }
            set { machineidStatus = value; }
        }
        public string AmcStatus
        {
            get { return amcStatus; }
            set { amcStatus = value; }
        }
        public string Status
        {
            get { return status; }
            set { status = value; }
        }
        public string Timers
        {
            get { return timers; }
            set { timers = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Assigns through the Name setter, which calls FirePropertyChanged; no handler can be
        /// attached yet during construction, so the null check there means no event is raised.
        /// </summary>
        public SchedulerData(string name)
        {
            Name = name;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Stays null until something subscribes; FirePropertyChanged raises it with the changed
        /// property's name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Guards twice: a null or empty name is ignored, and with no subscribers the method
        /// returns without raising, which avoids a NullReferenceException on the event field.
        /// </summary>
        private void FirePropertyChanged(string PropertyName)
        {
            if (!string.IsNullOrEmpty(PropertyName))
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
                }
            }
        }
        #endregion
    }
}
