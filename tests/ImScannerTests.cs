using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Xunit;

namespace Alvolia.Tests
{
    public class ImScannerTests : TestFolders
    {
        /// <summary>
        /// A Skype main.db with one chat a row, each with the given options value.
        /// </summary>
        internal static void MakeSkypeDb(string appData, params object[] options)
        {
            var db = Path.Combine(appData, "Skype", "alice", "main.db");
            Directory.CreateDirectory(Path.GetDirectoryName(db));
            using (var conn = new SQLiteConnection($"Data Source={db}"))
            using (var cmd = conn.CreateCommand())
            {
                conn.Open();
                cmd.CommandText = "CREATE TABLE Chats (chatname TEXT, displayname TEXT, timestamp DATETIME, options INTEGER)";
                cmd.ExecuteNonQuery();
                cmd.CommandText = "INSERT INTO Chats VALUES (@name, @display, @time, @options)";
                for (var i = 0; i < options.Length; i++)
                {
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@name", "#chat" + i);
                    cmd.Parameters.AddWithValue("@display", "Chat " + i);
                    cmd.Parameters.AddWithValue("@time", new DateTime(2020, 1, 1));
                    cmd.Parameters.AddWithValue("@options", options[i] ?? DBNull.Value);
                    cmd.ExecuteNonQuery();
                }
            }
        }

        [Fact]
        public void Skype_counts_chats_whose_options_are_not_1_or_null_and_clean_empties_the_table()
        {
            MakeSkypeDb(AppData, 0, 2, 1, null);
            var skype = new PrivacyEngine().SkypeScanner;

            Assert.True(skype.Scan());
            Assert.Equal(new[] { "#chat0", "#chat1" }, skype.Chats.Select(c => c.ChatName));
            Assert.Equal(4, skype.Delete());
            skype.Scan();
            Assert.Equal(0, skype.Count);
        }

        [Fact]
        public void A_callback_returning_false_stops_the_scan()
        {
            MakeSkypeDb(AppData, 0, 0);
            var skype = new SkypeScanner();
            skype.ItemCollected += (scanner, count) => false;

            Assert.False(skype.Scan());
            Assert.Equal(1, skype.Count);
        }

        [Fact]
        public void Trillian_counts_message_lines_and_clean_deletes_the_log()
        {
            var log = MakeFile(Path.Combine(Root, "AppData", "Local", "Trillian", "users", "default", "trillian.log"), "!!Session Start\nhello\n continued\nworld\n");
            var trillian = new PrivacyEngine().TrillianScanner;

            Assert.True(trillian.Scan());
            Assert.Equal(2, trillian.Count);
            Assert.Equal(2, trillian.Delete());
            Assert.False(File.Exists(log));
        }

        [Fact]
        public void Yahoo_logs_its_count_and_deletes_nothing()
        {
            var yahoo = new PrivacyEngine().YahooScanner;

            Assert.True(yahoo.Scan());
            Assert.Equal("Before delete: 0", File.ReadAllLines(Path.Combine(Setup.Helper.DocumentsFolder, "Security.log")).Last());
            Assert.Equal(0, yahoo.Delete());
        }
    }
}
