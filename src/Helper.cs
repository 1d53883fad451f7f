using System;
using System.IO;

namespace Setup
{
    /// <summary>
    /// The program's own data folder under the user's documents, with its log and blacklist files.
    /// </summary>
    public static class Helper
    {
        public static string DocumentsFolder
        {
            get
            {
                var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Security");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public static string BlacklistPath => Path.Combine(DocumentsFolder, "blacklist.dat");

        public static void WriteLog(string text)
        {
            File.AppendAllText(Path.Combine(DocumentsFolder, "Security.log"), text + Environment.NewLine);
        }

        public static void WriteBlacklistFile(string path)
        {
            File.AppendAllText(BlacklistPath, path + Environment.NewLine);
        }
    }
}
