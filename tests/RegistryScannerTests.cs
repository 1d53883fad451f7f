using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace Alvolia.Tests
{
    public class RegistryScannerTests : TestFolders
    {
        [Fact]
        public void Registry_scanners_list_the_values_of_their_keys_and_clean_deletes_them()
        {
            var scanners = new PrivacyEngine().Scanners.OfType<RegistryScanner>().ToList();
            Assert.Equal(6, scanners.Count);
            foreach (var scanner in scanners)
                foreach (var key in scanner.Keys)
                    SetValue(key, "a", key);

            foreach (var scanner in scanners)
            {
                Assert.True(scanner.Scan());
                Assert.Equal(scanner.Keys, scanner.Rezultati.Select(r => r.Value));
                Assert.Equal(scanner.Keys.Count, scanner.Delete());
                scanner.Scan();
                Assert.Equal(0, scanner.Count);
            }
        }

        [Fact]
        public void A_missing_key_is_empty_and_a_false_callback_stops_the_scan()
        {
            var scanner = new RunHistScanner();
            Assert.True(scanner.Scan());
            Assert.Equal(0, scanner.Count);

            SetValue(RunMru, "a", "x");
            SetValue(RunMru, "b", "y");
            scanner.ItemCollected += (s, count) => false;
            Assert.False(scanner.Scan());
            Assert.Equal(1, scanner.Count);
        }

        [Fact]
        public void Binary_values_are_listed_by_name_and_delete_counts_only_what_it_removed()
        {
            SetValue(RunMru, "a", "x");
            SetValue(RunMru, "b", new byte[] { 1, 2 });
            var scanner = new RunHistScanner();
            scanner.Scan();
            Assert.Equal(new[] { "b", "x" }, scanner.Rezultati.Select(r => r.Value).OrderBy(v => v));

            using (var key = Registry.CurrentUser.OpenSubKey(RunMru, true))
                key.DeleteValue("a");
            Assert.Equal(1, scanner.Delete());
        }
    }
}
