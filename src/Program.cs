using System;
using System.Collections.Generic;
using Util;

namespace Alvolia
{
    internal static class Program
    {
        /// <summary>
        /// Scans everything and prints each scanner's results; with "clean" it then deletes them.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            var engine = new PrivacyEngine();
            engine.ScanAll();
            foreach (var scanner in engine.Scanners)
            {
                Console.WriteLine($"{scanner.GetType().Name}: {scanner.CountString}");
                foreach (var record in scanner.Rezultati ?? new List<LocalRecords>())
                    Console.WriteLine($"    {record.Title}: {record.Value}");
            }
            if (args.Length == 0 || args[0] != "clean")
                return;

            engine.Scanners.ForEach(s => s.Checked = true);
            engine.CleanScannerCompleted += (scanner, deleted) =>
            {
                Console.WriteLine($"{scanner.GetType().Name}: {deleted} deleted");
                return true;
            };
            engine.CleanAll();
        }
    }
}
