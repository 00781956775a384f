/*
 * Command result that adds whether the remote path was found.
 */
namespace UwpToolUpgrader.Model.RemoteClients {
    public interface ISessionCommandOutputFileExists : ISessionCommandOutput {
        bool Exists { get; }
    }
}
