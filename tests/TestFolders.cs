using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Alvolia.Tests
{
    /// <summary>
    /// Gives each test its own folder under the temp folder, points appdata and SystemDrive into it
    /// and empties the registry keys the scanners read. HOME and TMPDIR come from test.runsettings.
    /// </summary>
    public abstract class TestFolders
    {
        protected const string RunMru = @"Software\Microsoft\Windows\CurrentVersion\Explorer\RunMRU";
        protected readonly string Root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        protected string AppData => Path.Combine(Root, "AppData", "Roaming");

        protected TestFolders()
        {
            Directory.CreateDirectory(AppData);
            Environment.SetEnvironmentVariable("appdata", AppData);
            Environment.SetEnvironmentVariable("SystemDrive", Path.Combine(Root, "C"));
            foreach (var key in new PrivacyEngine().Scanners.OfType<RegistryScanner>().SelectMany(s => s.Keys))
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
        }

        protected static string MakeFile(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        protected static void SetValue(string key, string name, object data)
        {
            using (var regKey = Registry.CurrentUser.CreateSubKey(key))
                regKey.SetValue(name, data);
        }
    }
}
