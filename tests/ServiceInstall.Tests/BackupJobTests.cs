/*
 * Tests the backup job's server-side steps against real files. These steps are zipping a .bak,
 * reading settings from the settings server, uploading to FTP with a history record, and checking
 * the release version. Further tests cover the fallback when the settings server is down and the
 * rejection of a malformed service address. ServerJobTests joins the "Servers" collection, so all
 * its tests share one ServersFixture with a local HTTP server and an FTP server. The other classes
 * run without that fixture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace ServiceInstall.Tests
{
    public class ZipTests
    {
        /// <summary>
        /// Writes the bytes as &lt;folder&gt;&lt;DataBaseName&gt;.bak and zips them. It then
        /// asserts that the .bak was removed, so every zip test also checks that the source backup
        /// is deleted.
        /// </summary>
        private static void Zip(string folder, BackupDBData data, byte[] backup, List<ZipFileData> zipPathList, List<ZipFileInfoData> zipFilesInfoList)
        {
            File.WriteAllBytes(folder + data.DataBaseName + ".bak", backup);
            new BackupHelper().BackUpConvertTOZipProcess(folder, folder + data.DataBaseName + ".bak", data, zipPathList, zipFilesInfoList);
            Assert.False(File.Exists(folder + data.DataBaseName + ".bak"));
        }

        [Fact]
        public void BackUpConvertTOZipProcess_ZipsSmallBackupIntoOneFile()
        {
            string folder = TestFiles.NewFolder();
            List<ZipFileData> zipPathList = new List<ZipFileData>();
            List<ZipFileInfoData> zipFilesInfoList = new List<ZipFileInfoData>();
            BackupDBData data = new BackupDBData { DataBaseName = "Sales" };

            // A three-byte backup must give one ZipFileData that holds the very same BackupDBData
            // object, and one Sales.zip that passes Ionic's CheckZip. The same ZipFileInfoData
            // object must also be added to the flat zipFilesInfoList.
            Zip(folder, data, new byte[] { 1, 2, 3 }, zipPathList, zipFilesInfoList);

            ZipFileData zipData = Assert.Single(zipPathList);
            Assert.Same(data, zipData.BackupDBDetails);
            ZipFileInfoData zip = Assert.Single(zipData.ZipFileInfoList);
            Assert.Equal(folder + "Sales.zip", zip.ZipFileNameWithExt);
            Assert.True(Ionic.Zip.ZipFile.CheckZip(zip.ZipFileNameWithExt));
            Assert.Same(zip, Assert.Single(zipFilesInfoList));
        }

        [Fact]
        public void BackUpConvertTOZipProcess_SplitsBackupOverTenMegabytes()
        {
            string folder = TestFiles.NewFolder();
            List<ZipFileData> zipPathList = new List<ZipFileData>();
            List<ZipFileInfoData> zipFilesInfoList = new List<ZipFileInfoData>();
            // The Random seed is fixed, so every run gets the same 11 MiB. Random bytes barely
            // compress, so the archive stays above the ten-megabyte mark and has to split.
            byte[] backup = new byte[11 * 1024 * 1024];
            new Random(1).NextBytes(backup);

            Zip(folder, new BackupDBData { DataBaseName = "Sales" }, backup, zipPathList, zipFilesInfoList);

            // Split parts are listed with the .zip first and the .z01 second. The folder listing
            // must match exactly, which proves that no .bak or other leftover stays behind.
            List<string> listed = Assert.Single(zipPathList).ZipFileInfoList.Select(x => x.ZipFileNameWithExt).ToList();
            Assert.Equal(2, listed.Count);
            Assert.EndsWith(".zip", listed[0]);
            Assert.EndsWith(".z01", listed[1]);
            Assert.All(listed, x => Assert.True(File.Exists(x)));
            Assert.Equal(Directory.GetFiles(folder).OrderBy(x => x), listed.OrderBy(x => x));
        }

        [Fact]
        public void BackUpConvertTOZipProcess_ListsBlockedDataBaseForMailOnly()
        {
            string folder = TestFiles.NewFolder();
            List<ZipFileData> zipPathList = new List<ZipFileData>();
            List<ZipFileInfoData> zipFilesInfoList = new List<ZipFileInfoData>();

            // With DBStatus 2 the zip is still made and recorded in zipFilesInfoList, but the
            // database is left out of zipPathList. It is therefore not queued for upload.
            Zip(folder, new BackupDBData { DataBaseName = "Sales", DBStatus = 2 }, new byte[] { 1 }, zipPathList, zipFilesInfoList);

            Assert.Empty(zipPathList);
            Assert.Equal(folder + "Sales.zip", Assert.Single(zipFilesInfoList).ZipFileNameWithExt);
        }
    }

    [Collection("Servers")]
    public class ServerJobTests
    {
        /// <summary>
        /// The one fixture instance that xUnit injects for the whole "Servers" collection.
        /// </summary>
        private readonly ServersFixture servers;

        public ServerJobTests(ServersFixture servers)
        {
            this.servers = servers;
        }

        /// <summary>
        /// Fetches the service endpoint settings from the fixture's settings server, so uploads and
        /// version checks reach the HTTP server on StubPort.
        /// </summary>
        private static ServiceSettingsData ServiceSettings()
        {
            return new FTPDetailsHelper().GetServiceDataByGivenFileName(ConstantData.FileNameForService);
        }

        [Fact]
        public void GetDataByGivenFileName_FillsSettingsFromServer()
        {
            // Each expected value mirrors what ServersFixture wrote into the release FTP settings
            // file, including the "Releases" folder.
            FTPSettingsData settings = new FTPDetailsHelper().GetDataByGivenFileName(ConstantData.FileNameForReleaseFTP);

            Assert.Equal("127.0.0.1", settings.FTPIP);
            Assert.Equal(ServersFixture.FtpPort, settings.FTPProtNo);
            Assert.Equal("backup", settings.FTPUser);
            Assert.Equal("secret", settings.FTPPWD);
            Assert.Equal("Releases", settings.BackupFolderName);
            Assert.Equal("127.0.0.1:" + ServersFixture.StubPort, ServiceSettings().ServerServiceIPWithPortNo);
        }

        private List<XElement> Upload(string dataBaseName, string zipFile)
        {
            // Builds one ZipFileData with a single part. Its ZipFileName is the path without the
            // extension, for example ".../Stock.zip" gives ".../Stock".
            ZipFileData zipData = new ZipFileData { BackupDBDetails = new BackupDBData { DataBaseName = dataBaseName, DataBaseId = 9, Timer = "Timer1", Hours = 9, Minutes = 30 } };
            zipData.ZipFileInfoList.Add(new ZipFileInfoData { ZipFileName = Path.ChangeExtension(zipFile, null), ZipFileNameWithExt = zipFile });

            new FTPUploadHelper().FTPFileUploadProcess(new BackUpDetailsData { MachineId = "M1", ClientId = 5 }, ServiceSettings(), new List<ZipFileData> { zipData });

            // The history file holds one XML element per line. It grows across all tests that
            // share the fixture, so rows are filtered by DBName.
            return File.ReadAllLines(Path.Combine(servers.StubFolder, "BackupsHistory.xml")).Select(XElement.Parse)
                .Where(x => x.Attribute("DBName").Value == dataBaseName).ToList();
        }

        [Fact]
        public void FTPFileUploadProcess_UploadsIntoMonthFolderAndRecordsHistory()
        {
            string folder = TestFiles.NewFolder();
            File.WriteAllText(folder + "Stock.zip", "zip");

            List<XElement> history = Upload("Stock", folder + "Stock.zip");

            // Uploads land under Backups/<full month name><four-digit year>, built with the
            // current culture.
            string monthFolder = Path.Combine(servers.FtpFolder, "Backups", DateTime.Now.ToString("MMMM") + DateTime.Now.Year);
            Assert.Equal("zip", File.ReadAllText(Path.Combine(monthFolder, "Stock.zip")));
            // A successful upload must leave exactly the status rows 1, 2 and 3 in this order, all
            // tagged with the machine id passed in.
            Assert.Equal(new[] { "1", "2", "3" }, history.Select(x => x.Attribute("Status").Value));
            Assert.All(history, x => Assert.Equal("M1", x.Attribute("MachineId").Value));
        }

        [Fact]
        public void FTPFileUploadProcess_WithFailedUploadRecordsFailure()
        {
            // The zip is never created in the new folder, so the upload fails. The status rows
            // then end in 5 and 6, and the last row's Info must name the file.
            List<XElement> history = Upload("Lost", TestFiles.NewFolder() + "Lost.zip");

            Assert.Equal(new[] { "1", "5", "6" }, history.Select(x => x.Attribute("Status").Value));
            Assert.Contains("Lost.zip", history.Last().Attribute("Info").Value);
        }

        /// <summary>
        /// The file SchedulerVersionChecking writes to point at the folder of the extracted
        /// release.
        /// </summary>
        private static string SchedulerFilePathFile
        {
            get { return AppDomain.CurrentDomain.BaseDirectory + "\\" + ConstantData.SchedulerFilePath; }
        }

        private string PublishRelease(int major, int minor)
        {
            string name = "SchedulerRelease" + major + "." + minor;
            // Mixes an older row for the scheduler's AppId and a higher-version row for AppId "1"
            // around the wanted row, so the outcome depends on which row the checker picks.
            servers.WriteServerFile("AppVersion.xml", "<AppVer><AppVerData AppId=\"" + ConstantData.Sch_ApplicationId + "\" Major_RelNo=\"1\" Minor_RelNo=\"0\"/>"
                + "<AppVerData AppId=\"" + ConstantData.Sch_ApplicationId + "\" Major_RelNo=\"" + major + "\" Minor_RelNo=\"" + minor + "\"/>"
                + "<AppVerData AppId=\"1\" Major_RelNo=\"99\" Minor_RelNo=\"0\"/></AppVer>");
            using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
            {
                // The entry sits inside a folder named like the release, so extracting it yields
                // <base>/<name>/FilesList.fsl.
                zip.AddEntry(name + "/" + "FilesList.fsl", "ServiceInstall.exe");
                zip.Save(Path.Combine(servers.FtpFolder, "Releases", name + ".zip"));
            }
            // Clears the pointer file and any earlier extracted folder, so the assertions see only
            // what this run produced.
            File.Delete(SchedulerFilePathFile);
            if (Directory.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name)))
            {
                Directory.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), true);
            }
            return name;
        }

        [Fact]
        public void SchedulerVersionChecking_DownloadsNewerRelease()
        {
            BackUpDetailsData data = new SchedulerHelper().LoadSchedulerConfigData();
            // Publishes one minor version above the running one. For example, running 1.0
            // publishes SchedulerRelease1.1.
            string name = PublishRelease(data.Scheduler_Major_RelNo, data.Scheduler_Minor_RelNo + 1);

            new FTPDownLoadHelper().SchedulerVersionChecking(data, ServiceSettings());

            Assert.Equal("ServiceInstall.exe", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name, "FilesList.fsl")));
            Assert.False(File.Exists(AppDomain.CurrentDomain.BaseDirectory + name + ".zip"));
            // After the download the downloaded zip is gone, and the pointer file holds the
            // extracted folder's path with a trailing backslash.
            Assert.Equal(AppDomain.CurrentDomain.BaseDirectory + name + "\\", File.ReadAllText(SchedulerFilePathFile).Trim());
        }

        [Fact]
        public void SchedulerVersionChecking_WithRunningVersionDownloadsNothing()
        {
            BackUpDetailsData data = new SchedulerHelper().LoadSchedulerConfigData();
            // Publishing the running version must lead to no extraction and no pointer file.
            string name = PublishRelease(data.Scheduler_Major_RelNo, data.Scheduler_Minor_RelNo);

            new FTPDownLoadHelper().SchedulerVersionChecking(data, ServiceSettings());

            Assert.False(Directory.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name)));
            Assert.False(File.Exists(SchedulerFilePathFile));
        }
    }

    /// <summary>
    /// Runs outside the "Servers" collection, without the fixture's servers, so loading the
    /// settings file fails.
    /// </summary>
    public class SettingsServerDownTests
    {
        [Fact]
        public void GetDataByGivenFileName_WithServerDownKeepsDefaultsAndLogs()
        {
            File.Delete(TestFiles.LogPath);

            // On that failure the settings keep their defaults, "Backups" among them, and the log
            // gains a "File loading :" entry.
            FTPSettingsData settings = new FTPDetailsHelper().GetDataByGivenFileName(ConstantData.FileNameForFTP);

            Assert.Equal(new FTPSettingsData().FTPIP, settings.FTPIP);
            Assert.Equal("Backups", settings.BackupFolderName);
            Assert.Contains("File loading :", TestFiles.ReadLog());
        }
    }

    public class CommonHelperTests
    {
        [Fact]
        public void CommonHelper_WithInvalidAddressThrowsTheCause()
        {
            string address = "http:///ServerServices.svc"; // an empty ServerServiceIPWithPortNo

            // The service's CommonHelper and the client's CommonHelper must both let the
            // UriFormatException surface, not swallow it.
            Assert.Throws<UriFormatException>(() => new CommonHelper("basicHttpBinding", address));
            Assert.Throws<UriFormatException>(() => new Scheduler.CommonLib.CommonHelper("basicHttpBinding", address));
        }
    }
}
