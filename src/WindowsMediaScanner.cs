using System.Collections.Generic;

namespace Alvolia
{
    /// <summary>
    /// Registry scanner for the Media Player recent file and recent URL lists.
    /// </summary>
    public class WindowsMediaScanner : RegistryScanner
    {
        public WindowsMediaScanner() { Keys = new List<string> { @"Software\Microsoft\MediaPlayer\Player\RecentFileList", @"Software\Microsoft\MediaPlayer\Player\RecentURLList" }; }

        public static string GetSerializeName => SerializeName(Setup.Helper.DocumentsFolder, "MediaScanner");


        public override string SerializeFileName => GetSerializeName;

        #region ToString
        public override string ToString()
        {
            return "Media and URL History";
        }
        #endregion
    }
}
