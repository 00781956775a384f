/*
 * Builds WinSCP command objects for downloading files and listing a directory, fills in their
 * paths and returns them as ISessionCommand, ready to pass to RemoteClient's execute methods.
 */
using UwpToolUpgrader.Model.RemoteClients.WinScp.Commands;

namespace UwpToolUpgrader.Model.RemoteClients {
    public static class CommandFactory {
        /// <summary>
        /// remotePath becomes SftpPath, and removeRemoteFiles is copied into the command unchanged.
        /// </summary>
        public static ISessionCommand GetFilesCommand(string remotePath,
                                                      string downloadToLocalPath,
                                                      bool removeRemoteFiles) {
            return new GetFiles {
                SftpPath = remotePath,
                DownloadToLocalPath = downloadToLocalPath,
                RemoveRemoteFiles = removeRemoteFiles
            };
        }

        public static ISessionCommand ListDirectoryCommand(string remoteDirectory) {
            return new ListDirectory {
                RemoteDirectoryToList = remoteDirectory
            };
        }
    }
}
