using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Util;
using Util.CryptoTools;

namespace Alvolia
{
    /// <summary>
    /// Holds the last saved scan results for each scanner type and saves them to, and loads them
    /// from, DES-encrypted files in the documents folder.
    /// </summary>
    public static class ViewRecords
    {
        #region Records for the ListViews
        public static List<LocalRecords> RecycleScannerList;
        public static List<LocalRecords> WindowsMediaScannerList;
        public static List<LocalRecords> WindowsTempScannerList;
        public static List<LocalRecords> WordpadRecentScannerList;
        public static List<LocalRecords> BrokenShortsScannerList;
        public static List<LocalRecords> ClipboardScannerList;
        public static List<LocalRecords> RunHistScannerList;
        public static List<LocalRecords> RecentDocsScannerList;
        public static List<LocalRecords> FileHistoryScannerList;
        public static List<LocalRecords> PaintRecentScannerList;
        #endregion

        /// <summary>
        /// The enum order matters to the switch statements and file names below. Unknown has no
        /// file.
        /// </summary>
        public enum ScannerType
        {
            RecycleScanner,         //0
            WindowsMediaScanner,    //1
            WindowsTempScanner,     //2
            WordpadRecentScanner,   //3
            BrokenShortsScanner,    //4
            ClipboardScanner,       //5
            RunHistScanner,         //6
            RecentDocsScanner,      //7
            FileHistoryScanner,     //8
            PaintRecentScanner,     //9
            Unknown                 //10
        }

        private static Exception _lastError;
        private static readonly string docuFolder = Setup.Helper.DocumentsFolder;

        /// <summary>
        /// A list is saved only if it was already loaded (not null) and its scanner has scanned in
        /// this session. Returns false and sets LastError only when the engine access throws,
        /// because SaveToFile handles its own errors.
        /// </summary>
        public static bool Save(PrivacyEngine engine)
        {
            try
            {
                if (RecycleScannerList != null)
                    if (engine.RecycleScanner.Scanned)
                    {
                        RecycleScannerList = engine.RecycleScanner.Rezultati;
                        SaveToFile(ViewRecords.ScannerType.RecycleScanner, RecycleScannerList);
                    }
                if (WindowsMediaScannerList != null)
                    if (engine.WindowsMediaScanner.Scanned)
                    {
                        WindowsMediaScannerList = engine.WindowsMediaScanner.Rezultati;
                        SaveToFile(ViewRecords.ScannerType.WindowsMediaScanner, WindowsMediaScannerList);
                    }

                if (WindowsTempScannerList != null)
                    if (engine.WindowsTempScanner.Scanned)
                    {
                        WindowsTempScannerList = engine.WindowsTempScanner.Rezultati;
                        SaveToFile(ViewRecords.ScannerType.WindowsTempScanner, WindowsTempScannerList);
                    }

                if (WordpadRecentScannerList != null)
                    if (engine.WordpadRecentScanner.Scanned)
                    {
                        WordpadRecentScannerList = engine.WordpadRecentScanner.Rezultati;
                        SaveToFile(ViewRecords.ScannerType.WordpadRecentScanner, WordpadRecentScannerList);
                    }

                if (BrokenShortsScannerList != null)
                    if (engine.BrokenShortsScanner.Scanned)
                    {
                        BrokenShortsScannerList = engine.BrokenShortsScanner.Rezultati;
                        SaveToFile(ViewRecords.ScannerType.BrokenShortsScanner, BrokenShortsScannerList);
                    }

                if (ClipboardScannerList != null)
                    if (engine.ClipboardScanner.Scanned)
                    {
                        ClipboardScannerList = engine.ClipboardScanner.Rezultati;
                        SaveToFile(ViewRecords.ScannerType.ClipboardScanner, ClipboardScannerList);
                    }

                if (RunHistScannerList != null)
                    if (engine.RunHistScanner.Scanned)
                    {
                        RunHistScannerList = engine.RunHistScanner.Rezultati;
                        SaveToFile(ViewRecords.ScannerType.RunHistScanner, RunHistScannerList);
                    }

                if (RecentDocsScannerList != null)
                    if (engine.RecentDocsScanner.Scanned)
                    {
                        RecentDocsScannerList = engine.RecentDocsScanner.Rezultati;
                        SaveToFile(ViewRecords.ScannerType.RecentDocsScanner, RecentDocsScannerList);
                    }

                if (FileHistoryScannerList != null)
                    if (engine.FileHistoryScanner.Scanned)
                    {
                        FileHistoryScannerList = engine.FileHistoryScanner.Rezultati;
                        SaveToFile(ViewRecords.ScannerType.FileHistoryScanner, FileHistoryScannerList);
                    }

                if (PaintRecentScannerList != null)
                    if (engine.PaintRecentScanner.Scanned)
                    {
                        PaintRecentScannerList = engine.PaintRecentScanner.Rezultati;
                        SaveToFile(ViewRecords.ScannerType.PaintRecentScanner, PaintRecentScannerList);
                    }

                return true;
            }
            catch (Exception ex)
            {
                _lastError = ex;
                return false;
            }
        }
        public static Exception LastError => _lastError;

        /// <summary>
        /// Resets the list for the given type to empty even when no file exists. This makes the
        /// list non-null, which Save requires before it will save.
        /// </summary>
        public static void LoadFromFile(ViewRecords.ScannerType type)
        {
            try
            {
                var fileName = GetFileName(type);
                if (fileName == null)
                    return;

                var des = Crypto.DesCryptoServiceProvider;

                switch (type)
                {
                    case ViewRecords.ScannerType.RecycleScanner:
                        RecycleScannerList = new List<LocalRecords>();
                        break;
                    case ViewRecords.ScannerType.WindowsMediaScanner:
                        WindowsMediaScannerList = new List<LocalRecords>();
                        break;
                    case ViewRecords.ScannerType.WindowsTempScanner:
                        WindowsTempScannerList = new List<LocalRecords>();
                        break;
                    case ViewRecords.ScannerType.WordpadRecentScanner:
                        WordpadRecentScannerList = new List<LocalRecords>();
                        break;
                    case ViewRecords.ScannerType.BrokenShortsScanner:
                        BrokenShortsScannerList = new List<LocalRecords>();
                        break;
                    case ViewRecords.ScannerType.ClipboardScanner:
                        ClipboardScannerList = new List<LocalRecords>();
                        break;
                    case ViewRecords.ScannerType.RunHistScanner:
                        RunHistScannerList = new List<LocalRecords>();
                        break;
                    case ViewRecords.ScannerType.RecentDocsScanner:
                        RecentDocsScannerList = new List<LocalRecords>();
                        break;
                    case ViewRecords.ScannerType.FileHistoryScanner:
                        FileHistoryScannerList = new List<LocalRecords>();
                        break;
                    case ViewRecords.ScannerType.PaintRecentScanner:
                        PaintRecentScannerList = new List<LocalRecords>();
                        break;
                }

                if (File.Exists(fileName))
                {
                    using (var file = File.OpenRead(fileName))
                    using (var cs = new CryptoStream(file, des.CreateDecryptor(des.Key, des.IV), CryptoStreamMode.Read))
                    using (var reader = new BinaryReader(cs))
                    {
                        // The file format is an Int32 count followed by pairs of title and value,
                        // each written as a length-prefixed string by BinaryWriter.
                        file.Position = 0;
                        var count = reader.ReadInt32();
                        for (var i = 0; i < count; i++)
                        {
                            var title = reader.ReadString();
                            var value = reader.ReadString();
                            var lrecord = new LocalRecords(title, value);

                            switch (type)
                            {
                                case ViewRecords.ScannerType.RecycleScanner:
                                    RecycleScannerList.Add(lrecord);
                                    break;
                                case ViewRecords.ScannerType.WindowsMediaScanner:
                                    WindowsMediaScannerList.Add(lrecord);
                                    break;
                                case ViewRecords.ScannerType.WindowsTempScanner:
                                    WindowsTempScannerList.Add(lrecord);
                                    break;
                                case ViewRecords.ScannerType.WordpadRecentScanner:
                                    WordpadRecentScannerList.Add(lrecord);
                                    break;
                                case ViewRecords.ScannerType.BrokenShortsScanner:
                                    BrokenShortsScannerList.Add(lrecord);
                                    break;
                                case ViewRecords.ScannerType.ClipboardScanner:
                                    ClipboardScannerList.Add(lrecord);
                                    break;
                                case ViewRecords.ScannerType.RunHistScanner:
                                    RunHistScannerList.Add(lrecord);
                                    break;
                                case ViewRecords.ScannerType.RecentDocsScanner:
                                    RecentDocsScannerList.Add(lrecord);
                                    break;
                                case ViewRecords.ScannerType.FileHistoryScanner:
                                    FileHistoryScannerList.Add(lrecord);
                                    break;
                                case ViewRecords.ScannerType.PaintRecentScanner:
                                    PaintRecentScannerList.Add(lrecord);
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _lastError = ex;
                Logger.Write("ViewRecords.LoadFromFile", ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes only when a file for this type is already there. The file is deleted and then
        /// created again with the current records.
        /// </summary>
        private static void SaveToFile(ViewRecords.ScannerType scannerType, List<LocalRecords> list)
        {
            try
            {
                var fileName = GetFileName(scannerType);
                if (fileName == null)
                    return;

                if (File.Exists(fileName))
                {
                    DeleteSerializedFile(fileName);
                    var des = Crypto.DesCryptoServiceProvider;
                    using (var file = File.Open(fileName, FileMode.Create))
                    using (var cs = new CryptoStream(file, des.CreateEncryptor(des.Key, des.IV), CryptoStreamMode.Write))
                    using (var writer = new BinaryWriter(cs))
                    {
                        // A null list is written as a count of 0, and null records or fields are
                        // written as empty strings, so every record loads back as a pair.
                        var records = list ?? new List<LocalRecords>();
                        writer.Write(records.Count);
                        foreach (var rec in records)
                        {
                            writer.Write(rec?.Title ?? string.Empty);
                            writer.Write(rec?.Value ?? string.Empty);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _lastError = ex;
                Logger.Write("ViewRecords.SaveToFile", ex.StackTrace);
            }
        }
        public static void DeleteSerializedFile(string fileName)
        {
            if (fileName == null)
                return;

            try
            {
                File.Delete(fileName);
            }
            catch (Exception ex)
            {
                Logger.Write("ViewRecords.DeleteSerializedFile", ex.StackTrace);
            }
        }
        /// <summary>
        /// Returns null when the documents folder is unknown or the type is Unknown, and callers
        /// then skip the type.
        /// </summary>
        public static string GetFileName(ScannerType scannerType)
        {
            if (docuFolder == null)
                return null;
            try
            {
                switch (scannerType)
                {
                    case ViewRecords.ScannerType.RecycleScanner:
                        {
                            return Path.Combine(docuFolder, "RecycleScanner.dat");
                        }
                    case ViewRecords.ScannerType.WindowsMediaScanner:
                        {
                            return Path.Combine(docuFolder, "WindowsMediaScanner.dat");
                        }
                    case ViewRecords.ScannerType.WindowsTempScanner:
                        {
                            return Path.Combine(docuFolder, "WindowsTempScanner.dat");
                        }
                    case ViewRecords.ScannerType.WordpadRecentScanner:
                        {
                            return Path.Combine(docuFolder, "WordpadRecentScanner.dat");
                        }
                    case ViewRecords.ScannerType.BrokenShortsScanner:
                        {
                            return Path.Combine(docuFolder, "BrokenShortsScanner.dat");
                        }
                    case ViewRecords.ScannerType.ClipboardScanner:
                        {
                            return Path.Combine(docuFolder, "ClipboardScanner.dat");
                        }
                    case ViewRecords.ScannerType.RunHistScanner:
                        {
                            return Path.Combine(docuFolder, "RunHistScanner.dat");
                        }
                    case ViewRecords.ScannerType.RecentDocsScanner:
                        {
                            return Path.Combine(docuFolder, "RecentDocsScanner.dat");
                        }
                    case ViewRecords.ScannerType.FileHistoryScanner:
                        {
                            return Path.Combine(docuFolder, "FileHistoryScanner.dat");
                        }
                    case ViewRecords.ScannerType.PaintRecentScanner:
                        {
                            return Path.Combine(docuFolder, "PaintRecentScanner.dat");
                        }
                    default:
                        return null;
                }
            }
            catch
            {
            }
            return null;
        }
    }
}
