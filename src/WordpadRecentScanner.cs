using System.Collections.Generic;
using System.IO;

namespace Alvolia
{
    /// <summary>
    /// Registry scanner for the WordPad recent file list.
    /// </summary>
    public class WordpadRecentScanner : RegistryScanner
    {
        public WordpadRecentScanner() { Keys = new List<string> { @"Software\Microsoft\Windows\CurrentVersion\Applets\Wordpad\Recent File List" }; }

        public static string GetSerializeName => SerializeName(Setup.Helper.DocumentsFolder, "WordpadRecent");

        public override string SerializeFileName => GetSerializeName;

        #region ToString
        public override string ToString()
        {
            return "Wordpad Recent Files";
        }
        #endregion
    }
}
