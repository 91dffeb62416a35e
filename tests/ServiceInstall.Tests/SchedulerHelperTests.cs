/*
 * Tests how Scheduler.xml becomes one row per database timer, what a missing file does, and how
 * Service1 picks due timers and ticks each minute. Every test rewrites the shared Scheduler.xml
 * beside the test assembly, which is why TestFiles turns off parallel runs.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace ServiceInstall.Tests
{
    public class SchedulerHelperTests
    {
        [Fact]
        public void LoadSchedulerConfigData_GivesOneRowPerTimer()
        {
            // Two databases with three timers in all. Each database numbers its timers on its own,
            // so Sales gets Timer1 and Timer2 and HR starts again at Timer1.
            TestFiles.WriteSchedulerXml(TestFiles.DataBase("Sales", 7, "9:30", "18:5") + TestFiles.DataBase("HR", 8, "12:0"));

            BackUpDetailsData data = new SchedulerHelper().LoadSchedulerConfigData();

            // The configured "C:\Backups" comes back with a trailing backslash added.
            Assert.Equal(@"C:\Backups\", data.Path);
            Assert.True(data.SendMail);
            Assert.Equal(new[] { "Sales Timer1 9:30", "Sales Timer2 18:5", "HR Timer1 12:0" },
                data._databaseDataSource.Select(x => x.DataBaseName + " " + x.Timer + " " + x.Hours + ":" + x.Minutes));
            Assert.All(data._databaseDataSource, x => Assert.Equal(@"SRV\SQL", x.ServerName));
            Assert.Equal(new[] { 7, 7, 8 }, data._databaseDataSource.Select(x => x.DataBaseId));
            // _databaseList holds one entry per database, while _databaseDataSource repeats the
            // server name and id on each timer row.
            Assert.Equal(new[] { "Sales", "HR" }, data._databaseList.Select(x => x.DataBaseName));
        }

        [Fact]
        public void LoadSchedulerConfigData_WithoutFileLogsAndGivesNoRows()
        {
            // Deleting the file must give no rows and log a message, not throw.
            File.Delete(ConstantData.FilePath);
            File.Delete(TestFiles.LogPath);

            BackUpDetailsData data = new SchedulerHelper().LoadSchedulerConfigData();

            Assert.Empty(data._databaseDataSource);
            Assert.Contains("Scheduler.xml file does not exist.", TestFiles.ReadLog());
        }

        /// <summary>
        /// Exposes the protected OnStart and OnStop so tests can run Service1 in-process.
        /// </summary>
        private class StartedService : Service1
        {
            public void Start() { OnStart(new string[0]); }
            public void Halt() { OnStop(); }
        }

        [Fact]
        public void Service1_GetSelectedTimer_GivesOnlyRowsDueNow()
        {
            // Within the last five seconds of a minute, waits into the next one, so "now" still
            // matches when GetSelectedTimer runs.
            if (DateTime.Now.Second > 55)
            {
                System.Threading.Thread.Sleep(5000);
            }
            DateTime now = DateTime.Now;
            DateTime later = now.AddMinutes(30);
            // Only Sales Timer2 matches the current hour and minute. Sales Timer1 is 30 minutes
            // ahead and HR is an hour ahead, where % 24 turns hour 23 into 0.
            TestFiles.WriteSchedulerXml(TestFiles.DataBase("Sales", 7, later.Hour + ":" + later.Minute, now.Hour + ":" + now.Minute)
                + TestFiles.DataBase("HR", 8, ((now.Hour + 1) % 24) + ":" + now.Minute));
            StartedService service = new StartedService();

            service.Start();
            try
            {
                BackupDBData due = Assert.Single(service.GetSelectedTimer());
                Assert.Equal("Sales", due.DataBaseName);
                Assert.Equal("Timer2", due.Timer);
            }
            finally
            {
                service.Halt();
            }
        }

        [Fact]
        public void Service1_TicksAtTheStartOfEachMinute()
        {
            // Waits until the seconds are between 5 and 55, so starting the service does not
            // straddle a minute boundary.
            while (DateTime.Now.Second < 5 || DateTime.Now.Second > 55)
            {
                System.Threading.Thread.Sleep(500);
            }
            DateTime due = DateTime.Now.AddMinutes(1);
            TestFiles.WriteSchedulerXml(TestFiles.DataBase("Sales", 7, due.Hour + ":" + due.Minute), TestFiles.NewFolder());
            File.Delete(TestFiles.LogPath);
            StartedService service = new StartedService();

            service.Start();
            try
            {
                // Sleeps until three seconds into the due minute. For example, from 10:15:20 it
                // sleeps until 10:16:03, then expects the tick message in the log.
                System.Threading.Thread.Sleep(new DateTime(due.Year, due.Month, due.Day, due.Hour, due.Minute, 3) - DateTime.Now);
                Assert.Contains("Timer ticked and Backup process started.", TestFiles.ReadLog());
            }
            finally
            {
                service.Halt();
            }
        }
    }
}
