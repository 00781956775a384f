/*
 * Drives RemoteClient against a live SFTP server. A separate SSH.NET connection seeds each test's
 * files, supplies the host key the client must expect, and cleans up afterwards. The tests check
 * existence, downloads by folder, name or mask with optional removal, queued and session-based
 * command runs, a host key mismatch, a listing printed to the console, and a missing path. They
 * read StateChanged events and command outputs rather than server state, except where files must
 * be removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Renci.SshNet;
using UwpToolUpgrader.Model.RemoteClients;
using UwpToolUpgrader.Model.RemoteClients.WinScp;
using Xunit;

namespace UwpToolUpgrader.Model.Tests {
    /// <summary>
    /// Runs against the SFTP server that scripts/start-sftp-server.sh starts; the settings default to
    /// that script's. Each test gets a remote folder holding a.txt and b.txt, and a local folder, and
    /// a client expecting the host key that the test's own connection to the server receives.
    /// </summary>
    public class RemoteClientTests : IDisposable {
        private static readonly string Host = Environment.GetEnvironmentVariable("SFTP_HOST") ?? "127.0.0.1";
        /// <summary>
        /// SFTP_PORT must parse as an int, or the type initializer throws and every test fails.
        /// </summary>
        private static readonly int Port = int.Parse(Environment.GetEnvironmentVariable("SFTP_PORT") ?? "2222");
        private static readonly string User = Environment.GetEnvironmentVariable("SFTP_USER") ?? "uwpsftp";
        private static readonly string Password = Environment.GetEnvironmentVariable("SFTP_PASSWORD") ?? "uwpsftp-test";

        private readonly SftpClient _server = new SftpClient(Host, Port, User, Password);
        private readonly string _remoteFolder = "uwp-tests-" + Guid.NewGuid().ToString("N");
        private readonly string _localFolder = Directory.CreateTempSubdirectory().FullName;
        /// <summary>
        /// The client starts without a fingerprint; field initializers run before the constructor,
        /// so it exists when the handler below fills that fingerprint in.
        /// </summary>
        private readonly RemoteClient _client = new RemoteClientBuilder().Hostname(Host).Port(Port).UserName(User).Password(Password).MinutesTimeOut(1);

        public RemoteClientTests() {
            // The handler is attached before Connect because the host key arrives during
            // connection.
            _server.HostKeyReceived += (sender, e) => _client.HostKeyFingerprint = "SHA256:" + e.FingerPrintSHA256;
            _server.Connect();
            _server.CreateDirectory(_remoteFolder);
            _server.WriteAllText(_remoteFolder + "/a.txt", "alpha");
            _server.WriteAllText(_remoteFolder + "/b.txt", "beta");
        }

        public void Dispose() {
            // Regular files are deleted first, since an SFTP remove-directory request fails on a
            // folder that is not empty.
            foreach (var file in _server.ListDirectory(_remoteFolder).Where(f => f.IsRegularFile)) {
                _server.DeleteFile(file.FullName);
            }
            _server.DeleteDirectory(_remoteFolder);
            _server.Dispose();
            // The recursive delete also removes whatever the test downloaded.
            Directory.Delete(_localFolder, true);
        }

        private string Local(string name) => Path.Combine(_localFolder, name);

        [Fact]
        public void FileExistsTellsWhetherARemoteFileExists() {
            Assert.True(_client.FileExists(_remoteFolder + "/a.txt").Exists);
            Assert.False(_client.FileExists(_remoteFolder + "/missing.txt").Exists);
        }

        [Fact]
        public void GetFilesDownloadsTheFilesOfAFolderAndReportsProgress() {
            var states = new List<RemoteClientStateChangedEventArgs>();
            _client.StateChanged += (sender, e) => states.Add(e);

            var output = _client.GetFiles(_remoteFolder, _localFolder);

            Assert.False(output.IsFailed);
            // The download order is not asserted, so the paths are sorted before comparing.
            Assert.Equal(new[] { Local("a.txt"), Local("b.txt") }, output.DownloadedLocalFiles.OrderBy(f => f));
            Assert.Equal("alpha", File.ReadAllText(Local("a.txt")));
            Assert.Contains(states, s => s.State == RemoteClientStateChangedEventArgs.States.Feedback && s.Percentage == 100);
            // Two Terminated states are expected for this two-file download.
            Assert.Equal(2, states.Count(s => s.State == RemoteClientStateChangedEventArgs.States.Terminated));
        }

        [Fact]
        public void GetFilesCommandRemovingRemoteFilesEmptiesTheServerFolder() {
            // The mask picks both .txt files, and the true argument deletes each one remotely
            // after its download.
            var command = CommandFactory.GetFilesCommand(_remoteFolder + "/*.txt", _localFolder, true);

            var output = (ISessionCommandOutputGetFiles)_client.ExecuteBatchCommand(command).CommandOutput;

            Assert.Equal(2, output.DownloadedLocalFiles.Count);
            Assert.DoesNotContain(_server.ListDirectory(_remoteFolder), f => f.IsRegularFile);
        }

        [Fact]
        public void ExecuteBatchCommandsRunsEveryCommand() {
            var commands = new Queue<ISessionCommand>(new[] {
                CommandFactory.GetFilesCommand(_remoteFolder + "/a.txt", _localFolder, false),
                CommandFactory.GetFilesCommand(_remoteFolder + "/b.txt", _localFolder, false)
            });

            var processed = _client.ExecuteBatchCommands(commands);

            // The order a.txt then b.txt is asserted unsorted, so the commands come back in queue
            // order.
            Assert.Equal(new[] { Local("a.txt"), Local("b.txt") },
                processed.SelectMany(c => ((ISessionCommandOutputGetFiles)c.CommandOutput).DownloadedLocalFiles));
        }

        [Fact]
        public void SessionProcessRunsCommandsInTheStartedSession() {
            // SessionProcess is called only between SessionStart and SessionStop, with both
            // commands sharing the one session.
            _client.SessionStart();
            var first = (ISessionCommandOutputGetFiles)_client.SessionProcess(CommandFactory.GetFilesCommand(_remoteFolder + "/a.txt", _localFolder, false));
            var second = (ISessionCommandOutputGetFiles)_client.SessionProcess(CommandFactory.GetFilesCommand(_remoteFolder + "/b.txt", _localFolder, false));
            _client.SessionStop();

            Assert.Equal(new[] { Local("a.txt") }, first.DownloadedLocalFiles);
            Assert.Equal(new[] { Local("b.txt") }, second.DownloadedLocalFiles);
        }

        [Fact]
        public void SessionProcessWithAnotherHostKeyReportsTheErrorAndReturns() {
            var states = new List<RemoteClientStateChangedEventArgs>();
            _client.StateChanged += (sender, e) => states.Add(e);
            // Forty-three characters match the unpadded base64 length of a 32-byte SHA-256 digest,
            // so this is shaped like a real fingerprint but differs from the server's.
            _client.HostKeyFingerprint = "SHA256:" + new string('A', 43);

            _client.SessionStart();
            // Running on a task with a one-minute wait makes a hang fail the test instead of
            // blocking the run.
            var processing = Task.Run(() => _client.SessionProcess(CommandFactory.GetFilesCommand(_remoteFolder + "/a.txt", _localFolder, false)));

            Assert.True(processing.Wait(TimeSpan.FromMinutes(1)));
            Assert.Empty(((ISessionCommandOutputGetFiles)processing.Result).DownloadedLocalFiles);
            Assert.Contains(states, s => s.State == RemoteClientStateChangedEventArgs.States.Error);
        }

        [Fact]
        public void ListDirectoryCommandPrintsOneLinePerEntry() {
            var console = Console.Out;
            var printed = new StringWriter();
            // Console output is swapped out to capture the listing and restored in finally, so
            // later tests print normally.
            Console.SetOut(printed);
            try {
                _client.ExecuteBatchCommand(CommandFactory.ListDirectoryCommand(_remoteFolder));
            }
            finally {
                Console.SetOut(console);
            }

            var lines = printed.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
            // One line per entry: a.txt and b.txt.
            Assert.Equal(2, lines.Length);
            // The size 5 is the length of "alpha", and the owner can read and write the seeded
            // file.
            Assert.Contains(lines, l => l.StartsWith("a.txt with size 5, permissions rw"));
        }

        [Fact]
        public void GetFilesOfAMissingPathFailsWithAMessage() {
            var states = new List<RemoteClientStateChangedEventArgs>();
            _client.StateChanged += (sender, e) => states.Add(e);

            var output = _client.GetFiles(_remoteFolder + "/missing.txt", _localFolder);

            Assert.True(output.IsFailed);
            // Exactly one exception message is expected, and it names the missing file.
            Assert.Contains("missing.txt", Assert.Single(output.ExceptionMessages));
            Assert.Contains(states, s => s.State == RemoteClientStateChangedEventArgs.States.Error);
        }
    }
}
