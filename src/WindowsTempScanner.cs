using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Permissions;
using Util;
using FileAttributes = System.IO.FileAttributes;

namespace Alvolia
{
    /// <summary>
    /// Collects *.tmp files under the user temp folder that are older than 24 hours, not locked,
    /// and not on the blacklist.
    /// </summary>
    public class WindowsTempScanner : Scanner
    {
        private static string tempPath;

        public List<FileItem> TempFiles = new List<FileItem>();
        public List<string> Blacklist = new List<string>();
        private readonly List<DirectoryInfo> _dirLst = new List<DirectoryInfo>();
        private readonly List<LocalRecords> _rezultati = new List<LocalRecords>();
        public override bool Analyse()
        {
            base.Analyse();
            TempFiles.Clear();
            TempFiles = new List<FileItem>();

            GetBlacklist();

            tempPath = Path.GetTempPath();
            var di = new DirectoryInfo(tempPath);
            var done = SearchFiles(di, "*.tmp");
            Setup.Helper.WriteLog($@"Potential Temporary File Scan Results: {Count}");
            return done;
        }
        /// <summary>
        /// Tries again to delete each path that an earlier Delete could not remove. Only the paths
        /// that still fail stay on the blacklist file.
        /// </summary>
        private void GetBlacklist()
        {
            Blacklist.Clear();
            if (!File.Exists(Setup.Helper.BlacklistPath))
                return;

            foreach (var file in File.ReadAllLines(Setup.Helper.BlacklistPath))
            {
                if (FileOperation.SilentDelete(file) == false)
                {
                    Blacklist.Add(file);
                }
            }

            File.WriteAllLines(Setup.Helper.BlacklistPath, Blacklist.ToArray());
        }

        /// <summary>
        /// Treats a missing file or any open failure as locked. A read-only file is copied aside,
        /// deleted and moved back, so a file that cannot be deleted counts as locked.
        /// </summary>
        public static bool IsFileLocked(string fileName)
        {
            FileStream fs = null;

            string tmpFile = fileName + ".galvivex_tmp";

            try
            {
                FileInfo fi = new FileInfo(fileName);

                // ReadOnly files ?
                if (fi.IsReadOnly)
                {
                    try
                    {
                        fi.CopyTo(tmpFile, true);
                        fi.Delete();
                        System.IO.File.Move(tmpFile, fileName);
                        return false;
                    }
                    catch
                    {
                        #region Restore
                        if (File.Exists(tmpFile))
                        {
                            File.SetAttributes(tmpFile, FileAttributes.Normal);
                            File.Delete(tmpFile);
                            return true;
                        }
                        #endregion
                        return true;
                    }
                }
                else
                {
                    fs = new FileStream(fileName, FileMode.Open, FileAccess.Write, FileShare.None);
                }
            }

            catch (Exception)
            {
                return true; // file is locked, or does not exist
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }

            return false;
        }

        private bool SearchFiles(DirectoryInfo sDir, string fileType)
        {
            try
            {
                foreach (FileInfo f in sDir.GetFiles(fileType))
                {
                    try
                    {
                        new FileIOPermission(FileIOPermissionAccess.Read, f.FullName).Demand();
                    }
                    catch
                    {
                        continue;
                    }
                    //latest of LastWriteTime and LastAccessTime
                    var fileDate = f.LastWriteTime > f.LastAccessTime ? f.LastWriteTime : f.LastAccessTime;

                    if (IsFileLocked(f.FullName) == false)
                        if (Blacklist.Contains(f.FullName) == false)
                            if ((DateTime.Now - fileDate).TotalHours > 24)
                            {
                                TempFiles.Add(new FileItem(f.FullName, f.LastAccessTime));
                                if (!OnItemCollected(TempFiles.Count))
                                    return false;
                            }
                }

            }
            catch
            {
                // If the file listing fails, this folder and everything below it are skipped
                // without stopping the scan.
                return true;
            }

            //search child folder
            foreach (var dirInfo in sDir.GetDirectories())
            {
                _dirLst.Add(dirInfo);
                // A stop request from a subfolder is ignored, so the walk continues through the
                // remaining folders.
                SearchFiles(dirInfo, fileType);
            }


            return true;
        }

        public override int Count => TempFiles.Count;

        /// <summary>
        /// Builds a new set of records from TempFiles on every read. Lists taken earlier share the
        /// same instance and change with it.
        /// </summary>
        public override List<LocalRecords> Rezultati
        {
            get
            {
                if (_rezultati != null)
                    _rezultati.Clear();

                foreach (var fItem in TempFiles)
                {
                    var localRecord = new LocalRecords { Title = "Temporary File", Value = fItem.Path };
                    _rezultati?.Add(localRecord);
                }
                return _rezultati;
            }
        }

        public override int Delete()
        {
            var filesDeleted = 0;
            foreach (var item in TempFiles)
            {
                try
                {
                    File.Delete(item.Path);
                    filesDeleted++;
                }
                catch (Exception x)
                {
                    // Files that cannot be deleted are written to the blacklist file, so the next
                    // Analyse tries them again and leaves them out of the results.
                    Setup.Helper.WriteBlacklistFile(item.Path);
                    Logger.Write("Temporary File", x.Message);
                }
            }
            TempFiles.Clear();
            _rezultati?.Clear();
            return filesDeleted;
        }

        public static string GetSerializeName => SerializeName(Setup.Helper.DocumentsFolder, "Temporary File");

        public override string SerializeFileName => GetSerializeName;

        public override void Clear()
        {
            base.Clear();
            TempFiles.Clear();
        }
    }
}
