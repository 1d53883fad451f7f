using Microsoft.Win32;
using System;
using System.Collections.Generic;
using Util;
using Setup;
using Util.Browser;

namespace Alvolia
{
[Serializable]
	public class YahooScanner : ImScanner
	{
		/// <summary>
		/// Never assigned in this class, so Rezultati always returns null here.
		/// </summary>
		private List<LocalRecords> _rezultati = null;

		public YahooScanner()
        {
        }

		public override bool Analyse()
		{
            base.Analyse();
            // Logs the item count gathered by the base analysis; the result is always true.
            Helper.WriteLog(string.Format("Before delete: {0}", this.Count));
			return true;
		}

		/// <summary>
		/// Removes nothing: resets No to zero and always reports zero deleted items.
		/// </summary>
		public override int Delete()
        {
			No = 0;
            return 0;
        }

		public static string GetSerializeName
        {
            get
            {
                // The file name sits under the documents folder.
                return Scanner.SerializeName(Helper.DocumentsFolder, "yahoomail.dat");
            }
        }
		
        public override string SerializeFileName
        {
            get
            {
                return GetSerializeName;
            }
        }

		public override List<LocalRecords> Rezultati
		{
			get
			{
				return _rezultati;
			}
		}
	}
}
