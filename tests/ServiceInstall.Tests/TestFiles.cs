/*
 * Builds and reads the files the service uses beside the test assembly, and makes unique temp
 * folders. All tests share Scheduler.xml and the month's log file, so the assembly attribute below
 * runs every test one after another.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ServiceInstall.Tests
{
    /// <summary>
    /// The files the service reads and writes beside itself: Scheduler.xml and its month's log.
    /// </summary>
    public static class TestFiles
    {
        public static string LogPath
        {
            // Month name and year come from the current culture and clock, for example
            // LogInfo\LogFile<month><year>.txt under the base directory.
            get { return AppDomain.CurrentDomain.BaseDirectory + "LogInfo" + "\\LogFile" + DateTime.Now.ToString("MMMM") + DateTime.Now.Year + ".txt"; }
        }

        /// <summary>
        /// Writes one BackUpSchedulerData with SendMail on. The backup path defaults to C:\Backups.
        /// </summary>
        public static void WriteSchedulerXml(string body, string path = "C:\\Backups")
        {
            File.WriteAllText(ConstantData.FilePath, "<Scheduler><BackUpSchedulerData Path=\"" + path + "\" SendMail=\"true\">" + body + "</BackUpSchedulerData></Scheduler>");
        }

        /// <summary>
        /// Turns each "H:M" string into a DataBaseTimer. For example, ("HR", 8, "12:0") gives
        /// Hours="12" Minutes="0" with Status="1". A string without a colon throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static string DataBase(string name, int id, params string[] times)
        {
            string timers = string.Empty;
            foreach (string time in times)
            {
                string[] parts = time.Split(':');
                timers += "<DataBaseTimer Hours=\"" + parts[0] + "\" Minutes=\"" + parts[1] + "\"/>";
            }
            return "<DataBase ServerName=\"SRV\\SQL\" DBName=\"" + name + "\" DBId=\"" + id + "\" Status=\"1\">" + timers + "</DataBase>";
        }

        public static string ReadLog()
        {
            // A missing log reads as empty, so Contains assertions fail cleanly instead of
            // throwing.
            return File.Exists(LogPath) ? File.ReadAllText(LogPath) : string.Empty;
        }

        public static string NewFolder()
        {
            // A GUID keeps folders distinct. The trailing separator lets callers append file names
            // directly.
            string folder = Path.Combine(Path.GetTempPath(), "scheduler-tests-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
