using System;
using System.Collections.Generic;
using System.IO;
using Util;

namespace Alvolia
{
    /// <summary>
    /// Collects the files in the recycle bin, &lt;SystemDrive&gt;\$Recycle.Bin and below.
    /// </summary>
    public class RecycleScanner : Scanner
    {
        public List<FileItem> RecycledFiles = new List<FileItem>();
        private readonly List<LocalRecords> _rezultati = new List<LocalRecords>();

        public override bool Analyse()
        {
            base.Analyse();
            RecycledFiles.Clear();
            var done = SearchFiles(Environment.GetEnvironmentVariable("SystemDrive") + @"\$Recycle.Bin");
            Setup.Helper.WriteLog($@"Potential Recycle Bin Scan Results: {Count}");
            return done;
        }

        private bool SearchFiles(string folder)
        {
            if (!Directory.Exists(folder))
                return true;
            try
            {
                foreach (var file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                {
                    RecycledFiles.Add(new FileItem(file, File.GetLastWriteTime(file)));
                    if (!OnItemCollected(RecycledFiles.Count))
                        return false;
                }
            }
            catch (Exception ex)
            {
                Logger.Write("Recycle Bin", ex.Message);
            }
            return true;
        }

        public override int Count => RecycledFiles.Count;

        public override List<LocalRecords> Rezultati
        {
            get
            {
                _rezultati.Clear();
                foreach (var fItem in RecycledFiles)
                    _rezultati.Add(new LocalRecords(ToString(), fItem.Path));
                return _rezultati;
            }
        }

        public override int Delete()
        {
            var filesDeleted = 0;
            foreach (var item in RecycledFiles)
            {
                try
                {
                    File.Delete(item.Path);
                    filesDeleted++;
                }
                catch (Exception x)
                {
                    Logger.Write("Recycle Bin", x.Message);
                }
            }
            RecycledFiles.Clear();
            return filesDeleted;
        }

        public override void Clear()
        {
            base.Clear();
            RecycledFiles.Clear();
        }

        public static string GetSerializeName => SerializeName(Setup.Helper.DocumentsFolder, "RecycleBin");

        public override string SerializeFileName => GetSerializeName;

        public override string ToString()
        {
            return "Recycle Bin";
        }
    }
}
