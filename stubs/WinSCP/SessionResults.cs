// Stand-in for WinSCP's .NET assembly, which is not served here: the results and event data
// that Session (Session.cs) hands to UwpToolUpgrader.Model.
using System;
using System.Collections.Generic;

namespace WinSCP {
    public class RemoteFileInfo {
        public RemoteFileInfo(string name, long length, string filePermissions, DateTime lastWriteTime) {
            Name = name;
            Length = length;
            FilePermissions = filePermissions;
            LastWriteTime = lastWriteTime;
        }

        public string Name { get; }
        public long Length { get; }
        /// <summary>
        /// Here the permissions are a plain string such as rw-r--r--, whereas WinSCP gives a
        /// FilePermissions object whose Text holds that string.
        /// </summary>
        public string FilePermissions { get; }
        public DateTime LastWriteTime { get; }
    }

    public class RemoteDirectoryInfo {
        public RemoteDirectoryInfo(IList<RemoteFileInfo> files) {
            Files = files;
        }

        public IList<RemoteFileInfo> Files { get; }
    }

    public class TransferredFile {
        public TransferredFile(string destination) {
            Destination = destination;
        }

        public string Destination { get; }
    }

    public class TransferOperationResult {
        public List<Exception> Failures { get; } = new List<Exception>();
        public List<TransferredFile> Transfers { get; } = new List<TransferredFile>();
        public bool IsSuccess => Failures.Count == 0;
    }

    public class FileTransferProgressEventArgs : EventArgs {
        public FileTransferProgressEventArgs(double fileProgress) {
            FileProgress = fileProgress;
        }

        public double FileProgress { get; }
    }

    public class OutputDataReceivedEventArgs : EventArgs {
        public OutputDataReceivedEventArgs(string data) {
            Data = data;
        }

        public string Data { get; }
    }

    public class FailedEventArgs : EventArgs {
        public FailedEventArgs(Exception error) {
            Error = error;
        }

        public Exception Error { get; }
    }
}
