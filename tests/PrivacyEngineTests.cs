using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Alvolia.Tests
{
    public class PrivacyEngineTests : TestFolders
    {
        private const string PaintRecent = @"Software\Microsoft\Windows\CurrentVersion\Applets\Paint\Recent File List";

        [Fact]
        public void Clean_all_cleans_only_the_scanned_and_checked_scanners()
        {
            SetValue(RunMru, "a", "notepad");
            SetValue(PaintRecent, "File1", "picture.png");
            var engine = new PrivacyEngine();
            var total = -1;
            var cleaned = new List<string>();
            var finished = false;
            engine.ScanCompleted += found => total = found;
            engine.CleanScannerCompleted += (scanner, deleted) => { cleaned.Add($"{scanner} {deleted}"); return true; };
            engine.CleanAllCompleted += () => finished = true;

            engine.ScanAll();
            Assert.Equal(engine.Scanners.Sum(s => s.Count), total);
            engine.RunHistScanner.Checked = true;
            engine.CleanAll();

            Assert.Equal(new[] { "Run History 1" }, cleaned);
            Assert.True(finished);
            engine.PaintRecentScanner.Scan();
            Assert.Equal(1, engine.PaintRecentScanner.Count);
        }

        [Fact]
        public void The_start_prints_every_scanner_and_clean_removes_what_it_found()
        {
            SetValue(RunMru, "a", "notepad");
            var recycled = MakeFile(Path.Combine(Root, "C", "$Recycle.Bin", "S-1", "$R1.txt"), "x");
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                typeof(PrivacyEngine).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "clean" } });
            }
            finally
            {
                Console.SetOut(console);
            }

            foreach (var scanner in new PrivacyEngine().Scanners)
                Assert.Contains(scanner.GetType().Name + ": ", output.ToString());
            Assert.Contains("Run History: notepad", output.ToString());
            Assert.Contains("RunHistScanner: 1 deleted", output.ToString());
            Assert.False(File.Exists(recycled));
        }
    }
}
