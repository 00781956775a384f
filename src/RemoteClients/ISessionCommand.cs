/*
 * A session command exposes its result through CommandOutput once it has run.
 */
namespace UwpToolUpgrader.Model.RemoteClients {
    public interface ISessionCommand {
        ISessionCommandOutput CommandOutput { get; }
    }
}
