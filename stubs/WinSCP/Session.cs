// Stand-in for WinSCP's .NET assembly, which is not served here: an SFTP session with only the
// members UwpToolUpgrader.Model calls, doing the work with SSH.NET's SftpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Renci.SshNet;
using Renci.SshNet.Sftp;

namespace WinSCP {
    public class Session : IDisposable {
        private SftpClient _client;

        public event EventHandler<FileTransferProgressEventArgs> FileTransferProgress;
        public event EventHandler<OutputDataReceivedEventArgs> OutputDataReceived;
        public event EventHandler<FailedEventArgs> Failed;

        /// <summary>
        /// Timeout starts at zero here and goes to SSH.NET as is, unlike WinSCP, where it defaults
        /// to one minute.
        /// </summary>
        public TimeSpan Timeout { get; set; }
        public bool Opened => _client != null && _client.IsConnected;

        public void Open(SessionOptions sessionOptions) {
            _client = new SftpClient(sessionOptions.HostName, sessionOptions.PortNumber, sessionOptions.UserName, sessionOptions.Password);
            _client.ConnectionInfo.Timeout = Timeout;
            _client.OperationTimeout = Timeout;
            // The server is trusted only when its host key has the SHA-256 fingerprint given, written as
            // ssh-keygen -l prints it (SHA256:base64 without padding).
            _client.HostKeyReceived += (sender, e) => e.CanTrust = sessionOptions.SshHostKeyFingerprint == "SHA256:" + e.FingerPrintSHA256;
            try {
                _client.Connect();
            }
            catch (Exception exception) {
                Failed?.Invoke(this, new FailedEventArgs(exception));
                throw;
            }
        }

        public void Close() {
            _client.Disconnect();
        }

        public void Dispose() {
            _client?.Dispose();
        }

        public bool FileExists(string path) {
            return _client.Exists(path);
        }

        public RemoteDirectoryInfo ListDirectory(string path) {
            // The . and .. entries are dropped here, while WinSCP's listing keeps the parent
            // directory entry.
            var files = _client.ListDirectory(path)
                .Where(f => f.Name != "." && f.Name != "..")
                .Select(f => new RemoteFileInfo(f.Name, f.Length, GetPermissionsText(f.Attributes), f.LastWriteTime))
                .ToList();
            return new RemoteDirectoryInfo(files);
        }

        /// <summary>
        /// Downloads a remote file, the files of a remote folder, or the files matching a mask with * or ?
        /// in its last part. A localPath ending in \ is the folder that receives them under their remote
        /// names. Files are always copied whole and byte for byte, as the options ask.
        /// </summary>
        public TransferOperationResult GetFiles(string remotePath, string localPath, bool remove, TransferOptions options) {
            // The options argument is never read in this stub, whereas WinSCP applies its transfer
            // mode and resume setting.
            var result = new TransferOperationResult();
            // Every localPath is used as the receiving folder here; WinSCP instead reads a last
            // part that does not end in a backslash as the target name or mask.
            var localDirectory = localPath.TrimEnd('\\');
            try {
                foreach (var file in FindFiles(remotePath)) {
                    var localFile = Path.Combine(localDirectory, file.Name);
                    try {
                        Download(file, localFile);
                        if (remove) {
                            _client.DeleteFile(file.FullName);
                        }
                        result.Transfers.Add(new TransferredFile(localFile));
                        OutputDataReceived?.Invoke(this, new OutputDataReceivedEventArgs($"{file.FullName} -> {localFile}"));
                    }
                    catch (Exception exception) {
                        AddFailure(result, exception);
                    }
                }
            }
            catch (Exception exception) {
                AddFailure(result, exception);
            }
            return result;
        }

        private List<ISftpFile> FindFiles(string remotePath) {
            var slash = remotePath.LastIndexOf('/');
            var name = remotePath.Substring(slash + 1);
            var files = new List<ISftpFile>();
            if (name.IndexOfAny(new[] { '*', '?' }) >= 0) {
                var mask = new Regex("^" + Regex.Escape(name).Replace(@"\*", ".*").Replace(@"\?", ".") + "$");
                var folder = slash < 0 ? "." : remotePath.Substring(0, slash + 1);
                files = _client.ListDirectory(folder).Where(f => f.IsRegularFile && mask.IsMatch(f.Name)).ToList();
            }
            else if (_client.Exists(remotePath)) {
                var entry = _client.Get(remotePath);
                files = entry.IsDirectory ? _client.ListDirectory(remotePath).Where(f => f.IsRegularFile).ToList() : new List<ISftpFile> { entry };
            }

            if (files.Count == 0) {
                throw new FileNotFoundException($"No remote file matches {remotePath}");
            }
            return files;
        }

        private void Download(ISftpFile file, string localFile) {
            using (var remote = _client.OpenRead(file.FullName))
            using (var local = File.Create(localFile)) {
                var buffer = new byte[32768];
                long done = 0;
                int read;
                FileTransferProgress?.Invoke(this, new FileTransferProgressEventArgs(0));
                while ((read = remote.Read(buffer, 0, buffer.Length)) > 0) {
                    local.Write(buffer, 0, read);
                    done += read;
                    FileTransferProgress?.Invoke(this, new FileTransferProgressEventArgs((double)done / file.Length));
                }
            }
        }

        private void AddFailure(TransferOperationResult result, Exception exception) {
            result.Failures.Add(exception);
            Failed?.Invoke(this, new FailedEventArgs(exception));
        }

        private static string GetPermissionsText(SftpFileAttributes attributes) {
            bool[] allowed = {
                attributes.OwnerCanRead, attributes.OwnerCanWrite, attributes.OwnerCanExecute,
                attributes.GroupCanRead, attributes.GroupCanWrite, attributes.GroupCanExecute,
                attributes.OthersCanRead, attributes.OthersCanWrite, attributes.OthersCanExecute
            };
            return new string(allowed.Select((isAllowed, i) => isAllowed ? "rwx"[i % 3] : '-').ToArray());
        }
    }
}
