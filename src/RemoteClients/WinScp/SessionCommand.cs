/*
 * Base for commands that run inside an already open WinSCP Session: ExecuteInSession forwards to
 * the subclass's OnExecuteInSession, and only subclasses can set CommandOutput, which callers read
 * afterwards.
 */
using WinSCP;

namespace UwpToolUpgrader.Model.RemoteClients.WinScp {
    internal abstract class SessionCommand : ISessionCommand {
        #region Public properties

        public ISessionCommandOutput CommandOutput { get; protected set; }

        #endregion Public properties

        #region Protected methods

        protected abstract void OnExecuteInSession(Session session);

        #endregion Protected methods

        #region Public methods

        public void ExecuteInSession(Session session) {
            OnExecuteInSession(session);
        }

        #endregion Public methods
    }
}
