/*
 * ZipFileData pairs one BackupDBData with a list of ZipFileInfoData, each holding a zip file name
 * with and without its extension. Both fields start non-null, so the list can be added to right
 * away.
 */
using System.Collections.Generic;

namespace ServiceInstall
{
    public class ZipFileData
    {
        BackupDBData backupDBDetails = new BackupDBData();
        public BackupDBData BackupDBDetails
        {
            get { return backupDBDetails; }
            set { backupDBDetails = value; }
        }
        /// <summary>
        /// A public field rather than a property, so callers may replace the whole list.
        /// </summary>
        public List<ZipFileInfoData> ZipFileInfoList = new List<ZipFileInfoData>();
    }

    public class ZipFileInfoData
    {
        string zipFileName = string.Empty;
        public string ZipFileName
        {
            get { return zipFileName; }
            set { zipFileName = value; }
        }

        string zipFileNameWithExt = string.Empty;
        public string ZipFileNameWithExt
        {
            get { return zipFileNameWithExt; }
            set { zipFileNameWithExt = value; }
        }
    }
}
