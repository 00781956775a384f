/*
 * Fluent builder around one RemoteClient created along with it: each method sets one connection
 * property and returns the builder for chaining, and the implicit conversion hands out that same
 * instance.
 */
namespace UwpToolUpgrader.Model.RemoteClients.WinScp {
    public class RemoteClientBuilder {
        #region Private variables

        private readonly RemoteClient _remoteClient = new RemoteClient();

        #endregion Private variables

        #region Public operators

        /// <summary>
        /// Returns the very object the builder keeps, so converting twice gives one instance and
        /// later builder calls still change it.
        /// </summary>
        public static implicit operator RemoteClient(RemoteClientBuilder remoteClientBuilder) {
            return remoteClientBuilder._remoteClient;
        }

        #endregion Public operators

        #region Public methods

        public RemoteClientBuilder UserName(string userName) {
            _remoteClient.Username = userName;
            return this;
        }

        public RemoteClientBuilder Hostname(string hostName) {
            _remoteClient.Hostname = hostName;
            return this;
        }

        public RemoteClientBuilder Password(string password) {
            _remoteClient.Password = password;
            return this;
        }

        public RemoteClientBuilder HostKeyFingerprint(string hostKeyFingerprint) {
            _remoteClient.HostKeyFingerprint = hostKeyFingerprint;
            return this;
        }

        public RemoteClientBuilder Port(int port) {
            _remoteClient.Port = port;
            return this;
        }

        /// <summary>
        /// Whole minutes; WinScpFactory turns 5 into a five-minute session timeout.
        /// </summary>
        public RemoteClientBuilder MinutesTimeOut(int minutes) {
            _remoteClient.MinutesTimeOut = minutes;
            return this;
        }

        #endregion Public methods
    }
}
