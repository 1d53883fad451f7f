using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Util;
using Xunit;

namespace Alvolia.Tests
{
    public class FileScannerTests : TestFolders
    {
        /// <summary>
        /// A Shell Link file with a one-item ID list and a LinkInfo whose local base path is target.
        /// </summary>
        private static void MakeShortcut(string path, string target)
        {
            var basePath = Encoding.Default.GetBytes(target + "\0");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(0x4C);
                writer.Write(new byte[16]);
                writer.Write(3); // HasLinkTargetIDList, HasLinkInfo
                writer.Write(new byte[0x4C - 24]);
                writer.Write((ushort)6);
                writer.Write(new byte[] { 4, 0, 0xAA, 0xBB, 0, 0 });
                writer.Write(0x1C + basePath.Length + 1);
                writer.Write(0x1C);
                writer.Write(1); // VolumeIDAndLocalBasePath
                writer.Write(0);
                writer.Write(0x1C);
                writer.Write(0);
                writer.Write(0x1C + basePath.Length);
                writer.Write(basePath);
                writer.Write((byte)0);
            }
        }

        [Fact]
        public void Recycle_bin_files_are_listed_and_cleaned()
        {
            var file = MakeFile(Path.Combine(Root, "C", "$Recycle.Bin", "S-1-5-21", "$R0001.txt"), "x");
            var recycle = new PrivacyEngine().RecycleScanner;

            Assert.True(recycle.Scan());
            Assert.EndsWith("$R0001.txt", Assert.Single(recycle.Rezultati).Value);
            Assert.Equal(1, recycle.Delete());
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void Shortcuts_to_missing_targets_are_listed_and_cleaned_and_the_others_kept()
        {
            var menu = Path.Combine(AppData, "Microsoft", "Windows", "Start Menu", "Programs");
            var kept = Path.Combine(menu, "kept.lnk");
            MakeShortcut(kept, MakeFile(Path.Combine(Root, "there.txt"), "x"));
            MakeShortcut(Path.Combine(menu, "broken.lnk"), Path.Combine(Root, "gone.txt"));
            var shortcuts = new PrivacyEngine().BrokenShortsScanner;

            Assert.True(shortcuts.Scan());
            Assert.EndsWith("broken.lnk", Assert.Single(shortcuts.Rezultati).Value);
            Assert.Equal(1, shortcuts.Delete());
            Assert.Equal(new[] { kept }, Directory.GetFiles(menu));
        }

        [Fact]
        public void Clipboard_text_is_listed_and_cleaned()
        {
            Clipboard.SetText("secret");
            var clipboard = new PrivacyEngine().ClipboardScanner;

            Assert.True(clipboard.Scan());
            Assert.Equal("secret", Assert.Single(clipboard.Rezultati).Value);
            Assert.Equal(1, clipboard.Delete());
            Assert.False(Clipboard.ContainsText());
        }

        [Fact]
        public void Only_temp_files_older_than_a_day_are_listed_and_cleaned()
        {
            var old = MakeFile(Path.Combine(Root, "old.tmp"), "x");
            File.SetLastWriteTime(old, DateTime.Now.AddDays(-2));
            File.SetLastAccessTime(old, DateTime.Now.AddDays(-2));
            var fresh = MakeFile(Path.Combine(Root, "fresh.tmp"), "x");
            var temp = new PrivacyEngine().WindowsTempScanner;

            Assert.True(temp.Scan());
            Assert.Contains(old, temp.Rezultati.Select(r => r.Value));
            Assert.DoesNotContain(fresh, temp.Rezultati.Select(r => r.Value));
            temp.Delete();
            Assert.False(File.Exists(old));
            Assert.True(File.Exists(fresh));
        }

        [Fact]
        public void A_temp_file_that_could_not_be_deleted_is_blacklisted_and_retried_by_the_next_scan()
        {
            File.Delete(Setup.Helper.BlacklistPath);
            var stuck = Path.Combine(Root, "stuck.tmp");
            Directory.CreateDirectory(stuck); // File.Delete refuses a folder
            var temp = new WindowsTempScanner();
            temp.TempFiles.Add(new FileItem(stuck, DateTime.Now));

            Assert.Equal(0, temp.Delete());
            Assert.Equal(new[] { stuck }, File.ReadAllLines(Setup.Helper.BlacklistPath));

            Directory.Delete(stuck);
            File.WriteAllText(stuck, "x");
            temp.Scan();
            Assert.False(File.Exists(stuck));
            Assert.Empty(File.ReadAllLines(Setup.Helper.BlacklistPath));
        }
    }
}
