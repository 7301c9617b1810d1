using System.Diagnostics;
using System.IO;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Runs the start program on a script, as a player would, and returns what it printed.</summary>
    public static class HostRun
    {
        public static (int code, string output) Run(string dataDir, params string[] script)
        {
            return RunOn(null, string.Empty, dataDir, script);
        }

        /// <summary>The same, with start options such as --locale or --screen.</summary>
        public static (int code, string output) Run(string[] options, string dataDir, params string[] script)
        {
            return RunOn(null, string.Join(" ", options), dataDir, script);
        }

        /// <summary>The same with more start flags and, unless null, the device's time zone (TZ).</summary>
        public static (int code, string output) RunOn(string timeZone, string flags, string dataDir, params string[] script)
        {
            string scriptFile = Path.GetTempFileName();
            File.WriteAllLines(scriptFile, script);
            var info = new ProcessStartInfo("dotnet", $"\"{typeof(Host.Program).Assembly.Location}\" {flags} --data \"{dataDir}\" \"{scriptFile}\"")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            if (timeZone != null)
            {
                info.Environment["TZ"] = timeZone;
            }
            using (Process p = Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return (p.ExitCode, output);
            }
        }

        public static string NewDataDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "puppies-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
