/*
 * Checks the static settings reader, the setup ini reader and the directory helpers against real
 * files in temporary folders. GlobalSettingsManagerTests points SettingsPath at a fresh folder in
 * its constructor and writes the configuration file or a setup ini there. In Dispose it nulls the
 * static values the tests assign and deletes the folder. Because that state is static, its tests
 * share one collection that is kept from running in parallel. DirectoryHelperTests builds small
 * file trees with Make and checks copying, selective deletion and path normalization.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DraveMex.GlobalSettings;
using DraveMex.Helpers.Directories;
using DraveMex.Helpers.IniFile;
using Xunit;

namespace SelveTecAgent.Tests
{
    /// <summary>
    /// xUnit never runs the tests of one collection in parallel, and DisableParallelization keeps
    /// this collection from overlapping any other, because every test here changes the static
    /// GlobalSettingsManager.
    /// </summary>
    [CollectionDefinition(nameof(GlobalSettingsCollection), DisableParallelization = true)]
    public class GlobalSettingsCollection { }

    /// <summary>
    /// GlobalSettingsManager is static: each test works in its own temp folder and resets what it set.
    /// </summary>
    [Collection(nameof(GlobalSettingsCollection))]
    public class GlobalSettingsManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder and never
        /// sees files written by another.
        /// </summary>
        private readonly string _dir = Directory.CreateTempSubdirectory("dravemex").FullName;

        public GlobalSettingsManagerTests()
        {
            GlobalSettingsManager.SettingsPath = _dir;
        }

        /// <summary>
        /// Dispose runs after every test, so the next one starts with these statics unset; the
        /// folder is deleted with all its contents.
        /// </summary>
        public void Dispose()
        {
            GlobalSettingsManager.SettingsPath = null;
            GlobalSettingsManager.LogPath = null;
            GlobalSettingsManager.LogLevel = null;
            GlobalSettingsManager.AppName = null;
            GlobalSettingsManager.ServerPath = null;
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// The body is wrapped in the root element, so WriteConfiguration("&lt;Log Level='DEBUG'
        /// /&gt;") writes "&lt;SelveTec&gt;&lt;Log Level='DEBUG' /&gt;&lt;/SelveTec&gt;"; another
        /// root lets a test check that the file is ignored.
        /// </summary>
        private void WriteConfiguration(string body, string root = "SelveTec") =>
            File.WriteAllText(Path.Combine(_dir, GlobalSettingsManager.GlobalConfigurationFileName), $"<{root}>{body}</{root}>");

        [Fact]
        public void ReadConfiguration_ReadsValuesAndDerivesTheRest()
        {
            // Elements use different attribute names: the two paths use Path and sit inside P, the
            // flags use value, and the alias uses Name.
            WriteConfiguration("<P><ServerPath Path='S' /><StanicePath Path='K' /></P><SSWIdent value='001' />" +
                               "<Stanice value='True' /><OtherNC value='X' /><AppName value='Stomat' /><PCAlias Name='Recepce' />");

            GlobalSettingsManager.ReadConfiguration();

            Assert.Equal("S", GlobalSettingsManager.ServerPath);
            Assert.Equal("K", GlobalSettingsManager.ClientPath);
            Assert.Equal("001", GlobalSettingsManager.SetSSWIdent);
            Assert.True(GlobalSettingsManager.IsStanice);
            // OtherNC "X" is expected back with ".NET" appended.
            Assert.Equal("X.NET", GlobalSettingsManager.OtherNCaNet);
            Assert.Equal("Recepce", GlobalSettingsManager.PcAlias);
            // AppName "Stomat" is expected to give AppType Stomat, the web user "stomatolog" and
            // "SSetup.ini" in the settings folder; the ini tests set "Labo" and write
            // "LSetup.ini".
            Assert.Equal(DraveMex.Constants.AppType.Stomat, GlobalSettingsManager.AppType);
            Assert.Equal("stomatolog", GlobalSettingsManager.WebCredentials.UserName);
            Assert.Equal(Path.Combine(_dir, "SSetup.ini"), GlobalSettingsManager.AppSetupIniPath);
            // Missing elements: a path falls back to the current directory, a value to "".
            Assert.Equal(Environment.CurrentDirectory, GlobalSettingsManager.RoamingPath);
            Assert.Equal("", GlobalSettingsManager.SSWName);
        }

        [Fact]
        public void ReadConfiguration_OtherRootChangesNothing()
        {
            // ServerPath is preset so the test can see that a file whose root is not SelveTec
            // leaves it unchanged. AppType is then expected to be Labo, although the file names
            // Stomat.
            GlobalSettingsManager.ServerPath = "kept";
            WriteConfiguration("<ServerPath Path='S' /><AppName value='Stomat' />", "Other");

            GlobalSettingsManager.ReadConfiguration();

            Assert.Equal("kept", GlobalSettingsManager.ServerPath);
            Assert.Equal(DraveMex.Constants.AppType.Labo, GlobalSettingsManager.AppType);
        }

        [Fact]
        public void LazyGetters_ReadTheFileAndFallBack()
        {
            // ReadConfiguration is not called first: the getters are expected to read the file on
            // their own. Log has no path attribute, so the path falls back to the current
            // directory.
            WriteConfiguration("<Log Level='DEBUG' />");

            Assert.Equal(Environment.CurrentDirectory, GlobalSettingsManager.GetLogPath());
            Assert.Equal("DEBUG", GlobalSettingsManager.GetLogLevel());
        }

        [Fact]
        public void SetParamter_SetsKnownNames()
        {
            // The property is named as a string and the value is given as text; "12" is expected
            // to arrive as the int 12.
            GlobalSettingsManager.SetParamter("SMTPWaitingInterval", "12");
            GlobalSettingsManager.SetParamter("RoamingPath", "R");

            Assert.Equal(12, GlobalSettingsManager.SMTPWaitingInterval);
            Assert.Equal("R", GlobalSettingsManager.RoamingPath);
            // Dispose does not reset SMTPWaitingInterval, so the test puts it back to 5 itself.
            GlobalSettingsManager.SMTPWaitingInterval = 5;
        }

        /// <summary>
        /// The cases expect section and key to match regardless of case, lines starting with ";" to
        /// be skipped and spaces around key and value to be trimmed. Port=0, another section or no
        /// file all give 9001.
        /// </summary>
        [Theory]
        [InlineData("[WebApi]\nPort=9005", 9005)]
        [InlineData("; comment\n[webapi]\n port = 9006 ", 9006)]
        [InlineData("[WebApi]\nPort=0", 9001)]
        [InlineData("[Other]\nPort=9005", 9001)]
        [InlineData(null, 9001)]
        public void GetPort_ReadsTheSetupIniOrGivesTheDefault(string ini, int expected)
        {
            // With AppName "Labo" the setup ini looked for is LSetup.ini in the settings folder.
            GlobalSettingsManager.AppName = "Labo";
            if (ini != null)
                File.WriteAllText(Path.Combine(_dir, "LSetup.ini"), ini);

            Assert.Equal(expected, IniFilesManager.GetPort());
        }

        [Fact]
        public void GetWebApiState_ReadsTheFlagOrGivesZero()
        {
            GlobalSettingsManager.AppName = "Labo";
            Assert.Equal("0", IniFilesManager.GetWebApiState());

            // The second call sees a file written after the first one, so the state is read afresh
            // on each call rather than kept.
            File.WriteAllText(Path.Combine(_dir, "LSetup.ini"), "[WebApi]\nWebApiConfigured=1");
            Assert.Equal("1", IniFilesManager.GetWebApiState());
        }
    }

    /// <summary>
    /// Not in the settings collection, so these tests may run in parallel with others; each works
    /// only inside its own temp folder.
    /// </summary>
    public class DirectoryHelperTests : IDisposable
    {
        private readonly string _dir = Directory.CreateTempSubdirectory("dirhelper").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Parent folders are created before writing. Each file holds its own relative path and the
        /// full path is returned.
        /// </summary>
        private string Make(string relativeFile)
        {
            var path = Path.Combine(_dir, relativeFile);
            DirectoryHelper.CreateDirectoryOfFilePathIfNotExists(path);
            File.WriteAllText(path, relativeFile);
            return path;
        }

        [Fact]
        public void CopyDirectories_CopiesTheWholeTree()
        {
            Make(Path.Combine("src", "a.txt"));
            Make(Path.Combine("src", "sub", "deep", "b.txt"));

            // The tree has files at the top level and two levels down, so a copy that skipped
            // subfolders would fail the second check.
            DirectoryHelper.CopyDirectories(Path.Combine(_dir, "src"), Path.Combine(_dir, "dst"), true);

            Assert.True(File.Exists(Path.Combine(_dir, "dst", "a.txt")));
            Assert.True(File.Exists(Path.Combine(_dir, "dst", "sub", "deep", "b.txt")));
        }

        [Fact]
        public void DeleteDirectory_KeepsTheNamedEntries()
        {
            Make(Path.Combine("d", "keep.txt"));
            Make(Path.Combine("d", "drop.txt"));
            Make(Path.Combine("d", "Keep", "x.txt"));
            Make(Path.Combine("d", "Drop", "x.txt"));
            var d = Path.Combine(_dir, "d");

            // The first list names folders to keep and the second files to keep. "Keep" and
            // "keep.txt" survive while "Drop" and "drop.txt" go. The call without lists then
            // empties d, which IsDirectoryEmpty checks.
            DirectoryHelper.DeleteDirectory(d, new List<string> { "Keep" }, new List<string> { "keep.txt" });

            Assert.Equal(new[] { Path.Combine(d, "Keep") }, Directory.GetDirectories(d));
            Assert.Equal(new[] { Path.Combine(d, "keep.txt") }, Directory.GetFiles(d));
            DirectoryHelper.DeleteDirectory(d);
            Assert.True(DirectoryHelper.IsDirectoryEmpty(d));
        }

        [Fact]
        public void NormalizePath_IgnoresCaseAndTrailingSeparator()
        {
            // "Data" with a trailing separator and "data" without one must normalize to the same
            // string.
            Assert.Equal(DirectoryHelper.NormalizePath(Path.Combine(_dir, "Data") + Path.DirectorySeparatorChar),
                         DirectoryHelper.NormalizePath(Path.Combine(_dir, "data")));
        }
    }
}
