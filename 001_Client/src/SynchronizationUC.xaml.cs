/*
 * User control for editing a list of hour-and-minute synchronization times and a folder path,
 * saving them as XML and installing or removing a Windows service. The constructor binds the entry
 * fields to _data and the grid to _bodyDataSource, then loads any saved file into them. Add and
 * Clear edit the entry fields and the list. Scheduler validates the form, writes the XML into a
 * fixed folder after granting LocalSystem access to it, then checks the service. UnInstall runs an
 * uninstaller, overwrites the file with an empty root and resets the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Forms;
using Scheduler.CommonLib;
using System.Xml.Linq;
using Scheduler.Helpers;
using System.Windows.Input;
using Scheduler.ControlFactory;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using System.Diagnostics;

namespace Scheduler
{
    /// <summary>
    /// Interaction logic for SynchronizationUC.xaml
    /// </summary>
    public partial class SynchronizationUC : System.Windows.Controls.UserControl, IScheduler
    {
        /// <summary>
        /// Set by Scheduler and UnInstall to the fixed folder and the XML file inside it before
        /// saving.
        /// </summary>
        string folderPath = string.Empty;
        string filePath = string.Empty;

        /// <summary>
        /// Set when ServiceInstall or UnInstall finds a service named SERVICE_NAME; ServiceInstall
        /// resets it to false before each search.
        /// </summary>
        bool _IsInstalled = false;
        bool serviceStarting = false;//set when the service is in the "Start Pending" state

        /// <summary>
        /// Compared with ServiceController.ServiceName to find the service. string.Equals is exact
        /// and case-sensitive, so the name must match character for character.
        /// </summary>
        string SERVICE_NAME = "LANDEVEL OffLine Synchronization";

        #region Variable

        private Windowstyle _mainwindow;
        /// <summary>
        /// Holds the values being typed (hour, minute, path) and serves as DataContext for the top
        /// group box and panel. List rows are separate objects copied from it.
        /// </summary>
        private SynchronizationData _data;
        /// <summary>
        /// Rows shown in dgSynchBody. Because the collection is observable, adds, removes and
        /// clears update the grid without resetting ItemsSource.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<SynchronizationData> _bodyDataSource;
        #endregion

        #region Constructor
        public SynchronizationUC(Windowstyle mainwindow)
        {
            InitializeComponent();

            _mainwindow = mainwindow;

            #region Intialize Data for Grid group Boxes

            _data = new SynchronizationData();
            //INITIALIZE GRID GROUP BOX TOP DATA
            this.gbSynchronization.DataContext = _data;
            this.spSynch.DataContext = _data;
            #endregion

            #region Setting Body Grid DataGridEntry control DataSource

            _bodyDataSource = new System.Collections.ObjectModel.ObservableCollection<SynchronizationData>();
            this.dgSynchBody.ItemsSource = _bodyDataSource;
            this.dgSynchBody.LoadingRow += new EventHandler<DataGridRowEventArgs>(dgSynchBody_LoadingRow);
            // Focus is given in Loaded so the hour box has focus when the control first appears.
            this.tboxHour.Loaded += new System.Windows.RoutedEventHandler(tboxHour_Loaded);
            #endregion

            // Runs after the DataContexts and ItemsSource are set, so values read from the file
            // show in the bound controls.
            GetSynchronizationDetailsData();
        }

        void tboxHour_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            tboxHour.Focus();
        }

        void dgSynchBody_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so the first row gets header "1" and the third gets "3".
            e.Row.Header = (e.Row.GetIndex() + 1).ToString();
        }
        #endregion

        #region GetSynchronizationDetailsData
        /// <summary>
        /// Get Synchronization Xml Ele
        /// </summary>
        private void GetSynchronizationDetailsData()
        {
            // Reads the same fixed path that Scheduler writes. If the file does not exist, the
            // form starts empty.
            string xmlpath = "C:\\LANDEVEL\\Scheduler\\Synchronization.xml";
            XElement xEle = null;
            if (File.Exists(xmlpath))
            {
                try
                {
                    //read the elements of xml
                    xEle = XElement.Load(xmlpath);
                    if (xEle != null)
                    {
                        // Path is read only when the root is named Synchronization, but child rows
                        // are read whatever the root's name.
                        if (xEle.Name == "Synchronization")
                        {
                            if (xEle.Attribute("Path") != null)
                            {
                                _data.Path = xEle.Attribute("Path").Value;
                            }
                        }

                        SynchronizationData synchdata;
                        // Each SynchronizationData child becomes a row, and a missing Hours or
                        // Minutes attribute leaves that value at 0. A value Convert.ToInt32 cannot
                        // parse throws and ends the loop; rows already added stay, and the
                        // exception goes to the empty catch.
                        foreach (XElement nodeEle in xEle.Elements())
                        {
                            if (nodeEle.Name == "SynchronizationData")
                            {
                                synchdata = new SynchronizationData();
                                if (nodeEle.Attribute("Hours") != null)
                                {
                                    synchdata.Hours = Convert.ToInt32(nodeEle.Attribute("Hours").Value);
                                }

                                if (nodeEle.Attribute("Minutes") != null)
                                {
                                    synchdata.Minutes = Convert.ToInt32(nodeEle.Attribute("Minutes").Value);
                                }
                                _bodyDataSource.Add(synchdata);
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }
        #endregion

        #region Event Methods
        private void tboxHour_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only the last character of the incoming text is checked. A non-digit marks the event
            // handled, so the text box never receives it.
            if (!char.IsDigit(e.Text, e.Text.Length - 1))
            {
                e.Handled = true;
            }
        }


        private void tboxMinute_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Same digit filter as the hour box.
            if (!char.IsDigit(e.Text, e.Text.Length - 1))
            {
                e.Handled = true;
            }
        }

        private void tboxHour_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // Selecting everything on focus lets a newly typed value replace the old one.
            this.tboxHour.SelectAll();
        }

        private void tboxMinute_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            this.tboxMinute.SelectAll();
        }

        private void btAdd_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // At least one of hours or minutes must be above zero, so 0:00 is refused with a
            // prompt.
            if (_data.Hours > 0 || _data.Minutes > 0)
            {
                // Duplicate check on the exact hour and minute pair. With a 2:30 row present,
                // entering 2 and 30 shows the message and resets the fields, while 2:31 adds a new
                // row.
                List<SynchronizationData> synchdata = this._bodyDataSource.Where(x => x.Hours.Equals(_data.Hours) && x.Minutes.Equals(_data.Minutes)).ToList();
                if (synchdata != null && synchdata.Count <= 0)
                {
                    // A new object is added rather than _data itself, so later edits to the entry
                    // fields leave the row unchanged.
                    SynchronizationData sdata = new SynchronizationData();
                    sdata.Hours = this._data.Hours;
                    sdata.Minutes = this._data.Minutes;
                    _bodyDataSource.Add(sdata);
                }
                else
                {
                    CustomMessageBox rmbox = new CustomMessageBox(MessageType.Message, "Time Already Exist.");
                    rmbox.ShowDialog();

                    // Resetting _data clears the hour and minute boxes through binding.
                    _data.Hours = 0;
                    _data.Minutes = 0;
                    tboxHour.Focus();
                }
            }
            else
            {
                CustomMessageBox rmbox = new CustomMessageBox(MessageType.Message, "Please Enter Time.");
                rmbox.ShowDialog();                
                tboxHour.Focus();
            }
        }

        private void btClear_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only the entry fields are reset; rows already in the grid stay.
            _data.Hours = 0;
            _data.Minutes = 0;
            tboxHour.Focus();
        }

        private void miSynchDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Acts on the grid's current item and removes it only when the Yes button sets
            // OKClicked.
            if (dgSynchBody.CurrentItem != null)
            {
                SynchronizationData selecteditem = dgSynchBody.CurrentItem as SynchronizationData;
                if (selecteditem != null)
                {
                    CustomMessageBox rmbox = new CustomMessageBox(MessageType.Message, "Are you sure, want to delete the Row?", "Yes", "No");
                    rmbox.ShowDialog();
                    if (rmbox.OKClicked)
                    {
                        _bodyDataSource.Remove(selecteditem);
                        // Headers are set only in LoadingRow, so rows after the deleted one keep
                        // their old numbers until this helper is called with the new count.
                        DataGridHelper.RefreshingDataGridRowHeaderByRowDeletion(dgSynchBody, _bodyDataSource.Count);

                        CustomMessageBox msgbox = new CustomMessageBox(MessageType.Message, "Row deleted successfully.");
                        msgbox.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the list has at least one row and a path is set. The empty list
        /// is checked first, so when both are missing only that message shows and focus goes to the
        /// hour box.
        /// </summary>
        private bool SchedulerValidation()
        {
            //Body grid and path should not be empty
            if (this._bodyDataSource != null && this._bodyDataSource.Count > 0 && !string.IsNullOrEmpty(_data.Path))
            {
                return true;
            }
            else
            {
                CustomMessageBox rmbox;
                if (this._bodyDataSource.Count == 0)
                {
                    rmbox = new CustomMessageBox(MessageType.Message, "Body Should not be Empty.");
                    rmbox.ShowDialog();
                    tboxHour.Focus();
                }
                else if (string.IsNullOrEmpty(_data.Path))
                {
                    rmbox = new CustomMessageBox(MessageType.Message, "Path Should not be Empty.");
                    rmbox.ShowDialog();
                    tboxPath.Focus();
                }
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Adds an allow rule for the LocalSystem account on the folder. The container and object
        /// inherit flags carry the rights to files and subfolders inside it, including the saved
        /// XML. The rights cover reading, writing, appending, deleting and attributes, but not
        /// changing permissions or ownership.
        /// </summary>
        private void xmlFolderPermission(string sourcepath)
        {
            #region Allows the service (LocalSystem) to read, write and delete files & directories
            DirectorySecurity dirsecurity = Directory.GetAccessControl(sourcepath);

            //Add it for LocalSystem.
             SecurityIdentifier localSystemSid = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);

            dirsecurity.AddAccessRule(new FileSystemAccessRule(localSystemSid, FileSystemRights.ReadData 
                | FileSystemRights.WriteData
                | FileSystemRights.AppendData
                | FileSystemRights.ReadExtendedAttributes
                | FileSystemRights.WriteExtendedAttributes
                | FileSystemRights.ExecuteFile
                | FileSystemRights.ReadAttributes
                | FileSystemRights.WriteAttributes
                | FileSystemRights.Delete
                | FileSystemRights.ReadPermissions
                | FileSystemRights.Synchronize,
              InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
              PropagationFlags.None, AccessControlType.Allow));

            // The changed rule set takes effect only when written back to the directory here.
            Directory.SetAccessControl(sourcepath, dirsecurity);
            #endregion
        }
        /// <summary>
        /// Forwards to GetSynchronizationData; Scheduler builds the XML it saves through this
        /// method.
        /// </summary>
        private XElement GetSaveXEle()
        {
            return GetSynchronizationData();
        }


        private XElement GetSynchronizationData()
        {
            // Builds a Synchronization element with a Path attribute and one SynchronizationData
            // child per row. For example, rows 6:00 and 18:30 give Hours 6 with Minutes 0, and
            // Hours 18 with Minutes 30. GetSynchronizationDetailsData reads this same shape back.
            XElement synchdataEle = new XElement("Synchronization", new XAttribute("Path", _data.Path));
            if (_bodyDataSource.Count > 0)
            {
                XElement synchbodyEle;
                foreach (SynchronizationData synchdata in _bodyDataSource)
                {
                    synchbodyEle = new XElement("SynchronizationData", new XAttribute("Hours", synchdata.Hours), new XAttribute("Minutes", synchdata.Minutes));
                    synchdataEle.Add(synchbodyEle);
                }
            }
            return synchdataEle;
        }

        /// <summary>
        /// Searches installed services for SERVICE_NAME. If the service is in StartPending, nothing
        /// more happens. If it is absent, SyncServiceInstall.exe from the application folder is
        /// started without waiting for it. If it is present, only a success message is shown, so a
        /// fresh install shows no message here.
        /// </summary>
        private void ServiceInstall()
        {
            ServiceController[] sc = System.ServiceProcess.ServiceController.GetServices();

            _IsInstalled = false;
            serviceStarting = false;
            foreach (ServiceController service in sc)
            {
                if (service.ServiceName.Equals(this.SERVICE_NAME))
                {
                    _IsInstalled = true;
                    if (service.Status == ServiceControllerStatus.StartPending)
                    {
                        serviceStarting = true;
                    }
                    break;
                }
            }
            if (!serviceStarting)
            {
                if (_IsInstalled == false)
                {
                    string path = AppDomain.CurrentDomain.BaseDirectory;
                    string serviceInstallfile = path + @"SyncServiceInstall.exe";
                    Process.Start(serviceInstallfile);
                }
                else
                {
                    CustomMessageBox rmbox = new CustomMessageBox(MessageType.Message, "Data Saved Successfully.");
                    rmbox.ShowDialog();
                }
            }
        }
        #region IScheduler Members

        /// <summary>
        /// Order matters here. The XML is built from the validated state, and the folder is created
        /// if absent. LocalSystem is granted access before the file is saved, so the file inherits
        /// the rule. The service check runs last, once the data is on disk.
        /// </summary>
        public void Scheduler()
        {
            if (SchedulerValidation())
            {
                XElement _synchEle = GetSaveXEle();
                //Creating required directory and file to store the synchronization times in xml format
                folderPath = @"C:\LANDEVEL\Scheduler";
                filePath = folderPath + "\\Synchronization.xml";
                DirectoryInfo directory = new DirectoryInfo(folderPath);
                if (!directory.Exists)
                {
                    //Creating Directory
                    directory.Create();
                }
                //Setting the directory folder permission to LocalSystem
                xmlFolderPermission(folderPath);
                //save xml 
                _synchEle.Save(filePath);
                ServiceInstall();
            }
        }

        /// <summary>
        /// Finds the service the same way as ServiceInstall. Unless it is starting, it runs
        /// SyncServiceUnInstall.exe without waiting, overwrites the XML and clears the form.
        /// </summary>
        public void UnInstall()
        {
            ServiceController[] sc = ServiceController.GetServices();

            serviceStarting = false;
            foreach (ServiceController service in sc)
            {
                if (service.ServiceName.Equals(this.SERVICE_NAME))
                {
                    _IsInstalled = true;
                    if (service.Status == ServiceControllerStatus.StartPending)
                    {
                        serviceStarting = true;
                    }
                    break;
                }
            }
            if (!serviceStarting)
            {
                if (_IsInstalled == true)
                {
                    string path = AppDomain.CurrentDomain.BaseDirectory;
                    string serviceUnInstallfile = path + @"SyncServiceUnInstall.exe";
                    Process.Start(serviceUnInstallfile);

                    // An element with no Path attribute and no children, so a later load finds no
                    // path and no rows.
                    XElement _synchEle = new XElement("Synchronization");

                    folderPath = @"C:\LANDEVEL\Scheduler";
                    filePath = folderPath + "\\Synchronization.xml";
                    DirectoryInfo directory = new DirectoryInfo(folderPath);
                    if (!directory.Exists)
                    {
                        //Creating Directory
                        directory.Create();
                    }
                    _synchEle.Save(filePath);
                    _data.Hours = 0;
                    _data.Minutes = 0;
                    _data.Path = string.Empty;
                    tboxHour.Focus();
                    _bodyDataSource.Clear();
                }
            }
        }
        /// <summary>
        /// Resets both the list and the entry fields without touching the saved file or the
        /// service.
        /// </summary>
        public void Clear()
        {
            _bodyDataSource.Clear();
            _data.Path = string.Empty;
            _data.Hours = 0;
            _data.Minutes = 0;
            tboxHour.Focus();
        }
        public void Home()
        {
            // Swaps this control out of the main window's content grid for the scheduler buttons
            // view.
            _mainwindow.ContentGrid.Children.Clear();
            _mainwindow.ContentGrid.Children.Add(new SchedulerButtonsUC(_mainwindow));
        }
        #endregion

        private void tboxPath_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            tboxPath.SelectAll();
        }

        private void btBrowse_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // A Windows Forms folder dialog. Path changes only when OK is chosen, so cancelling
            // keeps the previous folder.
            FolderBrowserDialog MyDialog = new FolderBrowserDialog();
            if (MyDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                //Selecting the Custom Path
                _data.Path = MyDialog.SelectedPath;
            }
        }
    }
}
