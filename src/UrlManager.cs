using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Util;
using Util.Browser;
using Util.CryptoTools;

namespace Alvolia
{
    /// <summary>
    /// Stores the chosen sites in siteprefs.dat, one line per site in the form
    /// "encryptedUrl;checked".
    /// </summary>
    public static class UrlManager
    {
        public static void Save(List<URL> urls)
        {
            string listpath = Path.Combine(Setup.Helper.DocumentsFolder, @"siteprefs.dat");
            // An IOException is retried up to 11 times, waiting 200 ms before each retry. That is
            // about 2.2 s in all before the error is logged and the call gives up.
            int retries = 10;
            while (true)
            {
                try
                {
                    // An empty list still truncates the file, so sites removed earlier do not come
                    // back on the next load.
                    if (urls.Count == 0)
                    {
                        File.WriteAllText(listpath, string.Empty);
                        break;
                    }
                    var sb = new StringBuilder();
                    foreach (var site in urls)
                    {
                        sb.AppendFormat(@"{0};{1}", Crypto.EncryptStringAes(site.Url), site.Checked);
                        sb.AppendLine();
                    }
                    File.WriteAllText(listpath, sb.ToString());
                }
                catch (IOException ex)
                {
                    Thread.Sleep(200);
                    if (--retries < 0)
                    {
                        Logger.Write("Save web sites error", ex.ToString());
                        break;
                    }
                    continue;
                }
                break;
            }
        }

        /// <summary>
        /// Returns an empty list when the file is missing. Adds URLs in lower case and keeps only
        /// the first entry for each URL.
        /// </summary>
        public static List<URL> Load()
        {
            List<URL> urls = new List<URL>();
            string listpath = Path.Combine(Setup.Helper.DocumentsFolder, @"siteprefs.dat");
            if (File.Exists(listpath) == false)
                return urls;
            int retries = 10;
            while (true)
            {
                try
                {
                    using (StreamReader sr = File.OpenText(listpath))
                    {
                        string inputLine;
                        while ((inputLine = sr.ReadLine()) != null)
                        {
                            URL url = new URL();
                            string[] items = inputLine.Split(';');
                            if (items.Length < 2)
                                break;

                            url.Url = Crypto.DecryptStringAes(items[0]).ToLower();
                            url.Checked = Convert.ToBoolean(items[1]);

                            bool found = false;
                            foreach (URL u in urls)
                            {
                                if (url.Url == u.Url)
                                {
                                    found = true;
                                    break;
                                }
                            }

                            if (!found)
                                urls.Add(url);
                        }
                    }
                }
                catch (IOException ex)
                {
                    Thread.Sleep(200);
                    if (--retries < 0)
                    {
                        Logger.Write("Load web sites error", ex.ToString());
                        break;
                    }
                    // A retry starts over from the first line while keeping what the previous try
                    // already added. The duplicate check prevents double entries.
                    continue;
                }
                break;
            }

            return urls;
        }
    }
}
