using System.Collections.Generic;

namespace Alvolia
{
    /// <summary>
    /// Registry scanner for the Explorer recent documents list.
    /// </summary>
    public class RecentDocsScanner : RegistryScanner
    {
        public RecentDocsScanner() { Keys = new List<string> { @"Software\Microsoft\Windows\CurrentVersion\Explorer\RecentDocs" }; }

        public static string GetSerializeName => SerializeName(Setup.Helper.DocumentsFolder, "RecentDocs");

        public override string SerializeFileName => GetSerializeName;

        #region ToString
        public override string ToString()
        {
            return "Recent Documents";
        }
        #endregion
    }
}
