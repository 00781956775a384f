/*
 * Returns a new WinSCP-based RemoteClient whose connection properties are still unset.
 */
using UwpToolUpgrader.Model.RemoteClients.WinScp;

namespace UwpToolUpgrader.Model.RemoteClients {
    public static class RemoteClientFactory {
        public static IRemoteClient GetClient() {
            return new RemoteClient();
        }
    }
}
