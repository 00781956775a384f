/*
 * Command result that adds the local paths of the downloaded files.
 */
using System.Collections.Generic;

namespace UwpToolUpgrader.Model.RemoteClients {
    public interface ISessionCommandOutputGetFiles : ISessionCommandOutput {
        IList<string> DownloadedLocalFiles { get; }
    }
}
