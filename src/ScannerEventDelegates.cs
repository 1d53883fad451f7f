using System;
using System.Collections.Generic;
using Util.Browser;
using Util;

namespace Alvolia
{
	/// <summary>
	/// Single-bit flags so selections combine with bitwise OR; None (zero) means nothing is
	/// selected.
	/// </summary>
	public enum Selection : uint { None = 0, BrowserHistory = (1 << 0), ImHistory = (1 << 1), Cookies = (1 << 2), Passwords = (1 << 3), Profiles = (1 << 4), LocalTraceFiles = (1 << 5) };

	/// <summary>
	/// Bool-returning callbacks let the handler report back to the scanner per found item.
	/// </summary>
	public delegate bool ScannerLoginFoundDelegate(Scanner scanner, Login login);
	public delegate bool ScannerCookieFoundDelegate(Scanner scanner, CookieInfo cookie);
	public delegate bool ScannerUrlDelegate(Scanner scanner, URL url);
	public delegate bool ScannerProfileFoundDelegate(Scanner scanner, BrowserProfile profile);
	public delegate bool ScannerItemCollectedDelegate(Scanner scanner, int count);
	public delegate void ScannerCompletedDelegate(Scanner scanner);
	/// <summary>
	/// Reports the summed count across scanners once the whole scan has finished.
	/// </summary>
	public delegate void ScanCompletedDelegate(int totalFound);

	public delegate bool CleanScannerCompletedDelegate(Scanner scanner, int deletedCount);

	/// <summary>
	/// Shadows System.Action inside this namespace and returns bool.
	/// </summary>
	public delegate bool Action();

	public delegate bool CookiesChangedDelegate(List<CookieInfo> newCookies, bool isTimeElapsed);

	public delegate void OnChangeDelegate(Login login);
}
