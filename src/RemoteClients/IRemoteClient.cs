/*
 * Declares a remote client set up by connection and timeout settings. It runs session commands as
 * one-off batches, singly or queued, or inside a session opened by SessionStart and closed by
 * SessionStop. It reports its progress through StateChanged.
 */
using System;
using System.Collections.Generic;

namespace UwpToolUpgrader.Model.RemoteClients {
    public interface IRemoteClient {
        event EventHandler<RemoteClientStateChangedEventArgs> StateChanged;

        string Hostname { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        string HostKeyFingerprint { get; set; }
        int Port { get; set; }
        int MinutesTimeOut { get; set; }

        ISessionCommand ExecuteBatchCommand(ISessionCommand command);
        Queue<ISessionCommand> ExecuteBatchCommands(Queue<ISessionCommand> commands);
        void SessionStart();
        void SessionStop();
        ISessionCommandOutput SessionProcess(ISessionCommand cmd);
    }
}
