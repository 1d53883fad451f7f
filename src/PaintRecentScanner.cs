using System.Collections.Generic;

namespace Alvolia
{
    /// <summary>
    /// Registry scanner for the Paint recent file list.
    /// </summary>
    public class PaintRecentScanner : RegistryScanner
    {
        public PaintRecentScanner() { Keys = new List<string> { @"Software\Microsoft\Windows\CurrentVersion\Applets\Paint\Recent File List" }; }

        public static string GetSerializeName => SerializeName(Setup.Helper.DocumentsFolder, "PaintRecent");

        public override string SerializeFileName => GetSerializeName;

        #region ToString
        public override string ToString()
        {
            return "Paint Recent Files";
        }
        #endregion
    }
}
