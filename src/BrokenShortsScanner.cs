using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Util;

namespace Alvolia
{
    /// <summary>
    /// Collects the .lnk shortcuts on the desktop and in the start menu whose target no longer
    /// exists. The target is the local base path in the shortcut's LinkInfo (Shell Link format).
    /// </summary>
    public class BrokenShortsScanner : Scanner
    {
        public List<string> BrokenShortcuts = new List<string>();
        private readonly List<LocalRecords> _rezultati = new List<LocalRecords>();

        public override bool Analyse()
        {
            base.Analyse();
            BrokenShortcuts.Clear();
            var done = SearchFiles(Environment.GetFolderPath(Environment.SpecialFolder.Desktop))
                && SearchFiles(Environment.GetEnvironmentVariable("appdata") + @"\Microsoft\Windows\Start Menu");
            Setup.Helper.WriteLog($@"Potential Broken Shortcut Scan Results: {Count}");
            return done;
        }

        private bool SearchFiles(string folder)
        {
            if (!Directory.Exists(folder))
                return true;
            foreach (var file in Directory.GetFiles(folder, "*.lnk", SearchOption.AllDirectories))
            {
                try
                {
                    var target = GetTarget(file);
                    if (target == null || File.Exists(target) || Directory.Exists(target))
                        continue;
                }
                catch (Exception ex)
                {
                    Logger.Write("Broken Shortcuts", ex.Message);
                    continue;
                }
                BrokenShortcuts.Add(file);
                if (!OnItemCollected(BrokenShortcuts.Count))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The LinkInfo's local base path and common path suffix; null when the shortcut has none.
        /// </summary>
        private static string GetTarget(string shortcut)
        {
            using (var reader = new BinaryReader(File.OpenRead(shortcut)))
            {
                if (reader.ReadInt32() != 0x4C)
                    return null;
                reader.BaseStream.Position = 0x14;
                var linkFlags = reader.ReadInt32();
                reader.BaseStream.Position = 0x4C;
                // HasLinkTargetIDList: skip the ID list that comes before the LinkInfo.
                if ((linkFlags & 1) != 0)
                {
                    var idListSize = reader.ReadUInt16();
                    reader.BaseStream.Position += idListSize;
                }
                // HasLinkInfo
                if ((linkFlags & 2) == 0)
                    return null;
                var linkInfo = reader.BaseStream.Position;
                reader.BaseStream.Position = linkInfo + 8;
                // VolumeIDAndLocalBasePath
                if ((reader.ReadInt32() & 1) == 0)
                    return null;
                reader.ReadInt32();
                var localBasePath = reader.ReadInt32();
                reader.ReadInt32();
                var commonPathSuffix = reader.ReadInt32();
                return ReadString(reader, linkInfo + localBasePath) + ReadString(reader, linkInfo + commonPathSuffix);
            }
        }

        private static string ReadString(BinaryReader reader, long position)
        {
            reader.BaseStream.Position = position;
            var bytes = new List<byte>();
            for (var b = reader.ReadByte(); b != 0; b = reader.ReadByte())
                bytes.Add(b);
            return Encoding.Default.GetString(bytes.ToArray());
        }

        public override int Count => BrokenShortcuts.Count;

        public override List<LocalRecords> Rezultati
        {
            get
            {
                _rezultati.Clear();
                foreach (var shortcut in BrokenShortcuts)
                    _rezultati.Add(new LocalRecords(ToString(), shortcut));
                return _rezultati;
            }
        }

        public override int Delete()
        {
            var deleted = 0;
            foreach (var shortcut in BrokenShortcuts)
            {
                if (FileOperation.SilentDelete(shortcut))
                    deleted++;
            }
            BrokenShortcuts.Clear();
            return deleted;
        }

        public override void Clear()
        {
            base.Clear();
            BrokenShortcuts.Clear();
        }

        public static string GetSerializeName => SerializeName(Setup.Helper.DocumentsFolder, "BrokenShortcuts");

        public override string SerializeFileName => GetSerializeName;

        public override string ToString()
        {
            return "Broken Shortcuts";
        }
    }
}
