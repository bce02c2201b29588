/*
 * Runs the built launcher under mono as its own process with piped input. The program it starts
 * prints its arguments and each request with its reply, and the pipe server writes a log, so the
 * tests check argument passing, message relay and the refusal of a second start.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

// The launcher and these tests use the fixed ports 5774 and 5773, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ApplicationLauncher.Tests
{
    public class LauncherTests
    {
        // Starts the launcher as the README does, from the folder that holds the stand-in.
        static string RunLauncher(string input, string arguments)
        {
            File.Copy("vision_3d_standard.exe", "vision_3d_standard", true);
            ProcessStartInfo info = new ProcessStartInfo("mono", "ApplicationLauncher.exe " + arguments);
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            using (Process launcher = Process.Start(info))
            {
                launcher.StandardInput.Write(input);
                // Closing input marks its end, so the run can finish and ReadToEnd returns.
                launcher.StandardInput.Close();
                string output = launcher.StandardOutput.ReadToEnd();
                // The bound turns a hang into a failed assert instead of a stuck test run.
                Assert.True(launcher.WaitForExit(30000));
                return output;
            }
        }

        [Fact]
        public void LaunchPassesArgumentsAndRelaysTheMessages()
        {
            File.Delete("vision_3d_s2c.log");
            string[] lines = { "hello", "", "log_01|a|b", "killsu|x", "log_01|text" };
            string output = RunLauncher(string.Join("\n", lines) + "\n", "netpass \"x y\" -q");

            // "x y" arrives as one argument, and mode=high and showfps=false follow the caller's
            // arguments.
            Assert.Contains("arg: [x y]\narg: [-q]\narg: [mode=high]\narg: [showfps=false]\n", output);
            // netpass is consumed by the launcher rather than passed on.
            Assert.DoesNotContain("netpass", output);
            Assert.Contains("[hello] -> [s2c-rev:hello]", output);
            Assert.Contains("[] -> [s2c-rev:]", output);
            Assert.Contains("[log_01|a|b] -> [s2c-rev:log_01|a|b]", output);
            // Only the accepted killsu gets the page handler's empty reply; every other line,
            // including the empty line and the malformed log_01, is echoed with the s2c-rev:
            // prefix.
            Assert.Contains("[killsu|x] -> []", output);
            Assert.Contains("[log_01|text] -> [s2c-rev:log_01|text]", output);
            // The log holds every input line in order, the empty one and killsu included.
            Assert.Equal(lines, File.ReadAllLines("vision_3d_s2c.log"));
        }

        [Fact]
        public void SecondStartIsRefused()
        {
            // A native program keeps its file name as its process name.
            string running = Path.Combine(Path.GetTempPath(), "vision_3d_standard");
            // Copying sleep under that name keeps a process called vision_3d_standard running for
            // 30 seconds.
            File.Copy("/bin/sleep", running, true);
            using (Process first = Process.Start(running, "30"))
            {
                try
                {
                    // No arg: output means the launcher started no second copy.
                    Assert.DoesNotContain("arg:", RunLauncher("", "netpass"));
                }
                finally
                {
                    // Killing in finally stops the sleeper from outliving a failed assert.
                    first.Kill();
                }
            }
        }
    }
}
