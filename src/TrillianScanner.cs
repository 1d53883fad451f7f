using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

using Util;

namespace Alvolia
{
    /// <summary>
    /// Counts message lines in every trillian.log below the local Trillian folder and deletes whole
    /// log files.
    /// </summary>
    public class TrillianScanner : ImScanner
    {
        public List<string> FoundFiles = new List<string>();
        private List<LocalRecords> _rezultati;

        public override bool Analyse()
        {
            base.Analyse();
            FoundFiles.Clear();
            // Goes up from roaming application data to reach the sibling Local folder.
            var done = SearchFiles(Environment.GetEnvironmentVariable("appdata") + @"\..\Local\Trillian");
            Setup.Helper.WriteLog($@"Potential Trillian Scan Results: {Count}");
            return done;
        }

        /// <summary>
        /// Counts the lines of a copy of the log, skipping lines that start with "!!" or a space.
        /// Returns 0 when the copy or the read fails.
        /// </summary>
        private int GetLastMessages(string path)
        {
            var cnt = 0;
            string tmpPath = Util.PathExtensions.GetTempFileName(Path.GetTempPath(), System.Reflection.MethodBase.GetCurrentMethod() as System.Reflection.MethodInfo);
            try
            {
                #region Trillian.
                string[] lines;
                try
                {
                    File.Copy(path, tmpPath, true);
                    File.SetAttributes(tmpPath, FileAttributes.Temporary);

                    lines = File.ReadAllLines(tmpPath);
                    foreach (var line in lines)
                    {
                        if (line.StartsWith("!!"))
                            continue;
                        if (line.StartsWith(" "))
                            continue;

                        cnt++;
                    }
                }
                catch (IOException ex)
                {
                    Logger.Write(ex.Message, false);
                    Logger.Write("Locked File file.Shows process locking the file", true);
                    // The locking processes are only listed and their handles released here. They
                    // are not stopped.
                    var processList = FileOperation.GetProcessesLockingFile(path);
                    Logger.Write($"Amount of Processes {processList.Count}", true);
                    foreach (Process p in processList)
                    {
                        Logger.Write($"\nProcess Name: {p.ProcessName} ID: {p.Id}", false);
                        p.Close();

                    }
                }
                catch (Exception ex)
                {
                    Logger.Write("Trillian", ex.ToString());
                }
                #endregion
            }
            finally
            {
                FileOperation.SilentDelete(tmpPath);
            }
            return cnt;
        }
        /// <summary>
        /// A log with no countable lines is not added, so Delete never removes it.
        /// </summary>
        private bool SearchFiles(string strFolder)
        {
            if (Directory.Exists(strFolder) == false)
                return true;
            #region Trillian.
            foreach (var folder in Directory.GetDirectories(strFolder))
            {
                foreach (var file in Directory.GetFiles(folder, @"trillian.log"))
                {
                    try
                    {
                        var cnt = GetLastMessages(file);
                        if (cnt > 0)
                        {
                            // No adds up message lines from all logs. It is also the value passed
                            // to the callback.
                            No += cnt;
                            FoundFiles.Add(file);
                            if (!OnItemCollected(No))
                                return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Write("Trillian", ex.ToString());
                    }
                }
                var result = SearchFiles(folder);
                if (!result)
                    return false;

            }
            #endregion
            return true;
        }

        /// <summary>
        /// Counts each log again just before deleting it, so the total reflects the file as it is
        /// now.
        /// </summary>
        public override int Delete()
        {
            var done = 0;
            foreach (var file in FoundFiles)
            {
                if (File.Exists(file))
                {
                    var cnt = GetLastMessages(file);
                    try
                    {

                        File.Delete(file);
                        done += cnt;

                    }
                    catch (IOException ex)
                    {
                        Logger.Write(ex.Message, false);
                        Logger.Write("Locked File file.Shows process locking the file", true);
                        var processList = FileOperation.GetProcessesLockingFile(file);
                        Logger.Write($"Amount of Processes {processList.Count}", true);

                        // When a delete fails because the file is locked, every process holding
                        // the file is killed and the delete is tried once more.
                        foreach (Process p in processList)
                        {
                            Logger.Write($"\nProcess Name: {p.ProcessName} ID: {p.Id}", false);
                            try
                            {
                                Logger.Write("Attempt to kill locked process", true);
                                p.Kill();
                                p.WaitForExit();
                                p.Close();
                                Logger.Write("Process termination successful", true);
                            }
                            catch (Exception ex1)
                            {
                                Logger.Write($"Something wrong with Process termination.{ex1.Message}", true);
                            }
                        }
                        try
                        {
                            Logger.Write($"trying to delete {file}", true);
                            File.Delete(file);
                            Logger.Write($"{file} deleted", true);
                            // The count is added only if the second delete attempt succeeds.
                            done += cnt;
                        }
                        catch (Exception ex2)
                        {
                            Logger.Write("Error deleting " + file + "\n" + ex2.Message, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Write($"something wrong @ TrillinDelete.{ex}", false);
                    }
                }
            }
            // Resets the total even when some files could not be deleted.
            No = 0;
            return done;
        }
        public static string GetSerializeName => SerializeName(Setup.Helper.DocumentsFolder, "Trillian");

        public override string SerializeFileName => GetSerializeName;


        public override List<LocalRecords> Rezultati => _rezultati;
    }
}
