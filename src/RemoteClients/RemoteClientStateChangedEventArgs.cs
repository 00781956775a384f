/*
 * Carries one status report raised through RemoteClient.StateChanged: Feedback with a transfer
 * percentage, Terminated with 100 and a line of session output, or Error with 0 and the failure
 * message. Only State can change after construction.
 */
using System;

namespace UwpToolUpgrader.Model.RemoteClients {
    public class RemoteClientStateChangedEventArgs : EventArgs {
        public enum States {
            Feedback,
            Terminated,
            Error
        }

        #region Constructor

        public RemoteClientStateChangedEventArgs(States state, int percentage, string errorInfo) {
            State = state;
            ErrorInfo = errorInfo;
            Percentage = percentage;
        }

        #endregion Constructor

        #region Public properties

        public States State { get; set; }
        public string ErrorInfo { get; }
        public int Percentage { get; }

        #endregion Public properties
    }
}
