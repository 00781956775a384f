/*
 * Base result of a session command: a failure flag plus the collected exception messages.
 */
using System.Collections.Generic;

namespace UwpToolUpgrader.Model.RemoteClients {
    public interface ISessionCommandOutput {
        bool IsFailed { get; }
        IList<string> ExceptionMessages { get; }
    }
}
