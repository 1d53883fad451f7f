namespace Util.Browser
{
    /// <summary>
    /// A site of the list that UrlManager keeps in siteprefs.dat.
    /// </summary>
    public class URL
    {
        public string Url { get; set; }
        public bool Checked { get; set; }
    }

    // Named only by the delegates in ScannerEventDelegates.cs.
    public class Login
    {
    }

    public class CookieInfo
    {
    }

    public class BrowserProfile
    {
    }
}
