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
            return Run(new string[0], dataDir, script);
        }

        /// <summary>The same with more arguments for the start program, such as --screen WxH.</summary>
        public static (int code, string output) Run(string[] arguments, string dataDir, params string[] script)
        {
            string scriptFile = Path.GetTempFileName();
            File.WriteAllLines(scriptFile, script);
            var info = new ProcessStartInfo("dotnet", $"\"{typeof(Host.Program).Assembly.Location}\" {string.Join(" ", arguments)} --data \"{dataDir}\" \"{scriptFile}\"")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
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
