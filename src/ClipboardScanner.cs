using System.Collections.Generic;
using System.Windows.Forms;
using Util;

namespace Alvolia
{
    /// <summary>
    /// The text on the clipboard.
    /// </summary>
    public class ClipboardScanner : Scanner
    {
        public string Text { get; set; }

        public override bool Analyse()
        {
            base.Analyse();
            Text = Clipboard.ContainsText() ? Clipboard.GetText() : null;
            Setup.Helper.WriteLog($@"Potential Clipboard Scan Results: {Count}");
            return Count == 0 || OnItemCollected(Count);
        }

        public override int Count => string.IsNullOrEmpty(Text) ? 0 : 1;

        public override List<LocalRecords> Rezultati => Count == 0 ? new List<LocalRecords>() : new List<LocalRecords> { new LocalRecords(ToString(), Text) };

        public override int Delete()
        {
            if (Count == 0)
                return 0;
            Clipboard.Clear();
            Text = null;
            // Reading the clipboard back also makes the clear reach the display before the program ends.
            return Clipboard.ContainsText() ? 0 : 1;
        }

        public override void Clear()
        {
            base.Clear();
            Text = null;
        }

        public static string GetSerializeName => SerializeName(Setup.Helper.DocumentsFolder, "Clipboard");

        public override string SerializeFileName => GetSerializeName;

        public override string ToString()
        {
            return "Clipboard";
        }
    }
}
