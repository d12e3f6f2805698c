using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using App.Burning;
using Xunit;

namespace DVDBurner.Tests
{
    /// <summary>
    /// Sets environment variables for a test; disposing gives each the value it had before its
    /// first set.
    /// </summary>
    public sealed class EnvironmentScope : IDisposable
    {
        private readonly Dictionary<string, string> saved = new Dictionary<string, string>();

        public void Set(string name, string value)
        {
            if (!saved.ContainsKey(name))
            {
                saved[name] = Environment.GetEnvironmentVariable(name);
            }
            Environment.SetEnvironmentVariable(name, value);
        }

        /// <summary>
        /// One stand-in drive of that name (its entry cut at the placeholder separator "S89"),
        /// holding a blank medium of the given MediumType code when one is given.
        /// </summary>
        public void UseDrive(string drive, string mediumType = null)
        {
            Set("FOXSDK_DRIVES", drive);
            Set("FOXSDK_DEVICE_SEPARATOR", "S89");
            if (mediumType != null)
            {
                Set("FOXSDK_MEDIUM_TYPE", mediumType);
            }
        }

        public void Dispose()
        {
            foreach (var pair in saved)
            {
                Environment.SetEnvironmentVariable(pair.Key, pair.Value);
            }
        }
    }

    /// <summary>
    /// Tests that each get a fresh folder as the settings' temporary folder and may set environment
    /// variables; afterwards the variables and the settings' folder are given back and the folder
    /// is deleted.
    /// </summary>
    public abstract class FolderTests : IDisposable
    {
        protected readonly string folder;
        protected readonly EnvironmentScope environment = new EnvironmentScope();
        private readonly string tempDir = LicenseManager.Instance().GetTempDir();

        protected FolderTests(string name)
        {
            folder = Path.Combine(Path.GetTempPath(), name + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            LicenseManager.Instance().SetTempDir(folder);
        }

        public void Dispose()
        {
            environment.Dispose();
            LicenseManager.Instance().SetTempDir(tempDir);
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// Runs the tools the tests make their inputs and read the program's output with.
    /// </summary>
    internal static class Tools
    {
        /// <summary>
        /// Runs a tool (in the given folder, with PAL as dvdauthor's video format), asserts that it
        /// ends well within a minute, and returns its output.
        /// </summary>
        public static string Run(string tool, string arguments, string folder = null)
        {
            var info = new ProcessStartInfo(tool, arguments) { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            info.EnvironmentVariables["VIDEO_FORMAT"] = "PAL";
            using (Process process = Process.Start(info))
            {
                process.StandardError.ReadToEndAsync();
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000) && process.ExitCode == 0, tool + " " + arguments);
                return output;
            }
        }

        /// <summary>
        /// Makes a short video with sound at 25 frames a second, or without sound (a small picture
        /// at one frame a second, for long ones).
        /// </summary>
        public static void MakeVideo(string path, int seconds, bool withSound = true)
        {
            Run("ffmpeg", "-y -v error -f lavfi -i testsrc=duration=" + seconds + (withSound
                ? ":size=320x240:rate=25 -f lavfi -i sine=duration=" + seconds + " -shortest -c:v mpeg4 -c:a aac "
                : ":size=64x48:rate=1 -c:v mpeg4 ") + path);
        }
    }
}
