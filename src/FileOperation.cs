using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Util
{
    public static class FileOperation
    {
        /// <summary>
        /// Deletes the file, swallowing errors. True when the file is gone afterwards.
        /// </summary>
        public static bool SilentDelete(string path)
        {
            try
            {
                File.Delete(path);
            }
            catch (Exception)
            {
            }
            return !File.Exists(path);
        }

        /// <summary>
        /// The processes that hold the file open: those whose /proc/&lt;pid&gt;/fd links point at it.
        /// </summary>
        public static List<Process> GetProcessesLockingFile(string path)
        {
            var fullPath = Path.GetFullPath(path);
            var processes = new List<Process>();
            foreach (var procFolder in Directory.GetDirectories("/proc"))
            {
                int pid;
                if (!int.TryParse(Path.GetFileName(procFolder), out pid))
                    continue;
                try
                {
                    foreach (var fd in Directory.GetFileSystemEntries(Path.Combine(procFolder, "fd")))
                    {
                        if (ReadLink(fd) == fullPath)
                        {
                            processes.Add(Process.GetProcessById(pid));
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    // The process ended, or its descriptors can't be read.
                }
            }
            return processes;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr readlink(string path, byte[] buffer, IntPtr size);

        private static string ReadLink(string link)
        {
            var buffer = new byte[4096];
            var length = readlink(link, buffer, (IntPtr)buffer.Length).ToInt64();
            return length > 0 ? Encoding.UTF8.GetString(buffer, 0, (int)length) : null;
        }
    }
}
