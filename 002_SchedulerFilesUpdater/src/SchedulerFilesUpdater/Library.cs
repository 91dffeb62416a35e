/*
 * Appends timestamped messages to a separate log file for each month under the application's base
 * folder, and holds two fixed file names.
 */
using System;
using System.IO;

namespace SchedulerFilesUpdater
{
    public static class Library
    {
        public static void WriteLogData(string Message)
        {
            StreamWriter sw = null;
            // Any failure in creating the folder or writing the file is swallowed, so logging
            // never throws to the caller.
            try
            {
                string appFolderPath = AppDomain.CurrentDomain.BaseDirectory + "LogInfo";
                // The full month name and the year make up the file name, so each calendar month
                // gets its own file.
                string LogFilePath = appFolderPath + "\\" + "LogFile" + DateTime.Now.ToString("MMMM") + DateTime.Now.Year + ".txt";

                DirectoryInfo di = new DirectoryInfo(appFolderPath);
                if (!di.Exists)
                    di.Create();
                // Opening with append set to true keeps the earlier entries in that month's file.
                sw = new StreamWriter(LogFilePath, true);
                sw.WriteLine(DateTime.Now.ToString() + ":" + Message);
                sw.Flush();
                sw.Close();
            }
            catch
            {

            }
        }
    }

    public static class ConstantData
    {
        public static string SchedulerFilePath = "SchedulerFilePath.txt";
        public static string SchedulerFilesList = "FilesList.fsl";
    }
}
