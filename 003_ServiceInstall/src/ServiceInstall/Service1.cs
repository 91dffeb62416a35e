/*
 * Runs as a Windows service that loads the scheduler configuration once at start and then wakes
 * just after each minute boundary to start backups for entries whose hour and minute match the
 * clock. The timer handler re-aims the timer, filters _data._databaseDataSource and hands any due
 * entries to BackupHelper, so configuration changes take effect only after a restart.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceProcess;
using System.Timers;

namespace ServiceInstall
{
    public partial class Service1 : ServiceBase
    {
        private System.ComponentModel.IContainer components = null;
        private Timer timer1 = null;
        /// <summary>
        /// Replaced in OnStart by the loaded configuration; the empty instance from the constructor
        /// is not used for scheduling.
        /// </summary>
        BackUpDetailsData _data;

        public Service1()
        {
            InitializeComponent();
            _data = new BackUpDetailsData();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "Service1";
        }

        #region ServiceOnStartProcess
        protected override void OnStart(string[] args)
        {
            timer1 = new Timer();
            this.timer1.Interval = GetIntervalToNextMinute();//timer work for each minute, at its start
            Library.WriteErrorLog("'" + ConstantData.SERVICE_NAME + "' window service started.");
            // Loaded before the handler is attached and the timer enabled, so the first tick
            // already sees the configuration.
            _data = new SchedulerHelper().LoadSchedulerConfigData();
            this.timer1.Elapsed += new System.Timers.ElapsedEventHandler(this.timer1_Elapsed);
            timer1.Enabled = true;
        }
        #endregion

        #region ServiceOnStopProcess
        protected override void OnStop()
        {
            this.timer1.Enabled = false;
            Library.WriteErrorLog("'" + ConstantData.SERVICE_NAME + "' window service stopped.");
        }
        #endregion

        #region timer1_Elapsed
        private void timer1_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Re-aimed at each tick so that time spent in the handler does not build up into drift
            // across minutes.
            this.timer1.Interval = GetIntervalToNextMinute();
            try
            {
                List<BackupDBData> _databaseList = CheckScheduleDBTime();
                if (_databaseList != null && _databaseList.Count > 0)
                {
                    new BackupHelper().DataBaseBackUpProcess(_data, _databaseList);
                }
            }
            catch (Exception ex)
            {
                Library.WriteErrorLog(ex.Message);
            }
        }

        /// <summary>
        /// Milliseconds to half a second past the next whole minute, so that the ticks keep to the clock and each minute gets one.
        /// </summary>
        private static double GetIntervalToNextMinute()
        {
            DateTime now = DateTime.Now;
            // At 10:15:42.300: 60000 - (42000 + 300) + 500 = 18200 ms, so the next tick lands at
            // 10:16:00.500.
            return 60 * 1000d - (now.Second * 1000d + now.Millisecond) + 500;
        }

        /// <summary>
        /// Returns null rather than an empty list when no entries are configured; the caller checks
        /// both.
        /// </summary>
        private List<BackupDBData> CheckScheduleDBTime()
        {
            List<BackupDBData> _dueList = null;
            if (_data._databaseDataSource != null && _data._databaseDataSource.Count > 0)
            {
                _dueList = GetSelectedTimer();
            }
            return _dueList;
        }
        #endregion

        /// <summary>
        /// Reads DateTime.Now for hour and minute on each entry, so an entry for 10:15 matches only
        /// while the clock shows 10:15.
        /// </summary>
        public List<BackupDBData> GetSelectedTimer()
        {
            return (from x in _data._databaseDataSource
                    where x.Hours.Equals(DateTime.Now.Hour) && x.Minutes.Equals(DateTime.Now.Minute)
                    select x).ToList();
        }
    }
}
