using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Util;

namespace Alvolia
{
    /// <summary>
    /// Lists every value of each of Keys under HKEY_CURRENT_USER; a missing key counts as empty.
    /// </summary>
    public abstract class RegistryScanner : Scanner
    {
        public List<string> Keys { get; set; }
        private readonly List<KeyValuePair<string, string>> _values = new List<KeyValuePair<string, string>>();
        private readonly List<LocalRecords> _rezultati = new List<LocalRecords>();

        public override bool Analyse()
        {
            base.Analyse();
            _values.Clear();
            _rezultati.Clear();
            foreach (var key in Keys)
            {
                using (var regKey = Registry.CurrentUser.OpenSubKey(key))
                {
                    if (regKey == null)
                        continue;
                    foreach (var name in regKey.GetValueNames())
                    {
                        _values.Add(new KeyValuePair<string, string>(key, name));
                        _rezultati.Add(new LocalRecords(ToString(), regKey.GetValue(name) as string ?? name));
                        if (!OnItemCollected(Count))
                            return false;
                    }
                }
            }
            Setup.Helper.WriteLog($@"Potential {this} Scan Results: {Count}");
            return true;
        }

        public override int Count => _values.Count;

        public override List<LocalRecords> Rezultati => _rezultati;

        public override int Delete()
        {
            var deleted = 0;
            foreach (var value in _values)
            {
                try
                {
                    using (var regKey = Registry.CurrentUser.OpenSubKey(value.Key, true))
                    {
                        if (regKey == null)
                            continue;
                        regKey.DeleteValue(value.Value);
                        deleted++;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Write(ToString(), ex.Message);
                }
            }
            _values.Clear();
            _rezultati.Clear();
            return deleted;
        }

        public override void Clear()
        {
            base.Clear();
            _values.Clear();
            _rezultati.Clear();
        }
    }
}
