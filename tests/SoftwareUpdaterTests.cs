/*
 * Drives SoftwareUpdaterViewModel through its states with the real FileDownloader and FileCopier
 * against an HttpListener on a loopback port. The constructor makes a fresh Program folder, sets
 * it as the working directory and starts a server thread that answers from the _served dictionary.
 * StartUpdater copies CoreLibExample.exe into that folder as the local program and serves
 * _onlineExe under the exe's name. The test class itself is the IProcessHelper, so a restart only
 * records the exe path. The updater works off the test thread, so tests poll with WaitFor before
 * reading the state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using CoreLib.Helpers;
using CoreLib.Interfaces;
using CoreLib.SoftwareUpdater;
using Xunit;

// The updater's states read their files relative to the working directory, which these tests change.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InternetTime.Tests
{
    /// <summary>
    /// The updater's states with the real FileDownloader and FileCopier, against a loopback HTTP
    /// server. The program's folder is a folder of the test's own and the working directory.
    /// </summary>
    public class SoftwareUpdaterTests : IDisposable, IProcessHelper
    {
        /// <summary>
        /// The output folder, where the test assemblies and CoreLibExample.exe lie, kept to restore
        /// the working directory and to find LocalExe.
        /// </summary>
        private readonly string _outputFolder = Environment.CurrentDirectory;
        /// <summary>
        /// Program sits inside a unique parent folder, which Dispose deletes whole, so a file
        /// written one level up is removed too.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "InternetTimeTests" + Guid.NewGuid().ToString("N"), "Program");
        private readonly HttpListener _server = new HttpListener();
        private readonly string _serverRoot;
        /// <summary>
        /// Keys are absolute URL paths; Serve(name, content) fills them under /InternetTime/, and
        /// the server thread answers from them.
        /// </summary>
        private readonly Dictionary<string, byte[]> _served = new Dictionary<string, byte[]>();
        /// <summary>
        /// Each exe path passed to Reboot, in call order.
        /// </summary>
        private readonly List<string> _reboots = new List<string>();
        // An assembly with a higher major version than the local exe.
        private byte[] _onlineExe = File.ReadAllBytes(typeof(FactAttribute).Assembly.Location);
        /// <summary>
        /// Set by the DoneUpdating event of any updater built by StartUpdater.
        /// </summary>
        private bool _doneUpdating;

        public SoftwareUpdaterTests()
        {
            Directory.CreateDirectory(_folder);
            Environment.CurrentDirectory = _folder;
            // The HTTP port is found by binding a TcpListener to port 0 and freeing that port
            // again for the HttpListener.
            var portFinder = new TcpListener(IPAddress.Loopback, 0);
            portFinder.Start();
            _serverRoot = "http://localhost:" + ((IPEndPoint) portFinder.LocalEndpoint).Port + "/";
            portFinder.Stop();
            _server.Prefixes.Add(_serverRoot);
            _server.Start();
            // A background thread doesn't keep the test process alive; its loop ends when Close
            // makes GetContext throw.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            // The working directory moves back first, so the folder deleted below is not the
            // current one.
            Environment.CurrentDirectory = _outputFolder;
            _server.Close();
            Directory.Delete(Path.GetDirectoryName(_folder), true);
        }

        void IProcessHelper.Reboot(string exePath)
        {
            // Records the restart instead of starting a process.
            _reboots.Add(exePath);
        }

        [Fact]
        public void NewVersionIsDownloadedInstalledAndRestarted()
        {
            // Settings.xml is marked downloadonce and already exists locally, so it keeps its old
            // content, while Readme.txt is replaced and backed up.
            Serve("UpdateFiles.txt", "InternetTime.exe\nSettings.xml|downloadonce\nReadme.txt\n");
            Serve("Settings.xml", "new settings");
            Serve("Readme.txt", "new readme");
            File.WriteAllText("Settings.xml", "old settings");
            File.WriteAllText("Readme.txt", "old readme");

            var updater = StartUpdater("InternetTime.exe", true);
            // The first entry is the state right after construction; each PropertyChanged adds the
            // state current at that moment.
            var states = new List<Type> { updater.CurrentState.GetType() };
            updater.PropertyChanged += (sender, e) => states.Add(updater.CurrentState.GetType());
            WaitFor(() => updater.CurrentState is SoftwareUpdaterSucceededState);
            // Proceeding from the succeeded state leads to the Reboot call checked below.
            updater.CurrentState.ProceedCommand.Execute(null);

            Assert.Equal(new[] { typeof(SoftwareUpdaterCheckVersionState), typeof(SoftwareUpdaterDownloadingState), typeof(SoftwareUpdaterInstallingState), typeof(SoftwareUpdaterSucceededState) }, states);
            // Mono keeps the image it loaded from a path, so the files are compared byte by byte.
            Assert.Equal(File.ReadAllBytes(LocalExe), File.ReadAllBytes(Path.Combine("BackupVersions", "1.0.0.0", "InternetTime.exe")));
            Assert.Equal(_onlineExe, File.ReadAllBytes("InternetTime.exe"));
            Assert.Equal("old readme", File.ReadAllText(Path.Combine("BackupVersions", "1.0.0.0", "Readme.txt")));
            Assert.Equal("new readme", File.ReadAllText("Readme.txt"));
            Assert.Equal("old settings", File.ReadAllText("Settings.xml"));
            // The restart is asked for the installed exe by its full path.
            Assert.Equal(new[] { Path.Combine(_folder, "InternetTime.exe") }, _reboots);
            Assert.True(_doneUpdating);
        }

        [Fact]
        public void BetaProgramInstallsTheNewExeUnderItsBetaName()
        {
            // Only the exe is listed; it is served under its name without _Beta.
            Serve("UpdateFiles.txt", "InternetTime.exe");

            var updater = StartUpdater("InternetTime_Beta.exe", true);
            WaitFor(() => updater.CurrentState is SoftwareUpdaterSucceededState);

            // The download replaces the beta file, and no InternetTime.exe appears.
            Assert.Equal(_onlineExe, File.ReadAllBytes("InternetTime_Beta.exe"));
            Assert.False(File.Exists("InternetTime.exe"));
        }

        [Fact]
        public void CheckEndsWithoutNewVersionAndWaitsWithoutAutomaticDownload()
        {
            // The online exe gets the local exe's bytes, so both versions match and the check ends
            // without an update.
            var onlineExe = _onlineExe;
            _onlineExe = File.ReadAllBytes(LocalExe);
            StartUpdater("InternetTime.exe", true);
            WaitFor(() => _doneUpdating);
            // No DownloadedVersion folder means nothing was downloaded.
            Assert.False(Directory.Exists("DownloadedVersion"));

            _onlineExe = onlineExe;
            Serve("UpdateFiles.txt", "Readme.txt");
            Serve("Readme.txt", "new readme");
            // Without automatic download, the updater stays in the check state once the check is
            // done.
            var updater = StartUpdater("Waiting.exe", false);
            var check = (SoftwareUpdaterCheckVersionState) updater.CurrentState;
            WaitFor(() => !check.IsBusy);
            // 300 ms more show that the state doesn't move on by itself.
            Thread.Sleep(300);

            Assert.Same(check, updater.CurrentState);
            Assert.Equal("1.0.0.0", check.LocalVersion);
            Assert.Equal(2, Version.Parse(check.OnlineVersion).Major);
            // Proceed starts the download by hand; only Readme.txt is listed, so only it is
            // replaced.
            check.ProceedCommand.Execute(null);
            WaitFor(() => updater.CurrentState is SoftwareUpdaterSucceededState);
            Assert.Equal("new readme", File.ReadAllText("Readme.txt"));
        }

        [Fact]
        public void ErrorsAndCancelEndTheUpdate()
        {
            // The server answers 404 for Missing.dll, which ends in the error state with the
            // message below.
            Serve("UpdateFiles.txt", "Missing.dll");
            var updater = StartUpdater("InternetTime.exe", true);
            WaitFor(() => updater.CurrentState is SoftwareUpdaterErrorOccuredState);
            Assert.Equal("Could not download file Missing.dll", ((SoftwareUpdaterErrorOccuredState) updater.CurrentState).ErrorMessage);

            // A name that leaves the program's folder is refused, though the server has it.
            Serve("UpdateFiles.txt", "../x");
            // Uri removes the dot segment, so /InternetTime/../x is requested as /x.
            _served["/x"] = Encoding.ASCII.GetBytes("outside");
            updater = StartUpdater("Outside.exe", true);
            WaitFor(() => updater.CurrentState is SoftwareUpdaterErrorOccuredState);
            Assert.Equal("Could not backup file ../x", ((SoftwareUpdaterErrorOccuredState) updater.CurrentState).ErrorMessage);
            // The refusal comes at the backup step, and no file is written next to the Program
            // folder.
            Assert.False(File.Exists(Path.Combine(_folder, "..", "x")));

            updater = StartUpdater("Cancelled.exe", false);
            WaitFor(() => !updater.CurrentState.IsBusy);
            Assert.IsType<SoftwareUpdaterCheckVersionState>(updater.CurrentState);
            updater.CurrentState.CancelCommand.Execute(null);
            // Cancel changes the state at once, with no wait.
            Assert.IsType<SoftwareUpdaterCancelledState>(updater.CurrentState);
        }

        [Fact]
        public void VersionRulesAndUpdateFilesParsing()
        {
            // A higher major in the first version, or the same major with a lower minor, gives
            // true; a higher minor or equal versions give false.
            Assert.True(VersionChecker.NeedToUpgrade(new Version(2, 5), new Version(1, 0)));
            Assert.True(VersionChecker.NeedToUpgrade(new Version(1, 2), new Version(1, 3)));
            Assert.False(VersionChecker.NeedToUpgrade(new Version(1, 3), new Version(1, 2)));
            Assert.False(VersionChecker.NeedToUpgrade(new Version(1, 3), new Version(1, 3)));

            // Blank and whitespace-only lines give no record; the part before '|' is the name, and
            // only the DownloadOnce flag sets it, matched regardless of case as the lowercase flag
            // in the first test shows.
            var records = UpdateFilesParser.ParseLines(new[] { "a.dll", "", "  ", "b.xml|DownloadOnce", "c.txt|other" });
            Assert.Equal(new[] { "a.dll", "b.xml", "c.txt" }, records.Select(r => r.FileName));
            Assert.Equal(new[] { false, true, false }, records.Select(r => r.DownloadOnce));
        }

        private string LocalExe
        {
            // CoreLibExample.exe serves as the local program, at version 1.0.0.0.
            get { return Path.Combine(_outputFolder, "CoreLibExample.exe"); }
        }

        private SoftwareUpdaterViewModel StartUpdater(string exeName, bool downloadAutomatically)
        {
            // The check of an updater before deletes its download only after it has set its next state.
            WaitFor(() => !File.Exists("DownloadedExeForVersion"));
            // File.Copy throws on an existing file, so every call within one test uses a new exe
            // name.
            File.Copy(LocalExe, exeName);
            // The online exe is served under the name without _Beta, so a beta program gets
            // InternetTime.exe.
            _served["/InternetTime/" + exeName.Replace("_Beta", "")] = _onlineExe;
            // The VersionChecker reads the local version from the copied assembly.
            var versionChecker = new VersionChecker(Assembly.LoadFile(Path.Combine(_folder, exeName)));
            var options = new SoftwareUpdaterOptions { CheckForUpdates = true, DownloadAutomatically = downloadAutomatically, InstallAutomatically = true };
            // Downloads come from the server root under the InternetTime segment that every served
            // path carries, and files are installed in the Program folder.
            var updater = new SoftwareUpdaterViewModel(new FileDownloader(_serverRoot, _folder, "InternetTime"), new FileCopier(_folder), this, options, versionChecker);
            updater.DoneUpdating += (sender, e) => _doneUpdating = true;
            return updater;
        }

        private void Serve(string name, string content)
        {
            _served["/InternetTime/" + name] = Encoding.ASCII.GetBytes(content);
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    // GetContext blocks until the next request arrives.
                    var context = _server.GetContext();
                    byte[] content;
                    if (_served.TryGetValue(context.Request.Url.AbsolutePath, out content))
                        context.Response.OutputStream.Write(content, 0, content.Length);
                    else
                        context.Response.StatusCode = 404;
                    // Close sends the response, with an empty body for a 404.
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
                // The server was closed at the end of the test.
            }
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Polls up to 200 × 50 ms = 10 s.
            for (var i = 0; i < 200 && !condition(); i++)
                Thread.Sleep(50);
            // The condition is checked once more, so a timeout fails the test.
            Assert.True(condition());
        }
    }
}
