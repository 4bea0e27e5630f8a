/*
 * Runs the installer executable under mono as a separate process, with a temporary working folder
 * holding the source files, and checks what it copies into a fixed Terraria folder. Each test
 * writes tagged text into the source files, runs the installer, and compares its console output
 * and the copied contents. The constructor creates both Content folders and Dispose removes the
 * installed files and the temporary folder.
 */
namespace TehModAPI_Installer.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using Xunit;

    public class InstallerTests : IDisposable
    {
        static string[] files = { "TehModAPI.exe", "TehModAPI console.exe", "Content/pixel.png", "Content/gradient.png" };
        static string terraria = "/Steam/steamapps/common/terraria/";
        /// <summary>
        /// Each test instance gets its own fresh temporary folder.
        /// </summary>
        string folder = Directory.CreateTempSubdirectory().FullName;

        public InstallerTests()
        {
            Directory.CreateDirectory(terraria + "Content");
            Directory.CreateDirectory(Path.Combine(folder, "Content"));
        }

        public void Dispose()
        {
            // Deleting a file that was never installed does not throw, which the missing-file test
            // relies on.
            foreach (string file in files) File.Delete(terraria + file);
            Directory.Delete(folder, true);
        }

        void Write(string version)
        {
            foreach (string file in files) File.WriteAllText(Path.Combine(folder, file), version + " of " + file);
        }

        string Run()
        {
            string exe = Path.Combine(AppContext.BaseDirectory, "../../../../src/bin/Debug/net48/TehModAPI_Installer.exe");
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.GetFullPath(exe) + "\"");
            info.WorkingDirectory = folder;
            info.Environment["MONO_IOMAP"] = "all";
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            Process p = Process.Start(info);
            // Answers the installer's prompt with "n", then closes input so further reads see end
            // of input.
            p.StandardInput.Write("n\n");
            p.StandardInput.Close();
            // Output is read to the end before waiting, so a full output pipe cannot block the
            // exit.
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
            Assert.EndsWith("Finished!\n", output);
            return output;
        }

        [Fact]
        public void InstallsEachFileAgainOverAnEarlierInstall()
        {
            // The second pass must overwrite the files left by the first.
            foreach (string version in new[] { "first", "second" })
            {
                Write(version);
                string output = Run();
                foreach (string file in files)
                {
                    // The installer reports paths with backslashes, so "Content/pixel.png" is
                    // expected as "Content\pixel.png".
                    Assert.Contains("Installing \"" + file.Replace('/', '\\') + "\"... Finished.\n", output);
                    Assert.Equal(version + " of " + file, File.ReadAllText(terraria + file));
                }
            }
        }

        [Fact]
        public void ReportsAMissingFileAndInstallsTheRest()
        {
            Write("only");
            File.Delete(Path.Combine(folder, files[1]));
            string output = Run();
            Assert.Contains("Installing \"TehModAPI console.exe\"... Failed with error:\nCould not find file", output);
            Assert.False(File.Exists(terraria + files[1]));
            foreach (string file in new[] { files[0], files[2], files[3] }) Assert.Equal("only of " + file, File.ReadAllText(terraria + file));
        }
    }
}
