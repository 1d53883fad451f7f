using System.Collections.Generic;

namespace Alvolia
{
    /// <summary>
    /// Registry scanner for the open and save dialog history.
    /// </summary>
    public class FileHistoryScanner : RegistryScanner
    {
        public FileHistoryScanner() { Keys = new List<string> { @"Software\Microsoft\Windows\CurrentVersion\Explorer\ComDlg32\OpenSavePidlMRU", @"Software\Microsoft\Windows\CurrentVersion\Explorer\ComDlg32\LastVisitedPidlMRU" }; }

        public static string GetSerializeName => SerializeName(Setup.Helper.DocumentsFolder, "FileHistory");

        public override string SerializeFileName => GetSerializeName;

        #region ToString
        public override string ToString()
        {
            return "Open and Save File History";
        }
        #endregion
    }
}
