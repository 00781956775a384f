/*
 * Turns a remote client's settings into WinSCP objects: SFTP session options from its host,
 * credentials, port and host key fingerprint, plus transfer options and the session timeout.
 */
using System;
using WinSCP;

namespace UwpToolUpgrader.Model.RemoteClients.WinScp {
    internal static class WinScpFactory {
        #region Internal methods

        internal static SessionOptions GetSessionOptions(IRemoteClient remoteClient) {
            return new SessionOptions {
                Protocol = Protocol.Sftp,
                HostName = remoteClient.Hostname,
                UserName = remoteClient.Username,
                Password = remoteClient.Password,
                PortNumber = remoteClient.Port,
                SshHostKeyFingerprint = remoteClient.HostKeyFingerprint
            };
        }

        /// <summary>
        /// Binary mode unless another mode is given; resume support is switched off.
        /// </summary>
        internal static TransferOptions GetTransferOptions(TransferMode transferMode = TransferMode.Binary) {
            return new TransferOptions {
                TransferMode = transferMode,
                ResumeSupport = {
                    State = TransferResumeSupportState.Off
                }
            };
        }

        /// <summary>
        /// Whole minutes only: MinutesTimeOut 5 gives 00:05:00, and 0 gives a zero TimeSpan.
        /// </summary>
        internal static TimeSpan GetTimeoutTimespan(IRemoteClient remoteClient) {
            return new TimeSpan(0, remoteClient.MinutesTimeOut, 0);
        }

        #endregion Internal methods
    }
}
