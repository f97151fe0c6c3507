/*
 * Runs ConsoleUI.exe end to end under mono from the test output folder and checks each command
 * line's exit code and trimmed text. RunConsole gives every process its own HOME and puts the test
 * output folder at the head of PATH, so the dxinfo copied there is found first. It returns the
 * exit code together with standard output followed by standard error. Run is the common path with
 * a fresh HOME and no extra environment. Only HardwareBelowFeatureLevel9IsRejected adds a
 * variable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace UICore.Tests
{
    /// <summary>
    /// Runs ConsoleUI.exe as a process, with dxinfo beside it and HOME in a new folder.
    /// </summary>
    public class ConsoleProgramTests
    {
        /// <summary>
        /// The arguments are joined with single spaces and no quoting, so an argument containing a
        /// space reaches the program as two. The caller's environment entries are set after HOME
        /// and PATH, so an entry with either key replaces them. A null dictionary adds nothing.
        /// </summary>
        internal static (int ExitCode, string Output) RunConsole(string home, IDictionary<string, string> environment, params string[] args)
        {
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "ConsoleUI.exe") + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["HOME"] = home;
            start.EnvironmentVariables["PATH"] = folder + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH");
            foreach (var pair in environment ?? new Dictionary<string, string>())
            {
                start.EnvironmentVariables[pair.Key] = pair.Value;
            }
            using (var process = Process.Start(start))
            {
                // Standard output is read to its end before standard error, so the text is stdout
                // then stderr, not interleaved. The tests compare the whole trimmed text, so a
                // message matches whichever stream it was written to.
                var output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                // ExitCode can only be read once the process has exited, so the wait comes before
                // it.
                process.WaitForExit();
                return (process.ExitCode, output);
            }
        }

        private static (int ExitCode, string Output) Run(params string[] args)
        {
            return RunConsole(NewHome(), null, args);
        }

        internal static string NewHome()
        {
            // A Guid in the name makes each call's folder unique, so runs share nothing written
            // under HOME.
            var home = Path.Combine(Path.GetTempPath(), "uicore-tests-" + Guid.NewGuid());
            Directory.CreateDirectory(home);
            return home;
        }

        [Fact]
        public void NoOptionsPrintsUsageAndAsksForProfessional()
        {
            var (code, output) = Run();
            Assert.Equal(1, code);
            Assert.Contains("Available options:", output);
            // Usage text comes first and the edition error last, so this checks Contains plus
            // EndsWith rather than Equal.
            Assert.EndsWith("Error: Professional edition is required.", output.Trim());
        }

        [Fact]
        public void RegisteringAKeyThatIsNotValidFails()
        {
            // The text has the shape of a key, so it fails as an invalid key. Compare the next
            // test, where "hello" fails the shape check and the message echoes the input
            // upper-cased as HELLO.
            var (code, output) = Run("--register=3DM-PICF-22222-22222-22222-22222");
            Assert.Equal(1, code);
            Assert.Equal("Error: Registration key is invalid.", output.Trim());
        }

        [Fact]
        public void RegisteringTextThatIsNoKeyFails()
        {
            var (code, output) = Run("--register=hello");
            Assert.Equal(1, code);
            Assert.Equal("Input does not look like license key: HELLO", output.Trim());
        }

        [Fact]
        public void UnregisteringSucceeds()
        {
            // This succeeds with exit code 0 even in a HOME that has just been created.
            var (code, output) = Run("--unregister");
            Assert.Equal(0, code);
            Assert.Equal("3DMark unregistered successfully.", output.Trim());
        }

        /// <summary>
        /// The expected message comes first and params string[] gathers the remaining values as
        /// arguments, so the --definition row passes three arguments. With a bare --feature_level
        /// the message shows an empty level between "level:" and the full stop.
        /// </summary>
        [Theory]
        [InlineData("Error: Unrecognized argument: \"--interval\"", "--interval")]
        [InlineData("Error: Unable to parse boolean argument from \"--audio=maybe\"", "--audio=maybe")]
        [InlineData("Error: Unable to parse integer argument from \"--loop=two\"", "--loop=two")]
        [InlineData("Error: unsupported scaling mode: Centered.", "--scalingmode=Centered")]
        [InlineData("Error: unsupported feature level: 12_0.", "--feature_level=12_0")]
        [InlineData("Error: unsupported feature level: .", "--feature_level")]
        [InlineData("Error: If using \"--in\" option, either \"--online\" or \"--export\" option must be given.", "--in=x.3dmark-result")]
        [InlineData("Error: Both \"--definition\" and \"--in\" options must not be given.", "--definition=a.xml", "--in=b", "--export=c.xml")]
        [InlineData("Error: \"--systeminfomonitor=on\" requires that also \"--systeminfo=on\" is given.", "--systeminfomonitor")]
        public void BadOptionsAreRejected(string message, params string[] args)
        {
            var (code, output) = Run(args);
            Assert.Equal(1, code);
            Assert.Equal(message, output.Trim());
        }

        [Fact]
        public void HardwareBelowFeatureLevel9IsRejected()
        {
            // With DXINFO_FEATURE_LEVEL at 8.0, the dxinfo found on PATH reports level 8.0. The
            // hardware message is then the whole output, and the exit code is 1, even for
            // --unregister, which succeeds above.
            var (code, output) = RunConsole(NewHome(), new Dictionary<string, string> { { "DXINFO_FEATURE_LEVEL", "8.0" } }, "--unregister");
            Assert.Equal(1, code);
            Assert.Equal("DirectX 9_1 compatible hardware is required.", output.Trim());
        }
    }
}
