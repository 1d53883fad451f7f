using System;

namespace Util
{
    /// <summary>
    /// Writes to the program's log file through Setup.Helper.WriteLog.
    /// </summary>
    public static class Logger
    {
        public static void Write(string source, string message)
        {
            Setup.Helper.WriteLog($"{source}: {message}");
        }

        public static void Write(Exception e)
        {
            Setup.Helper.WriteLog(e.ToString());
        }

        public static void Write(string message, bool withTime)
        {
            Setup.Helper.WriteLog(withTime ? $"{DateTime.Now:s} {message}" : message);
        }
    }
}
