/*
 * Runs ISessionCommand objects over SFTP, using connection settings that WinScpFactory reads from
 * the public properties at the start of each run. ExecuteBatchCommands opens a fresh WinSCP
 * Session for each call and runs the queued commands in order. SessionStart instead keeps one
 * session open on a background thread; SessionProcess hands that thread one command at a time and
 * blocks until it has run, and SessionStop ends the thread. Both paths relay the session's
 * progress, output and failures to StateChanged subscribers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UwpToolUpgrader.Model.Management.Logger;
using WinSCP;
using FileTransferProgressEventArgs = WinSCP.FileTransferProgressEventArgs;
using OutputDataReceivedEventArgs = WinSCP.OutputDataReceivedEventArgs;

namespace UwpToolUpgrader.Model.RemoteClients.WinScp {
    public class RemoteClient : IRemoteClient {
        #region Event members

        private event EventHandler<RemoteClientStateChangedEventArgs> _stateChanged;

        public event EventHandler<RemoteClientStateChangedEventArgs> StateChanged {
            add => _stateChanged += value;
            remove => _stateChanged -= value;
        }

        private void OnSessionFailed(object sender, FailedEventArgs e) {
            _stateChanged?.Invoke(this, new RemoteClientStateChangedEventArgs(RemoteClientStateChangedEventArgs.States.Error, 0, e.Error.Message));
        }

        /// <summary>
        /// Each line the session writes is reported as Terminated at 100 percent, and the line text
        /// travels in ErrorInfo.
        /// </summary>
        private void OnSessionOutputDataReceived(object sender, OutputDataReceivedEventArgs e) {
            _stateChanged?.Invoke(this, new RemoteClientStateChangedEventArgs(RemoteClientStateChangedEventArgs.States.Terminated, 100, e.Data));
        }

        private void OnSessionFileTransferProgress(object sender, FileTransferProgressEventArgs e) {
            // FileProgress is a 0-1 fraction and Convert.ToInt32 rounds it, so 0.426 becomes 43.
            // An unchanged whole percent raises nothing, so subscribers get one event per step.
            var progress = Convert.ToInt32(e.FileProgress * 100);
            if (_lastProgress == progress) {
                return;
            }
            _lastProgress = progress;
            _stateChanged?.Invoke(this, new RemoteClientStateChangedEventArgs(RemoteClientStateChangedEventArgs.States.Feedback, _lastProgress, string.Empty));
        }

        #endregion Event members

        #region Private variables

        /// <summary>
        /// _commandEnqueued wakes the worker loop, and _commandProcessed releases the caller
        /// waiting in SessionProcess. Both are manual-reset, so each stays signaled until
        /// SessionProcess resets it.
        /// </summary>
        private readonly ManualResetEvent _commandProcessed = new ManualResetEvent(false);
        private readonly ManualResetEvent _commandEnqueued = new ManualResetEvent(false);
        /// <summary>
        /// Cleared by SessionStop and by the worker loop's finally block; SessionProcess waits only
        /// while it is true.
        /// </summary>
        private bool _keepProcessing = true;
        private int _lastProgress;
        private ConcurrentQueue<ISessionCommand> _commandsQueue;
        private Thread _processingThread;

        #endregion Private variables

        #region Private properties

        private static LoggerManager _logger => LoggerManager.Instance;

        #endregion Private properties

        #region Public properties

        public string Hostname { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string HostKeyFingerprint { get; set; }
        public int Port { get; set; }
        public int MinutesTimeOut { get; set; }

        #endregion Public properties

        #region Public methods

        /// <summary>
        /// Runs one command in its own session and returns the same command object, whose
        /// CommandOutput holds the result. If the session cannot be opened, nothing is processed,
        /// the returned queue is empty and Dequeue throws InvalidOperationException.
        /// </summary>
        public ISessionCommand ExecuteBatchCommand(ISessionCommand command) {
            var queue = new Queue<ISessionCommand>();
            queue.Enqueue(command);
            return ExecuteBatchCommands(queue).Dequeue();
        }

        public Queue<ISessionCommand> ExecuteBatchCommands(Queue<ISessionCommand> commands) {
            // Reset so this call's progress reports are not suppressed by a percentage left over
            // from an earlier call.
            _lastProgress = 0;
            var processedCommands = new Queue<ISessionCommand>();
            using (var session = new Session()) {
                session.FileTransferProgress += OnSessionFileTransferProgress;
                session.OutputDataReceived += OnSessionOutputDataReceived;
                session.Failed += OnSessionFailed;
                session.Timeout = WinScpFactory.GetTimeoutTimespan(this);
                var sessionOptions = WinScpFactory.GetSessionOptions(this);
                try {
                    session.Open(sessionOptions);

                    // Commands are taken out of the caller's queue, so that queue empties as they
                    // run. An entry that is not a SessionCommand is skipped and appears as null in
                    // the result. An exception stops the loop: the failing command is left out of
                    // the result, and later commands stay in the input queue.
                    var itemsToProcess = commands.Any();
                    while (itemsToProcess) {
                        var command = commands.Dequeue() as SessionCommand;
                        command?.ExecuteInSession(session);
                        itemsToProcess = commands.Any();
                        processedCommands.Enqueue(command);
                    }
                }
                catch (Exception exception) {
                    _logger.AddLogError($"{GetType().Name} {MethodBase.GetCurrentMethod().Name}", exception);
                }
                finally {
                    if (session.Opened) {
                        session.Close();
                    }
                    session.FileTransferProgress -= OnSessionFileTransferProgress;
                    session.OutputDataReceived -= OnSessionOutputDataReceived;
                    session.Failed -= OnSessionFailed;
                }
            }

            return processedCommands;
        }

        /// <summary>
        /// Starts the long-lived mode with a new queue and a background thread running
        /// SessionProcessCommandsLoop; a background thread does not keep the process alive. Call
        /// this before SessionProcess, which needs the queue.
        /// </summary>
        public void SessionStart() {
            _keepProcessing = true;
            _commandsQueue = new ConcurrentQueue<ISessionCommand>();
            _processingThread = new Thread(SessionProcessCommandsLoop);
            _processingThread.Name = "Process IUwpSessionCommand";
            _processingThread.IsBackground = true;
            _processingThread.Start();
        }

        public void SessionStop() {
            // The flag is cleared before the signal, so the woken loop drains the queue it finds
            // and then exits. Join waits at most 20 seconds and is skipped when SessionStart never
            // ran.
            _keepProcessing = false;
            _commandEnqueued.Set();
            _processingThread?.Join(20000);
        }

        public ISessionCommandOutput SessionProcess(ISessionCommand cmd) {
            // Both events are reset before enqueuing so that a signal left over from an earlier
            // command cannot release this caller early. Once the worker has ended, the caller does
            // not wait and gets whatever CommandOutput holds, which stays unset if the command
            // never ran.
            _commandEnqueued.Reset();
            _commandProcessed.Reset();

            _commandsQueue.Enqueue(cmd);
            _commandEnqueued.Set();
            if (_keepProcessing) {
                _commandProcessed.WaitOne();
            }

            return cmd.CommandOutput;
        }

        private void SessionProcessCommandsLoop() {
            using (var session = new Session()) {
                session.FileTransferProgress += OnSessionFileTransferProgress;
                session.OutputDataReceived += OnSessionOutputDataReceived;
                session.Failed += OnSessionFailed;
                session.Timeout = WinScpFactory.GetTimeoutTimespan(this);
                var sessionOptions = WinScpFactory.GetSessionOptions(this);

                try {
                    // One session serves every command on this thread. If it fails to open, the
                    // exception is logged and the finally block releases any waiting caller.
                    session.Open(sessionOptions);

                    while (_keepProcessing) {
                        _commandEnqueued.WaitOne();
                        // The queue is drained before the loop waits again, and _commandProcessed
                        // is set after each command so its caller can read the output.
                        while (_commandsQueue.Any()) {
                            _commandsQueue.TryDequeue(out var cmd);
                            (cmd as SessionCommand)?.ExecuteInSession(session);
                            _commandProcessed.Set();
                        }
                    }
                }
                catch (Exception exception) {
                    _logger.AddLogError($"{GetType().Name} {MethodBase.GetCurrentMethod().Name}", exception);
                }
                finally {
                    if (session.Opened) {
                        session.Close();
                    }
                    session.FileTransferProgress -= OnSessionFileTransferProgress;
                    session.OutputDataReceived -= OnSessionOutputDataReceived;
                    session.Failed -= OnSessionFailed;
                    // The session is over: callers waiting for a command, or calling later, go on.
                    _keepProcessing = false;
                    _commandProcessed.Set();
                }
            }
        }

        #endregion Public methods
    }
}
