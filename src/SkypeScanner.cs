using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Util;

namespace Alvolia
{
    /// <summary>
    /// Reads chat rows from each main.db found under the Skype folder in the roaming application
    /// data and records which database each chat came from.
    /// </summary>
    public class SkypeScanner : ImScanner
    {
        public List<string> FoundFiles = new List<string>();
        public List<Chat> Chats = new List<Chat>();
        private List<LocalRecords> _rezultati;

        /// <summary>
        /// Resets the found file list before scanning, so repeated scans do not pile up paths.
        /// Returns false only when a collection callback asks to stop.
        /// </summary>
        public override bool Analyse()
        {
            base.Analyse();
            FoundFiles.Clear();

            // All databases go through one fixed temporary copy, so the live database is only read
            // through that copy.
            var fixedPath = Util.PathExtensions.GetTempFileName(Path.GetTempPath(), System.Reflection.MethodBase.GetCurrentMethod() as System.Reflection.MethodInfo);
            bool done = SearchFiles(Environment.GetEnvironmentVariable("appdata") + @"\Skype", fixedPath);
            Setup.Helper.WriteLog($@"Potential Skype Scan Results: {Count}");
            return done;
        }

        /// <summary>
        /// Walks strFolder depth-first, reading main.db in each subfolder before going into that
        /// subfolder. A missing folder counts as a finished scan.
        /// </summary>
        private bool SearchFiles(string strFolder, string toCopyTo)
        {
            if (!Directory.Exists(strFolder))
            {
                return true;
            }
            try
            {
                #region Scannwe            
                foreach (var folder in Directory.GetDirectories(strFolder))
                {

                    var files = Directory.GetFiles(folder, "main.db");
                    foreach (var file in files)
                    {
                        // Overwrites the copy left by the previous database, so only one copy
                        // exists at a time.
                        File.Copy(file, toCopyTo, true);
                        File.SetAttributes(toCopyTo, FileAttributes.Temporary);
                        using (var dbconn = CreateConnection(toCopyTo))
                        using (var dbcmd = dbconn.CreateCommand())
                        {
                            dbcmd.Connection.Open();
                            dbcmd.CommandText = @"SELECT * FROM Chats";
                            using (var sdr = dbcmd.ExecuteReader())
                            {
                                while (sdr.Read())
                                {
                                    object o = sdr["options"];
                                    // Rows whose options value is null or cannot be read as an int
                                    // are skipped. Rows whose value is 1 are skipped too.
                                    int? regedit_on0_off1 = TypeConversion.IntOrNull(o);
                                    if (regedit_on0_off1.HasValue)
                                    {
                                        if (regedit_on0_off1.Value != 1)
                                        {
                                            var chatName = (string)sdr["chatname"];
                                            var displayName = sdr["displayname"] is DBNull ? String.Empty : (string)sdr["displayname"];
                                            var created = Convert.ToDateTime(sdr["timestamp"]);

                                            Chats.Add(new Chat(chatName, displayName, created, "Skype"));


                                            // The same database path is added once for each
                                            // matching chat, so FoundFiles can hold duplicates.
                                            FoundFiles.Add(file);
                                            // The callback gets the running chat total across all
                                            // databases, not the count for this file.
                                            if (!OnItemCollected(Chats.Count))
                                                return false;
                                        }
                                    }
                                }
                            }
                        }


                    }
                    // A stop request from a nested folder ends the whole walk.
                    if (!SearchFiles(folder, toCopyTo))
                        return false;

                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure ends the scan of this folder and the folders below it, but the
                // method still returns true.
                Logger.Write("Skype", ex.Message);
            }
            finally
            {
                // The finally block runs at every level of the recursion, so the copy is removed
                // when each level returns.
                FileOperation.SilentDelete(toCopyTo);
            }

            return true;
        }



        public override int Count => Chats.Count;
        /// <summary>
        /// Works on the original databases, not the copies. Returns the number of rows deleted.
        /// Because FoundFiles can repeat a path, a later pass over the same file deletes 0 rows.
        /// </summary>
        public override int Delete()
        {
            var reslt = 0;
            foreach (var file in FoundFiles)
            {
                if (File.Exists(file) == false)
                    continue;
                try
                {
                    using (var dbconn = CreateConnection(file))
                    using (var dbcmd = dbconn.CreateCommand())
                    {
                        dbcmd.Connection.Open();
                        dbcmd.CommandText = @"DELETE FROM Chats";
                        reslt += dbcmd.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write("Skype", ex.Message);
                }
            }
            Chats.Clear();
            No = 0;
            return reslt;
        }

        public override void Clear()
        {
            base.Clear();
            Chats.Clear();
        }
        public static string GetSerializeName => SerializeName(Setup.Helper.DocumentsFolder, "Skype");

        public override string SerializeFileName => GetSerializeName;

        public override List<LocalRecords> Rezultati => _rezultati;

        private SQLiteConnection CreateConnection(string file)
        {
            return new SQLiteConnection(string.Format("Data Source={0}; Version=3; FailIfMissing=False", file));
        }
    }
}
