/*
 * Adds one-call helpers to IRemoteClient: each builds a command, runs it alone through
 * ExecuteBatchCommand, and casts the executed command's CommandOutput to the matching output
 * interface.
 */
using UwpToolUpgrader.Model.RemoteClients.WinScp.Commands;

namespace UwpToolUpgrader.Model.RemoteClients {
    public static class RemoteClientExtensions {
        public static ISessionCommandOutputGetFiles GetFiles(this IRemoteClient rc,
                                                             string remoteDirectory,
                                                             string localDirectory) {
            var command = new GetFiles {
                SftpPath = remoteDirectory,
                DownloadToLocalPath = localDirectory
            };
            // The as cast returns null when the output is not an ISessionCommandOutputGetFiles.
            // With RemoteClient, each call opens and closes its own session.
            return rc.ExecuteBatchCommand(command).CommandOutput as ISessionCommandOutputGetFiles;
        }

        public static ISessionCommandOutputFileExists FileExists(this IRemoteClient rc,
                                                                  string remoteDirectory) {
            var command = new FileExists {
                SftpPath = remoteDirectory
            };
            return rc.ExecuteBatchCommand(command).CommandOutput as ISessionCommandOutputFileExists;
        }
    }
}
