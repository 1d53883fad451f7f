using System.Collections.Generic;
using System.Linq;

namespace Alvolia
{
    /// <summary>
    /// One instance of each scanner; scans them all and cleans the ones that are scanned and
    /// checked.
    /// </summary>
    public class PrivacyEngine
    {
        public event ScanCompletedDelegate ScanCompleted;
        public event CleanScannerCompletedDelegate CleanScannerCompleted;
        public event CleanAllCompletedDelegate CleanAllCompleted;

        public RecycleScanner RecycleScanner { get; } = new RecycleScanner();
        public WindowsMediaScanner WindowsMediaScanner { get; } = new WindowsMediaScanner();
        public WindowsTempScanner WindowsTempScanner { get; } = new WindowsTempScanner();
        public WordpadRecentScanner WordpadRecentScanner { get; } = new WordpadRecentScanner();
        public BrokenShortsScanner BrokenShortsScanner { get; } = new BrokenShortsScanner();
        public ClipboardScanner ClipboardScanner { get; } = new ClipboardScanner();
        public RunHistScanner RunHistScanner { get; } = new RunHistScanner();
        public RecentDocsScanner RecentDocsScanner { get; } = new RecentDocsScanner();
        public FileHistoryScanner FileHistoryScanner { get; } = new FileHistoryScanner();
        public PaintRecentScanner PaintRecentScanner { get; } = new PaintRecentScanner();
        public SkypeScanner SkypeScanner { get; } = new SkypeScanner();
        public TrillianScanner TrillianScanner { get; } = new TrillianScanner();
        public YahooScanner YahooScanner { get; } = new YahooScanner();

        public List<Scanner> Scanners => new List<Scanner>
        {
            RecycleScanner, WindowsMediaScanner, WindowsTempScanner, WordpadRecentScanner, BrokenShortsScanner, ClipboardScanner,
            RunHistScanner, RecentDocsScanner, FileHistoryScanner, PaintRecentScanner, SkypeScanner, TrillianScanner, YahooScanner
        };

        public void ScanAll()
        {
            var scanners = Scanners;
            foreach (var scanner in scanners)
                scanner.Scan();
            ScanCompleted?.Invoke(scanners.Sum(s => s.Count));
        }

        public void CleanAll()
        {
            foreach (var scanner in Scanners.Where(s => s.ScannedAndChecked))
            {
                var deleted = scanner.Delete();
                CleanScannerCompleted?.Invoke(scanner, deleted);
            }
            CleanAllCompleted?.Invoke();
        }
    }
}
