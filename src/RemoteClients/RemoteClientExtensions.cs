using UwpToolUpgrader.Model.RemoteClients.WinScp.Commands;

namespace UwpToolUpgrader.Model.RemoteClients {
    public static class RemoteClientExtensions {
        public static ISessionCommandOutputGetFiles GetFiles(this IRemoteClient rc,
                                                             string remoteDirectory,
                                                             string localDirectory) {
            var command = new GetFiles {
                SftpPath = remoteDirectory,
                UploadToLocalPath = localDirectory
            };
            var cmd = rc.ExecuteBatchCommand(command).CommandOutput as ISessionCommandOutputGetFiles;
            return cmd;
        }

        public static ISessionCommandOutputFileExists FileExists(this IRemoteClient rc,
                                                                  string remoteDirectory) {
            var command = new FileExists {
                SftpPath = remoteDirectory
            };
            var cmd = rc.ExecuteBatchCommand(command).CommandOutput as ISessionCommandOutputFileExists;
            return cmd;
        }
    }
}
