using System.Collections.Generic;

namespace Alvolia
{
    /// <summary>
    /// Registry scanner for the Run dialog history.
    /// </summary>
    public class RunHistScanner : RegistryScanner
    {
        public RunHistScanner() { Keys = new List<string> { @"Software\Microsoft\Windows\CurrentVersion\Explorer\RunMRU" }; }

        public static string GetSerializeName => SerializeName(Setup.Helper.DocumentsFolder, "RunHist");

        public override string SerializeFileName => GetSerializeName;

        #region ToString
        public override string ToString()
        {
            return "Run History";
        }
        #endregion
    }
}
