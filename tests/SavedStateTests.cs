using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Util.Browser;
using Util.CryptoTools;
using Xunit;

namespace Alvolia.Tests
{
    public class SavedStateTests : TestFolders
    {
        [Fact]
        public void Saved_records_load_back_the_same_and_only_over_a_file_that_is_there()
        {
            SetValue(RunMru, "a", "notepad");
            var file = ViewRecords.GetFileName(ViewRecords.ScannerType.RunHistScanner);
            File.Delete(file);
            ViewRecords.LoadFromFile(ViewRecords.ScannerType.RunHistScanner);
            var engine = new PrivacyEngine();
            engine.RunHistScanner.Scan();

            Assert.True(ViewRecords.Save(engine));
            Assert.False(File.Exists(file));

            File.WriteAllBytes(file, new byte[0]);
            Assert.True(ViewRecords.Save(engine));
            ViewRecords.RunHistScannerList = null;
            ViewRecords.LoadFromFile(ViewRecords.ScannerType.RunHistScanner);
            Assert.Equal(new[] { "Run History notepad" }, ViewRecords.RunHistScannerList.Select(r => $"{r.Title} {r.Value}"));
        }

        [Fact]
        public void Site_list_loads_back_encrypted_lower_cased_without_repeats_and_an_empty_save_truncates_it()
        {
            UrlManager.Save(new List<URL> { new URL { Url = "Example.com", Checked = true }, new URL { Url = "news.org" }, new URL { Url = "example.COM" } });

            Assert.DoesNotContain("news", File.ReadAllText(Path.Combine(Setup.Helper.DocumentsFolder, "siteprefs.dat")));
            Assert.Equal(new[] { "example.com True", "news.org False" }, UrlManager.Load().Select(u => $"{u.Url} {u.Checked}"));
            UrlManager.Save(new List<URL>());
            Assert.Empty(UrlManager.Load());
        }

        [Fact]
        public void Serialize_writes_the_scanner_state_as_encrypted_xml_and_can_delete_it()
        {
            ImScannerTests.MakeSkypeDb(AppData, 0);
            var skype = new SkypeScanner();
            skype.Scan();
            skype.Serialize();

            var des = Crypto.DesCryptoServiceProvider;
            using (var reader = new StreamReader(new CryptoStream(File.OpenRead(SkypeScanner.GetSerializeName), des.CreateDecryptor(), CryptoStreamMode.Read)))
                Assert.Contains("<ChatName>#chat0</ChatName>", reader.ReadToEnd());
            skype.DeleteSerializedFile();
            Assert.False(File.Exists(SkypeScanner.GetSerializeName));
        }
    }
}
