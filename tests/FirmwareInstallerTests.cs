/*
 * Tests FirmwareInstaller's Program.copyDirectory in a fresh temp folder: one test expects a
 * recursive copy that overwrites an existing file, and the other expects no exception when the
 * source folder is missing.
 */
using System;
using System.IO;
using FirmwareInstaller;
using Xunit;

namespace Tests
{
    public class FirmwareInstallerTests
    {
        readonly string szTempFolder = Directory.CreateTempSubdirectory().FullName;

        [Fact]
        public void CopyDirectoryCopiesEveryFileAndOverwritesOlderCopies()
        {
            string szSource = Path.Combine(szTempFolder, "source");
            string szDestination = Path.Combine(szTempFolder, "destination");
            Directory.CreateDirectory(Path.Combine(szSource, "sub"));
            Directory.CreateDirectory(szDestination);
            File.WriteAllText(Path.Combine(szSource, "a.txt"), "new a");
            File.WriteAllText(Path.Combine(szSource, "sub", "b.txt"), "new b");
            // This stale copy makes the first assertion show overwriting, not just copying.
            File.WriteAllText(Path.Combine(szDestination, "a.txt"), "old a");

            Program.copyDirectory(szSource, szDestination);

            Assert.Equal("new a", File.ReadAllText(Path.Combine(szDestination, "a.txt")));
            Assert.Equal("new b", File.ReadAllText(Path.Combine(szDestination, "sub", "b.txt")));
        }

        [Fact]
        public void CopyDirectorySuppressesAMissingSource()
        {
            Exception ex = Record.Exception(() => Program.copyDirectory(Path.Combine(szTempFolder, "missing"), Path.Combine(szTempFolder, "destination")));

            Assert.Null(ex);
        }
    }
}
