/*
 * Holds connection settings as plain mutable objects: one for an FTP endpoint with its credentials
 * and a backup folder name, and one for a server service address and name. Each field starts with
 * a default, so a new instance can be used unchanged. The setters overwrite values without any
 * checks.
 */
namespace ServiceInstall
{
    public class FTPSettingsData
    {
        /// <summary>
        /// FTP IP
        /// </summary>
        private string ftpIP = "203.0.113.10";
        public string FTPIP
        {
            get { return ftpIP; }
            set { ftpIP = value; }
        }
        /// <summary>
        /// FTP Port No
        /// </summary>
        private int ftpProtNo = 2000;
        /// <summary>
        /// Accepts any int, including zero or negative values, because nothing checks the port
        /// range.
        /// </summary>
        public int FTPProtNo
        {
            get { return ftpProtNo; }
            set { ftpProtNo = value; }
        }
        /// <summary>
        /// FTP User
        /// </summary>
        private string ftpUser = "ftp-user";
        public string FTPUser
        {
            get { return ftpUser; }
            set { ftpUser = value; }
        }
        /// <summary>
        /// FTP Password
        /// </summary>
        private string ftpPWD = "<FTP_PASSWORD>";
        /// <summary>
        /// The value is stored and returned exactly as given, with no transformation.
        /// </summary>
        public string FTPPWD
        {
            get { return ftpPWD; }
            set { ftpPWD = value; }
        }
        /// <summary>
        /// Backup Folder Name
        /// </summary>
        private string backupFolderName = "Backups";
        public string BackupFolderName
        {
            get { return backupFolderName; }
            set { backupFolderName = value; }
        }

    }

    public class ServiceSettingsData
    {
        /// <summary>
        /// Host and port share one string, joined by a colon in the default, and no format is
        /// enforced on set.
        /// </summary>
        public string ServerServiceIPWithPortNo { get { return serverServiceIPWithPortNo; } set { serverServiceIPWithPortNo = value; } }
        public string ServerServiceName { get { return serverServiceName; } set { serverServiceName = value; } }
        //Default Values are assigned
        private string serverServiceIPWithPortNo = "203.0.113.20:59877";
        private string serverServiceName = "ServerServices";
    }
}
